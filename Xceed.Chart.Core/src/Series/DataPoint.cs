using System;
using Xceed.Chart.GraphicsCore;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// The data point a series is drawing: its index, its box in model coordinates and its appearance.
	/// </summary>
	public class DataPoint
	{
		internal SeriesBase m_Series;
		internal int m_nIndex;
		internal float m_fXBegin, m_fXEnd;
		internal float m_fYBegin, m_fYEnd;
		internal float m_fZBegin, m_fZEnd;
		internal FillEffect m_FillEffect;
		internal LineProperties m_LineProps;

		public DataPoint()
		{
		}

		/// <summary>
		/// Works out what the point needs to be drawn once its index and box are set.
		/// </summary>
		internal virtual void Calculate()
		{
		}

		/// <summary>
		/// Takes the point's own fill effect and line properties from the series' appearance, else the given ones.
		/// </summary>
		internal void ApplyAppearance( FillEffect fillEffect, LineProperties lineProps )
		{
			// "as" yields null for an empty entry (DBNull.Value) and for a value of another type;
			// both fall back to the given defaults.
			m_FillEffect = m_Series.m_Appearance.FillEffects.GetValueForIndex( m_nIndex ) as FillEffect;
			if ( m_FillEffect == null )
				m_FillEffect = fillEffect;

			m_LineProps = m_Series.m_Appearance.LineProperties.GetValueForIndex( m_nIndex ) as LineProperties;
			if ( m_LineProps == null )
				m_LineProps = lineProps;
		}

		/// <summary>
		/// A label is drawn only for a point inside the visible part of the series' axes.
		/// </summary>
		internal bool CanRenderDataLabel()
		{
			// The X centre and the Y end are tested because the label sits at the end of the
			// point, so that end must be visible.
			return IsInRange( GetXCenter(), m_Series.m_HorizontalAxis ) && IsInRange( m_fYEnd, m_Series.m_VerticalAxis );
		}

		private static bool IsInRange( float f, Axis axis )
		{
			float fBegin = axis.m_AxisRuler.m_fBegin;
			float fEnd = axis.m_AxisRuler.m_fEnd;
			// Min and Max make the test hold on an axis whose ruler begin is greater than its end.
			return f >= Math.Min( fBegin, fEnd ) && f <= Math.Max( fBegin, fEnd );
		}

		internal VerticalOrientation GetDisplayVertOrientation()
		{
			// Equal begin and end count as Up; scatter points always have them equal.
			return m_fYEnd < m_fYBegin ? VerticalOrientation.Down : VerticalOrientation.Up;
		}

		internal float GetXCenter()
		{
			return ( m_fXBegin + m_fXEnd ) / 2;
		}

		internal float GetYCenter()
		{
			return ( m_fYBegin + m_fYEnd ) / 2;
		}

		internal float GetZCenter()
		{
			return ( m_fZBegin + m_fZEnd ) / 2;
		}

		internal void GetCenter( ref Vector v )
		{
			v.x = GetXCenter();
			v.y = GetYCenter();
			v.z = GetZCenter();
		}

		internal float GetMarkerDepth()
		{
			// Abs keeps the depth positive whichever way the depth axis runs.
			return Math.Abs( m_fZBegin - m_fZEnd );
		}

		/// <summary>
		/// The label's arrow starts at the end of the point ...
		/// </summary>
		internal Vector GetLabelBeginVector()
		{
			return new Vector( GetXCenter(), m_fYEnd, GetZCenter() );
		}

		/// <summary>
		/// ... and reaches out from it by the arrow length, upwards or downwards as the point goes.
		/// </summary>
		internal Vector GetLabelEndVector()
		{
			float fLength = m_Series.m_DataLabels.m_fArrowLength;
			// With an arrow length of 2, a point ending at y 10 below its begin at 15 gets an
			// arrow end at y 8.
			if ( GetDisplayVertOrientation() == VerticalOrientation.Down )
				fLength = -fLength;

			return new Vector( GetXCenter(), m_fYEnd + fLength, GetZCenter() );
		}
	}
}
