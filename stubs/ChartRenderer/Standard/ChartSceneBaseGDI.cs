// Stand-in for the chart library's GDI renderer (the 2D scene base, the preview scene and the 2D shapes).
// Not a renderer: drawing calls draw nothing; the model-to-device mapping is computed simply from the camera.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Xceed.Chart.GraphicsCore;

namespace Xceed.Chart.Graphics2D
{
	public class ChartSceneBaseGDI : GraphicsDeviceBase
	{
		public float m_fModelScaleX;
		public float m_fModelScaleY;
		public SmoothingMode SmoothingMode;

		// a 2D scene: its chart lies flat in the viewport
		public ChartSceneBaseGDI()
		{
			Camera.m_bFlat = true;
		}

		public ChartSceneBaseGDI( Size szSurface ) : base( szSurface )
		{
			Camera.m_bFlat = true;
		}

		// moves fPos to the pixel grid of the range [fBegin, fEnd]
		public static void AlignSegment( ref float fPos, float fSize, float fBegin, float fEnd )
		{
			float fOrigin = Math.Min( fBegin, fEnd );
			fPos = fOrigin + ( float )Math.Round( fPos - fOrigin );
		}

		public float ModelScaleXNR( float fX )
		{
			return Camera.GetOrigin().X + fX * m_fModelScaleX;
		}

		public float ModelScaleYNR( float fY )
		{
			return Camera.GetOrigin().Y - fY * m_fModelScaleY;
		}

		public float ModelScaleX( float fX )
		{
			return ( float )Math.Round( ModelScaleXNR( fX ) );
		}

		public float ModelScaleY( float fY )
		{
			return ( float )Math.Round( ModelScaleYNR( fY ) );
		}

		public Vector ModelScale( Vector v )
		{
			return new Vector( ModelScaleX( v.x ), ModelScaleY( v.y ), v.z );
		}

		public SizeF ModelScaleSizeNR( float fWidth, float fHeight )
		{
			return new SizeF( fWidth * m_fModelScaleX, fHeight * m_fModelScaleY );
		}

		public SizeF ModelScaleSize( float fWidth, float fHeight )
		{
			return new SizeF( ( float )Math.Round( fWidth * m_fModelScaleX ), ( float )Math.Round( fHeight * m_fModelScaleY ) );
		}

		// the device rectangle of the model rectangle whose bottom left corner is (fX, fY)
		public RectangleF MapRectNR( float fX, float fY, float fWidth, float fHeight )
		{
			SizeF size = ModelScaleSizeNR( fWidth, fHeight );
			return new RectangleF( ModelScaleXNR( fX ), ModelScaleYNR( fY + fHeight ), size.Width, size.Height );
		}

		public RectangleF MapRect( float fX, float fY, float fWidth, float fHeight )
		{
			float fLeft = ModelScaleX( fX );
			float fTop = ModelScaleY( fY + fHeight );
			return new RectangleF( fLeft, fTop, ModelScaleX( fX + fWidth ) - fLeft, ModelScaleY( fY ) - fTop );
		}

		// the fill, line and clip of what is drawn next: nothing is drawn
		public void ActivateFillEffect( FillEffect fillEffect )
		{
		}

		public void ActivateLineProperties( LineProperties lineProperties, int nIndex )
		{
		}

		public void SetClipRect( RectangleF rcClip )
		{
		}

		public void ResetClipRect()
		{
		}
	}

	// The device of the Preview controls (frame and view editors).
	public class PreviewSceneGDI : ChartSceneBaseGDI
	{
		public PreviewSceneGDI()
		{
		}
	}
}

namespace Xceed.Chart.Graphics2D.Shapes
{
	// A 2D shape of a GDI scene, placed in m_Rect (device coordinates); drawn by nothing.
	public class ShapeBase
	{
		public RectangleF m_Rect;
		public float m_fElevation;

		public virtual void Render()
		{
		}

		public virtual void RenderShadow()
		{
		}
	}
}
