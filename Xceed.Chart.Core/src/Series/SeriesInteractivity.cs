using System;
using Xceed.Chart.GraphicsCore;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// The interactivity (tooltip) of a series.
	/// </summary>
	[Serializable]
	public class SeriesInteractivity : Interactivity
	{
		public SeriesInteractivity()
		{
		}
	}

	/// <summary>
	/// The interactivity of a surface series.
	/// </summary>
	[Serializable]
	public class SurfaceSeriesInteractivity : SeriesInteractivity
	{
		/// <summary>
		/// Has no members of its own.
		/// </summary>
		public SurfaceSeriesInteractivity()
		{
		}
	}
}
