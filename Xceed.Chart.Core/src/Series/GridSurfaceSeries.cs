using System;
using System.Collections;
using System.ComponentModel;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.GraphicsGL;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// A surface over a grid of elevation values: the value at [x, z] stands at x on the horizontal axis and at z
	/// on the depth axis, at its elevation on the vertical axis. Each cell of the grid is drawn as two triangles.
	/// </summary>
	[Serializable]
	public class GridSurfaceSeries : SurfaceSeriesBase
	{
		internal double[,] m_Values;

		public GridSurfaceSeries()
		{
			// A 0x0 grid has no limits and no cells, so nothing is drawn.
			m_Values = new double[0, 0];
		}

		/// <summary>The elevation values: the first index runs along the horizontal axis, the second along the depth axis.</summary>
		[Browsable( false )]
		public double[,] Values
		{
			get { return m_Values; }
			// The array is kept, not copied, so changes to its elements show at the next render.
			set { m_Values = value; }
		}

		internal override SeriesType GetSeriesType()
		{
			return SeriesType.Surface;
		}

		internal override string GetSeriesTypeStr()
		{
			return "Surface";
		}

		internal override object GetMinValue( DimensionType DimType, int nAxisId )
		{
			return GetLimit( DimType, false );
		}

		internal override object GetMaxValue( DimensionType DimType, int nAxisId )
		{
			return GetLimit( DimType, true );
		}

		// the grid indices on the horizontal and depth axes, the elevations on the vertical axis
		private object GetLimit( DimensionType DimType, bool bMax )
		{
			// An empty grid gives no limit in any dimension.
			if ( m_Values.Length == 0 )
				return DBNull.Value;

			switch ( DimType )
			{
				// X and Z limits are the index ranges: a 4x3 grid spans 0..3 on X and 0..2 on Z.
				case DimensionType.X: return bMax ? m_Values.GetLength( 0 ) - 1.0 : 0.0;
				case DimensionType.Z: return bMax ? m_Values.GetLength( 1 ) - 1.0 : 0.0;
			}

			// Any other dimension is the elevation: the smallest or largest value of the whole
			// grid.
			double dLimit = m_Values[0, 0];
			foreach ( double dValue in m_Values )
				dLimit = bMax ? Math.Max( dLimit, dValue ) : Math.Min( dLimit, dValue );
			return dLimit;
		}

		internal override bool HasNoSegments()
		{
			// A cell needs two nodes each way, so a 1xN grid has none.
			return m_Values.GetLength( 0 ) < 2 || m_Values.GetLength( 1 ) < 2;
		}

		internal override int GetCellCountX()
		{
			// Max keeps an empty grid at 0 cells rather than -1.
			return Math.Max( 0, m_Values.GetLength( 0 ) - 1 );
		}

		internal override void RenderZoneFilling()
		{
			foreach ( SurfacePoint[] triangle in GetTriangles( GetPoints() ) )
			{
				m_ZoneTriangle.SetVertices( triangle[0], triangle[1], triangle[2] );
				RenderZoneFilledTriangle();
			}
		}

		internal override void RenderUniformFilling()
		{
			foreach ( SurfacePoint[] triangle in GetTriangles( GetPoints() ) )
			{
				foreach ( SurfacePoint p in triangle )
					GLSurfacePolygon.Vertex( ref p.m_vec );
			}
		}

		// the mesh lines of the grid in both directions, then the isolines of the palette values on each triangle
		internal override void RenderFrameMeshContour( SceneGL scene )
		{
			SurfacePoint[,] points = GetPoints();
			int nSizeX = points.GetLength( 0 ), nSizeZ = points.GetLength( 1 );

			for ( int x = 0; x < nSizeX; x++ )
			{
				for ( int z = 0; z < nSizeZ; z++ )
				{
					// Each node draws only to its right and back neighbours, so every grid line is
					// drawn once; the last row and column have no such neighbour.
					if ( x + 1 < nSizeX )
						RenderMeshLine( points[x, z], points[x + 1, z] );
					if ( z + 1 < nSizeZ )
						RenderMeshLine( points[x, z], points[x, z + 1] );
				}
			}

			foreach ( SurfacePoint[] triangle in GetTriangles( points ) )
			{
				m_ZoneTriangle.SetVertices( triangle[0], triangle[1], triangle[2] );
				RenderZoneFramedTriangle();
			}
		}

		// a dot on each node, in the colour of its zone when the frame takes the palette's colours
		internal override void RenderFrameDots( SceneGL scene )
		{
			foreach ( SurfacePoint p in GetPoints() )
			{
				if ( m_bPaletteFrame )
				{
					int nZone = 0;
					// The zone is the highest entry whose value is at or below the node's, capped
					// at Count - 2 so that it stays the lower bound of a pair. With values 0, 10,
					// 20: 15 and 25 both give zone 1, and -5 gives zone 0. At least one palette
					// entry is needed.
					while ( nZone + 2 < m_Palette.Count && m_Palette.ValueByIndex( nZone + 1 ) <= p.m_dValue )
						nZone++;
					GLSurfacePolygon.Color( m_Palette.ColorByIndex( nZone ) );
				}

				GLSurfacePolygon.Vertex( ref p.m_vec );
			}
		}

		// the surface answers to the series' interactivity
		internal override void RenderSelectionPolygons( SceneGL scene )
		{
			// Event id 0 for the whole surface: every triangle reports the same event.
			scene.SetEventSink( m_Interactivity, 0 );
			RenderUniformFilling();
		}

		// the texture of the fill spans the grid in x and z
		internal override void SetTexturePlane( SceneGL scene )
		{
			SurfacePoint[,] points = GetPoints();
			// Node [0, 0] and the last node bound the plane, so the grid must not be empty here.
			Vector vecBegin = points[0, 0].m_vec;
			Vector vecEnd = points[points.GetLength( 0 ) - 1, points.GetLength( 1 ) - 1].m_vec;
			scene.SetTexturePlaneNF( ref vecBegin, ref vecEnd );
		}

		// the model point of each node; a flat surface lies at its flat elevation
		private SurfacePoint[,] GetPoints()
		{
			int nSizeX = m_Values.GetLength( 0 ), nSizeZ = m_Values.GetLength( 1 );
			SurfacePoint[,] points = new SurfacePoint[nSizeX, nSizeZ];

			for ( int x = 0; x < nSizeX; x++ )
			{
				for ( int z = 0; z < nSizeZ; z++ )
				{
					SurfacePoint p = new SurfacePoint();
					p.m_dValue = m_Values[x, z];
					// X and Z are the grid indexes mapped by their axes. Drawn flat, every node
					// sits at the flat elevation but keeps its value for the palette zones.
					p.m_vec = new Vector( m_HorizontalAxis.GetValueCoordinate( x ),
						m_bDrawFlat ? m_fFlatElevation : m_VerticalAxis.GetValueCoordinate( p.m_dValue ),
						m_DepthAxis.GetValueCoordinate( z ) );
					points[x, z] = p;
				}
			}

			return points;
		}

		// the two triangles of each cell, the cells in the render order: front right to back left, or the reverse
		private ArrayList GetTriangles( SurfacePoint[,] points )
		{
			int nCellsX = points.GetLength( 0 ) - 1, nCellsZ = points.GetLength( 1 ) - 1;
			bool bBackLeftFirst = m_RenderOrder == RenderOrder.BackLeft2FrontRight;
			ArrayList arrTriangles = new ArrayList();

			for ( int i = 0; i < nCellsZ; i++ )
			{
				for ( int j = 0; j < nCellsX; j++ )
				{
					// For 2x2 cells, back-left-first visits (x, z) = (0,1), (1,1), (0,0), (1,0);
					// otherwise (1,0), (0,0), (1,1), (0,1).
					int z = bBackLeftFirst ? nCellsZ - 1 - i : i;
					int x = bBackLeftFirst ? j : nCellsX - 1 - j;
					// Both triangles share the diagonal [x, z]-[x+1, z+1] and wind the same way in
					// the x-z plane.
					arrTriangles.Add( new SurfacePoint[] { points[x, z], points[x + 1, z], points[x + 1, z + 1] } );
					arrTriangles.Add( new SurfacePoint[] { points[x, z], points[x + 1, z + 1], points[x, z + 1] } );
				}
			}

			return arrTriangles;
		}
	}
}
