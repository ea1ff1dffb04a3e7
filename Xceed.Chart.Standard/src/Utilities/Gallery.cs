using System;

namespace Xceed.Chart.Utilities
{
	// A named gallery whose items the subclass makes (CreateNewGalleryItem).
	public abstract class Gallery
	{
		protected string m_sName;

		protected Gallery( string sName )
		{
			m_sName = sName;
		}

		protected abstract GalleryItem CreateNewGalleryItem();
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

		/// <summary>
		/// The base saves the alias as is.
		/// </summary>
		internal virtual string SaveToRegistryString()
		{
			return m_sAlias;
		}

		internal virtual bool LoadFromRegistryString( string sRegistryString )
		{
			// The base takes the whole string as the alias and never fails; subclasses parse their
			// own leading data first.
			m_sAlias = sRegistryString;
			return true;
		}
	}
}
