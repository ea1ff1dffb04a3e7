// Stand-in for the chart library's OpenGL renderer (the zone triangle that splits a surface triangle by the
// palette's zones). Not a renderer: it takes the triangle, the palette and the zone asked for and draws nothing.
using System;

namespace Xceed.Chart.Core
{
	public class ZoneTriangle
	{
		public Palette m_Palette;
		public float m_fAlpha;
		public SurfacePoint[] m_arrVertices;

		// the triangle drawn next
		public void SetVertices( SurfacePoint p1, SurfacePoint p2, SurfacePoint p3 )
		{
			m_arrVertices = new SurfacePoint[] { p1, p2, p3 };
		}

		// the zone between the palette entries nBegin and nEnd
		public void SetIsolines( int nBegin, int nEnd )
		{
		}

		public void RenderNormal()
		{
		}

		public void RenderSmoothColorPolygon()
		{
		}

		public void RenderSingleColorPolygon()
		{
		}

		public void RenderIsoline( int nIndex )
		{
		}

		public void RenderSplitLineSmooth( SurfacePoint p1, SurfacePoint p2 )
		{
		}

		public void RenderSplitLineExact( SurfacePoint p1, SurfacePoint p2 )
		{
		}
	}
}
