/*
 * Base for series whose data points sit at an X and a Y value. Each point is taken from the same
 * index of a values, an X values and a labels series. CalculateDataPoint turns one index into axis
 * coordinates in the shared m_CurDataPoint, which the GL, GDI and label passes then read through
 * the abstract per-point renderers. GetDataSeries and SetDataSeries hand the data series out and
 * take them back, matched by mask.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.GraphicsGL;
using Xceed.Chart.Graphics2D;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// Serves as a base for the series whose data points sit at an X and a Y value.
	/// </summary>
	[Serializable]
	[ClassInterface( ClassInterfaceType.AutoDual )]
	public abstract class XYScatterSeries : SeriesBase
	{
		internal DataSeries m_Values;
		internal DataSeries m_XValues;
		internal DataSeries m_Labels;

		/// <summary>
		/// A scratch point that each CalculateDataPoint call overwrites; it holds only the last
		/// index computed, so renderers must read it before the next call.
		/// </summary>
		[NonSerialized]
		internal DataPoint m_CurDataPoint;

		internal abstract void RenderDataPoint( SceneGL scene );
		internal abstract void RenderDataPoint2D( SceneGDI scene, RenderPass rp );

		public XYScatterSeries()
		{
			m_Values = new DataSeries( DataSeriesType.Double, "Values", DataSeriesMask.Values );
			m_XValues = new DataSeries( DataSeriesType.Double, "X Values", DataSeriesMask.XValues );
			m_Labels = new DataSeries( DataSeriesType.String, "Labels", DataSeriesMask.Labels );
			m_Appearance = new Appearance();
			m_DataLabels = new DataLabels();
			m_Markers = new Markers();
			m_Interactivity = new SeriesInteractivity();
		}

		/// <summary>
		/// Adds values, X values, labels, fill effects and line properties after the base's series,
		/// each only if its mask passes. With forceAlign the shorter series are padded: with 5
		/// values and 3 labels, the labels get two extra empty strings, while non-string series get
		/// DBNull.Value.
		/// </summary>
		public override DataSeriesCollection GetDataSeries( DataSeriesMask included, DataSeriesMask excluded, bool forceAlign )
		{
			DataSeriesCollection col = base.GetDataSeries( included, excluded, forceAlign );

			if ( IsDataSeriesIncluded( included, excluded, DataSeriesMask.Values ) )
				col.Add( m_Values );
			if ( IsDataSeriesIncluded( included, excluded, DataSeriesMask.XValues ) )
				col.Add( m_XValues );
			if ( IsDataSeriesIncluded( included, excluded, DataSeriesMask.Labels ) )
				col.Add( m_Labels );
			if ( IsDataSeriesIncluded( included, excluded, DataSeriesMask.FillEffects ) )
				col.Add( m_Appearance.m_FillEffects );
			if ( IsDataSeriesIncluded( included, excluded, DataSeriesMask.LineProperties ) )
				col.Add( m_Appearance.m_LineProperties );

			if ( forceAlign && !col.IsAligned() )
				col.Align();

			return col;
		}

		/// <summary>
		/// Matches each incoming series by its mask, not by its position. Masks this class does not
		/// hold are ignored, and any series missing from the collection keeps its current one.
		/// </summary>
		internal override void SetDataSeries( DataSeriesCollection col )
		{
			foreach ( DataSeries ds in col )
			{
				switch ( ds.m_DataSeriesMask )
				{
					case DataSeriesMask.Values: m_Values = ds; break;
					case DataSeriesMask.XValues: m_XValues = ds; break;
					case DataSeriesMask.Labels: m_Labels = ds; break;
					case DataSeriesMask.FillEffects: m_Appearance.m_FillEffects = ds; break;
					case DataSeriesMask.LineProperties: m_Appearance.m_LineProperties = ds; break;
				}
			}
		}

		internal override string GetFormattedString( int index, string sFormatString )
		{
			// A null format yields an empty string; otherwise each of the three commands is
			// replaced from its own data series at the index.
			if ( sFormatString == null )
				return "";

			string sResult = sFormatString;
			ReplaceFormatCommandSeries( "<value>", m_Values, index, ref sResult );
			ReplaceFormatCommandSeries( "<xvalue>", m_XValues, index, ref sResult );
			ReplaceFormatCommandSeries( "<label>", m_Labels, index, ref sResult );
			return sResult;
		}

		internal override object GetMinValue( DimensionType DimType, int nAxisId )
		{
			DataSeries ds = GetDimensionSeries( DimType );
			return ds == null ? DBNull.Value : ds.GetMinValueDbl();
		}

		internal override object GetMaxValue( DimensionType DimType, int nAxisId )
		{
			DataSeries ds = GetDimensionSeries( DimType );
			return ds == null ? DBNull.Value : ds.GetMaxValueDbl();
		}

		/// <summary>
		/// Only Y and X map to data series; other dimensions get null, so GetMinValue and
		/// GetMaxValue return DBNull.Value for them.
		/// </summary>
		private DataSeries GetDimensionSeries( DimensionType DimType )
		{
			switch ( DimType )
			{
				case DimensionType.Y: return m_Values;
				case DimensionType.X: return m_XValues;
			}
			return null;
		}

		internal virtual bool BeforeRender( SceneGL scene )
		{
			return true;
		}

		internal virtual bool BeforeRender2D( SceneGDI scene )
		{
			return true;
		}

		/// <summary>
		/// Makes m_CurDataPoint the data point at the index; false for an empty one.
		/// </summary>
		internal bool CalculateDataPoint( int index )
		{
			// A point needs both coordinates. An empty value or an index past the end of either
			// series returns false, so with 5 values and 3 X values, indexes 3 and 4 are skipped.
			object oY = m_Values.GetValueForIndex( index );
			object oX = m_XValues.GetValueForIndex( index );
			if ( oY == DBNull.Value || oX == DBNull.Value )
				return false;

			int nDepthIndex = GetSeriesIndex();
			DataPoint dp = m_CurDataPoint;
			dp.m_Series = this;
			dp.m_nIndex = index;
			dp.m_fXBegin = dp.m_fXEnd = m_HorizontalAxis.GetValueCoordinate( CommonFunctions.ToDouble( oX ) );
			dp.m_fYBegin = dp.m_fYEnd = m_VerticalAxis.GetValueCoordinate( CommonFunctions.ToDouble( oY ) );
			// The series' own index sets its depth slot: series 2 spans from depth value 2 to 3.
			dp.m_fZBegin = m_DepthAxis.GetValueCoordinate( nDepthIndex );
			dp.m_fZEnd = m_DepthAxis.GetValueCoordinate( nDepthIndex + 1 );
			dp.Calculate();
			return true;
		}

		internal override void Render( SceneGL scene, RenderPass rp )
		{
			base.Render( scene, rp );

			// The base renders on every pass; the points themselves are drawn only on the polygon
			// pass.
			if ( rp != RenderPass.Polygon || !BeforeRender( scene ) )
				return;

			for ( int i = 0; i < m_Values.Count; i++ )
			{
				if ( CalculateDataPoint( i ) )
					RenderDataPoint( scene );
			}
		}

		internal override void RenderTexts( SceneGL scene )
		{
			for ( int i = 0; i < m_Values.Count; i++ )
			{
				if ( !CalculateDataPoint( i ) )
					continue;

				// The arrow, when allowed, is drawn before its label.
				if ( CanDrawDataLabelArrow( m_CurDataPoint ) )
					RenderDataLabelArrow( scene, m_CurDataPoint );
				RenderDataLabel( scene, m_CurDataPoint );
			}
		}

		/// <summary>
		/// Draws the data points in the order the series sorts their indexes (its IComparer), if it sorts them.
		/// </summary>
		internal void RenderDataPointsSorted2D( SceneGDI scene, RenderPass rp )
		{
			if ( !BeforeRender2D( scene ) )
				return;

			ArrayList arrIndexes = new ArrayList();
			for ( int i = 0; i < m_Values.Count; i++ )
				arrIndexes.Add( i );

			// A series that implements IComparer receives boxed int indexes to compare; otherwise
			// the points are drawn in index order.
			IComparer comparer = this as IComparer;
			if ( comparer != null )
				arrIndexes.Sort( comparer );

			foreach ( int index in arrIndexes )
			{
				if ( CalculateDataPoint( index ) )
					RenderDataPoint2D( scene, rp );
			}
		}

		internal override void RenderShadows2D( SceneGDI scene )
		{
			// Shadows are a separate Render2D pass, made only when a shadow type is set.
			if ( m_Shadow.Type != ShadowType.None )
				Render2D( scene, RenderPass.Shadows );
		}

		internal override void RenderTexts2D( SceneGDI scene )
		{
			for ( int i = 0; i < m_Values.Count; i++ )
			{
				if ( !CalculateDataPoint( i ) )
					continue;

				if ( CanDrawDataLabelArrow( m_CurDataPoint ) )
					RenderDataLabelArrow2D( scene, m_CurDataPoint );
				RenderDataLabel2D( scene, m_CurDataPoint );
			}
		}
	}
}
