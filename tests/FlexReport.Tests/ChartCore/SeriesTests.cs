using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using Xceed.Chart.Core;
using Xceed.Chart.GraphicsCore;
using Xunit;

namespace FlexReport.Tests.ChartCore
{
	// The series of the Core model (bubbles, surfaces, the series collection) through the chart they are added to.
	public class SeriesTests
	{
		/// <summary>
		/// The series join in the given order, so their indices in chart.Series follow the
		/// arguments.
		/// </summary>
		static Chart MakeChart( ChartControlBase control, params SeriesBase[] series )
		{
			Chart chart = new Chart();
			control.Charts.Add( chart );
			foreach( SeriesBase s in series )
				chart.Series.Add( s );
			return chart;
		}

		static DataSeries ByMask( DataSeriesCollection col, DataSeriesMask mask )
		{
			// Single throws unless exactly one data series carries the mask.
			return col.Cast<DataSeries>().Single( ds => ds.m_DataSeriesMask == mask );
		}

		static object[] ValuesOf( DataSeries ds )
		{
			// The indexer yields objects, so DBNull entries come through as they are.
			return Enumerable.Range( 0, ds.Count ).Select( i => ds[i] ).ToArray();
		}

		// every AddBubble form, the order by size (DBNull last), the data series, the bubble scale
		[Fact]
		public void BubbleSeriesTakesBubblesOrdersThemBySizeAndHandsOutItsData()
		{
			BubbleSeries bubble = new BubbleSeries();
			ChartControlBase control = new ChartControlBase();
			MakeChart( control, bubble );
			FillEffect blue = new FillEffect( Color.Blue );
			LineProperties border = new LineProperties( 2, Color.Green );

			bubble.AddBubble( 10, 1, 5 );
			bubble.AddBubble( 20, 2, 15, "b" );
			bubble.AddBubble( 30, 3, 10, "c", blue );
			bubble.AddBubble( 40, 4, 1, "d", null, border );
			bubble.AddBubble( 50, 5, 7, "e" );
			// The size is emptied after the bubble was added, so the size data series holds DBNull
			// at index 4.
			bubble.Sizes[4] = DBNull.Value;

			ArrayList order = new ArrayList( new[] { 0, 1, 2, 3, 4 } );
			// The bubble series is the comparer. The sizes 5, 15, 10, 1 and DBNull sort to 15, 10,
			// 5, 1 with the empty size last, giving indices 1, 2, 0, 3, 4.
			order.Sort( bubble );
			Assert.Equal( new object[] { 1, 2, 0, 3, 4 }, order.ToArray() );

			DataSeriesCollection col = bubble.GetDataSeries( DataSeriesMask.All, DataSeriesMask.None, true );
			Assert.True( col.IsAligned() );
			Assert.Equal( new object[] { 10.0, 20.0, 30.0, 40.0, 50.0 }, ValuesOf( ByMask( col, DataSeriesMask.Values ) ) );
			Assert.Equal( new object[] { 1.0, 2.0, 3.0, 4.0, 5.0 }, ValuesOf( ByMask( col, DataSeriesMask.XValues ) ) );
			Assert.Same( bubble.Sizes, ByMask( col, DataSeriesMask.BubbleSizes ) );
			// The sizes keep their insertion order; only the index list was sorted.
			Assert.Equal( new object[] { 5.0, 15.0, 10.0, 1.0, DBNull.Value }, ValuesOf( bubble.Sizes ) );
			// Only the bubble added with a fill effect has an entry; the others hold DBNull.
			Assert.Equal( new object[] { blue, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value },
				ValuesOf( ByMask( col, DataSeriesMask.FillEffects ) ) );
			Assert.Equal( new object[] { border, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value },
				ValuesOf( ByMask( col, DataSeriesMask.LineProperties ) ) );
			Assert.Equal( 5, ByMask( col, DataSeriesMask.Labels ).Count );

			// excluding the appearance leaves out the fill effects and line properties
			col = bubble.GetDataSeries( DataSeriesMask.All, DataSeriesMask.Appearance, false );
			Assert.DoesNotContain( col.Cast<DataSeries>(), ds => ds.m_DataSeriesMask == DataSeriesMask.FillEffects );
			Assert.Contains( bubble.Sizes, col.Cast<DataSeries>() );

			// drawn: sizes 1..15 map onto MinSize..MaxSize, an empty size draws at MinSize
			bubble.MinSize = 2;
			bubble.MaxSize = 16;
			control.Render( new SceneGDI() );
			float[] sizes = Enumerable.Range( 0, 5 ).Select( i =>
			{
				Assert.True( bubble.CalculateDataPoint( i ) );
				return ( (BubbleDataPoint)bubble.m_CurDataPoint ).GetBubbleSize();
			} ).ToArray();
			Assert.Equal( new float[] { 6, 16, 11, 2, 2 }, sizes );

			// a bubble takes its entry of the appearance's fill effects and line properties, else the series' own
			bubble.CalculateDataPoint( 0 );
			Assert.Same( blue, bubble.m_CurDataPoint.m_FillEffect );
			Assert.Same( border, bubble.m_CurDataPoint.m_LineProps );
			bubble.CalculateDataPoint( 1 );
			Assert.Same( bubble.BubbleFillEffect, bubble.m_CurDataPoint.m_FillEffect );
			Assert.Same( bubble.BubbleBorder, bubble.m_CurDataPoint.m_LineProps );
		}

