using System;
using System.Drawing;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.GraphicsCore
{
	// The camera on a chart's scene: rotation, elevation and viewer rotation in degrees, zoom in percent,
	// projection (perspective with its field of view, or orthogonal with the X and Y offsets of depth), and the
	// margins of the chart in the control.
	[Serializable]
	public class ViewBase : ICloneable, IRebindable
	{
		public float m_fElevation;
		public float m_fRotation;
		public float m_fViewerRotation;
		public float m_fZoom;
		public float m_fPerspectiveAngle;
		public float m_fXDepth;
		public float m_fYDepth;
		public ProjectionType m_nProjection;

		// AutomaticMargins: the renderer fits the chart itself; otherwise the chart takes m_Margins, in percent
		// of the control (X, Y from the top left corner, Width, Height)
		public MarginMode m_nMarginMode;
		public RectangleF m_Margins;

		// the 2D mapping of model x, y to device points, set by the renderer's camera
		[NonSerialized]
		internal PointF m_ptProjectOrigin;
		[NonSerialized]
		internal float m_fProjectScale;

		// elevation, rotation, viewer rotation, X depth, Y depth of each predefined projection
		private static readonly float[,] s_arrProjections = new float[,]
		{
			{  0,   0,   0, 0,     0 },		// Orthogonal
			{ 20,   0,   0, 0,     0 },		// OrthogonalElevated
			{  0,   0,  90, 0,     0 },		// OrthogonalHorizontalLeft
			{  0,   0, 270, 0,     0 },		// OrthogonalHorizontalRight
			{  0,   0,   0, 0.25f, 0.25f },	// OrthogonalHalf
			{  0,   0,  90, 0.25f, 0.25f },	// OrthogonalHalfHorizontalLeft
			{  0,   0, 270, 0.25f, 0.25f },	// OrthogonalHalfHorizontalRight
			{  0, -20,   0, 0.25f, 0.25f },	// OrthogonalHalfRotated
			{ 20,   0,   0, 0.25f, 0.25f },	// OrthogonalHalfElevated
			{ 90,   0,   0, 0,     0 },		// OrthogonalTop
			{ 15, -20,   0, 0.25f, 0.25f },	// Perspective
			{ 15, -20,  90, 0.25f, 0.25f },	// PerspectiveHorizontalLeft
			{ 15, -20, 270, 0.25f, 0.25f },	// PerspectiveHorizontalRight
			{ 15, -45,   0, 0.25f, 0.25f },	// PerspectiveRotated
			{ 40, -20,   0, 0.25f, 0.25f },	// PerspectiveElevated
			{ 15, -20,  15, 0.25f, 0.25f },	// PerspectiveTilted
			{  0,   0,   0, 0.25f, 0.25f },	// DefaultProjection
			{  0,   0,  90, 0.25f, 0.25f },	// HorizontalLeft
			{  0,   0, 270, 0.25f, 0.25f }		// HorizontalRight
		};

		public ViewBase()
		{
			// Zoom 100 means 100 percent; the perspective view opens 60 degrees.
			m_fZoom = 100;
			m_fPerspectiveAngle = 60;
			m_fXDepth = 0.25f;
			m_fYDepth = 0.25f;
			m_nProjection = ProjectionType.Perspective;
			m_nMarginMode = MarginMode.AutomaticMargins;
			// The chart sits in the middle 80 percent of the control, 10 percent from the left and
			// the top. This applies only when the margin mode is not AutomaticMargins.
			m_Margins = new RectangleF( 10, 10, 80, 80 );
		}

		// the projections up to OrthogonalTop are orthogonal, the others perspective
		public void SetPredefinedProjection( PredefinedProjection projection )
		{
			// The enum value is the table row, so rows must stay in PredefinedProjection order. A
			// value outside its 19 members throws IndexOutOfRangeException.
			int i = ( int )projection;

			// Depends on the enum order: members 0 to 9 (up to OrthogonalTop) are orthogonal,
			// members 10 to 18 perspective.
			m_nProjection = projection <= PredefinedProjection.OrthogonalTop ? ProjectionType.Orthogonal : ProjectionType.Perspective;
			m_fElevation = s_arrProjections[i, 0];
			m_fRotation = s_arrProjections[i, 1];
			m_fViewerRotation = s_arrProjections[i, 2];
			m_fXDepth = s_arrProjections[i, 3];
			m_fYDepth = s_arrProjections[i, 4];
		}

		public RectangleF GetMarginsRect()
		{
			return m_Margins;
		}

		public void SetMarginsRect( RectangleF rcMargins )
		{
			m_Margins = rcMargins;
		}

		// the device point of the model point (x, y) in 2D scenes
		public PointF Project( float x, float y )
		{
			// Device y grows downward, so model y is subtracted. With origin (100, 200) and scale
			// 2, the model point (10, 5) maps to (120, 190).
			return new PointF( m_ptProjectOrigin.X + x * m_fProjectScale, m_ptProjectOrigin.Y - y * m_fProjectScale );
		}

		public virtual object Clone()
		{
			return new ReflectorReplicator().Replicate( this );
		}

		#region IRebindable
		/// <summary>
		/// The view keeps no back pointers, so these members do nothing and GetParent always
		/// returns null.
		/// </summary>
		public virtual void UpdateBackpointers( IRebindableParent parent )
		{
		}

		public virtual void ClearBackpointers()
		{
		}

		public virtual void CreateNonSerializedObjects()
		{
		}

		public virtual IRebindableParent GetParent()
		{
			return null;
		}

		public virtual void SetParent( IRebindableParent parent )
		{
		}
		#endregion
	}
}
