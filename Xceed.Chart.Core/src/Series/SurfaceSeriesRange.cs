using System;

namespace Xceed.Chart.Core
{
	public abstract partial class SurfaceSeriesBase
	{
		/// <summary>
		/// Takes the range of the surface's elevation values, which the automatic palette spans
		/// when it is not synchronized with the vertical axis.
		/// </summary>
		internal override void PrepareForRender()
		{
			// The base preparation runs first.
			base.PrepareForRender();

			m_dDataMinY = m_dDataMaxY = 0;
			// The range comes from the series' first vertical axis, so the series needs at least
			// one.
			GetMinMaxValueDbl( DimensionType.Y, (int) m_arrVerticalAxes[ 0 ], ref m_dDataMinY, ref m_dDataMaxY );
		}
	}
}
