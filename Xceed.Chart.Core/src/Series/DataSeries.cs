using System;
using System.Collections;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// A list of values of one kind (values, X values, labels, sizes, fill effects...) held by a series.
	/// </summary>
	[Serializable]
	public class DataSeries
	{
		internal ArrayList m_arrValues;
		internal DataSeriesType m_DataSeriesType;
		internal DataSeriesMask m_DataSeriesMask;
		internal string m_sName;
		internal ValueFormatting m_ValueFormatting;

		public DataSeries( DataSeriesType type, string name, DataSeriesMask mask )
		{
			m_arrValues = new ArrayList();
			m_DataSeriesType = type;
			m_sName = name;
			m_DataSeriesMask = mask;
			m_ValueFormatting = new ValueFormatting();
		}

		public DataSeriesType DataSeriesType
		{
			get { return m_DataSeriesType; }
		}

		public string Name
		{
			get { return m_sName; }
		}

		public int Count
		{
			get { return m_arrValues.Count; }
		}

		public object this[ int index ]
		{
			get { return m_arrValues[ index ]; }
			set { m_arrValues[ index ] = value; }
		}

		public int Add( object value )
		{
			return m_arrValues.Add( value );
		}

		/// <summary>
		/// Gets the value at the index, DBNull.Value when the index holds no value.
		/// </summary>
		public object GetValueForIndex( int index )
		{
			// Negative, out-of-range and null entries all read as DBNull.Value, so callers only
			// need to test for DBNull.
			if ( index < 0 || index >= m_arrValues.Count || m_arrValues[ index ] == null )
				return DBNull.Value;

			return m_arrValues[ index ];
		}

		/// <summary>
		/// Gets the smallest numeric value of the series, DBNull.Value if it has none.
		/// </summary>
		public object GetMinValueDbl()
		{
			return GetExtremeDbl( -1 );
		}

		/// <summary>
		/// Gets the largest numeric value of the series, DBNull.Value if it has none.
		/// </summary>
		public object GetMaxValueDbl()
		{
			return GetExtremeDbl( 1 );
		}

		private object GetExtremeDbl( int nSign )
		{
			object oResult = DBNull.Value;
			double dResult = 0;

			for ( int i = 0; i < m_arrValues.Count; i++ )
			{
				object o = m_arrValues[ i ];
				// Empty entries take no part in the extreme; a series with only empty entries
				// gives DBNull.Value.
				if ( o == null || o == DBNull.Value )
					continue;

				double d = CommonFunctions.ToDouble( o );
				// The first value seeds the result; after it nSign picks: 1 keeps the larger, -1
				// the smaller. For 3, 7, 5 the max is 7 and the min 3. The result is always a
				// boxed double.
				if ( oResult == DBNull.Value || ( d - dResult ) * nSign > 0 )
				{
					dResult = d;
					oResult = d;
				}
			}

			return oResult;
		}

		public string GetFormattedValue( int index )
		{
			object o = GetValueForIndex( index );
			// An empty value gives "" rather than a formatted zero.
			if ( o == DBNull.Value )
				return "";

			if ( m_DataSeriesType == DataSeriesType.Double )
				return m_ValueFormatting.FormatValue( CommonFunctions.ToDouble( o ) );

			return o.ToString();
		}

		/// <summary>
		/// Pads the series up to the given count with empty values.
		/// </summary>
		internal void FillToCount( int count )
		{
			while ( m_arrValues.Count < count )
				m_arrValues.Add( m_DataSeriesType == DataSeriesType.String ? (object) "" : DBNull.Value );
		}

		/// <summary>
		/// Puts a new data series in place of a series' own one; the new series takes over its role.
		/// </summary>
		public static void ReplaceDataSeries( SeriesBase series, ref DataSeries target, DataSeries source )
		{
			// The mask and name are taken before target is reassigned, since afterwards both refer
			// to source; the kept mask lets SetDataSeries route the new series to the same role.
			source.m_DataSeriesMask = target.m_DataSeriesMask;
			source.m_sName = target.m_sName;
			target = source;
		}
	}
}
