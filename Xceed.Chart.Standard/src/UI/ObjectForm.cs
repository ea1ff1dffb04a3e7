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

		public ObjectForm( bool bTopLevel )
		{
			TopLevel = bTopLevel;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			// This must be set before the button panel is built, because the buttons are placed
			// from this width: OK at 303, Cancel at 388.
			ClientSize = new Size( 473, 416 );

			Controls.Add( CreateButtonPanel( this, bTopLevel, new EventHandler( OKButton_Click ) ) );
		}

		/// <summary>
		/// The OK and Cancel buttons of an editor form, docked at its bottom (shown only when the form is top level);
		/// they are the form's accept and cancel buttons.
		/// </summary>
		internal static Panel CreateButtonPanel( Form form, bool bVisible, EventHandler onOK )
		{
			Panel panel = new Panel();
			panel.Dock = DockStyle.Bottom;
			panel.Size = new Size( form.ClientSize.Width, 40 );
			// An embedded (not top-level) form hides its buttons; the accept and cancel buttons
			// are still set.
			panel.Visible = bVisible;

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			ok.Location = new Point( form.ClientSize.Width - 170, 8 );
			// The button's DialogResult closes the form after this handler has stored the result.
			ok.Click += onOK;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			cancel.Location = new Point( form.ClientSize.Width - 85, 8 );
			panel.Controls.Add( ok );
			panel.Controls.Add( cancel );

			form.AcceptButton = ok;
			form.CancelButton = cancel;
			return panel;
		}

		/// <summary>
		/// Sets the user control that edits the object (instead of the one the object offers); called before the form loads.
		/// </summary>
		public void SetUserControl( UserControlBase userControl )
		{
			m_UserControl = userControl;
		}

		protected override void OnLoad( EventArgs e )
		{
			// A control set by SetUserControl takes precedence over the one the object offers.
			if( m_UserControl == null && m_ObjectIn is IUserControlSupport )
				m_UserControl = ((IUserControlSupport)m_ObjectIn).GetUserControl();

			if( m_UserControl != null )
			{
				m_UserControl.Dock = DockStyle.Fill;
				Controls.Add( m_UserControl );
				// Bringing it to the front makes it dock last, so Fill takes only the space left
				// above the bottom panel.
				m_UserControl.BringToFront();
				// The control receives m_ObjectIn itself and keeps its own copy.
				m_UserControl.UpdateFromObject( m_ObjectIn );

				string sCaption = m_UserControl.GetCaption();
				// A caption set by the caller is kept.
				if( Text.Length == 0 )
					Text = sCaption;
			}
			else
			{
				// An object that is not ICloneable is edited in place by the grid.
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

			// Cancel, or closing the form, returns the original value.
			if( result != DialogResult.OK )
				return inObj;

			// m_ObjectOut is a plain field, so it can still be read after Dispose.
			return editor.m_ObjectOut;
		}
	}
}
