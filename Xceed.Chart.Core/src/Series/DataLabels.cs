using System;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Standard;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// The labels drawn at a series' data points: their format, text and arrow.
	/// </summary>
	[Serializable]
	public class DataLabels
	{
		internal bool m_bVisible;
		internal string m_sFormat;
		internal ChartText m_Text;
		internal LineProperties m_ArrowLine;
		internal float m_fArrowLength;

		public DataLabels()
		{
			m_bVisible = true;
			m_sFormat = "<value>";
			m_Text = new ChartText();
			m_Text.VertAlign = VertAlign.Above;
			m_ArrowLine = new LineProperties();
			// In model units; DataPoint.GetLabelEndVector turns it downwards for points that go
			// down.
			m_fArrowLength = 2f;
		}

		/// <summary>
		/// The index is not used here: labels are drawn at every point or at none.
		/// </summary>
		internal bool MustDrawAtIndex( int index )
		{
			return m_bVisible;
		}
	}
}
