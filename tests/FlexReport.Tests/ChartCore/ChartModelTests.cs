using System;
using System.Linq;
using Xceed.Chart.Core;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Standard;
using Xunit;

namespace FlexReport.Tests.ChartCore
{
	// The chart model of the Core library: axes, walls, chart styles, const lines and labels, rendering.
	public class ChartModelTests
	{
		/// <summary>
		/// The chart is added to a control because the rendering tests draw through control.Render
		/// and then read the results back from the chart.
		/// </summary>
		static Chart MakeChart( ChartControlBase control )
		{
			Chart chart = new Chart();
			control.Charts.Add( chart );
			return chart;
		}

		/// <summary>
		/// The displayed major ticks are boxed numbers in an untyped list. Converting each one to
		/// double lets them compare against double sequences whatever type was boxed.
		/// </summary>
		static double[] Ticks( Axis axis )
		{
			return axis.m_arrDisplayedMajorTicks.Cast<object>().Select( Convert.ToDouble ).ToArray();
		}

		// the seven standard axes, custom axes, the walls, the predefined styles, an independent clone
		[Fact]
		public void ChartHasItsAxesWallsAndPredefinedStyles()
		{
			Chart chart = MakeChart( new ChartControlBase() );

			// This array is indexed by the StandardAxis value. Its order must follow the enum's
			// numeric order, and it needs an entry for every value, or the loop indexes past its
			// end.
			Type[] types = { typeof( VerticalAxis ), typeof( VerticalAxis ), typeof( HorizontalAxis ), typeof( HorizontalAxis ),
				typeof( DepthAxis ), typeof( RadarAxis ), typeof( PolarAxis ) };
			foreach( StandardAxis id in Enum.GetValues( typeof( StandardAxis ) ) )
			{
				Assert.Equal( (int)id, chart.Axis( id ).AxisId );
				Assert.IsType( types[(int)id], chart.Axis( id ) );
			}

			// The first custom axis takes id 7, right after the seven standard ones, and its name
			// carries that id.
			Axis custom = chart.Axes.AddCustomAxis( AxisOrientation.Horizontal, AxisPredefinedPosition.FrontTop );
			Assert.Same( custom, chart.Axis( 7 ) );
			Assert.Equal( "Custom Horizontal Axis 7", custom.GetName() );
			// A depth axis cannot take the TopLeft position, and a standard axis cannot be
			// removed; both calls throw ArgumentException.
			Assert.Throws<ArgumentException>( () => chart.Axes.AddCustomAxis( AxisOrientation.Depth, AxisPredefinedPosition.TopLeft ) );
			Assert.Throws<ArgumentException>( () => chart.Axes.RemoveCustomAxis( (int)StandardAxis.PrimaryX ) );
			// After removal the id no longer resolves, and the count is back to the seven standard
			// axes.
			chart.Axes.RemoveCustomAxis( 7 );
			Assert.Null( chart.Axis( 7 ) );
			Assert.Equal( 7, chart.Axes.Count );

			foreach( ChartWallType type in Enum.GetValues( typeof( ChartWallType ) ) )
				Assert.Equal( type, chart.Wall( type ).m_WallType );
			Assert.False( chart.Wall( ChartWallType.Front ).Visible );

			// turned to the left: the primary Y axis and its wall go to the right, the view as its projection says
			chart.PredefinedChartStyle = PredefinedChartStyle.HorizontalLeft;
			// The expected angles come from a fresh View given the same projection, so the test
			// compares only elevation and both rotations.
			View expected = new View();
			expected.SetPredefinedProjection( PredefinedProjection.HorizontalLeft );
			Assert.Equal( new[] { expected.m_fElevation, expected.m_fRotation, expected.m_fViewerRotation },
				new[] { chart.View.m_fElevation, chart.View.m_fRotation, chart.View.m_fViewerRotation } );
			Assert.Equal( AxisPredefinedPosition.FrontRight, chart.Axis( StandardAxis.PrimaryY ).PredefinedPosition );
			Assert.True( chart.Wall( ChartWallType.Right ).Visible );
			Assert.False( chart.Wall( ChartWallType.Left ).Visible );
			// The primary Y axis' major grid lines follow it to the right wall and leave the left
			// one.
			Assert.Contains( ChartWallType.Right, chart.Axis( StandardAxis.PrimaryY ).m_arrMajorLineWalls.Cast<ChartWallType>() );
			Assert.DoesNotContain( ChartWallType.Left, chart.Axis( StandardAxis.PrimaryY ).m_arrMajorLineWalls.Cast<ChartWallType>() );

			// Switching back to Vertical moves the visible wall back to the left.
			chart.PredefinedChartStyle = PredefinedChartStyle.Vertical;
			Assert.True( chart.Wall( ChartWallType.Left ).Visible );
			Assert.False( chart.Wall( ChartWallType.Right ).Visible );

			// the copy's axes and walls are its own
			Chart copy = (Chart)chart.Clone();
			copy.Axis( StandardAxis.PrimaryY ).Visible = false;
			copy.Axis( StandardAxis.PrimaryY ).ConstLines.Add();
			copy.Wall( ChartWallType.Back ).Width = 5;
			Assert.Same( copy, copy.Axis( StandardAxis.PrimaryY ).m_Chart );
			Assert.Same( copy, copy.Walls.PolarWall.m_Chart );
			Assert.True( chart.Axis( StandardAxis.PrimaryY ).Visible );
			Assert.Empty( chart.Axis( StandardAxis.PrimaryY ).ConstLines );
			// One is the wall width the original had before the copy was changed.
			Assert.Equal( 1f, chart.Wall( ChartWallType.Back ).Width );
		}

