using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Utilities;
using Xceed.Chart.Standard;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// Base of the chart axes: the value scale mapped on a segment of the chart box (the ruler),
	/// the position of the axis line, its grid lines on the walls, its const lines and labels.
	/// </summary>
	[Serializable]
	[ClassInterface( ClassInterfaceType.AutoDual )]
	public abstract class Axis : IRebindable, IRebindableParent
	{
		#region Constructors
		protected Axis( AxisOrientation orientation )
		{
			m_AxisOrientation = orientation;
			m_arrMajorLineWalls = new ArrayList();
			m_arrMinorLineWalls = new ArrayList();
			m_AxisRuler = new AxisRuler();
			m_arrDisplayedMajorTicks = new ArrayList();
		}
		#endregion

		#region IRebindable / IRebindableParent
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void UpdateBackpointers( IRebindableParent parent )
		{
			m_Parent = parent;
			// The chart is found by walking up the parent chain. With no parent, the axis has no
			// chart, and the methods that read m_Chart must not run.
			m_Chart = parent == null ? null : parent.ConvertTo( typeof( Chart ) ) as Chart;

			ReflectorReplicator r = new ReflectorReplicator();
			r.UpdateBackpointers( this, this );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void ClearBackpointers()
		{
			m_Parent = null;
			m_Chart = null;

			ReflectorReplicator r = new ReflectorReplicator();
			r.ClearBackpointers( this );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void CreateNonSerializedObjects()
		{
			ReflectorReplicator r = new ReflectorReplicator();
			r.CreateNonSerializedObjects( this );

			// m_arrDisplayedMajorTicks is NonSerialized and comes back null after loading. It is
			// recreated here so that GetLines, GetTexts and SetScale find a list.
			if ( m_arrDisplayedMajorTicks == null )
				m_arrDisplayedMajorTicks = new ArrayList();
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual IRebindableParent GetParent()
		{
			return m_Parent;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void SetParent( IRebindableParent parent )
		{
			m_Parent = parent;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual bool CanConvertTo( Type parentType )
		{
			if ( parentType.IsInstanceOfType( this ) )
				return true;

			return m_Parent != null && m_Parent.CanConvertTo( parentType );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual object ConvertTo( Type parentType )
		{
			if ( parentType.IsInstanceOfType( this ) )
				return this;

			if ( m_Parent != null && m_Parent.CanConvertTo( parentType ) )
				return m_Parent.ConvertTo( parentType );

			return null;
		}
		#endregion

		#region Public Properties
		[Browsable( false )]
		public int AxisId
		{
			get { return m_nAxisId; }
		}

		[Category( "General" ), Description( "Controls the visibility of the axis" ), DefaultValue( true )]
		public bool Visible
		{
			get { return m_bVisible; }
			set { m_bVisible = value; }
		}

		[Category( "General" ), Description( "Controls the position of the axis on the chart box" )]
		public AxisPredefinedPosition PredefinedPosition
		{
			get { return m_PredefinedPos; }
			set { m_PredefinedPos = value; }
		}

		[Category( "Attributes" ), Description( "Gives you access to the constant lines of the axis" )]
		public AxisConstLineCollection ConstLines
		{
			get { return m_ConstLines; }
			set
			{
				m_ConstLines = value;
				m_ConstLines.UpdateBackpointers( this );
			}
		}

		[Category( "Attributes" ), Description( "Gives you access to the custom labels of the axis" )]
		public AxisLabelCollection Labels
		{
			get { return m_Labels; }
			set
			{
				m_Labels = value;
				m_Labels.UpdateBackpointers( this );
			}
		}

		public void SetMajorShowAtWall( ChartWallType wall, bool bShow )
		{
			ShowAtWall( m_arrMajorLineWalls, wall, bShow );
		}

		public void SetMinorShowAtWall( ChartWallType wall, bool bShow )
		{
			ShowAtWall( m_arrMinorLineWalls, wall, bShow );
		}

		/// <summary>Model coordinate of a value on the axis.</summary>
		public float GetValueCoordinate( double dValue )
		{
			return m_AxisRuler.GetCoordinate( dValue );
		}

		/// <summary>Model point where the axis begins.</summary>
		public Vector GetBeginVector()
		{
			Vector v = m_CenterVector;
			SetComponent( ref v, GetDimensionIndex(), m_AxisRuler.m_fBegin );
			return v;
		}

		/// <summary>Model vector from the begin to the end of the axis.</summary>
		public Vector GetDirectionVector()
		{
			Vector v = new Vector( 0, 0, 0 );
			SetComponent( ref v, GetDimensionIndex(), m_AxisRuler.m_fEnd - m_AxisRuler.m_fBegin );
			return v;
		}
		#endregion

		#region Internal Methods
		internal static readonly string[] s_StandardNames = { "Primary Y Axis", "Secondary Y Axis", "Primary X Axis",
			"Secondary X Axis", "Depth Axis", "Radar Axis", "Polar Axis" };

		internal virtual string GetName()
		{
			// Ids 0 to 6 follow StandardAxis order. Any other id gets a built name, for example
			// "Custom Horizontal Axis 7".
			if ( m_nAxisId >= 0 && m_nAxisId < s_StandardNames.Length )
				return s_StandardNames[m_nAxisId];

			return "Custom " + m_AxisOrientation.ToString() + " Axis " + m_nAxisId.ToString();
		}

		internal virtual void InitCommonProperties()
		{
			m_LineProps = new LineProperties();
			m_MajorGridLine = new LineProperties();
			m_Text = new ChartText();
			m_ConstLines = new AxisConstLineCollection();
			m_Labels = new AxisLabelCollection();
		}

		/// <summary>
		/// Aligns the label texts to the side of the chart where the axis shows in the given style:
		/// the horizontal chart styles turn the chart by 90 degrees.
		/// </summary>
		internal virtual void InitTitlesAndTexts( PredefinedChartStyle style )
		{
			bool bSideways = style != PredefinedChartStyle.Vertical;
			// The labels sit beside the axis when it runs up the screen. That is a vertical axis
			// in the vertical style, or any other axis in the horizontal styles.
			bool bRunsUp = ( m_AxisOrientation == AxisOrientation.Vertical ) != bSideways;

			if ( bRunsUp )
			{
				bool bOnLeft = IsOnLowSide( style );
				// Right-aligned text on the left side ends at the axis; left-aligned text on the
				// right side starts at it.
				m_Text.HorzAlign = bOnLeft ? HorzAlign.Right : HorzAlign.Left;
				m_Text.VertAlign = VertAlign.Center;
			}
			else
			{
				m_Text.HorzAlign = HorzAlign.Center;
				m_Text.VertAlign = IsOnLowSide( style ) ? VertAlign.Top : VertAlign.Bottom;
			}
		}

		// true when the axis shows on the left (or bottom) side of the chart
		private bool IsOnLowSide( PredefinedChartStyle style )
		{
			string sPos = m_PredefinedPos.ToString();
			// A name such as BottomLeft holds both words and counts as low.
			bool bLow = sPos.IndexOf( "Left" ) >= 0 || sPos.IndexOf( "Bottom" ) >= 0;

			// Only HorizontalLeft swaps the sides; HorizontalRight keeps the names' sides.
			return style == PredefinedChartStyle.HorizontalLeft ? !bLow : bLow;
		}

		/// <summary>The series (indices in the chart's series) this axis shows by itself.</summary>
		internal virtual void GetDirectSeries( ref TypedArrayList arrSeries )
		{
			arrSeries.Clear();

			if ( m_Chart == null )
				return;

			SeriesCollection series = m_Chart.m_Series;
			for ( int i = 0; i < series.Count; i++ )
			{
				if ( ShowsSeries( series[i] ) )
					arrSeries.Add( i );
			}
		}

		internal virtual bool ShowsSeries( SeriesBase series )
		{
			switch ( m_AxisOrientation )
			{
				case AxisOrientation.Vertical:
					// Only a series listing this axis id shows on it. A depth axis (default case)
					// shows every series.
					return series.m_arrVerticalAxes.FindInt( m_nAxisId ) != -1;
				case AxisOrientation.Horizontal:
					return series.m_arrHorizontalAxes.FindInt( m_nAxisId ) != -1;
				default:
					return true;
			}
		}

		internal virtual DimensionType GetDimensionType()
		{
			// DimensionType orders Y before X, so this cannot be a cast like GetDimensionIndex.
			switch ( m_AxisOrientation )
			{
				case AxisOrientation.Horizontal:
					return DimensionType.X;
				case AxisOrientation.Depth:
					return DimensionType.Z;
				default:
					return DimensionType.Y;
			}
		}

		internal int GetDimensionIndex()
		{
			// This relies on AxisOrientation's values 0, 1 and 2 being the x, y and z components
			// SetComponent takes.
			return (int)m_AxisOrientation;
		}

		/// <summary>Begin and end of the axis segment in model coordinates.</summary>
		internal virtual void GetRulerRange( out float fBegin, out float fEnd )
		{
			switch ( m_AxisOrientation )
			{
				case AxisOrientation.Horizontal:
					fBegin = m_Chart.m_fBeginX; fEnd = m_Chart.m_fEndX;
					break;
				case AxisOrientation.Vertical:
					fBegin = m_Chart.m_fBeginY; fEnd = m_Chart.m_fEndY;
					break;
				default:
					fBegin = m_Chart.m_fBeginZ; fEnd = m_Chart.m_fEndZ;
					break;
			}
		}

		/// <summary>
		/// Sets the ruler on the axis segment and the scale on the range of the series the axis shows,
		/// widened by what the series ask to fit their drawings, then the major ticks.
		/// </summary>
		internal virtual void CalculateScaleAndRuler()
		{
			// The ruler range must be set first: the inflate conversion below uses its length.
			GetRulerRange( out m_AxisRuler.m_fBegin, out m_AxisRuler.m_fEnd );

			TypedArrayList arrSeries = new TypedArrayList( typeof( int ) );
			m_Chart.m_Axes.GetAllSeriesForAxis( m_nAxisId, ref arrSeries );

			double dMin = 0, dMax = 0;
			bool bFound = false;
			float fMinInflate = 0, fMaxInflate = 0;
			SeriesBase firstSeries = null;

			for ( int i = 0; i < arrSeries.Count; i++ )
			{
				SeriesBase series = m_Chart.m_Series[(int)arrSeries[i]];
				// Hidden series, and series with no values in this dimension, leave the scale
				// alone.
				if ( !series.m_bVisible )
					continue;

				double dSeriesMin = 0, dSeriesMax = 0;
				if ( !series.GetMinMaxValueDbl( GetDimensionType(), m_nAxisId, ref dSeriesMin, ref dSeriesMax ) )
					continue;

				if ( !bFound )
				{
					dMin = dSeriesMin;
					dMax = dSeriesMax;
					firstSeries = series;
					bFound = true;
				}
				else
				{
					dMin = Math.Min( dMin, dSeriesMin );
					dMax = Math.Max( dMax, dSeriesMax );
				}

				InflateInfo info = new InflateInfo();
				series.GetInflateMinMax( this, info );
				// Each side takes the largest inflate any series asks for, not the sum.
				fMinInflate = Math.Max( fMinInflate, info.m_fMinInflate );
				fMaxInflate = Math.Max( fMaxInflate, info.m_fMaxInflate );
			}

			// With no series data, the scale falls back to 0..1.
			if ( !bFound )
			{
				dMin = 0;
				dMax = 1;
			}
			else if ( dMin == dMax )
			{
				// SetScale needs a non-empty range, so the first series found widens equal min and
				// max.
				firstSeries.GetEqualMinMaxInflate( ref dMin, ref dMax );
			}

			// the inflate is in model units: turn it into values at the scale of the rest of the segment
			float fLength = Math.Abs( m_AxisRuler.m_fEnd - m_AxisRuler.m_fBegin ) - fMinInflate - fMaxInflate;
			if ( fLength > 0 && ( fMinInflate > 0 || fMaxInflate > 0 ) )
			{
				double dScale = ( dMax - dMin ) / fLength;
				dMin -= fMinInflate * dScale;
				dMax += fMaxInflate * dScale;
			}

			// SetScale widens the inflated range again, out to whole steps.
			m_AxisRuler.SetScale( dMin, dMax, m_arrDisplayedMajorTicks );
		}

		/// <summary>Places the axis line on the edge of the chart box its predefined position names.</summary>
		internal virtual void CalculateCenterAndDimensions()
		{
			Chart c = m_Chart;
			// The axis's own coordinate stays at the centre here; GetBeginVector replaces it with
			// the ruler begin.
			m_CenterVector = new Vector( ( c.m_fBeginX + c.m_fEndX ) / 2, ( c.m_fBeginY + c.m_fEndY ) / 2, ( c.m_fBeginZ + c.m_fEndZ ) / 2 );

			// each word of the position's name fixes one coordinate of the line
			string sPos = m_PredefinedPos.ToString();
			if ( sPos.IndexOf( "Front" ) >= 0 ) m_CenterVector.z = c.m_fBeginZ;
			if ( sPos.IndexOf( "Back" ) >= 0 ) m_CenterVector.z = c.m_fEndZ;
			if ( sPos.IndexOf( "Left" ) >= 0 ) m_CenterVector.x = c.m_fBeginX;
			if ( sPos.IndexOf( "Right" ) >= 0 ) m_CenterVector.x = c.m_fEndX;
			if ( sPos.IndexOf( "Bottom" ) >= 0 ) m_CenterVector.y = c.m_fBeginY;
			if ( sPos.IndexOf( "Top" ) >= 0 ) m_CenterVector.y = c.m_fEndY;
		}

		// the grid line of a value across a wall: the wall fixes one coordinate, the axis another,
		// the line runs along the third over the chart box. False when the wall is across the axis.
		internal bool GetWallLine( ChartWallType wall, float fCoordinate, out Vector v1, out Vector v2 )
		{
			Chart c = m_Chart;
			float[] lo = { c.m_fBeginX, c.m_fBeginY, c.m_fBeginZ };
			float[] hi = { c.m_fEndX, c.m_fEndY, c.m_fEndZ };
			int nWallDim;

			switch ( wall )
			{
				case ChartWallType.Left: nWallDim = 0; hi[0] = lo[0]; break;
				case ChartWallType.Right: nWallDim = 0; lo[0] = hi[0]; break;
				case ChartWallType.Floor: nWallDim = 1; hi[1] = lo[1]; break;
				case ChartWallType.Front: nWallDim = 2; hi[2] = lo[2]; break;
				// Back is the default case: any wall type not listed collapses to the far end of
				// the depth.
				default: nWallDim = 2; lo[2] = hi[2]; break;
			}

			int nAxisDim = GetDimensionIndex();
			// v1 and v2 now differ only in the one dimension fixed by neither the wall nor the
			// axis. If the wall is across the axis, both differ in none.
			lo[nAxisDim] = hi[nAxisDim] = fCoordinate;

			v1 = new Vector( lo[0], lo[1], lo[2] );
			v2 = new Vector( hi[0], hi[1], hi[2] );

			return nWallDim != nAxisDim;
		}

		// the point of a value on the axis line, moved outside the chart by fOffset model units
		internal Vector GetLabelVector( double dValue, float fOffset )
		{
			Vector v = m_CenterVector;
			SetComponent( ref v, GetDimensionIndex(), GetValueCoordinate( dValue ) );

			if ( m_AxisOrientation == AxisOrientation.Horizontal )
				v.y += v.y <= 0 ? -fOffset : fOffset;
			else
				v.x += v.x <= 0 ? -fOffset : fOffset;

			return v;
		}

		internal static void SetComponent( ref Vector v, int nIndex, float fValue )
		{
			switch ( nIndex )
			{
				case 0: v.x = fValue; break;
				case 1: v.y = fValue; break;
				default: v.z = fValue; break;
			}
		}

		private static void ShowAtWall( ArrayList arrWalls, ChartWallType wall, bool bShow )
		{
			// Duplicates are never added; removing a wall not in the list does nothing.
			if ( bShow && !arrWalls.Contains( wall ) )
				arrWalls.Add( wall );
			else if ( !bShow )
				arrWalls.Remove( wall );
		}
		#endregion

		#region Rendering
		/// <summary>Lines (axis, grid on walls, const lines) in the line pass, labels in the text pass.</summary>
		internal virtual void Render( SceneGL scene, RenderPass rp )
		{
			// A hidden axis draws nothing in any pass.
			if ( !m_bVisible )
				return;

			if ( rp == RenderPass.Line )
			{
				foreach ( LineItem item in GetLines() )
				{
					scene.ActivateLineProperties( item.LineProps );
					scene.Line.v1 = item.V1;
					scene.Line.v2 = item.V2;
					scene.Line.RenderBorder();
				}
			}
			else if ( rp == RenderPass.Text )
			{
				foreach ( TextItem item in GetTexts() )
					item.Text.Render( scene, m_Chart.m_View, item.Position, item.String );
			}
		}

		internal virtual void Render2D( SceneGDI scene, RenderPass rp )
		{
			if ( !m_bVisible )
				return;

			if ( rp == RenderPass.Polygon )
			{
				foreach ( LineItem item in GetLines() )
				{
					scene.ActivateLineProperties( item.LineProps, 0 );
					// ModelScale takes the model points to the 2D scene's coordinates.
					scene.Line.v1 = scene.ModelScale( item.V1 );
					scene.Line.v2 = scene.ModelScale( item.V2 );
					scene.Line.Render();
				}
			}
			else if ( rp == RenderPass.Text )
			{
				foreach ( TextItem item in GetTexts() )
					item.Text.Render2D( scene, m_Chart.m_View.Project( item.Position.x, item.Position.y ), item.String );
			}
		}

		internal struct LineItem
		{
			public LineProperties LineProps;
			public Vector V1, V2;
		}

		internal struct TextItem
		{
			public ChartText Text;
			public Vector Position;
			public string String;
		}

		// what the axis draws as lines: its line, the major grid on its walls and its const lines
		internal virtual ArrayList GetLines()
		{
			ArrayList lines = new ArrayList();
			// LineItem is a struct. Each Add boxes a copy, so reusing item afterwards leaves the
			// added entries unchanged.
			LineItem item = new LineItem();

			item.LineProps = m_LineProps;
			item.V1 = GetBeginVector();
			// V2 starts as the begin point and only its axis component moves to the ruler end.
			item.V2 = GetBeginVector();
			SetComponent( ref item.V2, GetDimensionIndex(), m_AxisRuler.m_fEnd );
			lines.Add( item );

			item.LineProps = m_MajorGridLine;
			foreach ( ChartWallType wall in m_arrMajorLineWalls )
			{
				for ( int i = 0; i < m_arrDisplayedMajorTicks.Count; i++ )
				{
					float fCoordinate = GetValueCoordinate( CommonFunctions.ToDouble( m_arrDisplayedMajorTicks[i] ) );
					// Walls across the axis give no line.
					if ( GetWallLine( wall, fCoordinate, out item.V1, out item.V2 ) )
						lines.Add( item );
				}
			}

			for ( int i = 0; i < m_ConstLines.Count; i++ )
			{
				AxisConstLine constLine = m_ConstLines[i];
				item.LineProps = constLine.m_LineProps;
				// Const lines always go on the back wall, whatever walls the major grid shows on.
				if ( GetWallLine( ChartWallType.Back, GetValueCoordinate( constLine.m_dValue ), out item.V1, out item.V2 ) )
					lines.Add( item );
			}

			for ( int i = 0; i < m_Labels.Count; i++ )
			{
				item.LineProps = m_Labels[i].LineProps;
				// Each custom label gets a leader line from its value's point on the axis to the
				// label's position.
				item.V1 = GetLabelVector( m_Labels[i].m_dValue, 0 );
				item.V2 = GetCustomLabelVector( m_Labels[i] );
				lines.Add( item );
			}

			return lines;
		}

		// what the axis draws as texts: the value of each major tick and its custom labels
		internal virtual ArrayList GetTexts()
		{
			ArrayList texts = new ArrayList();
			TextItem item = new TextItem();

			item.Text = m_Text;
			for ( int i = 0; i < m_arrDisplayedMajorTicks.Count; i++ )
			{
				double dValue = CommonFunctions.ToDouble( m_arrDisplayedMajorTicks[i] );
				// Tick labels sit 1 model unit outside the axis line, formatted in the current
				// culture.
				item.Position = GetLabelVector( dValue, 1f );
				item.String = dValue.ToString( CultureInfo.CurrentCulture );
				texts.Add( item );
			}

			for ( int i = 0; i < m_Labels.Count; i++ )
			{
				item.Text = m_Labels[i].TextProps;
				item.Position = GetCustomLabelVector( m_Labels[i] );
				item.String = m_Labels[i].m_sText;
				texts.Add( item );
			}

			return texts;
		}

		// a custom label sits Offset model units from its value's point, in the direction of its Angle
		private Vector GetCustomLabelVector( AxisLabel label )
		{
			Vector v = GetLabelVector( label.m_dValue, 0 );
			// The angle is in degrees. For example, Angle 90 with Offset 2 moves the label 2 units
			// up in y.
			double dAngle = label.m_nAngle * Math.PI / 180;
			v.x += (float)( label.m_fOffset * Math.Cos( dAngle ) );
			v.y += (float)( label.m_fOffset * Math.Sin( dAngle ) );
			return v;
		}
		#endregion

		#region Members
		internal int m_nAxisId;
		internal bool m_bVisible;
		internal AxisOrientation m_AxisOrientation;
		internal AxisPredefinedPosition m_PredefinedPos;
		internal ArrayList m_arrMajorLineWalls;
		internal ArrayList m_arrMinorLineWalls;
		internal AxisRuler m_AxisRuler;
		internal LineProperties m_LineProps;
		internal LineProperties m_MajorGridLine;
		internal ChartText m_Text;
		internal AxisConstLineCollection m_ConstLines;
		internal AxisLabelCollection m_Labels;

		/// <summary>
		/// These fields are rebuilt after loading: the ticks in CreateNonSerializedObjects, the
		/// chart and parent by UpdateBackpointers, and the centre by CalculateCenterAndDimensions.
		/// </summary>
		[NonSerialized]
		internal ArrayList m_arrDisplayedMajorTicks;
		[NonSerialized]
		internal Vector m_CenterVector;
		[NonSerialized]
		internal Chart m_Chart;
		[NonSerialized]
		internal IRebindableParent m_Parent;
		#endregion
	}

	/// <summary>
	/// The ruler of an axis: maps the value scale [m_dMin, m_dMax] on the model segment [m_fBegin, m_fEnd]
	/// and steps it by round major ticks.
	/// </summary>
	[Serializable]
	public class AxisRuler
	{
		internal PagingMode m_PagingMode;
		/// <summary>
		/// By default a scale gets at most 10 major steps.
		/// </summary>
		internal int m_nMaxMajorTicks = 10;

		[NonSerialized]
		internal float m_fBegin, m_fEnd;
		[NonSerialized]
		internal double m_dMin, m_dMax, m_dStep;

		internal float GetCoordinate( double dValue )
		{
			// A zero-width scale maps every value to the begin of the segment instead of dividing
			// by zero.
			if ( m_dMax == m_dMin )
				return m_fBegin;

			// This is a linear map. For example, segment 0..100 and scale 0..50 put the value 10
			// at 20.
			return (float)( m_fBegin + ( dValue - m_dMin ) / ( m_dMax - m_dMin ) * ( m_fEnd - m_fBegin ) );
		}

		/// <summary>
		/// Takes the smallest step of 1, 2 or 5 times a power of ten that cuts the range in at most
		/// m_nMaxMajorTicks parts, widens the range to whole steps and fills arrTicks with the tick values.
		/// </summary>
		internal void SetScale( double dMin, double dMax, ArrayList arrTicks )
		{
			double dRange = dMax - dMin;
			// dMax must exceed dMin: with a zero range the log is negative infinity. For example,
			// 0..87 with 10 ticks gives magnitude 1 and step 10 (87, 43.5 and 17.4 parts are too
			// many), so the scale becomes 0..90 with ticks 0, 10, ..., 90.
			double dMagnitude = Math.Pow( 10, Math.Floor( Math.Log10( dRange / m_nMaxMajorTicks ) ) );

			m_dStep = dMagnitude;
			foreach ( double dFactor in new double[] { 1, 2, 5, 10 } )
			{
				m_dStep = dFactor * dMagnitude;
				if ( dRange / m_dStep <= m_nMaxMajorTicks )
					break;
			}

			m_dMin = Math.Floor( dMin / m_dStep ) * m_dStep;
			m_dMax = Math.Ceiling( dMax / m_dStep ) * m_dStep;

			arrTicks.Clear();
			// The division gives a near-whole number; rounding keeps float error from dropping the
			// last tick.
			int nCount = (int)Math.Round( ( m_dMax - m_dMin ) / m_dStep );
			for ( int i = 0; i <= nCount; i++ )
				arrTicks.Add( Math.Round( m_dMin + i * m_dStep, 10 ) );
		}
	}
}
