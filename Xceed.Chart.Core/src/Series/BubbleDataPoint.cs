using System;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// A bubble being drawn: its size follows its value in the Sizes data series.
	/// </summary>
	public class BubbleDataPoint : DataPoint
	{
		public BubbleDataPoint()
		{
		}

		internal override void Calculate()
		{
			BubbleSeries series = (BubbleSeries) m_Series;
			// Points with no fill or line of their own take the series' bubble fill and border.
			ApplyAppearance( series.m_BubbleFillEffect, series.m_BubbleBorder );
		}

		/// <summary>
		/// The size of the bubble in model units: its size value mapped from the series' range of sizes
		/// onto MinSize..MaxSize (CalculateBubbleScale).
		/// </summary>
		internal float GetBubbleSize()
		{
			BubbleSeries series = (BubbleSeries) m_Series;
			object oSize = series.m_Sizes.GetValueForIndex( m_nIndex );
			// An empty size draws the smallest bubble.
			if ( oSize == DBNull.Value )
				return series.m_fRealMinSize;

			// With a virtual minimum of 10, a real minimum of 2 and a scale of 0.5, a size of 30
			// gives 2 + 20 * 0.5 = 12.
			double dSize = CommonFunctions.ToDouble( oSize ) - series.m_dVirtMinSize;
			return (float) ( series.m_fRealMinSize + dSize * series.m_dBubbleScale );
		}
	}
}
