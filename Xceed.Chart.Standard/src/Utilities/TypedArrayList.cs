using System;
using System.Collections;

namespace Xceed.Chart.Utilities
{
	// An ArrayList that takes only items of one type.
	[Serializable]
	public class TypedArrayList : ArrayList
	{
		protected string m_sName;
		protected Type m_ItemType;

		/// <summary>
		/// The empty name only shows in the error message of CheckType.
		/// </summary>
		public TypedArrayList( Type itemType ) : this( "", itemType )
		{
		}

		public TypedArrayList( string sName, Type itemType )
		{
			m_sName = sName;
			m_ItemType = itemType;
		}

		public override int Add( object value )
		{
			CheckType( value );
			return base.Add( value );
		}

		// adds the item unless it is already there; returns its index
		public int AddEx( object value )
		{
			// IndexOf compares with Equals, so a value equal to an item already there gives that
			// item's index and is not added.
			int index = IndexOf( value );
			if( index != -1 )
				return index;

			return Add( value );
		}

		// the index of the first item equal to nValue, -1 when none
		public int FindInt( int nValue )
		{
			for( int i = 0; i < Count; i++ )
			{
				// Only boxed int items can match; a long or short of the same value does not.
				if( this[i] is int && ( int )this[i] == nValue )
					return i;
			}

			return -1;
		}

		private void CheckType( object value )
		{
			// null items pass, and so does any item when no type is given.
			if( value != null && m_ItemType != null && !m_ItemType.IsInstanceOfType( value ) )
				throw new ArgumentException( "The list \"" + m_sName + "\" takes only items of type " + m_ItemType.Name + "." );
		}
	}
}
