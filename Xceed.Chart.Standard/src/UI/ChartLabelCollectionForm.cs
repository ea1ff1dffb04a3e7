/*
 * Collection editor for chart labels: the base Add appends a plain ChartLabel, and two extra
 * toolbar buttons ask the collection to add a header or a footer, then rebuild the list and select
 * its last entry.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Xceed.Chart.Standard
{
	/// <summary>
	/// Edits a ChartLabelCollection: labels, headers and footers.
	/// </summary>
	[ToolboxItem( false )]
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class ChartLabelCollectionForm : CollectionForm
	{
		protected ToolStripButton m_AddHeaderButton;
		protected ToolStripButton m_AddFooterButton;

		public ChartLabelCollectionForm( bool bTopLevel ) : base( "Chart Label Collection Editor", bTopLevel )
		{
			// These take effect because the base OnLoad copies them onto the buttons after this
			// constructor has run.
			m_sAddButtonTooltip = "Add Label";
			m_sDeleteButtonTooltip = "Delete Label";

			// AddToolButton appends, so Header and Footer sit after the base Add, Delete, Up and
			// Down buttons.
			m_AddHeaderButton = AddToolButton( "Header", CollectionFormToolbarIcons.AddHeader, new System.EventHandler( AddHeaderButton_Click ) );
			m_AddHeaderButton.ToolTipText = "Add Header";
			m_AddFooterButton = AddToolButton( "Footer", CollectionFormToolbarIcons.AddFooter, new System.EventHandler( AddFooterButton_Click ) );
			m_AddFooterButton.ToolTipText = "Add Footer";
		}

		protected override object OnAddButtonClicked()
		{
			return new ChartLabel();
		}

		protected override object CreateCollection()
		{
			return new ChartLabelCollection();
		}

		protected override string GetObjectName( object obj, int index )
		{
			// The name holds only the position, so moving or deleting a label renumbers the names
			// of the others.
			return "Label - " + index.ToString();
		}

		protected override int GetImageIndex( object obj, int index )
		{
			return (int)CollectionFormIcons.Label;
		}

		private void AddHeaderButton_Click( object sender, System.EventArgs e )
		{
			((ChartLabelCollection)m_Collection).AddHeader( "Header" );
			RebuildView();
			SelectObject( m_Collection.Count - 1 );
		}

		private void AddFooterButton_Click( object sender, System.EventArgs e )
		{
			((ChartLabelCollection)m_Collection).AddFooter( "Footer" );
			RebuildView();
			SelectObject( m_Collection.Count - 1 );
		}
	}
}
