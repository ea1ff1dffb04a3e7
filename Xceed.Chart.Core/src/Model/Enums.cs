using System;

namespace Xceed.Chart.Core
{
	/// <summary>Predefined orientations of a chart (Chart.PredefinedChartStyle).</summary>
	public enum PredefinedChartStyle
	{
		Vertical,
		HorizontalLeft,
		HorizontalRight
	}

	/// <summary>Ids of the standard axes, in the order AxisCollection creates them.</summary>
	public enum StandardAxis
	{
		/// <summary>
		/// These values are the axis ids and index Axis.s_StandardNames.
		/// </summary>
		PrimaryY = 0,
		SecondaryY = 1,
		PrimaryX = 2,
		SecondaryX = 3,
		Depth = 4,
		RadarAxis = 5,
		PolarAxis = 6
	}

	/// <summary>Orientation of an axis (the axis icon is 18 + orientation).</summary>
	public enum AxisOrientation
	{
		/// <summary>
		/// These values are also the Vector component indices (x, y, z) an axis runs along.
		/// </summary>
		Horizontal = 0,
		Vertical = 1,
		Depth = 2
	}

	/// <summary>Predefined positions of an axis on the chart box.</summary>
	public enum AxisPredefinedPosition
	{
		/// <summary>
		/// Axis reads the words Front, Back, Left, Right, Bottom and Top in these names to place
		/// the axis, so a rename moves it.
		/// </summary>
		FrontLeft,
		FrontRight,
		BackLeft,
		BackRight,
		FrontBottom,
		FrontTop,
		BackBottom,
		BackTop,
		BottomLeft,
		BottomRight,
		TopLeft,
		TopRight
	}

	/// <summary>The chart walls.</summary>
	public enum ChartWallType
	{
		/// <summary>
		/// The order is each wall's index in ChartWallCollection; GetWall casts the type to the
		/// index.
		/// </summary>
		Left,
		Right,
		Floor,
		Back,
		Front
	}

	/// <summary>The render passes of the chart scene.</summary>
	public enum RenderPass
	{
		Polygon,
		/// <summary>
		/// Aliases share values: MainSceneSelected equals Line, so code cannot tell the two apart.
		/// </summary>
		MainScene = Polygon,
		Alpha,
		AlphaPass = Alpha,
		Line,
		Text,
		Shadows,
		ShadowPass = Shadows,
		MainSceneSelected = Line
	}

	/// <summary>How the series of a chart tolerate each other.</summary>
	public enum SeriesTolerance
	{
		All,
		None,
		SelfAlike
	}

	/// <summary>Series kinds.</summary>
	public enum SeriesType
	{
		Bubble,
		Pie,
		Radar,
		Polar,
		Surface
	}

	public enum LegendMode
	{
		Automatic,
		Manual
	}

	public enum SeriesLegendMode
	{
		Series,
		DataPoints,
		SeriesLogic
	}

	public enum LegendMarkShape
	{
		Rectangle,
		Circle,
		Triangle,
		InvertedTriangle,
		Star,
		Cross,
		DiagonalCross
	}

	public enum BarStyle
	{
		Bar,
		Cylinder,
		Cone,
		InvertedCone,
		Pyramid,
		InvertedPyramid,
		Ellipsoid,
		SmoothEdgeBar,
		CutEdgeBar
	}

	public enum PointStyle
	{
		Bar,
		Cylinder,
		Cone,
		InvertedCone,
		Pyramid,
		InvertedPyramid,
		Sphere,
		Ellipse,
		Star,
		Cross,
		DiagonalCross
	}

	/// <summary>The dimension of a series value (values, X values, Z values).</summary>
	public enum DimensionType
	{
		/// <summary>
		/// The order differs from AxisOrientation: Y is 0 here.
		/// </summary>
		Y,
		X,
		Z
	}

	public enum VerticalOrientation
	{
		Up,
		Down
	}

	public enum PagingMode
	{
		None,
		Pages
	}

	public enum ConstLineStyle
	{
		Line,
		Rectangle
	}

	public enum DataSeriesType
	{
		Double,
		String,
		Object
	}

	/// <summary>Identifies the data series of a series. Appearance, Interactivity and All are bits of their own:
	/// SeriesBase.IsDataSeriesIncluded tests them apart from the series they stand for.</summary>
	[Flags]
	public enum DataSeriesMask
	{
		/// <summary>
		/// The values are single bits and may be combined.
		/// </summary>
		None = 0,
		Values = 1,
		XValues = 2,
		ZValues = 4,
		Labels = 8,
		BubbleSizes = 16,
		FillEffects = 32,
		LineProperties = 64,
		Tooltips = 128,
		Cursors = 256,
		URLs = 512,
		OpenInNewWindow = 1024,
		Appearance = 2048,
		Interactivity = 4096,
		All = 8192
	}

	public enum SurfaceFillStyle
	{
		None,
		Uniform,
		Zone
	}

	public enum SurfaceFrameStyle
	{
		None,
		Dots,
		Contour
	}

	public enum SurfacePositionMode
	{
		AxisBegin,
		AxisEnd,
		CustomValue
	}

	/// <summary>Order in which a surface draws its cells.</summary>
	public enum RenderOrder
	{
		FrontRight2BackLeft,
		BackLeft2FrontRight
	}
}
