/*
 * Editor form for a collection: the caller sets m_CollectionIn before the form loads, OnLoad works
 * on a replica of it (or on a fresh collection from CreateCollection), and the list and the
 * property grid edit that replica. Every change to the collection goes through RebuildView and
 * SelectObject, which keep the list, the item in the property grid and the enabled state of
 * Delete, Up and Down in step. Subclasses steer it through the overridable methods, and only the
 * OK button hands the replica out in m_CollectionOut.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Standard
{
	/// <summary>
	/// Edits a copy of a collection (m_CollectionIn): the list of its items with add, delete and move where the
	/// subclass allows them, and the selected item's properties. OK hands the copy back in m_CollectionOut.
	/// </summary>
	[ToolboxItem( false )]
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class CollectionForm : Form
	{
		public ArrayList m_CollectionIn;
		/// <summary>
		/// Stays null unless OK was clicked, so a null value means the edits were not accepted.
		/// </summary>
		public ArrayList m_CollectionOut;

		protected ArrayList m_Collection;
		protected string m_sAddButtonTooltip;
		protected string m_sDeleteButtonTooltip;

		protected ToolStrip m_ToolBar;
		protected ToolStripButton m_AddButton;
		protected ToolStripButton m_DeleteButton;
		protected ToolStripButton m_MoveUpButton;
		protected ToolStripButton m_MoveDownButton;
		protected ListView m_ListView;
		protected PropertyGrid m_PropertyGrid;

		public CollectionForm( string sTitle, bool bTopLevel )
		{
			Text = sTitle;
			// With bTopLevel false the form can be hosted inside another control; the same flag
			// goes to the button panel.
			TopLevel = bTopLevel;
			ShowInTaskbar = false;
			MinimizeBox = false;
			ClientSize = new Size( 560, 400 );
			m_sAddButtonTooltip = "Add";
			m_sDeleteButtonTooltip = "Delete";

			m_ToolBar = new ToolStrip();
			m_ToolBar.ImageList = CreatePlaceholderImages( 7 );
			m_AddButton = AddToolButton( "Add", CollectionFormToolbarIcons.Add, new EventHandler( AddButton_Click ) );
			m_DeleteButton = AddToolButton( "Delete", CollectionFormToolbarIcons.Delete, new EventHandler( DeleteButton_Click ) );
			m_MoveUpButton = AddToolButton( "Up", CollectionFormToolbarIcons.MoveUp, new EventHandler( MoveUpButton_Click ) );
			m_MoveDownButton = AddToolButton( "Down", CollectionFormToolbarIcons.MoveDown, new EventHandler( MoveDownButton_Click ) );

			m_ListView = new ListView();
			m_ListView.View = System.Windows.Forms.View.List;
			m_ListView.MultiSelect = false;
			m_ListView.HideSelection = false;
			m_ListView.SmallImageList = CreatePlaceholderImages( 43 );
			m_ListView.Dock = DockStyle.Left;
			m_ListView.Width = 200;
			m_ListView.SelectedIndexChanged += new EventHandler( ListView_SelectedIndexChanged );

			m_PropertyGrid = new PropertyGrid();
			m_PropertyGrid.Dock = DockStyle.Fill;
			m_PropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler( PropertyGrid_PropertyValueChanged );

			// Docked controls lay out in reverse order of adding, so the button panel, toolbar and
			// list take their edges first and the Fill property grid gets the space left.
			Controls.Add( m_PropertyGrid );
			Controls.Add( m_ListView );
			Controls.Add( m_ToolBar );
			Controls.Add( ObjectForm.CreateButtonPanel( this, bTopLevel, new EventHandler( OKButton_Click ) ) );
		}

		/// <summary>
		/// The icon strip: blank placeholders at the indices of CollectionFormIcons / CollectionFormToolbarIcons.
		/// </summary>
		internal static ImageList CreatePlaceholderImages( int nCount )
		{
			ImageList images = new ImageList();
			images.ImageSize = new Size( 16, 16 );
			for( int i = 0; i < nCount; i++ )
				images.Images.Add( new Bitmap( 16, 16 ) );
			return images;
		}

		protected ToolStripButton AddToolButton( string sText, CollectionFormToolbarIcons icon, EventHandler onClick )
		{
			ToolStripButton button = new ToolStripButton( sText );
			button.ImageIndex = (int)icon;
			button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			button.Click += onClick;
			m_ToolBar.Items.Add( button );
			return button;
		}

		#region Overridables

		/// <summary>
		/// Returns a new item to add to the collection, or null when nothing (more) is to be added.
		/// </summary>
		protected virtual object OnAddButtonClicked()
		{
			// With null the Add button does nothing, so this base form adds no items until a
			// subclass overrides it.
			return null;
		}

		protected virtual object CreateCollection()
		{
			return new ArrayList();
		}

		protected virtual string GetObjectName( object obj, int index )
		{
			return obj.GetType().Name + " - " + index.ToString();
		}

		protected virtual int GetImageIndex( object obj, int index )
		{
			return 0;
		}

		/// <summary>
		/// Whether the item at this index may be deleted (and moved).
		/// </summary>
		protected virtual bool CanDeleteAtIndex( int nIndex )
		{
			return true;
		}

		#endregion

		protected override void OnLoad( EventArgs e )
		{
			// The working collection is made at load, not in the constructor, so m_CollectionIn
			// must be set before the form is shown.
			if( m_CollectionIn == null )
			{
				m_Collection = (ArrayList)CreateCollection();
			}
			else
			{
				// work on a deep copy, bound to the same parent as the original
				m_Collection = (ArrayList)new ReflectorReplicator().Replicate( m_CollectionIn );

				RebindableArrayList rebindable = m_CollectionIn as RebindableArrayList;
				// Only a RebindableArrayList with a parent is rebound, and the replica is cast to
				// IRebindable on the basis that it has the source's type.
				if( rebindable != null && rebindable.GetParent() != null )
					((IRebindable)m_Collection).UpdateBackpointers( rebindable.GetParent() );
			}

			// Applied here rather than in the constructor so that tooltip strings a subclass
			// constructor sets after the base one still reach the buttons.
			m_AddButton.ToolTipText = m_sAddButtonTooltip;
			m_DeleteButton.ToolTipText = m_sDeleteButtonTooltip;

			RebuildView();
			// The first item is selected, or none for an empty collection, which also disables
			// Delete, Up and Down.
			SelectObject( m_Collection.Count > 0 ? 0 : -1 );

			base.OnLoad( e );
		}

		/// <summary>
		/// Fills the list with the items of the collection.
		/// </summary>
		protected void RebuildView()
		{
			m_ListView.BeginUpdate();
			m_ListView.Items.Clear();
			for( int i = 0; i < m_Collection.Count; i++ )
			{
				object obj = m_Collection[i];
				m_ListView.Items.Add( new ListViewItem( GetObjectName( obj, i ), GetImageIndex( obj, i ) ) );
			}
			m_ListView.EndUpdate();
		}

		/// <summary>
		/// Selects the item at this index (-1: none) and shows its properties.
		/// </summary>
		protected void SelectObject( int nIndex )
		{
			foreach( ListViewItem item in m_ListView.Items )
				item.Selected = ( item.Index == nIndex );

			// Called directly so that the property grid and buttons follow nIndex even when no
			// item's selection changes, as for -1.
			UpdateSelection( nIndex );
		}

		protected int SelectedIndex
		{
			get { return m_ListView.SelectedIndices.Count > 0 ? m_ListView.SelectedIndices[0] : -1; }
		}

		private void UpdateSelection( int nIndex )
		{
			m_PropertyGrid.SelectedObject = nIndex == -1 ? null : m_Collection[nIndex];

			// For 3 deletable items with index 2 selected, Delete and Up are enabled and Down is
			// not, since 2 is Count - 1.
			bool bFree = nIndex != -1 && CanDeleteAtIndex( nIndex );
			m_DeleteButton.Enabled = bFree;
			m_MoveUpButton.Enabled = bFree && nIndex > 0 && CanDeleteAtIndex( nIndex - 1 );
			m_MoveDownButton.Enabled = bFree && nIndex < m_Collection.Count - 1 && CanDeleteAtIndex( nIndex + 1 );
		}

		/// <summary>
		/// Swaps the item at nIndex with its neighbour (nOffset -1: up, +1: down) when both may move.
		/// </summary>
		private void MoveItem( int nIndex, int nOffset )
		{
			int nOther = nIndex + nOffset;
			if( nIndex == -1 || nOther < 0 || nOther >= m_Collection.Count || !CanDeleteAtIndex( nIndex ) || !CanDeleteAtIndex( nOther ) )
				return;

			object obj = m_Collection[nIndex];
			m_Collection[nIndex] = m_Collection[nOther];
			m_Collection[nOther] = obj;
			RebuildView();
			// The selection follows the moved item to its new position.
			SelectObject( nOther );
		}

		private void AddButton_Click( object sender, EventArgs e )
		{
			object obj = OnAddButtonClicked();
			if( obj == null )
				return;

			m_Collection.Add( obj );
			RebuildView();
			SelectObject( m_Collection.Count - 1 );
		}

		private void DeleteButton_Click( object sender, EventArgs e )
		{
			int nIndex = SelectedIndex;
			if( nIndex == -1 || !CanDeleteAtIndex( nIndex ) )
				return;

			m_Collection.RemoveAt( nIndex );
			RebuildView();
			// Selects the item now at the deleted position, or the new last one: deleting index 2
			// of 3 selects 1, and deleting the only item gives Math.Min(0, -1) = -1, no selection.
			SelectObject( Math.Min( nIndex, m_Collection.Count - 1 ) );
		}

		private void MoveUpButton_Click( object sender, EventArgs e )
		{
			MoveItem( SelectedIndex, -1 );
		}

		private void MoveDownButton_Click( object sender, EventArgs e )
		{
			MoveItem( SelectedIndex, 1 );
		}

		private void ListView_SelectedIndexChanged( object sender, EventArgs e )
		{
			UpdateSelection( SelectedIndex );
		}

		private void PropertyGrid_PropertyValueChanged( object s, PropertyValueChangedEventArgs e )
		{
			int nIndex = SelectedIndex;
			// The name is refreshed because GetObjectName may read the edited properties; only the
			// selected entry is renamed.
			if( nIndex != -1 )
				m_ListView.Items[nIndex].Text = GetObjectName( m_Collection[nIndex], nIndex );
		}

		private void OKButton_Click( object sender, EventArgs e )
		{
			// The working collection itself is handed out, not another copy.
			m_CollectionOut = m_Collection;
		}
	}
}
