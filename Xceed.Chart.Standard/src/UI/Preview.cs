using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Xceed.Chart.GraphicsCore
{
	/// <summary>
	/// Shows a view and a background (frame) as the graphics device renders them.
	/// A mouse drag changes the view: rotation and elevation (trackball), zoom or viewer rotation (offset).
	/// </summary>
	[ToolboxItem(false)]
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class Preview : Control
	{
		public Xceed.Chart.Standard.View m_View;
		public Background m_Background;

		protected GraphicsDeviceBase m_Device;
		protected int m_nInteractivityMode;
		protected bool m_bDragging;
		protected Point m_ptLast;

		public Preview()
		{
			m_View = new Xceed.Chart.Standard.View();
			m_Background = new Background();
			SetStyle( ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true );
		}

		public void SetDevice( GraphicsDeviceBase device )
		{
			m_Device = device;
		}

		/// <summary>
		/// Prepares the device for this control (a GDI preview device when none was set).
		/// </summary>
		public void InitDevice()
		{
			// A device set through SetDevice beforehand is kept.
			if( m_Device == null )
				m_Device = new Xceed.Chart.Graphics2D.PreviewSceneGDI();

			RefreshPreview();
		}

		public void RefreshPreview()
		{
			Invalidate();
		}

		/// <summary>
		/// 0 - trackball (rotation, elevation), 1 - zoom, 2 - offset (viewer rotation).
		/// </summary>
		public void SetInteractivityMode( int nMode )
		{
			m_nInteractivityMode = nMode;
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			// Without a device the control only clears to its background colour.
			if( m_Device != null )
				m_Device.RenderPreview( e.Graphics, ClientRectangle, m_View, m_Background );
			else
				e.Graphics.Clear( BackColor );
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			m_bDragging = true;
			m_ptLast = new Point( e.X, e.Y );
			base.OnMouseDown( e );
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			if( m_bDragging && m_View != null )
			{
				// Deltas are taken from the previous move, so each event applies only the step
				// since then.
				int dx = e.X - m_ptLast.X;
				int dy = e.Y - m_ptLast.Y;
				m_ptLast = new Point( e.X, e.Y );

				// Any other mode changes nothing, but the preview still repaints.
				switch( m_nInteractivityMode )
				{
					case 0:
						m_View.m_fRotation += dx;
						m_View.m_fElevation += dy;
						break;
					case 1:
						// Dragging down lowers the zoom, never below 1: a zoom of 5 with dy = 10
						// gives 1.
						m_View.m_fZoom = Math.Max( 1f, m_View.m_fZoom - dy );
						break;
					case 2:
						m_View.m_fViewerRotation += dx;
						break;
				}

				RefreshPreview();
			}
			base.OnMouseMove( e );
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			m_bDragging = false;
			base.OnMouseUp( e );
		}
	}
}
