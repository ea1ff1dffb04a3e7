/*
 * Dialog that asks for a custom axis' orientation and position through two drop-down lists; the
 * caller reads the selected indexes of both lists after OK. Choosing an orientation refills the
 * position list with the three positions of that orientation and selects the first, so a position
 * is selected from the start.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// Asks for the orientation and position of a custom axis (read by AxisCollectionForm).
	/// </summary>
	[ToolboxItem( false )]
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class AddAxisForm : Form
	{
		public ComboBox OrientationComboBox;
		public ComboBox PositionComboBox;

		public AddAxisForm()
		{
			Text = "Add Custom Axis";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size( 260, 120 );

			Label label = new Label();
			label.Text = "Orientation:";
			label.SetBounds( 8, 12, 80, 20 );
			Controls.Add( label );
			OrientationComboBox = new ComboBox();
			OrientationComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			OrientationComboBox.Items.AddRange( new object[] { "Vertical", "Horizontal" } );
			OrientationComboBox.SetBounds( 90, 8, 160, 21 );
			// The handler is wired before the orientation is first selected, so that first
			// selection already fills the position list.
			OrientationComboBox.SelectedIndexChanged += new EventHandler( OrientationComboBox_SelectedIndexChanged );
			Controls.Add( OrientationComboBox );

			label = new Label();
			label.Text = "Position:";
			label.SetBounds( 8, 44, 80, 20 );
			Controls.Add( label );
			PositionComboBox = new ComboBox();
			PositionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			PositionComboBox.SetBounds( 90, 40, 160, 21 );
			Controls.Add( PositionComboBox );

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds( 90, 84, 75, 23 );
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds( 175, 84, 75, 23 );
			Controls.Add( ok );
			Controls.Add( cancel );
			AcceptButton = ok;
			CancelButton = cancel;

			// Selecting the first orientation here runs the handler, which fills in and selects
			// the vertical positions.
			OrientationComboBox.SelectedIndex = 0;
		}

		// the positions offered for each orientation, in the order AxisCollectionForm reads them
		private void OrientationComboBox_SelectedIndexChanged( object sender, EventArgs e )
		{
			// Clearing first keeps the list to one orientation's positions; index 0 of the
			// orientation list is vertical, and any other index is horizontal.
			PositionComboBox.Items.Clear();
			if( OrientationComboBox.SelectedIndex == 0 )
				PositionComboBox.Items.AddRange( new object[] { "Front Left", "Front Right", "Back Right" } );
			else
				PositionComboBox.Items.AddRange( new object[] { "Front Bottom", "Front Top", "Back Top" } );
			PositionComboBox.SelectedIndex = 0;
		}
	}
}
