using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

using Xceed.Chart.GraphicsCore;
using Xceed.Chart.GraphicsGL;
using Xceed.Chart.Graphics2D;
using Xceed.Chart.Graphics2D.Shapes;
using Xceed.Chart.Utilities;
using Xceed.Chart.Standard;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// Serves as a base class for all chart series.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.ClassInterface( System.Runtime.InteropServices.ClassInterfaceType.AutoDual )]
	[TypeConverter( typeof( SeriesBaseConverter ) )]
	public abstract class SeriesBase : ICloneable, IUserControlSupport, IRebindable, IRebindableParent
	{
		internal string m_sName;
		internal bool m_bVisible;
		internal bool m_bInflateMargins;
		internal TypedArrayList m_arrVerticalAxes;
		internal TypedArrayList m_arrHorizontalAxes;
        internal Xceed.Chart.Standard.Shadow m_Shadow;
		internal Appearance m_Appearance;
		internal DataLabels m_DataLabels;
		internal Markers m_Markers;
		
		internal SeriesLegend m_Legend;
		internal EmptyDataPointsAppearance m_EDPAppearance;
		internal SeriesInteractivity m_Interactivity;

		[NonSerialized]
		internal RenderPass m_RenderPass;
		[NonSerialized]
		internal HorizontalAxis m_HorizontalAxis;
		[NonSerialized]
		internal VerticalAxis m_VerticalAxis;
		[NonSerialized]
		internal DepthAxis m_DepthAxis;
		[NonSerialized]
		internal Chart m_Chart;
		[NonSerialized]
		internal ChartControlBase m_ChartControl;
		[NonSerialized]
		internal SeriesCollection m_SeriesCollection;
		[NonSerialized]
		internal IRebindableParent m_Parent;

		internal abstract SeriesType GetSeriesType( );

		[EditorBrowsable( EditorBrowsableState.Never )]
		public SeriesBase( )
		{
			m_bVisible = true;
			m_bInflateMargins = false;
			m_sName = "<new series>";
			// By default a new series shows on the primary Y and primary X axes.
			m_arrVerticalAxes = new TypedArrayList( "Vertical Axes", typeof( System.Int32 ) );
			m_arrVerticalAxes.Add( (int) StandardAxis.PrimaryY );
			m_arrHorizontalAxes = new TypedArrayList( "Horizontal Axes", typeof( System.Int32 ) );
			m_arrHorizontalAxes.Add(  (int) StandardAxis.PrimaryX );
			m_EDPAppearance = new EmptyDataPointsAppearance();
			m_Legend = new SeriesLegend();
			m_Shadow = new Standard.Shadow( );
            
			// The [NonSerialized] fields are not kept through serialization, so they have to be
			// rebuilt here and by UpdateBackpointers.
			CreateNonSerializedObjects( );
		}
		
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void UpdateBackpointers( IRebindableParent parent )
		{
			this.m_Parent = parent;
			// m_Parent is set first because each lookup resolves through it. Each field is null
			// when no parent or ancestor converts to that type.
			m_Chart = m_Parent == null ? null : (Chart) m_Parent.ConvertTo( typeof( Chart ) );
			m_ChartControl = m_Parent == null ? null : (ChartControlBase) m_Parent.ConvertTo( typeof( ChartControlBase ) );
			m_SeriesCollection = m_Parent == null ? null : (SeriesCollection) m_Parent.ConvertTo( typeof( SeriesCollection ) ); 
			ReflectorReplicator r = new ReflectorReplicator();
			r.UpdateBackpointers( this, this );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void ClearBackpointers( )
		{
			m_Parent = null;
			m_Chart = null;
			m_ChartControl = null;
			m_SeriesCollection = null;
			ReflectorReplicator r = new ReflectorReplicator();
			r.ClearBackpointers( this );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void CreateNonSerializedObjects( )
		{
			ReflectorReplicator r = new ReflectorReplicator();
			r.CreateNonSerializedObjects( this );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual IRebindableParent GetParent( )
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
			// The object itself is checked first, then the request goes up the parent chain.
			// ConvertTo returns null when nothing in the chain matches.
			if ( parentType.IsInstanceOfType( this ) )
				return true;

			if ( ( m_Parent != null ) && m_Parent.CanConvertTo( parentType ) )
				return true;

			return false;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual object ConvertTo( Type parentType )
		{
			if ( parentType.IsInstanceOfType( this ) )
				return this;

			if ( ( m_Parent != null ) && m_Parent.CanConvertTo( parentType ) )
				return m_Parent.ConvertTo( parentType );

			return null;
		}

		/// <summary>
		/// Gets or sets the shadow of the series.
		/// </summary>
		/// <value>A reference to a Shadow object.</value>
		[Category( "Series Appearance" )]
		[Description( "Controls the shadow of the series." )]
		public Xceed.Chart.Standard.Shadow Shadow
		{
			get { return m_Shadow; }
			set { m_Shadow = value; }
		}

		/// <summary>
		/// Gets or sets the visibility of the series.
		/// </summary>
		/// <value>A bool.</value>
		[Description( "Controls the visibility of the series." ),
		Category( "General" ),
		DefaultValue( true )]
		public bool Visible
		{
            get { return m_bVisible; }
            set { m_bVisible = value; }
        }

		/// <summary>
		/// Gets or sets the name of the series.
		/// </summary>
		/// <value>A string.</value>
		[Description( "The name of the series." ),
		Category( "General" )]
		public string Name
		{
            get { return m_sName; }
            set { m_sName = value; }
        }

		/// <summary>
		/// Gets or sets if the series will inflate the chart's margins to fit in the chart area.
		/// </summary>
		/// <value>A bool.</value>
		[Description( "Inflates the margins of the series to fit the chart area."),
		Category( "General" ),
		DefaultValue( false )]
		public bool InflateMargins
		{
			get { return m_bInflateMargins; }
			set { m_bInflateMargins = value; }
		}

		/// <summary>
		/// Gets the reference to the legend object of the series.
		/// </summary>
		/// <value>A reference to a SeriesLegend object.</value>
		[Category( "Attributes" )]
		[Description( "Controls the representation of the series in the legend." )]
		public SeriesLegend Legend
		{
			get { return m_Legend; }
		}

		/// <summary>
		/// Gets the reference to the EmptyDataPointsAppearance object of the series.
		/// </summary>
		/// <value>A reference to a EmptyDataPointsAppearance object.</value>
		[Category( "Attributes" )]
		[Description( "Controls the appearance of empty data points." )]
		public EmptyDataPointsAppearance EmptyDataPointsAppearance
		{
			get { return m_EDPAppearance; }
		}
		/// <summary>
		/// Sets the visibility on the specified axis of the series.
		/// </summary>
		/// <param name="axis">The StandardAxis enumeration of the axis.</param>
		/// <param name="display">A bool.</param>
		public virtual void DisplayOnAxis( StandardAxis axis, bool display )
		{
			DisplayOnAxis( (int) axis, display );
		}
		/// <summary>
		/// Sets the visibility on the specified axis of the series.
		/// </summary>
		/// <param name="axisId">An int containing the axis id.</param>
		/// <param name="display">A bool.</param>
		public virtual void DisplayOnAxis( int axisId, bool display )
		{
			// The depth axis is shared by every series and is not kept in either list, so it
			// cannot be switched on or off.
			if ( axisId == (int) StandardAxis.Depth )
				throw new System.Exception( "The specified axis must not be the depth axis" );

			// Needs m_Chart to be bound. Any axis that is not a VerticalAxis is tracked in the
			// horizontal list.
			Axis axis = m_Chart.Axis( axisId );

			TypedArrayList axisList = ( axis is VerticalAxis )
									   ? m_arrVerticalAxes
									   : m_arrHorizontalAxes;

			bool showing = IsDisplayedOnAxis( axisId );

			if ( display )
			{
				// The check above keeps an axis id from being added twice. Removing the last id
				// leaves the list empty, and CacheAxes then returns false.
				if ( showing )
					return;

				axisList.Add( axisId );
			}
			else
			{
				if ( !showing )
					return;

				axisList.RemoveAt( axisList.FindInt( axisId ) );
			}
		}
		/// <summary>
		/// Checks the visibility on the specified axis of the series.
		/// </summary>
		/// <param name="axis">The StandardAxis enumeration of the axis.</param>
		/// <returns>A bool.</returns>
		public virtual bool IsDisplayedOnAxis( StandardAxis axis )
        {
            return IsDisplayedOnAxis( (int) axis );
        }
		/// <summary>
		/// Checks the visibility on the specified axis of the series.
		/// </summary>
		/// <param name="axisId">An int containing the axis id.</param>
		/// <returns>A bool.</returns>
		public virtual bool IsDisplayedOnAxis( int axisId )
		{
			// The depth axis always counts as displayed, and the lists are not checked for it.
			if ( axisId == (int) StandardAxis.Depth )
				return true;

			Axis axis = m_Chart.Axis( axisId );

			TypedArrayList axisList = ( axis is VerticalAxis )
									   ? m_arrVerticalAxes
									   : m_arrHorizontalAxes;

			return ( axisList.FindInt( axisId ) != -1 );
		}
		/// <summary>
		/// Retrieves the data series of the series.
		/// </summary>
		/// <returns>A collection of data series.</returns>
		public virtual DataSeriesCollection GetDataSeries( 	DataSeriesMask included,
															DataSeriesMask excluded,
															bool forceAlign )
        {
			return new DataSeriesCollection();
        }

		/// <summary>
		/// Clones the current series.
		/// </summary>
		/// <returns>A reference to the object.</returns>
		public virtual object Clone()
		{
			ReflectorReplicator r = new ReflectorReplicator();
			// The copy is bound to the same parent as the original.
			SeriesBase copy = (SeriesBase) r.Replicate( this );
			copy.UpdateBackpointers( this.m_Parent );
			return copy;
		}
		/// <summary>
		/// Gets the user control used for this object.
		/// </summary>
		/// <returns>A reference to a UserControlBase object.</returns>
		public UserControlBase GetUserControl()
		{
			return new SeriesBaseUserControl();
		}

		internal virtual string GetSeriesTypeStr()
		{
			return "<undefined_series>";
		}

		internal virtual SeriesTolerance GetSeriesTolerance()
		{
			return SeriesTolerance.All;
		}
		
		internal virtual void SetDataSeries( DataSeriesCollection col )
		{
		}

		internal virtual void PrepareForRender( )
		{
			CacheAxes();
		}

		internal virtual bool CanRender( )
		{
			// All three axes have to be cached by PrepareForRender first. Until then, or when an
			// axis list was empty, nothing is drawn.
			if ( !m_bVisible )
				return false;
			if ( m_VerticalAxis == null )
				return false;
			if ( m_HorizontalAxis == null )
				return false;
			if ( m_DepthAxis == null )
				return false;
			return true;
        }

		internal virtual TypedArrayList GetDataLabelsFormatStrings()
		{
			// A new list is built on each call, so callers can change it. The legend uses the same
			// choices unless a subclass overrides GetLegendFormatStrings.
			TypedArrayList strings = new TypedArrayList( "Data Labels Format", typeof( System.String ) );
			strings.Add( "<value>" );
			strings.Add( "<label>" );
			strings.Add( "<value> <label>" );
			return strings;
		}

		internal virtual TypedArrayList GetLegendFormatStrings()
		{
			return GetDataLabelsFormatStrings();
		}

		internal virtual string GetFormattedString( int index, string sFormatString )
		{
			return "";
		}

		internal virtual bool CanProduceFormattedString( int nIndex, string sFormatString )
		{
			// A null or empty format string never produces a label or an arrow.
			return sFormatString != null && sFormatString.Length > 0;
		}

		/// <summary>
		/// Gets the minimum and maximum values of the series.
		/// </summary>
		/// <param name="DimType">The type of the dimension.</param>
		/// <param name="nAxisId">The axis id.</param>
		/// <param name="rMin">The minimum value of the series will be stored here.</param>
		/// <param name="rMax">The maximum value of the series will be stored here.</param>
		/// <returns>True if the values are valid, false otherwise.</returns>
		internal virtual bool GetMinMaxValueDbl( DimensionType DimType, int nAxisId, ref double rMin, ref double rMax )
		{
			object oMin = GetMinValue( DimType, nAxisId );
			// DBNull means the series has no value for this dimension. In that case the method
			// returns false and rMin and rMax are left unchanged.
			if ( oMin == DBNull.Value )
				return false;
			object oMax = GetMaxValue( DimType, nAxisId );
			if ( oMax == DBNull.Value )
				return false;
			
			rMin = CommonFunctions.ToDouble( oMin );
			rMax = CommonFunctions.ToDouble( oMax );

			return true;
		}
		/// <summary>
		/// Gets the minimum and maximum values of the series.
		/// </summary>
		/// <param name="DimType">The type of the dimension.</param>
		/// <param name="nAxisId">The axis id.</param>
		/// <param name="rMin">The minimum value of the series will be stored here.</param>
		/// <param name="rMax">The maximum value of the series will be stored here.</param>
		internal virtual void GetMinMaxValue( DimensionType DimType, int nAxisId, ref object rMin, ref object rMax )
		{
			rMin = GetMinValue( DimType, nAxisId );
			rMax = GetMaxValue( DimType, nAxisId );
		}

		/// <summary>
		/// Gets the minimum value of the series.
		/// </summary>
		/// <param name="DimType">The type of the dimension.</param>
		/// <param name="nAxisId">The axis id.</param>
		/// <returns>The object containing the minimum value of the series.</returns>
		internal virtual object GetMinValue( DimensionType DimType, int nAxisId )
		{
			return 0;
		}

		/// <summary>
		/// Gets the maximum value of the series.
		/// </summary>
		/// <param name="DimType">The type of the dimension.</param>
		/// <param name="nAxisId">The axis id.</param>
		/// <returns>The object containing the maximum value of the series.</returns>
		internal virtual object GetMaxValue( DimensionType DimType, int nAxisId )
		{
			return 0;
		}

		/// <summary>
		/// Gets the values to inflate the min and max of the specified axis.
		/// </summary>
		/// <param name="info">An InflateInfo object.</param>
		internal virtual void GetInflateMinMax( Axis axis, InflateInfo info )
		{
		}

		internal virtual void GetEqualMinMaxInflate(ref double rMin, ref double rMax )
		{
			// The range gets a width of 1. For example, min 5 and max 5 become 5 and 6.
			rMax = rMax + 1;
		}

		/// <summary>
		/// Gets the number of categories in the series.
		/// </summary>
		/// <returns>An int containing the number of categories.</returns>
		internal virtual int GetCategoriesCount()
		{
			return 0;
		}

		/// <summary>
		/// Gets the number of levels in the series.
		/// </summary>
		/// <returns>An int containing the number of levels.</returns>
		internal virtual int GetLevelsCount()
		{
			return 0;
		}

		/// <summary>
		/// Gets the number of the series.
		/// </summary>
		/// <returns>An int containing the number of the series.</returns>
		internal virtual int GetSeriesIndex()
		{
			// The index is the sum of the spans of all series before this one in the collection.
			// For example, with A visible (span 1), B hidden (span 0) and then this series, the
			// result is 1. If this series is not in the collection, the result is the total span.
			// Needs m_SeriesCollection to be bound.
			int iRetval = 0;

			int i = 0;
			SeriesBase sb;

			for ( i = 0; i < m_SeriesCollection.Count; ++i )
			{
				sb = m_SeriesCollection[ i ];

				if ( sb == this )
					break;

				iRetval += sb.GetSeriesSpan();
			}

			return iRetval;
		}

		/// <summary>
		/// Gets the depth of the series.
		/// </summary>
		/// <returns>An int containing the depth of the series.</returns>
		internal virtual int GetSeriesSpan()
		{
			// A hidden series takes up no slot, so the series after it move up by one index.
			if ( !m_bVisible )
				return 0;
			return 1;
		}

		/// <summary>
		/// Populates the legend series.
		/// </summary>
		internal virtual void PopulateLegendSeries()
		{
		}

		/// <summary>
		/// Populates the legend data points.
		/// </summary>
		internal virtual void PopulateLegendDataPoints()
		{
		}

		/// <summary>
		/// Populates the custom legend series.
		/// </summary>
		internal virtual void PopulateLegendSeriesCustom()
		{
		}

		/// <summary>
		/// Gets the mark shape of the legend (if the mark is a variable shaped mark such as bar).
		/// </summary>
		internal virtual LegendMarkShape GetLegendMarkShape()
		{
			return LegendMarkShape.Rectangle;
		}

		internal virtual bool HasLegendLine()
		{
			return false;
		}

		internal virtual void GetLegendLineInfo( out LineProperties lp )
		{
			lp = new LineProperties();
			// A width of 0 goes with HasLegendLine returning false.
			lp.Width = 0;
		}

		internal virtual void Render( SceneGL scene, RenderPass rp )
		{
			// The pass is stored so later drawing steps for this series can read it.
			m_RenderPass = rp;
		}

		internal virtual void RenderTexts( SceneGL scene )
		{
		}

		internal virtual void RenderDataLabel( SceneGL scene, DataPoint dp )
		{
			// The steps are done in this order: the index filter, then Calculate, then the point's
			// own check, then an empty label skips drawing.
			if( !m_DataLabels.MustDrawAtIndex( dp.m_nIndex ) )
				return;

			dp.Calculate();

			if( !dp.CanRenderDataLabel() )
                return;

			string sLabel = GetFormattedString( dp.m_nIndex, m_DataLabels.m_sFormat );
			if( sLabel.Length == 0 )
				return;

			// The returned value is the original alignment. The call may flip it for a point whose
			// displayed orientation is down, so it must be restored after Render, as the next
			// lines do.
			VertAlign va = ModifyLabelVerticalAling( dp );
			m_DataLabels.m_Text.Render( scene, m_Chart.m_View, dp.GetLabelEndVector(), sLabel );
			m_DataLabels.m_Text.VertAlign = va;
		}

		internal virtual void RenderDataLabelArrow( SceneGL scene, DataPoint dp )
		{
			scene.ActivateLineProperties( m_DataLabels.m_ArrowLine );
            scene.Line.v1 = dp.GetLabelBeginVector();
            scene.Line.v2 = dp.GetLabelEndVector();
            scene.Line.RenderBorder();
		}
		
		internal void RenderMarker( SceneGL scene, DataPoint dp, Markers markers )
		{
			// For cylinders the primitive is drawn inside its own transform, moved to the marker
			// center and turned 90 degrees about X. Other styles are drawn directly at v.
			float fDepth = dp.GetMarkerDepth();
			fDepth += 2f;
					
			Vector v = new Vector();
			v.x = dp.GetXCenter();

			v.z = dp.GetZCenter();

			switch( m_Markers.m_VertAlign )
			{
			case VertAlign.Center: v.y = dp.GetYCenter(); break;
			case VertAlign.Above:  v.y = dp.m_fYEnd; break;		
			case VertAlign.Below:  v.y = dp.m_fYBegin; break;
			}

			GLPrimitive p = markers.GetMarkerPrimitive( scene, v, fDepth	);
			if ( markers.Style == PointStyle.Cylinder )
			{
				scene.BeginTransform( );
				scene.SetTranslationNF( v.x, v.y, v.z );
				scene.SetRotationNF( 90.0f, 1.0f, 0.0f, 0.0f );
				scene.RenderPrimitive( p, markers.m_FillEffect, markers.m_Border );
				scene.EndTransform( );
			}
			else
				scene.RenderPrimitive( p, markers.m_FillEffect, markers.m_Border );
		}

		internal void EnableClippingPlanes( SceneGL scene )
		{			
			// Each paged axis adds two planes, one at the ruler begin and one at the ruler end,
			// with opposite normals so only the space between them is kept. With all three axes
			// paged, planes 0 to 5 are used.
			int nClipPlaneIndex = 0;

			Vector vOrigin = new Vector();
			Vector vNormal = new Vector();

			// Flushing before the clip state changes keeps geometry that is still batched from
			// being drawn under the new planes.
			scene.FlushArrays();

			if( m_HorizontalAxis.m_AxisRuler.m_PagingMode != PagingMode.None )
			{
				vNormal.x = 1f; vNormal.y = 0f; vNormal.z = 0f;
				vOrigin.x = m_HorizontalAxis.m_AxisRuler.m_fBegin; vOrigin.y = m_HorizontalAxis.m_CenterVector.y; vOrigin.z = m_HorizontalAxis.m_CenterVector.z;
				scene.EnableClipPlaneNF( nClipPlaneIndex++, ref vOrigin, ref vNormal );
			
				vNormal.x = -1f;
				vOrigin.x = m_HorizontalAxis.m_AxisRuler.m_fEnd;
				scene.EnableClipPlaneNF( nClipPlaneIndex++, ref vOrigin, ref vNormal );
			}

			if( m_VerticalAxis.m_AxisRuler.m_PagingMode != PagingMode.None )
			{
				vNormal.x = 0f; vNormal.y = 1f; vNormal.z = 0f;
				vOrigin.x = m_VerticalAxis.m_CenterVector.x; vOrigin.y = m_VerticalAxis.m_AxisRuler.m_fBegin; vOrigin.z = m_VerticalAxis.m_CenterVector.z;
				scene.EnableClipPlaneNF( nClipPlaneIndex++, ref vOrigin, ref vNormal );
			
				vNormal.y = -1f;
				vOrigin.y = m_VerticalAxis.m_AxisRuler.m_fEnd;
				scene.EnableClipPlaneNF( nClipPlaneIndex++, ref vOrigin, ref vNormal );
			}

			if( m_DepthAxis.m_AxisRuler.m_PagingMode != PagingMode.None )
			{
				vNormal.x = 0f; vNormal.y = 0f; vNormal.z = -1f;
				vOrigin.x = m_DepthAxis.m_CenterVector.x; vOrigin.y = m_DepthAxis.m_CenterVector.y; vOrigin.z = m_DepthAxis.m_AxisRuler.m_fBegin;
				scene.EnableClipPlaneNF( nClipPlaneIndex++, ref vOrigin, ref vNormal );

				vNormal.z = 1f;
				vOrigin.z = m_DepthAxis.m_AxisRuler.m_fEnd;
				scene.EnableClipPlaneNF( nClipPlaneIndex++, ref vOrigin, ref vNormal );
			}
		}

		internal void DisableClippingPlanes( SceneGL scene )
		{			
			// Indices are counted from 0 again, so only the number of paged axes matters here, not
			// the order they are checked in. Each paged axis frees two planes, the same count that
			// EnableClippingPlanes used.
			int nClipPlaneIndex = 0;
			scene.FlushArrays();

			if( m_VerticalAxis.m_AxisRuler.m_PagingMode != PagingMode.None )
			{
				scene.DisableClipPlaneNF( nClipPlaneIndex++ );
				scene.DisableClipPlaneNF( nClipPlaneIndex++ );
			}

			if( m_HorizontalAxis.m_AxisRuler.m_PagingMode != PagingMode.None )
			{
				scene.DisableClipPlaneNF( nClipPlaneIndex++ );
				scene.DisableClipPlaneNF( nClipPlaneIndex++ );
			}

			if( m_DepthAxis.m_AxisRuler.m_PagingMode != PagingMode.None )
			{
				scene.DisableClipPlaneNF( nClipPlaneIndex++ );
				scene.DisableClipPlaneNF( nClipPlaneIndex++ );
			}
		}

		internal virtual void Render2D( SceneGDI scene, RenderPass rp )
		{
		}

		internal virtual void RenderTexts2D( SceneGDI scene )
		{
		}

		internal virtual void RenderMarkers2D( SceneGDI scene, RenderPass rp )
		{
		}

		internal virtual void RenderShadows2D( SceneGDI scene )
		{
		}

		internal virtual void RenderDataLabel2D( SceneGDI scene, DataPoint dp )
		{
			if( !m_DataLabels.MustDrawAtIndex( dp.m_nIndex ) )
				return;

			dp.Calculate();
			if( !dp.CanRenderDataLabel() )
				return;

			string sLabel = GetFormattedString( dp.m_nIndex, m_DataLabels.m_sFormat );
			if( sLabel.Length == 0 )
				return;

			// The alignment is flipped just for this label and restored right after Render2D.
			VertAlign va = ModifyLabelVerticalAling( dp );
			Vector v = dp.GetLabelEndVector();
			m_DataLabels.m_Text.Render2D( scene, m_Chart.m_View.Project( v.x, v.y ), sLabel );
			m_DataLabels.m_Text.VertAlign = va;
		}

		internal virtual void RenderDataLabelArrow2D( SceneGDI scene, DataPoint dataPoint )
		{
			scene.ActivateLineProperties( m_DataLabels.m_ArrowLine, 0 );
			scene.Line.v1 = scene.ModelScale( dataPoint.GetLabelBeginVector() );
			scene.Line.v2 = scene.ModelScale( dataPoint.GetLabelEndVector() );
			scene.Line.Render();
		}
		
		internal void RenderMarker2D( SceneGDI scene, DataPoint dp, Markers markers, RenderPass rp )
		{
			float fX;
			float fY;

			fX = dp.GetXCenter();
			switch( m_Markers.m_VertAlign )
			{
			case VertAlign.Center: fY = dp.GetYCenter(); break;
			case VertAlign.Above:  fY = dp.m_fYEnd; break;		
			case VertAlign.Below:  fY = dp.m_fYBegin; break;
			default:  fY = dp.m_fYBegin; break; //This will not happen
			}

			ShapeBase s = markers.GetMarkerPrimitive2D( scene );
			// The rectangle is centered on the point. For example, width 10 at x = 50 gives a left
			// edge of 45. MapRectNR is used when anti-aliasing and MapRect otherwise.
			if ( scene.SmoothingMode == SmoothingMode.AntiAlias )
				s.m_Rect = scene.MapRectNR( fX - markers.m_fWidth / 2f,
											fY - markers.m_fHeight / 2f,
											markers.m_fWidth, 
											markers.m_fHeight );
			else
				s.m_Rect = scene.MapRect( fX - markers.m_fWidth / 2f,
										  fY - markers.m_fHeight / 2f,
										  markers.m_fWidth,
										  markers.m_fHeight );

			// In the shadow pass only the shadow is drawn. Fill and border are set only for the
			// normal pass.
			if( rp == RenderPass.ShadowPass )
				s.RenderShadow();
			else
			{
				scene.ActivateFillEffect( markers.FillEffect );
				scene.ActivateLineProperties( markers.Border, 0 );
				s.Render();
			}
		}

		internal void EnableClipRegion2D( SceneGDI scene )
		{
			if( m_VerticalAxis.m_AxisRuler.m_PagingMode == PagingMode.None && m_HorizontalAxis.m_AxisRuler.m_PagingMode == PagingMode.None )
				return;

			// The start rectangle is large enough that a direction without paging is not clipped
			// in practice; only a paged direction narrows it. The depth axis is ignored in 2D.
			RectangleF rClipRect = new RectangleF(-20000f,-20000f,40000f,40000f);

			if( m_HorizontalAxis.m_AxisRuler.m_PagingMode != PagingMode.None )
			{
				float fx1 = scene.ModelScaleX( m_HorizontalAxis.m_AxisRuler.m_fBegin );
				float fx2 = scene.ModelScaleX( m_HorizontalAxis.m_AxisRuler.m_fEnd );
				rClipRect.X = fx1;
				rClipRect.Width = fx2 - fx1;
			}

			if( m_VerticalAxis.m_AxisRuler.m_PagingMode != PagingMode.None )
			{
				float fy1 = scene.ModelScaleY( m_VerticalAxis.m_AxisRuler.m_fBegin );
				float fy2 = scene.ModelScaleY( m_VerticalAxis.m_AxisRuler.m_fEnd );
				// The scaled Y of begin and end can come out in either order. For example, fy1 =
				// 300 and fy2 = 100 give Y = 100 and Height = 200.
				rClipRect.Y = Math.Min( fy1, fy2 );
				rClipRect.Height = Math.Abs( fy2 - fy1 );
			}

			scene.SetClipRect( rClipRect );
		}

		internal void DisableClipRegion2D( SceneGDI scene )
		{
			// Same test as EnableClipRegion2D, so the clip is reset only when one was set.
			if( m_VerticalAxis.m_AxisRuler.m_PagingMode == PagingMode.None && m_HorizontalAxis.m_AxisRuler.m_PagingMode == PagingMode.None )
				return;

			scene.ResetClipRect();
		}

		/// <summary>
		/// Bar styles not listed fall back to Rectangle. A Cylinder bar maps to Rectangle, while a
		/// Cylinder point maps to Circle.
		/// </summary>
		internal static LegendMarkShape GetShapeFromBarStyle( BarStyle bs )
		{
			switch( bs )
			{
			case BarStyle.Bar:
			case BarStyle.Cylinder:
			case BarStyle.SmoothEdgeBar:
			case BarStyle.CutEdgeBar:
				return LegendMarkShape.Rectangle;
			case BarStyle.Cone:
			case BarStyle.Pyramid:
				return LegendMarkShape.Triangle;
			case BarStyle.InvertedCone:
			case BarStyle.InvertedPyramid:
				return LegendMarkShape.InvertedTriangle;
			case BarStyle.Ellipsoid:
				return LegendMarkShape.Circle;
			}
			return LegendMarkShape.Rectangle;
		}

		internal static LegendMarkShape GetShapeFromPointStyle( PointStyle ps )
		{
			switch( ps )
			{
			case PointStyle.Bar:
				return LegendMarkShape.Rectangle;
			case PointStyle.Cylinder:
				return LegendMarkShape.Circle;
			case PointStyle.Cone:
			case PointStyle.Pyramid:
				return LegendMarkShape.Triangle;
			case PointStyle.InvertedCone:
			case PointStyle.InvertedPyramid:
				return LegendMarkShape.InvertedTriangle;
			case PointStyle.Sphere:
			case PointStyle.Ellipse:
				return LegendMarkShape.Circle;
			case PointStyle.Star:
				return LegendMarkShape.Star;
			case PointStyle.Cross:
				return LegendMarkShape.Cross;
			case PointStyle.DiagonalCross:
				return LegendMarkShape.DiagonalCross;
			}
			return LegendMarkShape.Rectangle;
		}

		internal void PopulateLegend()
		{	
			// Any other legend mode adds nothing to the legend.
			switch( this.Legend.m_Mode )
			{
				case SeriesLegendMode.Series:
					PopulateLegendSeries();
					break;
				case SeriesLegendMode.DataPoints:
					PopulateLegendDataPoints();
					break;
				case SeriesLegendMode.SeriesLogic:
					PopulateLegendSeriesCustom();
					break;
			}
		}

		internal VertAlign ModifyLabelVerticalAling( DataPoint dp )
		{
			// Above and Below swap when the point is shown pointing down, so the label stays
			// outside the end of the point. Any other alignment is left as it is.
			VertAlign va = m_DataLabels.m_Text.VertAlign;
			switch( m_DataLabels.m_Text.VertAlign )
			{
			case VertAlign.Above:
				if( dp.GetDisplayVertOrientation() == VerticalOrientation.Down )
					m_DataLabels.m_Text.VertAlign = VertAlign.Below;
				break;
			case VertAlign.Below:
				if( dp.GetDisplayVertOrientation() == VerticalOrientation.Down )
					m_DataLabels.m_Text.VertAlign = VertAlign.Above;
				break;
			}

			return va;
		}

		internal bool CanDrawDataLabelArrow( DataPoint dp )
		{
			return m_DataLabels.m_ArrowLine.CanRender() && m_DataLabels.MustDrawAtIndex( dp.m_nIndex ) && dp.CanRenderDataLabel() && CanProduceFormattedString( dp.m_nIndex, m_DataLabels.m_sFormat );
		}

		/// <summary>
		/// Only the first id in each axis list is used for rendering. If either list is empty this
		/// returns false and leaves the cached axis fields as they were; the vertical one may
		/// already be updated by then. Needs m_Chart to be bound.
		/// </summary>
		internal bool CacheAxes()
		{
			int nAxisId = -1;
			
			if( m_arrVerticalAxes.Count == 0 )
				return false;

			nAxisId = (int)m_arrVerticalAxes[ 0 ];
			m_VerticalAxis = (VerticalAxis)m_Chart.Axis( nAxisId );

			if( m_arrHorizontalAxes.Count == 0 )
				return false;
			
			nAxisId = (int)m_arrHorizontalAxes[ 0 ];
			m_HorizontalAxis = (HorizontalAxis)m_Chart.Axis( nAxisId );

			m_DepthAxis = (DepthAxis)m_Chart.Axis( StandardAxis.Depth );

			return true;
		}

		internal bool IsDataSeriesIncluded( DataSeriesMask included,
										   DataSeriesMask excluded,
										   DataSeriesMask series )
		{
			// Exclusion is checked before inclusion, so a flag that is both included and excluded
			// counts as excluded.
			if( ( excluded & series ) != 0 )
				return false;

			// FillEffects and LineProperties belong to the Appearance group. Cursors, Tooltips,
			// OpenInNewWindow and URLs belong to the Interactivity group. Excluding or including a
			// group applies to these flags only when series is exactly one of them.
			if( ( series == DataSeriesMask.FillEffects ) || ( series == DataSeriesMask.LineProperties ) )
				if( ( excluded & DataSeriesMask.Appearance ) != 0 )
					return false;

			if( ( series == DataSeriesMask.Cursors ) || ( series == DataSeriesMask.Tooltips ) || ( series == DataSeriesMask.OpenInNewWindow ) || ( series == DataSeriesMask.URLs ) )
				if( ( excluded & DataSeriesMask.Interactivity ) != 0 )
					return false;

			
			
			if( ( included & DataSeriesMask.All ) != 0 )
				return true;
			
			if( ( included & series ) != 0 )
				return true;

			if( ( series == DataSeriesMask.FillEffects ) || ( series == DataSeriesMask.LineProperties ) )
				if( ( included & DataSeriesMask.Appearance ) != 0 )
					return true;

			if( ( series == DataSeriesMask.Cursors ) || ( series == DataSeriesMask.Tooltips ) || ( series == DataSeriesMask.OpenInNewWindow ) || ( series == DataSeriesMask.URLs ) )
				if( ( included & DataSeriesMask.Interactivity ) != 0 )
					return true;
			
			return false;
		}

		internal void ReplaceFormatCommandSeries( string commandName, DataSeries series, int index, ref string format )
		{
			// An index past the end of the data series replaces the command with an empty string.
			// Every occurrence in format is replaced. String data is inserted as it is, and other
			// types go through GetFormattedValue.
			if( index < series.Count )
			{
				if( series.DataSeriesType == DataSeriesType.String )
					format = format.Replace( commandName, (string)series[ index ] );
				else
				{
					format = format.Replace( commandName, series.GetFormattedValue( index ) );
				}
			}
			else
				format = format.Replace( commandName, "" );
		}

		internal void ReplaceFormatCommandValue( string commandName, double val, ValueFormatting valueFormat, ref string format )
		{
			format = format.Replace( commandName, valueFormat.FormatValue( val ) );
		}
	}
}
