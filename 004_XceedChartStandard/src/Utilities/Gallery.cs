using System;
using System.Collections;
using Microsoft.Win32;

namespace Xceed.Chart.Utilities
{
	// A named list of items kept in the current user's registry, one string value per item
	// (under Software\Xceed\Chart\<gallery name>, values "Item0", "Item1"...).
	public abstract class Gallery
	{
		protected string m_sName;
		protected ArrayList m_arrItems;

		protected Gallery( string sName )
		{
			m_sName = sName;
			m_arrItems = new ArrayList();
		}

		public ArrayList Items
		{
			get { return m_arrItems; }
		}

		protected abstract GalleryItem CreateNewGalleryItem();

		public string RegistryKeyName
		{
			get { return @"Software\Xceed\Chart\" + m_sName; }
		}

		// reads the items back; values that do not read as an item are left out
		public void LoadFromRegistry()
		{
			m_arrItems.Clear();

			using( RegistryKey key = Registry.CurrentUser.OpenSubKey( RegistryKeyName ) )
			{
				if( key == null )
					return;

				for( int i = 0; ; i++ )
				{
					string sValue = key.GetValue( "Item" + i ) as string;
					if( sValue == null )
						break;

					GalleryItem item = CreateNewGalleryItem();
					if( item.LoadFromRegistryString( sValue ) )
						m_arrItems.Add( item );
				}
			}
		}

		public void SaveToRegistry()
		{
			Registry.CurrentUser.DeleteSubKeyTree( RegistryKeyName, false );

			using( RegistryKey key = Registry.CurrentUser.CreateSubKey( RegistryKeyName ) )
			{
				for( int i = 0; i < m_arrItems.Count; i++ )
					key.SetValue( "Item" + i, ( ( GalleryItem )m_arrItems[i] ).SaveToRegistryString() );
			}
		}
	}

	// An item of a gallery: its alias, written to and read from a registry string by the subclasses
	// (which put their own data before it).
	public class GalleryItem
	{
		protected string m_sAlias;

		public GalleryItem()
		{
			m_sAlias = "";
		}

		public GalleryItem( string sAlias )
		{
			m_sAlias = sAlias;
		}

		public string Alias
		{
			get { return m_sAlias; }
			set { m_sAlias = value; }
		}

		internal virtual string SaveToRegistryString()
		{
			return m_sAlias;
		}

		internal virtual bool LoadFromRegistryString( string sRegistryString )
		{
			m_sAlias = sRegistryString;
			return true;
		}
	}
}
