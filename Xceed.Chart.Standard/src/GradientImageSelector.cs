/*
 * Fills an image selector with gradient preview panels, one per gradient variant, for one gradient
 * style and a pair of colors. Both constructors and each property setter call Init, which disposes
 * the current panels, builds new ones (four, or two for Ellipse), restores the earlier selection
 * clamped to the new count, and has the base lay the panels out again.
 */
using System;
using System.Drawing;
using Xceed.Chart.GraphicsCore;


namespace Xceed.Chart.Standard
{
	internal class GradientImageSelector : ImageSelector
	{
    protected GradientStyle m_nGradientStyle;
    protected Color         m_beginColor;
    protected Color         m_endColor;
    
		public GradientImageSelector( Size panelSize, Size panelDistance, LayoutStrategy layoutStrategy, GradientStyle nGradientStyle, Color startColor, Color endColor ) : base (panelSize, panelDistance, layoutStrategy )
		{
      m_nGradientStyle  = nGradientStyle;
      m_beginColor      = startColor;
      m_endColor        = endColor;

			Init();
		}

		/// <summary>
		/// The default selector uses 40 by 40 panels spaced 2 apart in a horizontal overflow
		/// layout, with a white-to-black Strip gradient.
		/// </summary>
		public GradientImageSelector() : base( new Size(40,40), new Size(2,2), LayoutStrategy.lsHorizontalOverflow )
		{
      m_nGradientStyle  = GradientStyle.Strip;
      m_beginColor      = Color.White;
      m_endColor        = Color.Black;

			Init();
    }

    public GradientStyle GradientStyle
    {
      get{ return m_nGradientStyle; }
      set{ m_nGradientStyle = value; Init(); }
    }

    public Color BeginColor
    {
      get{ return m_beginColor; }
      set{ m_beginColor = value; Init();  }
    }
    
    public Color EndColor
    {
      get{ return m_endColor; }
      set{ m_endColor = value; Init(); }
    }

		protected void Init()
		{
			int i;
			GradientPanel panel;
			int nPanelsCount = 4;

			// remove the old image panels
			for( i=0; i<m_arrPanels.Count; i++ )
			{
				// Every panel in the list must be a GradientPanel, or this cast throws.
				panel = (GradientPanel)m_arrPanels[i];
				panel.Dispose();
			}

			// The selection is read before Clear so it can be restored after the rebuild; -1 means
			// nothing is selected.
			int nSelectedPanelIndex = SelectedPanelIndex;
			m_arrPanels.Clear();


      if( m_nGradientStyle == GradientStyle.Ellipse )
        nPanelsCount = 2;

			for
			(
				int var=0;
				var < nPanelsCount;
				var++
			)
			{
				// The loop counter becomes the variant, so panel i shows variant i, drawn 4 pixels
				// in from its border.
				panel = new GradientPanel(this, 4, m_nGradientStyle, (GradientVariant)var, m_beginColor, m_endColor );
				m_arrPanels.Add( panel );
			}

			// restore the selected panel index
			if( nSelectedPanelIndex != -1 )
			{
				// Example: panel 3 selected and the style changed to Ellipse gives two panels, so
				// the selection becomes 1.
				if( nSelectedPanelIndex >= nPanelsCount )
					nSelectedPanelIndex = nPanelsCount - 1;
				if( nSelectedPanelIndex >= 0 && nSelectedPanelIndex < m_arrPanels.Count )
					this.SelectedPanelIndex = nSelectedPanelIndex;
			}

			RearrangePanels();
		}
	}
}
