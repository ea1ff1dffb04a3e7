/*
 * Value sets for text layout, shadows, projections, margins, frames, gradients and rendering, held
 * by the chart's settings objects; a member without an explicit value is one more than the member
 * before it.
 */
using System;

namespace Xceed.Chart.GraphicsCore
{
	public enum HorzAlign
	{
		Left = 0,
		Center,
		Right
	}

	// A text "above" its anchor hangs from its bottom edge, a text "below" from its top edge
	public enum VertAlign
	{
		Top = 0,
		Center,
		Bottom,
		/// <summary>
		/// Above and Below are aliases, not new values: Above equals Bottom (2) and Below equals
		/// Top (0), so a comparison or a switch can't tell them apart.
		/// </summary>
		Above = Bottom,
		Below = Top
	}

	public enum ShadowType
	{
		None = 0,
		stNone = None,
		stRegular = 1
	}

	public enum TextType
	{
		Simple = 0,
		XMLFormatted
	}

	public enum ProjectionType
	{
		Orthogonal = 0,
		Perspective
	}

	// in the order of the View editor's list
	public enum PredefinedProjection
	{
		/// <summary>
		/// ViewBase.SetPredefinedProjection uses this value as the row of its table and makes every
		/// member up to OrthogonalTop orthogonal, so reordering members shifts both;
		/// DefaultProjection, HorizontalLeft and HorizontalRight come after it and so get a
		/// perspective projection.
		/// </summary>
		Orthogonal = 0,
		OrthogonalElevated,
		OrthogonalHorizontalLeft,
		OrthogonalHorizontalRight,
		OrthogonalHalf,
		OrthogonalHalfHorizontalLeft,
		OrthogonalHalfHorizontalRight,
		OrthogonalHalfRotated,
		OrthogonalHalfElevated,
		OrthogonalTop,
		Perspective,
		PerspectiveHorizontalLeft,
		PerspectiveHorizontalRight,
		PerspectiveRotated,
		PerspectiveElevated,
		PerspectiveTilted,
		DefaultProjection,
		HorizontalLeft,
		HorizontalRight
	}

	public enum MarginMode
	{
		AutomaticMargins = 0,
		Stretch,
		Fit
	}

	public enum FrameType
	{
		ftNoFrame = 0,
		ftStandardFrame,
		ftImageFrame
	}

	public enum FrameBevelStyle
	{
		None = 0,
		Raised,
		Sunken
	}

	public enum ImageFrameType
	{
		ftCommon = 0,
		ftEmbed,
		ftEmboss,
		ftRounded,
		ftRectangularRounded,
		ftOpenLeft,
		ftOpenRight
	}

	public enum GradientStyle
	{
		Strip = 0,
		Ellipse
	}

	public enum GradientVariant
	{
		Variant1 = 0,
		Variant2,
		Variant3,
		Variant4
	}

	public enum ChartElement
	{
		Labels = 0,
		Watermark
	}

	public enum RenderDevice
	{
		OpenGL = 0,
		NoOpenGL
	}

	public enum DeviceRenderMode
	{
		Normal = 0,
		Selection
	}

	public enum LightScheme
	{
		Vertical = 0
	}
}
