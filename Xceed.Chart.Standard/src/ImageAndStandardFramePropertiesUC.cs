/*
 * Edit panel for either a StandardFrame or an ImageFrame. UpdateFromObject clones the incoming
 * frame into the preview's background, records the frame type and shows that clone in the property
 * grid. Grid edits change the clone directly, and each change redraws the preview. UpdateObject
 * returns a further clone of whichever frame the preview holds. The preview device is set in the
 * constructor and initialized on Load.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Graphics2D;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Standard
{
  [ System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never ) ]
  public class ImageAndStandardFramePropertiesUC : Xceed.Chart.Utilities.UserControlBase
	{
    private Panel panel1;
    private GroupBox groupBox1;
    public Xceed.Chart.GraphicsCore.Preview m_Preview;
    private PropertyGrid PropertyGrid;
    private System.ComponentModel.Container components = null;

    public ImageAndStandardFramePropertiesUC()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // The GDI scene device is attached as soon as the designer has created the preview;
      // InitDevice waits for the Load event.
      m_Preview.SetDevice( new Xceed.Chart.Graphics2D.PreviewSceneGDI() );
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }

        // The preview is disposed here as well as the designer's components container.
        this.m_Preview.Dispose();
      }

      base.Dispose( disposing );
    }

    /// <summary>
    /// The caption follows the preview's frame type; no frame gives an empty caption.
    /// </summary>
    public override string GetCaption()
    {
      switch( m_Preview.m_Background.m_FrameType )
      {
        case FrameType.ftImageFrame:
          return "Image Frame Editor";

        case FrameType.ftStandardFrame:
          return "Standard Frame Editor";

        default:
          return "";
      }
    }

    public override void UpdateObject( ref object obj )
    {
      // An image frame type returns an image frame clone. Any other type, including no frame,
      // returns a standard frame clone or null, so after UpdateFromObject(null) the result is
      // null.
      switch( m_Preview.m_Background.m_FrameType )
      {
        case FrameType.ftImageFrame:
        {
          obj = m_Preview.m_Background.m_ImageFrame.Clone();
          break;
        }

        default:
        {
          obj = m_Preview.m_Background.m_StandardFrame == null ? null : m_Preview.m_Background.m_StandardFrame.Clone();
          break;
        }
      }
    }
    
    public override void UpdateFromObject( object obj )
    {
      // A null input clears both frames and the grid, so the preview shows no frame.
      if( obj == null )
      {
        m_Preview.m_Background.m_FrameType     = FrameType.ftNoFrame;
        m_Preview.m_Background.m_StandardFrame = null;
        m_Preview.m_Background.m_ImageFrame    = null;
        PropertyGrid.SelectedObject            = null;
      }
      else
      {
        if( obj is StandardFrame )
        {
          // The caller's object is cloned, so grid edits stay off it until UpdateObject hands back
          // a copy. An object of neither frame type leaves the preview state as it was but still
          // refreshes it.
          StandardFrame framebase = ( StandardFrame )((StandardFrame)obj).Clone();
          m_Preview.m_Background.m_StandardFrame = framebase;
          m_Preview.m_Background.m_FrameType = FrameType.ftStandardFrame;
          PropertyGrid.SelectedObject = framebase;
        }
        else
        {
          if( obj is ImageFrame )
          {
            ImageFrame framebase = ( ImageFrame )((ImageFrame)obj).Clone();
            m_Preview.m_Background.m_ImageFrame = framebase;
            m_Preview.m_Background.m_FrameType = FrameType.ftImageFrame;
            PropertyGrid.SelectedObject = framebase;
          }
        }
      }

      m_Preview.RefreshPreview();    
    }          

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.panel1 = new System.Windows.Forms.Panel();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.m_Preview = new Xceed.Chart.GraphicsCore.Preview();
      this.PropertyGrid = new System.Windows.Forms.PropertyGrid();
      this.panel1.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add( this.groupBox1 );
      this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
      this.panel1.Location = new System.Drawing.Point(274, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(199, 376);
      this.panel1.TabIndex = 16;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add( this.m_Preview );
      this.groupBox1.Location = new System.Drawing.Point(8, 8);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(184, 186);
      this.groupBox1.TabIndex = 9;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Preview";
      // 
      // m_Preview
      // 
      this.m_Preview.Location = new System.Drawing.Point(9, 17);
      this.m_Preview.Name = "m_Preview";
      this.m_Preview.Size = new System.Drawing.Size(165, 153);
      this.m_Preview.TabIndex = 9;
      this.m_Preview.TabStop = false;
      // 
      // PropertyGrid
      // 
      this.PropertyGrid.CommandsVisibleIfAvailable = true;
      this.PropertyGrid.Cursor = System.Windows.Forms.Cursors.HSplit;
      this.PropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.PropertyGrid.LargeButtons = false;
      this.PropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
      this.PropertyGrid.Location = new System.Drawing.Point(0, 0);
      this.PropertyGrid.Name = "PropertyGrid";
      this.PropertyGrid.Size = new System.Drawing.Size(274, 376);
      this.PropertyGrid.TabIndex = 17;
      this.PropertyGrid.Text = "PropertyGrid";
      this.PropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
      this.PropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
      this.PropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler( this.PropertyGrid_PropertyValueChanged );
      // 
      // ImageAndStandardFramePropertiesUC
      // 
      this.Controls.Add( this.PropertyGrid );
      this.Controls.Add( this.panel1 );
      this.Name = "ImageAndStandardFramePropertiesUC";
      this.Size = new System.Drawing.Size(473, 376);
      this.Load += new System.EventHandler(this.ImageAndStandardFramePropertiesUC_Load);
      this.panel1.ResumeLayout( false );
      this.groupBox1.ResumeLayout( false );
      this.ResumeLayout( false );

    }
    #endregion

    /// <summary>
    /// Every property change in the grid redraws the preview from the edited clone.
    /// </summary>
    private void PropertyGrid_PropertyValueChanged( object s, System.Windows.Forms.PropertyValueChangedEventArgs e )
    {
      this.m_Preview.RefreshPreview();
    }

    private void ImageAndStandardFramePropertiesUC_Load(object sender, System.EventArgs e)
    {
      this.m_Preview.InitDevice();
    }
  }
}
