using System;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// How a series shows its empty (DBNull) data points: they are left out.
	/// </summary>
	[Serializable]
	public class EmptyDataPointsAppearance
	{
		/// <summary>
		/// Holds no settings; XYScatterSeries skips empty points because CalculateDataPoint returns
		/// false for them.
		/// </summary>
		public EmptyDataPointsAppearance()
		{
		}
	}
}
