/*
 * Items are type-checked by CheckType before entering the base ArrayList, then Rebind hands each
 * IRebindable item this list as its parent. UpdateBackpointers stores the list's own parent and
 * rebinds every item. ClearBackpointers and CreateNonSerializedObjects pass down to the items.
 * CanConvertTo and ConvertTo climb the parent chain to the nearest object of a requested type.
 */
using System;
using System.Collections;

namespace Xceed.Chart.Utilities
{
	// A collection of the chart's tree: it takes items of one type and is the parent of the items it holds.
	[Serializable]
	public class RebindableArrayList : ArrayList, IRebindable, IRebindableParent
	{
		/// <summary>
		/// When null, CheckType tests nothing and any item is taken.
		/// </summary>
		protected Type m_ItemType;

		/// <summary>
		/// Not serialized, so a deserialized or replicated list has no parent until
		/// UpdateBackpointers runs.
		/// </summary>
		[NonSerialized]
		protected IRebindableParent m_Parent;

		public RebindableArrayList( Type itemType )
		{
			m_ItemType = itemType;
		}

		public override int Add( object value )
		{
			int index = AddNoRebind( value );
			Rebind( value );
			return index;
		}

		// adds the item without setting its back pointers (the caller sets them later)
		public int AddNoRebind( object value )
		{
			CheckType( value );
			return base.Add( value );
		}

		// a deep copy of the collection and its items, bound to the same parent
		public override object Clone()
		{
			// Replicate leaves the [NonSerialized] m_Parent empty in the copy, so the next line
			// binds the copy and its items again.
			RebindableArrayList clone = ( RebindableArrayList )new ReflectorReplicator().Replicate( this );
			clone.UpdateBackpointers( m_Parent );
			return clone;
		}

		#region IRebindable
		public virtual void UpdateBackpointers( IRebindableParent parent )
		{
			m_Parent = parent;

			foreach( object item in this )
				Rebind( item );
		}

		public virtual void ClearBackpointers()
		{
			m_Parent = null;

			foreach( object item in this )
			{
				IRebindable rebindable = item as IRebindable;
				if( rebindable != null )
					rebindable.ClearBackpointers();
			}
		}

		public virtual void CreateNonSerializedObjects()
		{
			foreach( object item in this )
			{
				IRebindable rebindable = item as IRebindable;
				if( rebindable != null )
					rebindable.CreateNonSerializedObjects();
			}
		}

		public virtual IRebindableParent GetParent()
		{
			return m_Parent;
		}

		public virtual void SetParent( IRebindableParent parent )
		{
			m_Parent = parent;
		}
		#endregion

		#region IRebindableParent
		/// <summary>
		/// True for this list itself, otherwise the question climbs the chain; false at the top.
		/// </summary>
		public virtual bool CanConvertTo( Type parentType )
		{
			if( parentType.IsInstanceOfType( this ) )
				return true;

			return m_Parent != null && m_Parent.CanConvertTo( parentType );
		}

		/// <summary>
		/// Null when no object up the chain matches.
		/// </summary>
		public virtual object ConvertTo( Type parentType )
		{
			if( parentType.IsInstanceOfType( this ) )
				return this;

			if( m_Parent != null && m_Parent.CanConvertTo( parentType ) )
				return m_Parent.ConvertTo( parentType );

			return null;
		}
		#endregion

		/// <summary>
		/// Items that are not IRebindable are stored without any back pointer.
		/// </summary>
		private void Rebind( object item )
		{
			IRebindable rebindable = item as IRebindable;
			if( rebindable != null )
				rebindable.UpdateBackpointers( this );
		}

		private void CheckType( object value )
		{
			// IsInstanceOfType is false for null, so a null item is refused whenever an item type
			// is set.
			if( m_ItemType != null && !m_ItemType.IsInstanceOfType( value ) )
				throw new ArgumentException( "This collection takes only items of type " + m_ItemType.Name + "." );
		}
	}
}
