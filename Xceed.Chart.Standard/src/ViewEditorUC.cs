/*
 * A property page for editing a View. A PropertyGrid shows the View held by an embedded Preview,
 * and a right-hand panel offers predefined projections and a choice of interactivity mode for the
 * preview. UpdateFromObject loads a clone of the incoming view into the preview, and UpdateObject
 * returns another clone, so the caller gets an object separate from the one being edited. Grid
 * edits, projection choices and mouse releases on the preview each refresh the grid or the preview
 * so the two stay in step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Standard
{
	[ToolboxItem(false)]
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class ViewEditorUC : UserControlBase
	{
		public Xceed.Chart.GraphicsCore.Preview m_Preview;
		private System.Windows.Forms.PropertyGrid PropertyGrid;
		private System.Windows.Forms.ComboBox ProjectionCombo;
	
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox IModeComboBox;

		public ViewEditorUC( GraphicsDeviceBase device )
		{

			// This call is required by the Win Form Designer.
			InitializeComponent();
			// The device is only stored here; it is initialized later, in the Load handler.
			m_Preview.SetDevice( device );
		}

		public void UpdatePreviewDevice( GraphicsDeviceBase device )
		{
			m_Preview.SetDevice( device );
			// Unlike the constructor, this path initializes the new device immediately.
			m_Preview.InitDevice();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{				
				if(components != null)
				{
					components.Dispose();
				}
				
				if(m_Preview != null)
				{
					m_Preview.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.PropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.ProjectionCombo = new System.Windows.Forms.ComboBox();
			this.m_Preview = new Xceed.Chart.GraphicsCore.Preview();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.IModeComboBox = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// PropertyGrid
			// 
			this.PropertyGrid.CommandsVisibleIfAvailable = true;
			this.PropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PropertyGrid.LargeButtons = false;
			this.PropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.PropertyGrid.Name = "PropertyGrid";
			this.PropertyGrid.Size = new System.Drawing.Size(271, 376);
			this.PropertyGrid.TabIndex = 6;
			this.PropertyGrid.Text = "PropertyGrid";
			this.PropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.PropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.PropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGrid_PropertyValueChanged);
			// 
			// ProjectionCombo
			// 
			this.ProjectionCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ProjectionCombo.ItemHeight = 13;
			this.ProjectionCombo.Items.AddRange(new object[] {
																 "Orthogonal",
																 "Orthogonal Elevated",
																 "Orthogonal Horizontal Left",
																 "Orthogonal Horizontal Right",
																 "Orthogonal Half",
																 "Orthogonal Half Horizontal Left",
																 "Orthogonal Half Horizontal Right",
																 "Orthogonal Half Rotated",
																 "Orthogonal Half Elevated",
																 "Orthogonal Top",
																 "Perspective",
																 "Perspective Horizontal Left",
																 "Perspective Horizontal Right",
																 "Perspective Rotated",
																 "Perspective Elevated",
																 "Perspective Tilted"});
			this.ProjectionCombo.Location = new System.Drawing.Point(17, 272);
			this.ProjectionCombo.Name = "ProjectionCombo";
			this.ProjectionCombo.Size = new System.Drawing.Size(167, 21);
			this.ProjectionCombo.TabIndex = 0;
			this.ProjectionCombo.SelectedIndexChanged += new System.EventHandler(this.ProjectionCombo_SelectedIndexChanged);
			// 
			// m_Preview
			// 
			this.m_Preview.Location = new System.Drawing.Point(17, 27);
			this.m_Preview.Name = "m_Preview";
			this.m_Preview.Size = new System.Drawing.Size(165, 153);
			this.m_Preview.TabIndex = 8;
			this.m_Preview.TabStop = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.IModeComboBox,
																					this.label2});
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(184, 235);
			this.groupBox1.TabIndex = 9;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Preview";
			// 
			// IModeComboBox
			// 
			this.IModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.IModeComboBox.Items.AddRange(new object[] {
															   "Trackball",
															   "Zoom",
															   "Offset"});
			this.IModeComboBox.Location = new System.Drawing.Point(8, 200);
			this.IModeComboBox.Name = "IModeComboBox";
			this.IModeComboBox.Size = new System.Drawing.Size(167, 21);
			this.IModeComboBox.TabIndex = 1;
			this.IModeComboBox.SelectedIndexChanged += new System.EventHandler(this.IModeComboBox_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(7, 179);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 15);
			this.label2.TabIndex = 0;
			this.label2.Text = "Interactivity Mode:";
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.label1,
																				 this.m_Preview,
																				 this.ProjectionCombo,
																				 this.groupBox1});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel1.Location = new System.Drawing.Point(271, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(202, 376);
			this.panel1.TabIndex = 10;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(17, 251);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(169, 15);
			this.label1.TabIndex = 10;
			this.label1.Text = "Set Predefined Projection:";
			// 
			// ViewEditorUC
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.PropertyGrid,
																		  this.panel1});
			this.Name = "ViewEditorUC";
			this.Size = new System.Drawing.Size(473, 376);
			this.Load += new System.EventHandler(this.ViewEditorUC_Load);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public override void UpdateObject(ref object obj)
		{
			obj = m_Preview.m_View.Clone();
		}

		public override void UpdateFromObject(object obj)
		{
			m_Preview.m_View = (View)( ((ICloneable) obj).Clone());

			PropertyGrid.SelectedObject = m_Preview.m_View;
			// Setting -1 clears any shown projection for the new view. The change handler then
			// refreshes but skips applying a projection.
			ProjectionCombo.SelectedIndex = -1;
		}

		private void Preview_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PropertyGrid.Refresh();
		}

		private void ProjectionCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ProjectionCombo.SelectedIndex != -1)
			{
				// The combo index is cast directly to PredefinedProjection, so the item order must
				// match the enum order.
				m_Preview.m_View.SetPredefinedProjection( (PredefinedProjection)ProjectionCombo.SelectedIndex );
			}
			PropertyGrid.Refresh();
			m_Preview.RefreshPreview();
		}

		private void ViewEditorUC_Load(object sender, System.EventArgs e)
		{
			m_Preview.InitDevice();
			// Mouse interaction on the preview changes the view, so the grid is refreshed when the
			// button is released.
			m_Preview.MouseUp += new MouseEventHandler(Preview_MouseUp);
			PropertyGrid.SelectedObject = m_Preview.m_View;
			// Selecting index 0 fires the change handler, so the preview starts in the first
			// listed mode, Trackball.
			IModeComboBox.SelectedIndex = 0;
		}

		private void IModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The raw index is passed on, so it depends on the order of the combo's items.
			m_Preview.SetInteractivityMode( IModeComboBox.SelectedIndex );
		}

		private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{								
			m_Preview.RefreshPreview();		
		}
	}
}