		// an axis' const lines and labels are added, indexed and cloned as collections
		[Fact]
		public void AxisConstLinesAndLabelsAddIndexAndClone()
		{
			Axis axis = MakeChart( new ChartControlBase() ).Axis( StandardAxis.PrimaryY );

			AxisConstLine line = axis.ConstLines.Add();
			line.Value = 5;
			axis.ConstLines.Add().Value = 8;
			Assert.Same( line, axis.ConstLines[0] );
			Assert.Equal( 8, axis.ConstLines[1].Value );

			// Cloning the collection clones its items, so editing the copy's item leaves the
			// original's value at 5.
			AxisConstLineCollection lines = (AxisConstLineCollection)axis.ConstLines.Clone();
			lines[0].Value = 7;
			Assert.NotSame( line, lines[0] );
			Assert.Equal( 5, line.Value );
			Assert.Equal( 8, lines[1].Value );

			AxisLabel label = axis.Labels.Add();
			label.Text = "limit";
			label.Value = 3;
			Assert.Same( label, axis.Labels[0] );

			// The label clone gets its own TextProps, so alignment changes stay on the copy.
			AxisLabel copy = (AxisLabel)label.Clone();
			copy.Text = "copy";
			copy.TextProps.HorzAlign = HorzAlign.Right;
			Assert.Equal( "limit", label.Text );
			Assert.Equal( 3, copy.Value );
			Assert.NotSame( label.TextProps, copy.TextProps );

			AxisLabelCollection labels = (AxisLabelCollection)axis.Labels.Clone();
			Assert.Equal( "limit", labels[0].Text );
			Assert.NotSame( label, labels[0] );
		}

		// a control renders its chart in 3D and 2D and keeps the device for the conversions; the axes scale to the data
		[Fact]
		public void ControlRendersItsChartScalesTheAxesAndConvertsThroughTheDevice()
		{
			ChartControlBase control = new ChartControlBase();
			Chart chart = MakeChart( control );
			BubbleSeries bubble = new BubbleSeries();
			chart.Series.Add( bubble );
			// The arguments are value, x value, size and label, so the data spans 3..47 vertically
			// and 12..31 horizontally.
			bubble.AddBubble( 3, 12, 5, "a" );
			bubble.AddBubble( 47, 31, 9, "b" );
			Axis vertical = chart.Axis( StandardAxis.PrimaryY );
			vertical.ConstLines.Add().Value = 20;
			vertical.Labels.Add().Text = "label";

			// no device, no conversion
			Vector model = new Vector( 3, -5, 8 ), client = new Vector(), back = new Vector();
			// The chart has not been rendered yet, so there is no device and the conversion
			// reports false.
			Assert.False( chart.ConvertModelToClientCoordinate( model, ref client ) );

			// a model point goes to the client and back, in 3D and in 2D
			SceneGL scene = new SceneGL();
			SceneGDI scene2D = new SceneGDI();
			foreach( GraphicsDeviceBase device in new GraphicsDeviceBase[] { scene, scene2D } )
			{
				control.Render( device );
				Assert.True( chart.ConvertModelToClientCoordinate( model, ref client ) );
				Assert.True( chart.ConvertClientToModelCoordinate( client, ref back ) );
				// The round trip is compared within 1e-3 rather than exactly, because of float
				// rounding.
				Assert.Equal( new[] { model.x, model.y, model.z }, new[] { back.x, back.y, back.z }, new FloatNear() );

				// the client point of a model point at depth value 1 maps back to it on the plane of that depth
				Vector atDepth = new Vector( 3, -5, chart.Axis( StandardAxis.Depth ).GetValueCoordinate( 1 ) ), onPlane = new Vector();
				chart.ConvertModelToClientCoordinate( atDepth, ref client );
				Assert.True( chart.MapClientPointToModelPlane( chart.Axis( StandardAxis.PrimaryX ), vertical, chart.Axis( StandardAxis.Depth ),
					1, new System.Drawing.Point( (int)Math.Round( client.x ), (int)Math.Round( client.y ) ), ref onPlane ) );
				Assert.Equal( new[] { atDepth.x, atDepth.y, atDepth.z }, new[] { onPlane.x, onPlane.y, onPlane.z }, new FloatNear( 0.5f ) );
			}
			// After the loop, client holds the 2D render's result; it must differ from the model
			// point, so the conversion is no identity.
			Assert.NotEqual( client.x, model.x );

			// 3..47 in steps of 5; 12..31 in steps of 2; the range fills the chart height, the line on its front left edge
			Assert.Equal( Enumerable.Range( 0, 11 ).Select( i => i * 5.0 ), Ticks( vertical ) );
			Assert.Equal( Enumerable.Range( 6, 11 ).Select( i => i * 2.0 ), Ticks( chart.Axis( StandardAxis.PrimaryX ) ) );
			// The scale runs between the outer ticks rather than the data: 0 lies at the chart's
			// begin and 50 at its end.
			Assert.Equal( chart.m_fBeginY, vertical.GetValueCoordinate( 0 ) );
			Assert.Equal( chart.m_fEndY, vertical.GetValueCoordinate( 50 ) );
			Assert.Equal( new Vector( chart.m_fBeginX, chart.m_fBeginY, chart.m_fBeginZ ), vertical.GetBeginVector() );
			Assert.Equal( chart.m_fHeight, vertical.GetDirectionVector().y );
			// The X scale starts at its first tick, 12, not at zero.
			Assert.Equal( chart.m_fBeginX, chart.Axis( StandardAxis.PrimaryX ).GetValueCoordinate( 12 ) );

			// series that ask for room widen the scale; one value only is widened by the series
			bubble.InflateMargins = true;
			bubble.MaxSize = 20;
			control.Render( scene2D );
			Assert.True( Ticks( vertical ).First() < 0 && Ticks( vertical ).Last() > 50 );
			// Both values are now 3, so only the series widens the range: 2..4 in 11 ticks, a step
			// of 0.2.
			bubble.m_Values[1] = 3.0;
			bubble.InflateMargins = false;
			control.Render( scene2D );
			Assert.Equal( new[] { 2.0, 4.0, 11 }, new[] { Ticks( vertical ).First(), Ticks( vertical ).Last(), Ticks( vertical ).Length } );

			// without series an axis runs from 0 to 1
			chart.Series.Clear();
			control.Render( scene );
			Assert.Equal( 0.0, Ticks( vertical ).First() );
			Assert.Equal( 1.0, Ticks( vertical ).Last() );
		}

