using System;
using System.Runtime.InteropServices;
using Xceed.Chart.GraphicsCore;

namespace Xceed.Chart.Core
{
	/// <summary>An axis along the chart height (Y values).</summary>
	[Serializable]
	[ClassInterface( ClassInterfaceType.AutoDual )]
	public class VerticalAxis : Axis
	{
		public VerticalAxis() : base( AxisOrientation.Vertical )
		{
		}
	}

	/// <summary>An axis along the chart width (X values).</summary>
	[Serializable]
	[ClassInterface( ClassInterfaceType.AutoDual )]
	public class HorizontalAxis : Axis
	{
		public HorizontalAxis() : base( AxisOrientation.Horizontal )
		{
		}
	}

	/// <summary>The axis along the chart depth, from the front to the back.</summary>
	[Serializable]
	[ClassInterface( ClassInterfaceType.AutoDual )]
	public class DepthAxis : Axis
	{
		public DepthAxis() : base( AxisOrientation.Depth )
		{
		}
	}

	/// <summary>
	/// Base of the radar and polar axes: the values run from the centre of the chart to its radius;
	/// the axis shows the series of its own type.
	/// </summary>
	[Serializable]
	public abstract class RadialAxis : Axis
	{
		protected RadialAxis() : base( AxisOrientation.Vertical )
		{
		}

		internal abstract SeriesType GetRadialSeriesType();

		internal override bool ShowsSeries( SeriesBase series )
		{
			return series.GetSeriesType() == GetRadialSeriesType();
		}

		internal void CalculateRadii()
		{
			// Half the chart size: width 70 and height 55 give radii 35 and 27.5; a zero width or
			// height gives a zero radius.
			m_fXRadius = m_Chart.m_fWidth / 2;
			m_fYRadius = m_Chart.m_fHeight / 2;
		}

		internal override void GetRulerRange( out float fBegin, out float fEnd )
		{
			// Only the Y radius sets the ruler length, so width 70 and height 55 still give a
			// ruler from 0 to 27.5.
			fBegin = 0;
			fEnd = m_fYRadius;
		}

		internal override void CalculateCenterAndDimensions()
		{
			// Mid-depth: depth 15 gives begin 7.5 and end -7.5, so the centre is at z 0.
			m_CenterVector = new Vector( 0, 0, ( m_Chart.m_fBeginZ + m_Chart.m_fEndZ ) / 2 );
		}

		internal virtual void PrepareForRender()
		{
			CalculateScaleAndRuler();
			CalculateCenterAndDimensions();
		}

		/// <summary>
		/// Not serialized; set again on each render.
		/// </summary>
		[NonSerialized]
		internal float m_fXRadius, m_fYRadius;
	}

	[Serializable]
	[ClassInterface( ClassInterfaceType.AutoDual )]
	public class RadarAxis : RadialAxis
	{
		public RadarAxis()
		{
		}

		internal override SeriesType GetRadialSeriesType()
		{
			return SeriesType.Radar;
		}

		/// <summary>The radii of the radar, from the chart's width and height.</summary>
		internal void CalculateRadarParameters()
		{
			CalculateRadii();
		}
	}

	[Serializable]
	[ClassInterface( ClassInterfaceType.AutoDual )]
	public class PolarAxis : RadialAxis
	{
		public PolarAxis()
		{
		}

		internal override SeriesType GetRadialSeriesType()
		{
			return SeriesType.Polar;
		}

		internal override void PrepareForRender()
		{
			// Radii come before the base step: GetRulerRange ends the ruler at m_fYRadius, and
			// Chart skips rendering when either radius is zero.
			CalculateRadii();
			base.PrepareForRender();
		}
	}
}
