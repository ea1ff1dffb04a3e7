using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Xceed.Chart.GraphicsCore
{
	// The lighting of a 3D scene, one of the predefined schemes (the renderer stand-in does not light).
	[Serializable]
	public class LightModel
	{
		public LightScheme m_nPredefinedScheme;

		public void SetPredefinedScheme( LightScheme scheme )
		{
			m_nPredefinedScheme = scheme;
		}
	}

	// A gradient between two colors: along a strip (variants: horizontal, vertical, diagonal up, diagonal down)
	// or from the center of an ellipse (variants: begin color at the center, end color at the center).
	public class GradientFill
	{
		protected GradientStyle m_nStyle;
		protected GradientVariant m_nVariant;
		protected Color m_BeginColor;
		protected Color m_EndColor;

		public GradientFill( GradientStyle style, GradientVariant variant, Color beginColor, Color endColor )
		{
			m_nStyle = style;
			m_nVariant = variant;
			m_BeginColor = beginColor;
			m_EndColor = endColor;
		}

		public Bitmap GetBitmap( Size szBitmap, PixelFormat pixelFormat )
		{
			// A Bitmap cannot have a zero width or height, so each side is at least 1 pixel: a 0 x
			// 0 request gives a 1 x 1 bitmap. The caller owns the returned bitmap.
			Bitmap bitmap = new Bitmap( Math.Max( 1, szBitmap.Width ), Math.Max( 1, szBitmap.Height ), pixelFormat );

			using( Graphics graphics = Graphics.FromImage( bitmap ) )
				Fill( graphics, new Rectangle( 0, 0, bitmap.Width, bitmap.Height ) );

			return bitmap;
		}

		// the gradient as a preview; with bShowAlpha over a checkerboard, so that its transparency shows
		public Bitmap CreatePreviewBitmap( Size szBitmap, bool bShowAlpha )
		{
			Bitmap bitmap = new Bitmap( Math.Max( 1, szBitmap.Width ), Math.Max( 1, szBitmap.Height ), PixelFormat.Format32bppArgb );
			Rectangle rect = new Rectangle( 0, 0, bitmap.Width, bitmap.Height );

			using( Graphics graphics = Graphics.FromImage( bitmap ) )
			{
				if( bShowAlpha )
				{
					// The checkerboard goes down first, so a gradient with alpha blends over it
					// instead of over an empty bitmap.
					using( HatchBrush checker = new HatchBrush( HatchStyle.LargeCheckerBoard, Color.Gray, Color.White ) )
						graphics.FillRectangle( checker, rect );
				}

				Fill( graphics, rect );
			}

			return bitmap;
		}

		private void Fill( Graphics graphics, Rectangle rect )
		{
			if( m_nStyle == GradientStyle.Ellipse )
			{
				using( GraphicsPath path = new GraphicsPath() )
				{
					path.AddEllipse( rect );

					using( PathGradientBrush brush = new PathGradientBrush( path ) )
					{
						// Only Variant1 puts the begin color at the center; every other variant
						// puts the end color there.
						bool bBeginInside = m_nVariant == GradientVariant.Variant1;
						brush.CenterColor = bBeginInside ? m_BeginColor : m_EndColor;
						brush.SurroundColors = new Color[] { bBeginInside ? m_EndColor : m_BeginColor };

						// The rectangle is first filled with the outer color, so the corners
						// outside the ellipse match its edge.
						using( SolidBrush outside = new SolidBrush( bBeginInside ? m_EndColor : m_BeginColor ) )
							graphics.FillRectangle( outside, rect );

						graphics.FillPath( brush, path );
					}
				}

				return;
			}

			// LinearGradientBrush takes degrees, turning clockwise from the x axis. Variant1 runs
			// horizontally (0), Variant2 vertically (90), Variant3 and Variant4 diagonally at -45
			// and 45. Strip, and any style other than Ellipse, ends up here.
			float fAngle = 0;
			switch( m_nVariant )
			{
				case GradientVariant.Variant2: fAngle = 90; break;
				case GradientVariant.Variant3: fAngle = -45; break;
				case GradientVariant.Variant4: fAngle = 45; break;
			}

			using( LinearGradientBrush brush = new LinearGradientBrush( rect, m_BeginColor, m_EndColor, fAngle ) )
				graphics.FillRectangle( brush, rect );
		}
	}
}
