using System;
using Xceed.Chart.GraphicsCore;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// A vertex of a surface, in model coordinates, with its elevation value (which the palette's zones split by).
	/// </summary>
	public class SurfacePoint
	{
		internal Vector m_vec;
		/// <summary>
		/// The data value, not a coordinate: it stays the same even when the surface is drawn flat.
		/// </summary>
		internal double m_dValue;

		public SurfacePoint()
		{
		}
	}
}
