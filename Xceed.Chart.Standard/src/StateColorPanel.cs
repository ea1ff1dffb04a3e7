/*
 * A ColorPanel that switches between two colors by selection state, writing the chosen color into
 * the base color field just before the base class paints.
 */
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace Xceed.Chart.Standard
{
	internal class StateColorPanel : ColorPanel
	{
		private Color m_ColorChecked	= Color.Empty	;
		private Color m_ColorUnchecked	= Color.Empty	;


		public StateColorPanel( ImageSelector imageSelector, Color colorChecked, Color colorUnchecked, int nDistanceFromBorder ) : base( imageSelector, colorChecked, nDistanceFromBorder )
		{
			m_ColorChecked = colorChecked;
			m_ColorUnchecked = colorUnchecked;				
		}



		public override void OnPanelPaintContents( Graphics graphics )
		{			
			// Both the selected and the track-selected states count as checked, and every other
			// state uses the unchecked color.
			if( PanelState == PanelState.psTrackSelected || PanelState == PanelState.psSelected )
				base.m_Color = m_ColorChecked;
			else
				base.m_Color = m_ColorUnchecked;
			
			base.OnPanelPaintContents( graphics );
		}
	}
}
