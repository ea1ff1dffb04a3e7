using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Xceed.Chart.Utilities
{
	/// <summary>
	/// Edits a copy of m_ObjectIn, in the object's own user control when it offers one, else in a property grid.
	/// OK hands the copy back in m_ObjectOut; Cancel leaves m_ObjectIn as it was.
	/// </summary>
	[ToolboxItem(false)]
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class ObjectForm : Form
	{
		public object m_ObjectIn;
		public object m_ObjectOut;

		protected UserControlBase m_UserControl;
		protected PropertyGrid m_PropertyGrid;
		protected object m_Copy;
		protected Panel m_ButtonPanel;
		protected Button m_OKButton;
		protected Button m_CancelButton;

		public ObjectForm( bool bTopLevel )
		{
			TopLevel = bTopLevel;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size( 473, 416 );

			m_ButtonPanel = new Panel();
			m_ButtonPanel.Dock = DockStyle.Bottom;
			m_ButtonPanel.Size = new Size( ClientSize.Width, 40 );
			m_OKButton = new Button();
			m_OKButton.Text = "OK";
			m_OKButton.DialogResult = DialogResult.OK;
			m_OKButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			m_OKButton.Location = new Point( ClientSize.Width - 170, 8 );
			m_OKButton.Click += new EventHandler( OKButton_Click );
			m_CancelButton = new Button();
			m_CancelButton.Text = "Cancel";
			m_CancelButton.DialogResult = DialogResult.Cancel;
			m_CancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			m_CancelButton.Location = new Point( ClientSize.Width - 85, 8 );
			m_ButtonPanel.Controls.Add( m_OKButton );
			m_ButtonPanel.Controls.Add( m_CancelButton );
			m_ButtonPanel.Visible = bTopLevel;
			Controls.Add( m_ButtonPanel );

			AcceptButton = m_OKButton;
			CancelButton = m_CancelButton;
		}

		/// <summary>
		/// Sets the user control that edits the object (instead of the one the object offers).
		/// </summary>
		public void SetUserControl( UserControlBase userControl )
		{
			if( m_UserControl != null )
				Controls.Remove( m_UserControl );

			m_UserControl = userControl;
		}

		protected override void OnLoad( EventArgs e )
		{
			if( m_UserControl == null && m_ObjectIn is IUserControlSupport )
				m_UserControl = ((IUserControlSupport)m_ObjectIn).GetUserControl();

			if( m_UserControl != null )
			{
				m_UserControl.Dock = DockStyle.Fill;
				Controls.Add( m_UserControl );
				m_UserControl.BringToFront();
				m_UserControl.UpdateFromObject( m_ObjectIn );

				string sCaption = m_UserControl.GetCaption();
				if( Text.Length == 0 )
					Text = sCaption;
			}
			else
			{
				m_Copy = m_ObjectIn is ICloneable ? ((ICloneable)m_ObjectIn).Clone() : m_ObjectIn;

				m_PropertyGrid = new PropertyGrid();
				m_PropertyGrid.Dock = DockStyle.Fill;
				Controls.Add( m_PropertyGrid );
				m_PropertyGrid.BringToFront();
				m_PropertyGrid.SelectedObject = m_Copy;

				if( Text.Length == 0 && m_ObjectIn != null )
					Text = m_ObjectIn.GetType().Name + " Editor";
			}

			base.OnLoad( e );
		}

		private void OKButton_Click( object sender, EventArgs e )
		{
			if( m_UserControl != null )
				m_UserControl.UpdateObject( ref m_ObjectOut );
			else
				m_ObjectOut = m_Copy;
		}
	}

	/// <summary>
	/// Type editor that edits a property's value in an ObjectForm.
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class ObjectEditor : UITypeEditor
	{
		public ObjectEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object inObj )
		{
			ObjectForm editor = new ObjectForm( true );
			editor.m_ObjectIn = inObj;

			DialogResult result = editor.ShowDialog();
			editor.Dispose();

			if( result != DialogResult.OK )
				return inObj;

			return editor.m_ObjectOut;
		}
	}
}
