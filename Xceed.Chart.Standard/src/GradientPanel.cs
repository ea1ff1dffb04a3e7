/*
 * Draws one gradient variant as a bitmap for an image selector. The bitmap is rebuilt on each
 * request, and SetAlpha calls the base Clear after changing the alpha of both colors.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Xceed.Chart.GraphicsCore;


namespace Xceed.Chart.Standard
{
	internal class GradientPanel : BitmapPanel
	{
    protected GradientStyle     m_nGradientStyle;
    protected GradientVariant   m_nGradientVariant;
    protected Color             m_BeginColor;
    protected Color             m_EndColor;

		public GradientPanel( ImageSelector imageSelector, int nDistanceFromBorder, GradientStyle gradientStyle, GradientVariant gradientVariant, Color beginColor, Color endColor ) : base( imageSelector, nDistanceFromBorder)
		{
      m_nGradientStyle    = gradientStyle;
      m_nGradientVariant  = gradientVariant;
      m_BeginColor        = beginColor;
      m_EndColor          = endColor;
		}

		protected override void OnRequestBitmap(Size szBitmapSize)
		{
			if( m_Bitmap != null )
				m_Bitmap.Dispose();

      GradientFill fill;
      // The preview bitmap keeps transparency only when the alpha channel is enabled and at least
      // one color is not fully opaque. Otherwise both colors are forced to alpha 255 and drawn
      // into a 32bpp ARGB bitmap, so a color with alpha 128 shows opaque when the channel is off.
      if( m_bEnableAlphaChannel == true && ( m_BeginColor.A != 255 || m_EndColor.A != 255 ) )
      {
        fill    = new GradientFill( m_nGradientStyle, m_nGradientVariant, m_BeginColor, m_EndColor );
        m_Bitmap  = fill.CreatePreviewBitmap( szBitmapSize, true );            
      }
      else
      {
        fill    = new GradientFill( m_nGradientStyle, m_nGradientVariant, Color.FromArgb( 255, m_BeginColor ), Color.FromArgb( 255, m_EndColor ) );
        m_Bitmap  = fill.GetBitmap( szBitmapSize, PixelFormat.Format32bppArgb );  
      }      

		}

    public override object Clone()
    {
      GradientPanel CloneObject;

      // MemberwiseClone copies the bitmap reference, so it is cleared here and the clone never
      // holds the same Bitmap object as the original.
      CloneObject = ( GradientPanel )MemberwiseClone();
      if( CloneObject.m_Bitmap != null )
        CloneObject.m_Bitmap = null;

      return CloneObject;
    }
    
    public override void SetAlpha( int nAlpha )
    {
      // FromArgb(alpha, color) keeps the red, green and blue values and replaces only the alpha.
      m_BeginColor  = Color.FromArgb( nAlpha, m_BeginColor );
      m_EndColor    = Color.FromArgb( nAlpha, m_EndColor );

      Clear();            
    }
	}
}
