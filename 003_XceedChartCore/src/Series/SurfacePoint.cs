using System;
using Xceed.Chart.GraphicsCore;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// A vertex of a surface, in model coordinates.
	/// </summary>
	public class SurfacePoint
	{
		internal Vector m_vec;

		public SurfacePoint()
		{
		}
	}
}
