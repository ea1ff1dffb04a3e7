// Stand-in for the chart library's OpenGL renderer (its primitives and the surface polygon calls).
// Not a renderer: primitives only carry their placement; drawing calls draw nothing.
using System;
using Xceed.Chart.GraphicsCore;

namespace Xceed.Chart.GraphicsGL
{
	// A shape that an OpenGL scene renders with a fill effect and a border.
	public class GLPrimitive
	{
	}

	// A primitive whose box is parallel to the axes: centred on Center, with the sizes in Dimensions.
	public class GLAxisParallelPrimitive : GLPrimitive
	{
		public Vector Center;
		public Vector Dimensions;
	}

	// The immediate mode calls of the surface series (colour of the next vertices, one vertex).
	public class GLSurfacePolygon
	{
		public static void Color( System.Drawing.Color color )
		{
		}

		public static void Vertex( ref Vector vec )
		{
		}
	}
}
