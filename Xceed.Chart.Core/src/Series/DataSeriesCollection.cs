using System;
using System.Collections;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// The data series of a series, as GetDataSeries returns them.
	/// </summary>
	public class DataSeriesCollection : ArrayList
	{
		public DataSeriesCollection()
		{
		}

		/// <summary>
		/// True when all the data series hold the same number of values.
		/// </summary>
		public bool IsAligned()
		{
			// A collection of fewer than two series is always aligned.
			for ( int i = 1; i < Count; i++ )
			{
				if ( ( (DataSeries) this[ i ] ).Count != ( (DataSeries) this[ 0 ] ).Count )
					return false;
			}

			return true;
		}

		/// <summary>
		/// Pads the shorter data series with empty values up to the length of the longest.
		/// </summary>
		public void Align()
		{
			// For counts 3, 5 and 0, all three become 5; an empty collection is left as it is.
			int nMax = 0;

			foreach ( DataSeries ds in this )
				nMax = Math.Max( nMax, ds.Count );

			foreach ( DataSeries ds in this )
				ds.FillToCount( nMax );
		}
	}
}