		// each render refills the control's automatic legend from its charts: an item a series, a surface's palette
		// zones in SeriesLogic mode with the series' format, nothing for a chart that displays on no legend
		[Fact]
		public void RenderFillsTheLegendFromTheChartsSeries()
		{
			ChartControlBase control = new ChartControlBase();
			Chart chart = MakeChart( control );
			BubbleSeries bubble = new BubbleSeries();
			bubble.Name = "Licences";
			bubble.AddBubble( 12, 1, 5, "a" );
			GridSurfaceSeries surface = new GridSurfaceSeries();
			surface.Name = "Terrain";
			surface.Values = new double[,] { { 10, 20 }, { 30, 20 } };
			// With the palette off the axis and two steps, the values 10..30 make the zones 10-20
			// and 20-30 in the legend below.
			surface.SyncPaletteWithAxisScale = false;
			surface.PaletteSteps = 2;
			chart.Series.Add( bubble );
			chart.Series.Add( surface );
			System.Collections.ArrayList items = control.Legends[0].Data.Items;
			Func<string[]> texts = () => items.Cast<LegendDataItem>().Select( i => i.Text ).ToArray();

			control.Render( new SceneGL() );
			// The second render still leaves two items, so the legend is refilled, not appended
			// to.
			control.Render( new SceneGL() );
			Assert.Equal( new[] { "Licences", "Terrain" }, texts() );

			surface.Legend.Mode = SeriesLegendMode.SeriesLogic;
			surface.Legend.Format = "<zone_begin> - <zone_end>";
			control.Render( new SceneGL() );
			Assert.Equal( new[] { "Licences", "10 - 20", "20 - 30" }, texts() );

			// -1 puts the chart on no legend, and the refill then leaves the list empty.
			chart.DisplayOnLegend = -1;
			control.Render( new SceneGL() );
			Assert.Empty( items );
		}

		/// <summary>
		/// Compares floats within a tolerance: 1e-3 by default, or larger where pixels were
		/// rounded.
		/// </summary>
		class FloatNear : System.Collections.Generic.IEqualityComparer<float>
		{
			readonly float m_fTolerance;
			public FloatNear( float fTolerance = 1e-3f ) { m_fTolerance = fTolerance; }
			public bool Equals( float a, float b ) { return Math.Abs( a - b ) < m_fTolerance; }
			/// <summary>
			/// A constant hash sends every pair to Equals, since values that are near each other
			/// could not be given equal hashes.
			/// </summary>
			public int GetHashCode( float f ) { return 0; }
		}
	}
}
