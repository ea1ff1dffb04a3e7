using System;
using System.Runtime.InteropServices;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// A pie: it is drawn alone in its chart, without axes or walls.
	/// </summary>
	[Serializable]
	[ClassInterface( ClassInterfaceType.AutoDual )]
	public class PieSeries : SeriesBase
	{
		public PieSeries()
		{
		}

		internal override SeriesType GetSeriesType()
		{
			return SeriesType.Pie;
		}

		internal override string GetSeriesTypeStr()
		{
			return "Pie";
		}

		internal override SeriesTolerance GetSeriesTolerance()
		{
			// None makes DetermineTolerance hand the chart to this series alone when it is the
			// first visible series that does not tolerate all others.
			return SeriesTolerance.None;
		}
	}
}
