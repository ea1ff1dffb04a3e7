// Stand-in for the chart library's OpenGL/GDI renderer (GraphicsDeviceBase, its camera, text and backplane
// renderers). Not a renderer: drawing calls draw nothing; what callers read back is computed simply (text measured
// with System.Drawing, Project/UnProject a plain orthographic mapping through the View's settings).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Xceed.Chart.GraphicsCore
{
	public abstract class GraphicsDeviceBase
	{
		public Padding m_CameraViewportMargin;
		public SceneCamera Camera;
		public SceneTextRenderer TextRenderer;
		public SceneBackplaneRenderer BackplaneRenderer;
		internal Size m_SurfaceDimensions;

		protected GraphicsDeviceBase() : this( new Size( 400, 300 ) )
		{
		}

		protected GraphicsDeviceBase( Size szSurface )
		{
			m_SurfaceDimensions = szSurface;
			Camera = new SceneCamera( this );
			TextRenderer = new SceneTextRenderer();
			BackplaneRenderer = new SceneBackplaneRenderer();
		}

		public Size CameraSurfaceDimensions
		{
			get { return m_SurfaceDimensions; }
		}

		// the rectangle of the surface left inside the margins
		internal Rectangle CameraViewport
		{
			get
			{
				return new Rectangle( m_CameraViewportMargin.Left, m_CameraViewportMargin.Top,
					m_SurfaceDimensions.Width - m_CameraViewportMargin.Horizontal,
					m_SurfaceDimensions.Height - m_CameraViewportMargin.Vertical );
			}
		}

		// the object that receives the mouse events of what is drawn next: nothing is drawn, no events come
		public void SetEventSink( Interactivity interactivity, int nIndex )
		{
		}

		// the natural size of the fill's image, empty when it has none
		public SizeF GetImageBestSize( FillEffect fillEffect )
		{
			if( fillEffect == null || fillEffect.m_Image == null )
				return SizeF.Empty;

			return fillEffect.m_Image.Size;
		}

		// model -> client (surface) coordinates; z is the depth in [0, 1], 0 nearest
		public void Project( ViewBase view, ref Vector vecModel, ref Vector vecClient )
		{
			vecClient = Camera.Project( view, vecModel );
		}

		public bool UnProject( ViewBase view, ref Vector vecClient, ref Vector vecModel )
		{
			return Camera.UnProject( view, vecClient, ref vecModel );
		}

		// client coordinates relative to the viewport, x and y rounded to whole pixels
		public void ProjectIntRelativeToViewport( ViewBase view, ref Vector vecModel, ref Vector vecViewport )
		{
			Vector v = Camera.Project( view, vecModel );
			vecViewport.x = ( float )Math.Round( v.x - m_CameraViewportMargin.Left );
			vecViewport.y = ( float )Math.Round( v.y - m_CameraViewportMargin.Top );
			vecViewport.z = v.z;
		}

		// what the Preview control shows: the outline of a unit box seen through the view, at half the preview's size
		public virtual void RenderPreview( Graphics graphics, Rectangle bounds, ViewBase view, Background background )
		{
			if( view == null || bounds.Width <= 0 || bounds.Height <= 0 )
				return;

			m_SurfaceDimensions = bounds.Size;
			m_CameraViewportMargin = new Padding( 0 );
			Camera.m_vecSceneOffset = new Vector();
			Camera.m_vecSceneDimensions = new Vector( 2, 2, 2 );
			Camera.m_bFlat = false;

			PointF[] arrCorners = new PointF[8];
			for( int i = 0; i < 8; i++ )
			{
				Vector v = new Vector( ( i & 1 ) - 0.5f, ( ( i >> 1 ) & 1 ) - 0.5f, ( ( i >> 2 ) & 1 ) - 0.5f );
				v = Camera.Project( view, v );
				arrCorners[i] = new PointF( bounds.X + v.x, bounds.Y + v.y );
			}

			for( int i = 0; i < 8; i++ )
			{
				for( int nBit = 1; nBit < 8; nBit <<= 1 )
				{
					if( ( i & nBit ) == 0 )
						graphics.DrawLine( Pens.Gray, arrCorners[i], arrCorners[i | nBit] );
				}
			}
		}
	}

	// The camera of a scene: where the chart's scene stands (set by the chart before it renders) and how it fits
	// into the device's viewport.
	public class SceneCamera
	{
		public Vector m_vecSceneOffset;
		public Vector m_vecSceneDimensions;
		public float m_fModelScaleX;
		public float m_fModelScaleY;
		internal bool m_bFlat;
		internal GraphicsDeviceBase m_Device;
		internal ViewBase m_View;

		public SceneCamera( GraphicsDeviceBase device )
		{
			m_Device = device;
			m_vecSceneDimensions = new Vector( 1, 1, 1 );
		}

		// 2D scenes: the chart lies flat in the viewport
		public void Activate( ViewBase view, bool bUseViewMargins )
		{
			m_bFlat = true;
			Setup( view, bUseViewMargins );
		}

		// 3D scenes: the chart is turned by the view's rotation, elevation and viewer rotation
		public void Activate( ViewBase view, bool bUseViewMargins, bool bUseDepth )
		{
			m_bFlat = !bUseDepth;
			Setup( view, bUseViewMargins );
		}

		// the view's 2D mapping (ViewBase.Project) follows the camera
		public void StoreProjection()
		{
			m_View.m_ptProjectOrigin = GetOrigin();
			m_View.m_fProjectScale = m_fModelScaleX;
		}

		private void Setup( ViewBase view, bool bUseViewMargins )
		{
			m_View = view;
			m_Device.m_CameraViewportMargin = new Padding( 0 );

			// with automatic margins the chart fills the surface; otherwise it takes the view's margins (percent)
			if( bUseViewMargins && view.m_nMarginMode != MarginMode.AutomaticMargins )
			{
				Size szSurface = m_Device.m_SurfaceDimensions;
				RectangleF rcMargins = view.m_Margins;
				int nLeft = ( int )( rcMargins.X * szSurface.Width / 100 );
				int nTop = ( int )( rcMargins.Y * szSurface.Height / 100 );
				int nRight = szSurface.Width - nLeft - ( int )( rcMargins.Width * szSurface.Width / 100 );
				int nBottom = szSurface.Height - nTop - ( int )( rcMargins.Height * szSurface.Height / 100 );

				m_Device.m_CameraViewportMargin = new Padding( nLeft, nTop, Math.Max( 0, nRight ), Math.Max( 0, nBottom ) );
			}

			SizeF szScale = GetScale( view );
			m_fModelScaleX = szScale.Width;
			m_fModelScaleY = szScale.Height;
			StoreProjection();
		}

		// pixels per model unit: the scene's width and height fit into the viewport (stretched to it when the
		// view's margin mode says Stretch), times the zoom
		internal SizeF GetScale( ViewBase view )
		{
			Rectangle rcViewport = m_Device.CameraViewport;
			float fWidth = m_vecSceneDimensions.x > 0 ? m_vecSceneDimensions.x : 1;
			float fHeight = m_vecSceneDimensions.y > 0 ? m_vecSceneDimensions.y : 1;
			float fZoom = view != null ? view.m_fZoom / 100f : 1;
			float fScaleX = Math.Max( 0, rcViewport.Width / fWidth ) * fZoom;
			float fScaleY = Math.Max( 0, rcViewport.Height / fHeight ) * fZoom;

			if( view != null && view.m_nMarginMode == MarginMode.Stretch )
				return new SizeF( fScaleX, fScaleY );

			float fScale = Math.Min( fScaleX, fScaleY );
			return new SizeF( fScale, fScale );
		}

		// the client point of the model origin (2D)
		internal PointF GetOrigin()
		{
			Rectangle rcViewport = m_Device.CameraViewport;

			return new PointF( rcViewport.X + rcViewport.Width / 2f + m_vecSceneOffset.x * m_fModelScaleX,
				rcViewport.Y + rcViewport.Height / 2f - m_vecSceneOffset.y * m_fModelScaleY );
		}

		private float GetDepthRange()
		{
			float fRange = m_vecSceneDimensions.GetLength();
			return fRange > 0 ? fRange : 1;
		}

		internal Vector Project( ViewBase view, Vector vecModel )
		{
			Vector v = new Vector();
			v.Add( ref vecModel, ref m_vecSceneOffset );

			if( !m_bFlat && view != null )
			{
				Rotate( ref v, view.m_fRotation, 1 );
				Rotate( ref v, view.m_fElevation, 0 );
				Rotate( ref v, view.m_fViewerRotation, 2 );

				if( view.m_nProjection == ProjectionType.Orthogonal )
				{
					v.x -= v.z * view.m_fXDepth;
					v.y -= v.z * view.m_fYDepth;
				}
			}

			SizeF szScale = GetScale( view );
			Rectangle rcViewport = m_Device.CameraViewport;

			return new Vector( rcViewport.X + rcViewport.Width / 2f + v.x * szScale.Width,
				rcViewport.Y + rcViewport.Height / 2f - v.y * szScale.Height,
				0.5f - v.z / GetDepthRange() );
		}

		internal bool UnProject( ViewBase view, Vector vecClient, ref Vector vecModel )
		{
			SizeF szScale = GetScale( view );
			if( szScale.Width == 0 || szScale.Height == 0 )
				return false;

			Rectangle rcViewport = m_Device.CameraViewport;
			Vector v = new Vector( ( vecClient.x - rcViewport.X - rcViewport.Width / 2f ) / szScale.Width,
				-( vecClient.y - rcViewport.Y - rcViewport.Height / 2f ) / szScale.Height,
				( 0.5f - vecClient.z ) * GetDepthRange() );

			if( !m_bFlat && view != null )
			{
				if( view.m_nProjection == ProjectionType.Orthogonal )
				{
					v.x += v.z * view.m_fXDepth;
					v.y += v.z * view.m_fYDepth;
				}

				Rotate( ref v, -view.m_fViewerRotation, 2 );
				Rotate( ref v, -view.m_fElevation, 0 );
				Rotate( ref v, -view.m_fRotation, 1 );
			}

			vecModel.Subtract( ref v, ref m_vecSceneOffset );
			return true;
		}

		// turns v by fDegrees around the axis nAxis (0 = x, 1 = y, 2 = z)
		private static void Rotate( ref Vector v, float fDegrees, int nAxis )
		{
			if( fDegrees == 0 )
				return;

			double dAngle = fDegrees * Math.PI / 180;
			float fCos = ( float )Math.Cos( dAngle );
			float fSin = ( float )Math.Sin( dAngle );
			float fX = v.x, fY = v.y, fZ = v.z;

			switch( nAxis )
			{
				case 0: v.y = fY * fCos - fZ * fSin; v.z = fY * fSin + fZ * fCos; break;
				case 1: v.x = fX * fCos + fZ * fSin; v.z = -fX * fSin + fZ * fCos; break;
				default: v.x = fX * fCos - fY * fSin; v.y = fX * fSin + fY * fCos; break;
			}
		}
	}

	// Texts are measured with System.Drawing and not drawn.
	public class SceneTextRenderer
	{
		private static Graphics s_MeasureGraphics;

		public void Render( TextBase text, PointF ptPosition, float fDepth, string sText )
		{
		}

		public void Render( TextBase text, RectangleF rcPosition, float fDepth, string sText )
		{
		}

		public SizeF MeasureString( TextBase text, string sText )
		{
			if( s_MeasureGraphics == null )
				s_MeasureGraphics = Graphics.FromImage( new Bitmap( 1, 1 ) );

			return s_MeasureGraphics.MeasureString( sText, text.m_Font, PointF.Empty, text.m_StringFormat );
		}
	}

	public class SceneBackplaneRenderer
	{
		public void Render( BackplaneBase backplane, RectangleF rcBounds, float fDepth, bool bTransparent )
		{
		}
	}
}
