using System;
using System.Collections;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.GraphicsGL;
using Xceed.Chart.Graphics2D;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// The series of a chart. Before rendering it works out how they tolerate each other: all together
	/// (SeriesTolerance.All), one series alone (None, e.g. a pie) or only series of one type (SelfAlike).
	/// </summary>
	[Serializable]
	public class SeriesCollection : RebindableArrayList
	{
		/// <summary>
		/// Not serialized: DetermineTolerance must run before these are read.
		/// </summary>
		[NonSerialized]
		internal SeriesTolerance m_SeriesTolerance;
		[NonSerialized]
		internal SeriesType m_ToleratedSeriesType;

		public SeriesCollection() : base( typeof( SeriesBase ) )
		{
			m_SeriesTolerance = SeriesTolerance.All;
		}

		public new SeriesBase this[ int index ]
		{
			get { return (SeriesBase) base[ index ]; }
		}

		/// <summary>
		/// The first visible series that does not tolerate all others decides for the chart.
		/// </summary>
		internal void DetermineTolerance()
		{
			// Reset first so a chart with no such series falls back to All; m_ToleratedSeriesType
			// then keeps its last value.
			m_SeriesTolerance = SeriesTolerance.All;

			for ( int i = 0; i < Count; i++ )
			{
				SeriesBase series = this[ i ];
				// Hidden series have no say in the tolerance.
				if ( !series.m_bVisible || series.GetSeriesTolerance() == SeriesTolerance.All )
					continue;

				m_SeriesTolerance = series.GetSeriesTolerance();
				m_ToleratedSeriesType = series.GetSeriesType();
				return;
			}
		}

		/// <summary>
		/// The first visible series of the tolerated type.
		/// </summary>
		internal SeriesBase GetToleratedSeries()
		{
			int index = GetFirstFromType( m_ToleratedSeriesType );

			// Skips hidden series of the type; null when none is visible.
			while ( index != -1 && !this[ index ].m_bVisible )
				index = GetNextFromType( m_ToleratedSeriesType, index );

			return index == -1 ? null : this[ index ];
		}

		internal int GetFirstFromType( SeriesType type )
		{
			// Starting from -1 makes the search begin at index 0.
			return GetNextFromType( type, -1 );
		}

		internal int GetNextFromType( SeriesType type, int index )
		{
			for ( int i = index + 1; i < Count; i++ )
			{
				if ( this[ i ].GetSeriesType() == type )
					return i;
			}

			return -1;
		}

		internal void PrepareForRender()
		{
			for ( int i = 0; i < Count; i++ )
				this[ i ].PrepareForRender();
		}

		// the series that can render, in their order: all of them, or only those of the tolerated type
		private ArrayList GetSeriesToRender( bool bToleratedTypeOnly )
		{
			ArrayList arrSeries = new ArrayList();
			for ( int i = 0; i < Count; i++ )
			{
				// CanRender decides which series render; the order stays the collection's.
				if ( this[ i ].CanRender() && ( !bToleratedTypeOnly || this[ i ].GetSeriesType() == m_ToleratedSeriesType ) )
					arrSeries.Add( this[ i ] );
			}

			return arrSeries;
		}

		internal void Render( SceneGL scene, RenderPass rp )
		{
			foreach ( SeriesBase series in GetSeriesToRender( false ) )
				RenderSeries( series, scene, rp );
		}

		internal void RenderToleratedSeries( SceneGL scene, RenderPass rp )
		{
			foreach ( SeriesBase series in GetSeriesToRender( true ) )
				RenderSeries( series, scene, rp );
		}

		internal void RenderExclusiveSeries( SceneGL scene, RenderPass rp )
		{
			// Exclusive rendering draws one series only: the first visible one of the tolerated
			// type.
			SeriesBase series = GetToleratedSeries();
			if ( series != null )
				RenderSeries( series, scene, rp );
		}

		private static void RenderSeries( SeriesBase series, SceneGL scene, RenderPass rp )
		{
			// The text pass draws labels instead of the series' geometry.
			if ( rp == RenderPass.Text )
				series.RenderTexts( scene );
			else
				series.Render( scene, rp );
		}

		internal void Render2D( SceneGDI scene, RenderPass rp )
		{
			foreach ( SeriesBase series in GetSeriesToRender( false ) )
				RenderSeries2D( series, scene, rp );
		}

		internal void RenderToleratedSeries2D( SceneGDI scene, RenderPass rp )
		{
			foreach ( SeriesBase series in GetSeriesToRender( true ) )
				RenderSeries2D( series, scene, rp );
		}

		internal void RenderExclusiveSeries2D( SceneGDI scene, RenderPass rp )
		{
			SeriesBase series = GetToleratedSeries();
			if ( series != null )
				RenderSeries2D( series, scene, rp );
		}

		// the shadows go first, then the series, then its markers; the text pass draws the labels
		private static void RenderSeries2D( SeriesBase series, SceneGDI scene, RenderPass rp )
		{
			if ( rp == RenderPass.Text )
			{
				series.RenderTexts2D( scene );
				return;
			}

			// Shadows go first so the series covers them, and markers go last so they lie on top.
			series.RenderShadows2D( scene );
			series.Render2D( scene, rp );
			series.RenderMarkers2D( scene, rp );
		}
	}
}
