using System;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// The fill effects and line properties of a series' data points, one per data point;
	/// a data point without one takes the series' own.
	/// </summary>
	[Serializable]
	public class Appearance
	{
		internal DataSeries m_FillEffects;
		internal DataSeries m_LineProperties;

		public Appearance()
		{
			// Both are Object series so any value fits; ApplyAppearance reads them with "as", so
			// an entry of another type falls back to the series' own.
			m_FillEffects = new DataSeries( DataSeriesType.Object, "Fill Effects", DataSeriesMask.FillEffects );
			m_LineProperties = new DataSeries( DataSeriesType.Object, "Line Properties", DataSeriesMask.LineProperties );
		}

		public DataSeries FillEffects
		{
			get { return m_FillEffects; }
		}

		public DataSeries LineProperties
		{
			get { return m_LineProperties; }
		}
	}
}
