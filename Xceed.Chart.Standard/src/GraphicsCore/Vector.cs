/*
 * Three-component vector math for the 3D scene, with an infinite line and a plane that can
 * intersect it. The arithmetic methods take ref arguments and write into this vector, and
 * Plane3D.Intersect builds its result from Multiply and Add.
 */
using System;

namespace Xceed.Chart.GraphicsCore
{
	[Serializable]
	public struct Vector
	{
		public float x;
		public float y;
		public float z;

		public Vector( float fX, float fY, float fZ )
		{
			x = fX;
			y = fY;
			z = fZ;
		}

		public float GetLength()
		{
			return ( float )Math.Sqrt( x * x + y * y + z * z );
		}

		public void Normalize()
		{
			float fLength = GetLength();

			// A zero vector stays zero instead of dividing into NaN.
			if( fLength == 0 )
				return;

			x /= fLength;
			y /= fLength;
			z /= fLength;
		}

		public Vector CrossProduct( ref Vector v )
		{
			return new Vector( y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x );
		}

		public float DotProduct( ref Vector v )
		{
			return x * v.x + y * v.y + z * v.z;
		}

		// this = v1 + v2
		public void Add( ref Vector v1, ref Vector v2 )
		{
			// Each component reads only its own inputs before it is written, so v1 or v2 may be
			// this vector itself.
			x = v1.x + v2.x;
			y = v1.y + v2.y;
			z = v1.z + v2.z;
		}

		// this = v1 - v2
		public void Subtract( ref Vector v1, ref Vector v2 )
		{
			x = v1.x - v2.x;
			y = v1.y - v2.y;
			z = v1.z - v2.z;
		}

		// this = v * fFactor
		public void Multiply( ref Vector v, float fFactor )
		{
			x = v.x * fFactor;
			y = v.y * fFactor;
			z = v.z * fFactor;
		}
	}

	[Serializable]
	public struct Line3D
	{
		public Vector Origin;
		public Vector Direction;
	}

	[Serializable]
	public struct Plane3D
	{
		public Vector Normal;
		public float D;

		// the plane through vecPoint with the given normal
		public void Define( ref Vector vecNormal, ref Vector vecPoint )
		{
			Normal = vecNormal;
			// D makes Normal·p + D = 0 hold for every point p on the plane.
			D = -Normal.DotProduct( ref vecPoint );
		}

		// false when the line runs parallel to the plane
		public bool Intersect( ref Line3D line, ref Vector vecResult )
		{
			float fDenominator = Normal.DotProduct( ref line.Direction );

			if( fDenominator == 0 )
				return false;

			// Solves Normal·(Origin + t·Direction) + D = 0; for the plane z = 5 (normal (0,0,1), D
			// = -5) and a line from (0,0,0) along (0,0,2), t = 2.5 and the result is (0,0,5).
			float fT = -( Normal.DotProduct( ref line.Origin ) + D ) / fDenominator;

			Vector vecStep = new Vector();
			vecStep.Multiply( ref line.Direction, fT );
			vecResult.Add( ref line.Origin, ref vecStep );

			return true;
		}
	}

	public struct ObjectDescription
	{
		public object m_Object;
		public ChartElement m_nChartElement;
		public int[] m_arrIndices;
	}
}
