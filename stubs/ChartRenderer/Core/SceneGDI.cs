// Stand-in for the chart library's GDI renderer (the 2D chart scene and its line helper).
// Not a renderer: drawing calls draw nothing; the mapping to device coordinates is the one of ChartSceneBaseGDI.
using System;
using System.Drawing;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Graphics2D;
using Xceed.Chart.Graphics2D.Shapes;

namespace Xceed.Chart.Core
{
	public class SceneGDI : ChartSceneBaseGDI
	{
		public SceneGDILine Line;

		public SceneGDI() : this( new Size( 400, 300 ) )
		{
		}

		public SceneGDI( Size szSurface ) : base( szSurface )
		{
			Line = new SceneGDILine();
		}

		// the shape of a point style; true when the shape is drawn on whole pixels (boxes), false for round ones
		public bool GetShapeFromPointStyle( PointStyle style, out ShapeBase shape )
		{
			shape = new ShapeBase();

			switch( style )
			{
				case PointStyle.Sphere:
				case PointStyle.Ellipse:
				case PointStyle.Cylinder:
				case PointStyle.Star:
					return false;
			}

			return true;
		}
	}

	// The line between v1 and v2, in device coordinates, with the scene's active line properties.
	public class SceneGDILine
	{
		public Vector v1;
		public Vector v2;

		public void Render()
		{
		}
	}
}