		// a grid surface beside bubbles: drawn in 3D only; after a render its automatic palette spans its values in
		// PaletteSteps steps, or follows the vertical axis' ticks; the custom palette once the automatic one is off; its frame
		[Fact]
		public void SurfaceSeriesBuildsItsAutomaticPaletteFromItsValues()
		{
			GridSurfaceSeries surface = new GridSurfaceSeries();
			// The values span 10..30, so four palette steps give the values 10, 15, 20, 25 and 30.
			surface.Values = new double[,] { { 30, 10, 20 }, { 25, 15, 10 } };
			BubbleSeries bubble = new BubbleSeries();
			bubble.AddBubble( 12, 1, 5, "a" );
			ChartControlBase control = new ChartControlBase();
			Chart chart = MakeChart( control, bubble, surface );
			surface.SyncPaletteWithAxisScale = false;
			surface.PaletteSteps = 4;

			// A 2D render builds no surface palette, because the surface is drawn in 3D only.
			control.Render( new SceneGDI() );
			Assert.Null( surface.m_Palette );

			control.Render( new SceneGL() );
			Palette palette = surface.m_Palette;
			Assert.Same( surface.m_AutoPalette, palette );
			Assert.Equal( new double[] { 10, 15, 20, 25, 30 }, Enumerable.Range( 0, palette.Count ).Select( palette.ValueByIndex ) );
			Assert.Equal( new[] { Color.Red, Color.Orange, Color.Yellow, Color.LightGreen, Color.LimeGreen },
				Enumerable.Range( 0, palette.Count ).Select( palette.ColorByIndex ) );
			ArrayList depthTicks = chart.Axis( StandardAxis.Depth ).m_arrDisplayedMajorTicks;
			Assert.Equal( new object[] { 0.0, 2.0 }, new[] { depthTicks[0], depthTicks[depthTicks.Count - 1] } );

			// Synced with the axis, the palette takes the primary Y axis' displayed ticks as its
			// values.
			surface.SyncPaletteWithAxisScale = true;
			control.Render( new SceneGL() );
			ArrayList ticks = chart.Axis( StandardAxis.PrimaryY ).m_arrDisplayedMajorTicks;
			Assert.True( ticks.Count > 1 );
			Assert.Equal( ticks.Cast<object>().Select( Convert.ToDouble ), Enumerable.Range( 0, palette.Count ).Select( palette.ValueByIndex ) );

			surface.AutomaticPalette = false;
			surface.Palette.Add( 50, Color.Green );
			control.Render( new SceneGL() );
			Assert.Same( surface.Palette, surface.m_Palette );
			// The custom palette holds its entries by value, so 50 sits between 0 and 100.
			Assert.Equal( new double[] { 0, 50, 100 }, Enumerable.Range( 0, 3 ).Select( surface.Palette.ValueByIndex ) );

			// unfilled, its contour frame is drawn in the chart's line pass: the grid's last triangle reaches the zone triangle
			surface.FillStyle = SurfaceFillStyle.None;
			// The vertices are cleared so the assertion below sees only what this render writes.
			surface.m_ZoneTriangle.m_arrVertices = null;
			control.Render( new SceneGL() );
			Assert.Equal( new[] { 30.0, 15.0, 10.0 }, surface.m_ZoneTriangle.m_arrVertices.Select( p => p.m_dValue ) );
			surface.FrameStyle = SurfaceFrameStyle.Dots;
			surface.PaletteFrame = true;
			// This render, with dotted frame and palette frame, only has to complete.
			control.Render( new SceneGL() );
		}

