using System;
using System.Drawing;

namespace Xceed.Chart.Geometry
{
	public class GeometryObject
	{
		// turns the points by fAngle radians around ptCenter (device coordinates, y down: a positive
		// angle turns clockwise on the screen)
		public static void RotatePointsAt( PointF[] arrPoints, float fAngle, PointF ptCenter )
		{
			double dCos = Math.Cos( fAngle );
			double dSin = Math.Sin( fAngle );

			for( int i = 0; i < arrPoints.Length; i++ )
			{
				// Both offsets are read before the point is written, so the new X does not feed
				// into the new Y. For example, (1, 0) turned by π/2 around (0, 0) becomes (0, 1),
				// which is below the center.
				double dX = arrPoints[i].X - ptCenter.X;
				double dY = arrPoints[i].Y - ptCenter.Y;

				arrPoints[i].X = ( float )( ptCenter.X + dX * dCos - dY * dSin );
				arrPoints[i].Y = ( float )( ptCenter.Y + dX * dSin + dY * dCos );
			}
		}

		public static void TranslatePoints( PointF[] arrPoints, float fX, float fY )
		{
			for( int i = 0; i < arrPoints.Length; i++ )
			{
				arrPoints[i].X += fX;
				arrPoints[i].Y += fY;
			}
		}
	}
}
