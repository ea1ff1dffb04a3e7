/*
 * Builds and draws the walls around a chart's box. Each wall works out its slab from the owning
 * chart's extents, or, for a radial back plate, from a radial axis's radii. It draws that slab as
 * a bar or cylinder through SceneGL, or as a bar or ellipse through SceneGDI. The collection
 * creates one wall per ChartWallType in enum order, so an index equals its type, plus separate
 * polar and radar plates that its render loops skip. UpdateBackpointers must run before GetBox or
 * rendering, since a wall reaches its chart only through that back pointer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.GraphicsGL;
using Xceed.Chart.Graphics2D.Shapes;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// A wall of the chart box: a slab of the given width outside one side of the box, or the
	/// round back plate of a polar or radar chart.
	/// </summary>
	[Serializable]
	[ClassInterface( ClassInterfaceType.AutoDual )]
	public class ChartWall : IRebindable
	{
		internal ChartWall( ChartWallType type )
		{
			m_WallType = type;
			m_bVisible = true;
			m_fWidth = 1;
			// -1 marks an ordinary side wall; any other value is a StandardAxis id whose radial
			// axis sizes a round back plate.
			m_nRadialAxisId = -1;
			m_FillEffect = new FillEffect();
			m_FillEffect.SetSolidColor( Color.White );
			m_Border = new LineProperties();
		}

		#region IRebindable
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void UpdateBackpointers( IRebindableParent parent )
		{
			m_Parent = parent;
			// The chart is found by asking the parent to convert itself; the polar and radar
			// plates get the wall collection as their parent.
			m_Chart = parent == null ? null : parent.ConvertTo( typeof( Chart ) ) as Chart;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ClearBackpointers()
		{
			m_Parent = null;
			m_Chart = null;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void CreateNonSerializedObjects()
		{
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public IRebindableParent GetParent()
		{
			return m_Parent;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void SetParent( IRebindableParent parent )
		{
			m_Parent = parent;
		}
		#endregion

		#region Properties
		[Category( "General" ), Description( "Controls the visibility of the wall" ), DefaultValue( true )]
		public bool Visible
		{
			get { return m_bVisible; }
			set { m_bVisible = value; }
		}

		[Category( "General" ), Description( "Controls the width of the wall in model units" ), DefaultValue( 1f )]
		public float Width
		{
			get { return m_fWidth; }
			set { m_fWidth = value; }
		}
		#endregion

		#region Internal
		/// <summary>The width the wall adds to the chart box: none when it is hidden.</summary>
		internal float GetVisibleWidth()
		{
			// A hidden wall adds nothing to the box; a visible one adds its Width as set, with no
			// check on the value.
			return m_bVisible ? m_fWidth : 0;
		}

		/// <summary>Centre and dimensions of the wall's slab in model coordinates.</summary>
		internal void GetBox( out Vector center, out Vector dimensions )
		{
			Chart c = m_Chart;
			float fLeft = c.m_fBeginX, fRight = c.m_fEndX, fBottom = c.m_fBeginY, fTop = c.m_fEndY;
			float fFront = c.m_fBeginZ, fBack = c.m_fEndZ, w = m_fWidth;

			// A radial plate spans the axis radii around the origin (X radius 50 gives -50..50)
			// and starts flat at the chart's back z before the Back case gives it depth.
			if ( m_nRadialAxisId != -1 )
			{
				RadialAxis axis = (RadialAxis)c.Axis( m_nRadialAxisId );
				fLeft = -axis.m_fXRadius; fRight = axis.m_fXRadius;
				fBottom = -axis.m_fYRadius; fTop = axis.m_fYRadius;
				fFront = fBack;
			}

			// Each case collapses the box to one face and extends it outward by w: with x from 0
			// to 100 and width 1, Left gives -1..0 (centre -0.5, size 1) and Right gives 100..101.
			// Back is the default branch, which is where the radial plates, built as Back walls,
			// land.
			switch ( m_WallType )
			{
				case ChartWallType.Left: fRight = fLeft; fLeft -= w; break;
				case ChartWallType.Right: fLeft = fRight; fRight += w; break;
				case ChartWallType.Floor: fTop = fBottom; fBottom -= w; break;
				case ChartWallType.Front: fBack = fFront; fFront += w; break;
				default: fFront = fBack; fBack -= w; break;
			}

			center = new Vector( ( fLeft + fRight ) / 2, ( fBottom + fTop ) / 2, ( fFront + fBack ) / 2 );
			// Depth is front minus back, so the Front and Back slabs come out exactly w deep.
			dimensions = new Vector( fRight - fLeft, fTop - fBottom, fFront - fBack );
		}

		internal void Render( SceneGL scene, RenderPass rp )
		{
			// Walls draw only in the polygon pass, so every other pass over the scene skips them.
			if ( !m_bVisible || rp != RenderPass.Polygon )
				return;

			GLAxisParallelPrimitive prim = scene.GetPrimitiveFromPointStyle( m_nRadialAxisId != -1 ? PointStyle.Cylinder : PointStyle.Bar );
			// The primitive's own Center and Dimensions fields are the out targets, filled in
			// place.
			GetBox( out prim.Center, out prim.Dimensions );
			scene.RenderPrimitive( prim, m_FillEffect, m_Border );
		}

		internal void Render2D( SceneGDI scene, RenderPass rp )
		{
			if ( !m_bVisible || rp != RenderPass.Polygon )
				return;

			ShapeBase shape;
			scene.GetShapeFromPointStyle( m_nRadialAxisId != -1 ? PointStyle.Ellipse : PointStyle.Bar, out shape );

			Vector center, dimensions;
			GetBox( out center, out dimensions );
			// Only x and y reach the 2D rectangle, and z is dropped: the corner is the centre
			// minus half the size, so the left wall above maps from x -1 with width 1.
			shape.m_Rect = scene.MapRect( center.x - dimensions.x / 2, center.y - dimensions.y / 2, dimensions.x, dimensions.y );

			scene.ActivateFillEffect( m_FillEffect );
			scene.ActivateLineProperties( m_Border, 0 );
			shape.Render();
		}

		internal ChartWallType m_WallType;
		internal bool m_bVisible;
		internal float m_fWidth;
		internal int m_nRadialAxisId;
		internal FillEffect m_FillEffect;
		internal LineProperties m_Border;

		/// <summary>
		/// Not serialized: UpdateBackpointers restores it after loading, and GetBox dereferences it
		/// without a check.
		/// </summary>
		[NonSerialized]
		internal Chart m_Chart;
		[NonSerialized]
		internal IRebindableParent m_Parent;
		#endregion
	}

	/// <summary>
	/// The walls of a chart, in ChartWallType order, with the back plates of the polar and radar charts.
	/// </summary>
	[Serializable]
	[ClassInterface( ClassInterfaceType.AutoDual )]
	public class ChartWallCollection : RebindableArrayList
	{
		[EditorBrowsable( EditorBrowsableState.Never )]
		public ChartWallCollection()
			: base( typeof( ChartWall ) )
		{
			// Enum.GetValues returns the values in numeric order, so each wall lands at the index
			// equal to its ChartWallType, which GetWall depends on.
			foreach ( ChartWallType type in Enum.GetValues( typeof( ChartWallType ) ) )
				AddNoRebind( new ChartWall( type ) );

			// The polar and radar plates stay out of the list, so Count, the indexer and both
			// render loops never reach them; they are reached only through their properties.
			m_PolarWall = new ChartWall( ChartWallType.Back );
			m_PolarWall.m_nRadialAxisId = (int)StandardAxis.PolarAxis;
			m_RadarWall = new ChartWall( ChartWallType.Back );
			m_RadarWall.m_nRadialAxisId = (int)StandardAxis.RadarAxis;

			// The defaults match the Vertical style: the left, floor and back walls are shown, and
			// the right and front walls are hidden.
			InitFromChartStyle( PredefinedChartStyle.Vertical );
		}

		public new ChartWall this[ int index ]
		{
			get { return (ChartWall)base[index]; }
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public override void UpdateBackpointers( IRebindableParent parent )
		{
			base.UpdateBackpointers( parent );
			// The two plates outside the list need their back pointers set here, with the
			// collection as their parent.
			m_PolarWall.UpdateBackpointers( this );
			m_RadarWall.UpdateBackpointers( this );
		}

		public ChartWall GetWall( ChartWallType type )
		{
			return this[(int)type];
		}

		public ChartWall PolarWall
		{
			get { return m_PolarWall; }
		}

		public ChartWall RadarWall
		{
			get { return m_RadarWall; }
		}

		/// <summary>
		/// The front wall stays hidden; the side wall behind the primary Y axis shows: the right one when
		/// the chart is turned to the left, else the left one (as AxisCollection.InitFromChartStyle places the axis).
		/// </summary>
		internal void InitFromChartStyle( PredefinedChartStyle style )
		{
			// Vertical and HorizontalRight both keep the left wall; only visibility changes, and
			// the widths stay as they were set.
			bool bAxisOnRight = style == PredefinedChartStyle.HorizontalLeft;

			GetWall( ChartWallType.Left ).m_bVisible = !bAxisOnRight;
			GetWall( ChartWallType.Right ).m_bVisible = bAxisOnRight;
			GetWall( ChartWallType.Floor ).m_bVisible = true;
			GetWall( ChartWallType.Back ).m_bVisible = true;
			GetWall( ChartWallType.Front ).m_bVisible = false;
		}

		internal void Render( SceneGL scene, RenderPass rp )
		{
			for ( int i = 0; i < Count; i++ )
				this[i].Render( scene, rp );
		}

		internal void Render2D( SceneGDI scene, RenderPass rp )
		{
			for ( int i = 0; i < Count; i++ )
				this[i].Render2D( scene, rp );
		}

		internal ChartWall m_PolarWall;
		internal ChartWall m_RadarWall;
	}
}