		// a cloned chart has series of its own, a series clones before it joins a chart; the series editor's grid
		// writes a number typed in a cell into its series, and puts the value back for text that is no number
		[Fact]
		public void ChartCloneHasIndependentSeries()
		{
			BubbleSeries bubble = new BubbleSeries();
			bubble.AddBubble( 10, 1, 5, "a" );
			// A clone of a series that is in no chart is in no chart either, and keeps its values.
			BubbleSeries loose = (BubbleSeries)bubble.Clone();
			Assert.Equal( 10.0, loose.m_Values[0] );
			Assert.Null( loose.m_Chart );
			Chart chart = MakeChart( new ChartControlBase(), bubble );

			Chart copy = (Chart)chart.Clone();
			BubbleSeries copied = (BubbleSeries)copy.Series[0];
			Assert.NotSame( bubble, copied );
			Assert.Same( copy, copied.m_Chart );
			Assert.Equal( 10.0, copied.m_Values[0] );

			copied.AddBubble( 20, 2, 6, "b" );
			copied.Sizes[0] = 99.0;
			copied.Name = "copy";
			copy.Series.Add( new BubbleSeries() );

			DataSeriesGrid grid = new DataSeriesGrid();
			grid.SetSeries( copied );
			// The last column of the grid is the bubble size.
			System.Windows.Forms.DataGridViewCell size = grid.Rows[0].Cells[grid.ColumnCount - 1];
			// Text that is no number leaves the size at 99, and the cell shows 99 again.
			size.Value = "abc";
			Assert.Equal( new object[] { 99.0, 99.0 }, new[] { copied.Sizes[0], size.Value } );
			size.Value = "7";
			Assert.Equal( 7.0, copied.Sizes[0] );

			// Adding to the copy and changing it leave the original chart, series and sizes as
			// they were.
			Assert.Single( chart.Series );
			Assert.Equal( 1, bubble.m_Values.Count );
			Assert.Equal( 5.0, bubble.Sizes[0] );
			Assert.NotEqual( "copy", bubble.Name );
			Assert.Same( chart, bubble.m_Chart );
		}

		// the first visible series that does not tolerate others decides how the chart draws its series
		[Fact]
		public void SeriesCollectionWorksOutTheTolerance()
		{
			BubbleSeries first = new BubbleSeries(), second = new BubbleSeries();
			PieSeries hidden = new PieSeries { Visible = false }, pie = new PieSeries();
			ChartControlBase control = new ChartControlBase();
			Chart chart = MakeChart( control, first, hidden, second, pie );
			SeriesCollection series = chart.Series;

			// The hidden pie at index 1 lies between the bubbles, and the search skips over it to
			// index 2. -1 means there is no further series of that type.
			Assert.Equal( 0, series.GetFirstFromType( SeriesType.Bubble ) );
			Assert.Equal( 2, series.GetNextFromType( SeriesType.Bubble, 0 ) );
			Assert.Equal( -1, series.GetNextFromType( SeriesType.Bubble, 2 ) );

			series.DetermineTolerance();
			// The hidden pie is passed over; the visible one is the first intolerant series, so it
			// decides.
			Assert.Equal( SeriesTolerance.None, series.m_SeriesTolerance );
			Assert.Equal( SeriesType.Pie, series.m_ToleratedSeriesType );
			Assert.Same( pie, series.GetToleratedSeries() );
			control.Render( new SceneGDI() );

			pie.Visible = false;
			series.DetermineTolerance();
			// With no visible intolerant series, the chart tolerates all series.
			Assert.Equal( SeriesTolerance.All, series.m_SeriesTolerance );
		}
	}
}
