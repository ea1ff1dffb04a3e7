using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Utilities;
using Xceed.Chart.Standard;
using System.Runtime.InteropServices;
using View = Xceed.Chart.Standard.View;

namespace Xceed.Chart.Core
{
	[Serializable()]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class Chart : System.ICloneable, Xceed.Chart.Utilities.IRebindable, Xceed.Chart.Utilities.IRebindableParent
	{
		#region Public Constructors
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Chart()
		{
			m_nDataSourceIndex = -1;
			m_Legend = null;
			m_fWidth = 70;
			m_fHeight = 55;
			m_fDepth = 15;

			m_bVisible = true;

			m_PredefinedChartStyle = Xceed.Chart.Core.PredefinedChartStyle.Vertical;
			m_nDisplayOnLegend = 0;

			m_Series = new SeriesCollection();
			m_Axes = new AxisCollection();
			m_Walls = new ChartWallCollection();

			m_LightModel = new LightModel();
			m_View = new View();

			m_sName = "Chart";

			m_LightModel.SetPredefinedScheme( LightScheme.Vertical );

			CreateNonSerializedObjects();
		}
		#endregion

		#region IRebindable implementation
		public object Clone()
		{
			ReflectorReplicator replicator = new ReflectorReplicator();

			Chart chart = (Chart)replicator.Replicate( this );
			chart.UpdateBackpointers( m_Parent );

			return chart;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateBackpointers( IRebindableParent parent )
		{
			m_Parent = parent;
			m_ChartControl = m_Parent == null ? null : m_Parent.ConvertTo( typeof( ChartControlBase ) ) as ChartControlBase;
			m_ChartCollection = m_Parent == null ? null : m_Parent.ConvertTo( typeof( ChartCollection ) ) as ChartCollection;

			ReflectorReplicator replicator = new ReflectorReplicator();
			replicator.UpdateBackpointers( this, this as IRebindableParent );
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClearBackpointers()
		{
			m_Parent = null;

			ReflectorReplicator replicator = new ReflectorReplicator();
			replicator.ClearBackpointers( this );
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CreateNonSerializedObjects()
		{
			ReflectorReplicator replicator = new ReflectorReplicator();
			replicator.CreateNonSerializedObjects( this );
		}
		#endregion

		#region IRebindableParent implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IRebindableParent GetParent()
		{
			return m_Parent;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetParent( IRebindableParent parent )
		{
			m_Parent = parent;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool CanConvertTo( System.Type parentType )
		{
			if ( parentType.IsInstanceOfType( this ) == true )
				return true;

			if ( m_Parent != null )
			{
				if ( m_Parent.CanConvertTo( parentType ) == true )
					return true;
			}

			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ConvertTo( System.Type parentType )
		{
			if ( parentType.IsInstanceOfType( this ) == true )
				return this;

			if ( m_Parent != null )
			{
				if ( m_Parent.CanConvertTo( parentType ) == true )
					return m_Parent.ConvertTo( parentType );
			}

			return null;
		}
		#endregion

		#region Public Properties

		[Browsable(false)]
		public int DataSourceIndex
		{
			get { return m_nDataSourceIndex; }
			set { m_nDataSourceIndex = value; }
		}

		[
		Category("General"),
		Description("Controls the name of the chart")
		]
		public string Name
		{
			get{ return m_sName; }
			set{ m_sName = value; }
		}

		[
#if !NET_2_0
		Category("General"),
		Description("Controls the visibility of the chart"),
		DefaultValue(true)
#else
		DefaultValue(true),
		Category("General"),
		Description("Controls the visibility of the chart")
#endif
		]
		public bool Visible
		{
			get{ return m_bVisible; }
			set{ m_bVisible = value; }
		}

		[
		Category("Dimensions"),
		Description("Controls the width of the chart in model units"),
		DefaultValue(70f)
		]
		public float Width
		{
			get{ return m_fWidth; }
			set
			{
				if ( value < 0 )
					value = 0;

				m_fWidth = value;
			}
		}

		[
		Category("Dimensions"),
		Description("Controls the chart area height in model units"),
		DefaultValue(55f)
		]
		public float Height
		{
			get{ return m_fHeight; }
			set
			{
				if ( value < 0 )
					value = 0;

				m_fHeight = value;
			}
		}

		[
		Category("Dimensions"),
		Description("Controls the chart area depth in model units"),
		DefaultValue(15f)
		]
		public float Depth
		{
			get{ return m_fDepth; }
			set
			{
				if ( value < 0 )
					value = 0;

				m_fDepth = value;
			}
		}

		[
#if !NET_2_0
		Category("Margins"),
		Description("Defines the strategy used to fit the chart into the chart area."),
		DefaultValue(Xceed.Chart.GraphicsCore.MarginMode.AutomaticMargins)
#else
		DefaultValue(Xceed.Chart.GraphicsCore.MarginMode.AutomaticMargins),
		Category("Margins"),
		Description("Defines the strategy used to fit the chart into the chart area.")
#endif
		]
		public Xceed.Chart.GraphicsCore.MarginMode MarginMode
		{
			get { return m_View.m_nMarginMode; }
			set { m_View.m_nMarginMode = value; }
		}

		[
		Category("Margins"),
		Description("Controls the margin rectangle of the chart"),
		EditorAttribute(typeof(Xceed.Chart.GraphicsCore.RectangleEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public RectangleF Margins
		{
			get { return m_View.GetMarginsRect(); }
			set { m_View.SetMarginsRect( value ); }
		}

		[
#if !NET_2_0
		Category("Attributes"),
		Description("Gives you access to the Series of the Chart object"),
		Editor("Xceed.Chart.Core.SeriesCollectionEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))
#else
		Editor("Xceed.Chart.Core.SeriesCollectionEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor)),
		Category("Attributes"),
		Description("Gives you access to the Series of the Chart object")
#endif
		]
		public SeriesCollection Series
		{
			get{ return m_Series; }
			set
			{ 
				m_Series = value; 
				m_Series.UpdateBackpointers( this );
			}
		}

		public bool ShowSeriesEditor()
		{
			SeriesCollectionForm f = new SeriesCollectionForm( true );
			f.m_CollectionIn = Series;

			if ( f.ShowDialog() == DialogResult.Cancel )
				return false;

			Series = f.m_CollectionOut as SeriesCollection;

			return true;
		}


		[
#if !NET_2_0
		Category("General"),
		Description("Specifies the index of the legend on which the chart information is displayed"),
		DefaultValue(0)
#else
		DefaultValue(0),
		Category("General"),
		Description("Specifies the index of the legend on which the chart information is displayed")
#endif
		]
		public int DisplayOnLegend
		{
			get { return m_nDisplayOnLegend; }
			set
			{
				if ( value == -1 )
				{
					m_nDisplayOnLegend = value;
					return;
				}

				if ( value < 0 || value >= m_ChartControl.m_Legends.Count )
					throw new Exception( "Invalid legend index" );

				m_nDisplayOnLegend = value;
			}
		}

		[
#if !NET_2_0
		Category("Attributes"),
		Description("Gives you access to the LightModel controlling the chart scene lighting")
#else
		Category("Attributes"),
		Description("Gives you access to the LightModel controlling the chart scene lighting")
#endif
		]
		public LightModel LightModel
		{
			get{ return m_LightModel; }
			set{ m_LightModel = value; }
		}


		[
#if !NET_2_0
		Category("Attributes"),
		Description("Gives you access to the View controlling the view on the scene")
#else
		Category("Attributes"),
		Description("Gives you access to the View controlling the view on the scene")
#endif
		]
		public View View
		{
			get{ return m_View; }
			set{ m_View = value; }
		}


		[
#if !NET_2_0
		Category("Attributes"),
		Description("Gives you access to the collection of chart axes"),
		Editor("Xceed.Chart.Core.AxisCollectionEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))
#else
		Editor("Xceed.Chart.Core.AxisCollectionEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor)),		
		Category("Attributes"),
		Description("Gives you access to the collection of chart axes")
#endif
		]
		public AxisCollection Axes
		{
			get{ return m_Axes; }
			set
			{
				m_Axes = value; 
				m_Axes.UpdateBackpointers( this );
			}
		}


		public bool ShowAxesEditor()
		{
			AxisCollectionForm f = new AxisCollectionForm( true );
			f.m_CollectionIn = Axes;

			if ( f.ShowDialog() == DialogResult.Cancel )
				return false;

			Axes = f.m_CollectionOut as AxisCollection;

			return true;
		}


		[
#if !NET_2_0
		Category("Attributes"),
		Description("Gives you access to the collection of chart walls")
#else
		Category("Attributes"),
		Description("Gives you access to the collection of chart walls")
#endif
		]
		public ChartWallCollection Walls
		{
			get{ return m_Walls; }
			set
			{
				m_Walls = value; 
				m_Walls.UpdateBackpointers( this );
			}
		}


		public bool ShowWallsEditor()
		{
			ChartWallCollectionForm f = new ChartWallCollectionForm( true );
			f.m_CollectionIn = Walls;

			if ( f.ShowDialog() == DialogResult.Cancel )
				return false;

			Walls = f.m_CollectionOut as ChartWallCollection;

			return true;
		}

		[
#if !NET_2_0
		Category("General"),
		Description("Controls the predefined chart style"),
		DefaultValue(Xceed.Chart.Core.PredefinedChartStyle.Vertical)
#else
		DefaultValue(Xceed.Chart.Core.PredefinedChartStyle.Vertical),
		Category("General"),
		Description("Controls the predefined chart style")
#endif
		]
		public PredefinedChartStyle PredefinedChartStyle
		{
			get{ return m_PredefinedChartStyle; }

			set
			{
				m_PredefinedChartStyle = value;

				InitViewFromChartStyle();
				m_Walls.InitFromChartStyle( value );
				m_Axes.InitFromChartStyle( value );
			}
		}
		#endregion

		#region Public Methods
		public Axis Axis( StandardAxis type )
		{
			return m_Axes.GetAxis( (int)type );
		}

		public Axis Axis( int nAxisId )
		{
			return m_Axes.GetAxis( nAxisId );
		}

		public ChartWall Wall( ChartWallType type )
		{
			return m_Walls.GetWall( type );
		}


		public bool ConvertModelToClientCoordinate( Vector vecModelPoint, ref Vector vecClientPoint )
		{
			GraphicsDeviceBase device = ConvertTo( typeof( GraphicsDeviceBase ) ) as GraphicsDeviceBase;
			if ( device == null )
				return false;

			device.Project( m_View, ref vecModelPoint, ref vecClientPoint );

			return true;
		}


		public bool ConvertClientToModelCoordinate( Vector vecViewPoint, ref Vector vecModelPoint )
		{
			GraphicsDeviceBase device = ConvertTo( typeof( GraphicsDeviceBase ) ) as GraphicsDeviceBase;
			if ( device == null )
				return false;

			return device.UnProject( m_View, ref vecViewPoint, ref vecModelPoint );
		}


		public bool ConvertModelToViewportCoordinate( Vector vecModelPoint, ref Vector vecViewPoint )
		{
			GraphicsDeviceBase device = ConvertTo( typeof( GraphicsDeviceBase ) ) as GraphicsDeviceBase;
			if ( device == null )
				return false;

			device.Project( m_View, ref vecModelPoint, ref vecViewPoint );
			vecViewPoint.x = vecViewPoint.x - device.m_CameraViewportMargin.Left;
			vecViewPoint.y = vecViewPoint.y - device.m_CameraViewportMargin.Top;

			return true;
		}


		public bool MapClientPointToModelPlane( Axis horzAxis, Axis vertAxis, Axis depthAxis, float fDepthValue,
												Point ptViewPoint, ref Vector vecModelPoint )
		{
			// Define a view line by testing the model coordinates at the viewportPoint with
			// different Z values.
			Vector vecClientPoint1 = new Vector( ptViewPoint.X, ptViewPoint.Y, 0.1f );
			Vector vecClientPoint2 = new Vector( ptViewPoint.X, ptViewPoint.Y, 0.9f );
			Vector vecModelPoint1 = new Vector();
			Vector vecModelPoint2 = new Vector();

			if ( !ConvertClientToModelCoordinate( vecClientPoint1, ref vecModelPoint1) )
				return false;

			if ( !ConvertClientToModelCoordinate( vecClientPoint2, ref vecModelPoint2) )
				return false;

			Line3D line = new Line3D();
			line.Origin = vecModelPoint1;
			line.Direction.Subtract( ref vecModelPoint2, ref vecModelPoint1 );

			// Define a model plane that crosses the point (X and Y axis directions)
			Vector vecXDirection = horzAxis.GetDirectionVector();
			Vector vecYDirection = vertAxis.GetDirectionVector();
			vecXDirection.Normalize();
			vecYDirection.Normalize();

			Vector vecNormalVector = vecXDirection.CrossProduct( ref vecYDirection );
			if ( vecNormalVector.GetLength() == 0 )
				return false;

			Vector vecDepthBeginVector = depthAxis.GetBeginVector();
			Vector vecDepthDirection = depthAxis.GetDirectionVector();
			vecDepthDirection.Normalize();
			// the value's model coordinate, as a distance from the begin of the axis along its direction
			AxisRuler ruler = depthAxis.m_AxisRuler;
			vecDepthDirection.Multiply( ref vecDepthDirection, ( depthAxis.GetValueCoordinate( fDepthValue ) - ruler.m_fBegin ) * Math.Sign( ruler.m_fEnd - ruler.m_fBegin ) );
			vecDepthBeginVector.Add( ref vecDepthBeginVector, ref vecDepthDirection );

			Plane3D plane = new Plane3D();
			plane.Define( ref vecNormalVector, ref vecDepthBeginVector );

			return plane.Intersect( ref line, ref vecModelPoint );
		}

		#endregion

		#region Events
		protected void OnBeforePaint()
		{
			if ( BeforePaint != null )
				BeforePaint( this, new EventArgs() );
		}

		protected void OnAfterPaint()
		{
			if ( AfterPaint != null )
				AfterPaint( this, new EventArgs() );
		}

		public event EventHandler BeforePaint;
		public event EventHandler AfterPaint;
		#endregion

		#region Non Public methods

		internal void UpdateControl()
		{
		}

		internal void PopulateLegend()
		{
			if ( m_bVisible == false )
				return;

			// Check the validity of the legend index
			if ( m_nDisplayOnLegend < 0 || m_nDisplayOnLegend >= m_ChartControl.m_Legends.Count )
				return;

			m_Legend = m_ChartControl.m_Legends[m_nDisplayOnLegend];

			if ( m_Legend.Mode != LegendMode.Automatic )
				return;

			switch ( m_Series.m_SeriesTolerance )
			{
				case SeriesTolerance.All:
					
					for ( int i = 0; i < m_Series.Count; i++ )
					{
						SeriesBase series = m_Series[i];

						if ( series.CanRender() == true )
							series.PopulateLegend();
					}

					break;
				
				case SeriesTolerance.None:
					
					SeriesBase incompatibleSeries = m_Series.GetToleratedSeries();
					incompatibleSeries.PopulateLegend();
					
					break;
				
				case SeriesTolerance.SelfAlike:

					int seriesIndex = m_Series.GetFirstFromType( m_Series.m_ToleratedSeriesType );

					while ( seriesIndex != -1 )
					{
						SeriesBase series = m_Series[seriesIndex];

						if ( series.m_bVisible == true )
							series.PopulateLegend();

						seriesIndex = m_Series.GetNextFromType( m_Series.m_ToleratedSeriesType, seriesIndex );
					}

					break;
			}
		}

		internal void Render( SceneGL scene )
		{
			if ( m_bVisible == false )
				return;

			PrepareForRender();

			if ( m_bCanRender == false )
				return;

			OnBeforePaint();

			// Prepare the camera
			scene.Camera.m_vecSceneOffset = GetSceneOffset();
			scene.Camera.m_vecSceneDimensions = GetSceneDimensions( true );
			scene.Camera.Activate( m_View, true, true );
			scene.Camera.StoreProjection();

			scene.ActivateLightModel( m_LightModel );

			// Polygon pass
			scene.AlphaPassIsRequested = false;
			scene.ActivatePolygonRendering();

			MakeRenderPass( scene, RenderPass.Polygon );

			scene.DeactivatePolygonRendering();

			// Execute the alpha polygon pass if necessary and if it has not been done in the polygon pass
			if ( scene.AlphaPassIsRequested == true && scene.EnableAntialiasing == true )
			{
				scene.ActivateAlphaRendering();

				MakeRenderPass( scene, RenderPass.Alpha );

				scene.DeactivateAlphaRendering();
			}

			// Line pass
			scene.ActivateLineRendering();

			MakeRenderPass( scene, RenderPass.Line );

			scene.DeactivateLineRendering();

			// Execute the alpha polygon pass if necessary or requested
			if ( scene.AlphaPassIsRequested == true )
			{
				if ( scene.EnableAntialiasing == false || this.m_ChartControl.m_Settings.DoublePassBlending == true )
				{
					scene.ActivateAlphaRendering();
					MakeRenderPass( scene, RenderPass.Alpha );
					scene.DeactivateAlphaRendering();
				}
			}
		}

		internal void RenderTexts( SceneGL scene )
		{
			if ( m_bVisible == false || m_bCanRender == false )
				return;

			// Text pass
			MakeRenderPass( scene, RenderPass.Text );

			OnAfterPaint();
		}

		private void MakeRenderPass( SceneGL scene, RenderPass rp )
		{
			scene.CurrentPass = rp;

			switch ( m_Series.m_SeriesTolerance )
			{
				case SeriesTolerance.All:

					m_Walls.Render( scene, rp );
					m_Series.Render( scene, rp );
					m_Axes.Render( scene, rp );

					break;

				case SeriesTolerance.None:

					m_Series.RenderExclusiveSeries( scene, rp );

					break;

				case SeriesTolerance.SelfAlike:

					if ( m_Series.m_ToleratedSeriesType == SeriesType.Polar )
					{
						m_Axes.GetAxis( (int)StandardAxis.PolarAxis ).Render( scene, rp );
						m_Walls.PolarWall.Render( scene, rp );
					}
					else if ( m_Series.m_ToleratedSeriesType == SeriesType.Radar )
					{
						m_Axes.GetAxis( (int)StandardAxis.RadarAxis ).Render( scene, rp );
						m_Walls.RadarWall.Render( scene, rp );
					}

					m_Series.RenderToleratedSeries( scene, rp );

					break;
			}
		}


		internal void Render2D( SceneGDI scene )
		{
			if ( m_bVisible == false )
				return;

			PrepareForRender();

			if ( m_bCanRender == false )
				return;

			OnBeforePaint();

			// Setup camera parameters
			scene.Camera.m_vecSceneOffset = GetSceneOffset();
			scene.Camera.m_vecSceneDimensions = GetSceneDimensions( false );

			scene.Camera.Activate( m_View, true );
			scene.m_fModelScaleX = scene.Camera.m_fModelScaleX;
			scene.m_fModelScaleY = scene.Camera.m_fModelScaleY;

			MakeRenderPass2D( scene, RenderPass.Polygon );
		}

		internal void RenderTexts2D( SceneGDI scene )
		{
			if ( m_bVisible == false || m_bCanRender == false )
				return;

			// Text pass
			MakeRenderPass2D( scene, RenderPass.Text );

			OnAfterPaint();
		}

		private void MakeRenderPass2D( SceneGDI scene, RenderPass rp )
		{
			switch ( m_Series.m_SeriesTolerance )
			{
				case SeriesTolerance.All:

					m_Walls.Render2D( scene, rp );
					m_Series.Render2D( scene, rp );
					m_Axes.Render2D( scene, rp );

					break;

				case SeriesTolerance.None:

					m_Series.RenderExclusiveSeries2D( scene, rp );

					break;

				case SeriesTolerance.SelfAlike:

					if ( m_Series.m_ToleratedSeriesType == SeriesType.Polar )
					{
						m_Walls.PolarWall.Render2D( scene, rp );
						m_Axes.GetAxis( (int)StandardAxis.PolarAxis ).Render2D( scene, rp );
					}
					else if ( m_Series.m_ToleratedSeriesType == SeriesType.Radar )
					{
						m_Walls.RadarWall.Render2D( scene, rp );
						m_Axes.GetAxis( (int)StandardAxis.RadarAxis ).Render2D( scene, rp );
					}

					m_Series.RenderToleratedSeries2D( scene, rp );

					break;
			}
		}

		private void InitViewFromChartStyle()
		{
			switch ( this.m_PredefinedChartStyle )
			{
				case PredefinedChartStyle.Vertical:

					m_View.SetPredefinedProjection( PredefinedProjection.DefaultProjection );

					break;

				case PredefinedChartStyle.HorizontalLeft:

					m_View.SetPredefinedProjection( PredefinedProjection.HorizontalLeft );

					break;

				case PredefinedChartStyle.HorizontalRight:

					m_View.SetPredefinedProjection( PredefinedProjection.HorizontalRight );

					break;
			}
		}

		private void PrepareForRender()
		{
			m_Series.DetermineTolerance();

			switch ( m_Series.m_SeriesTolerance )
			{
				case SeriesTolerance.All:

					CalculateBeginEndCoordinates();

					m_Series.PrepareForRender();
					m_Axes.PrepareForRender();

					m_bCanRender = true;

					break;

				case SeriesTolerance.None:

					if ( m_Series.m_ToleratedSeriesType == SeriesType.Pie )
					{
						int seriesId = m_Series.GetFirstFromType( SeriesType.Pie );
						PieSeries series = (PieSeries)m_Series[seriesId];
						m_bCanRender = this.Width == 0 ? false : true;
					}
					else
					{
						m_bCanRender = true;
					}

					break;

				case SeriesTolerance.SelfAlike:

					m_fBeginX = -m_fWidth / 2;
					m_fEndX = m_fWidth / 2;
					m_fBeginY = -m_fHeight / 2;
					m_fEndY = m_fHeight / 2;
					m_fBeginZ = m_fDepth / 2;
					m_fEndZ = -m_fDepth / 2;

					m_Series.PrepareForRender();

					if ( m_Series.m_ToleratedSeriesType == SeriesType.Radar )
					{
						RadarAxis axis = m_Axes.GetAxis( (int)StandardAxis.RadarAxis ) as RadarAxis;

						axis.CalculateRadarParameters();
						axis.PrepareForRender();

						m_bCanRender = axis.m_fXRadius == 0 || axis.m_fYRadius == 0 ? false : true;
					}
					else if ( m_Series.m_ToleratedSeriesType == SeriesType.Polar )
					{
						PolarAxis axis = m_Axes.GetAxis( (int)StandardAxis.PolarAxis ) as PolarAxis;

						axis.PrepareForRender();	

						m_bCanRender = axis.m_fXRadius == 0 || axis.m_fYRadius == 0 ? false : true;
					}

					break;
			}
		}

		private void CalculateBeginEndCoordinates()
		{
			m_fBeginX = -m_fWidth / 2;
			m_fEndX = m_fWidth / 2;
			m_fBeginY = -m_fHeight / 2;
			m_fEndY = m_fHeight / 2;
			m_fBeginZ = m_fDepth / 2;
			m_fEndZ = -m_fDepth / 2;

			if ( m_ChartControl.m_Settings.RenderDevice == Xceed.Chart.GraphicsCore.RenderDevice.OpenGL )
			{
				m_fOuterBeginX = m_fBeginX - Wall( ChartWallType.Left ).GetVisibleWidth();
				m_fOuterEndX = m_fEndX + Wall( ChartWallType.Right ).GetVisibleWidth();
				m_fOuterBeginY = m_fBeginY - Wall( ChartWallType.Floor ).GetVisibleWidth();

				m_fOuterBeginZ = m_fBeginZ + Wall( ChartWallType.Front ).GetVisibleWidth();
				m_fOuterEndZ = m_fEndZ - Wall( ChartWallType.Back ).GetVisibleWidth();
			}
			else
			{
				m_fOuterBeginX = m_fBeginX;
				m_fOuterEndX = m_fEndX;
				m_fOuterBeginY = m_fBeginY;
				m_fOuterBeginZ = m_fBeginZ;
				m_fOuterEndZ = m_fEndZ;
			}
		}

		private Vector GetSceneDimensions( bool bIncludeWallWidth )
		{
			if ( m_Series.m_SeriesTolerance == SeriesTolerance.All )
			{
				float fWidth = m_fWidth;
				float fHeight = m_fHeight;
				float fDepth = m_fDepth;

				if ( bIncludeWallWidth == true )
				{
					fWidth += this.Wall( ChartWallType.Left ).GetVisibleWidth();
					fWidth += this.Wall( ChartWallType.Right ).GetVisibleWidth();

					fHeight += this.Wall( ChartWallType.Floor ).GetVisibleWidth();

					fDepth += this.Wall( ChartWallType.Front ).GetVisibleWidth();
					fDepth += this.Wall( ChartWallType.Back ).GetVisibleWidth();
				}

				return new Vector( fWidth, fHeight, fDepth );
			}
			else if ( m_Series.m_SeriesTolerance == SeriesTolerance.None )
				return new Vector( this.Width, this.Width, this.Depth );
			else
				return new Vector( this.Width, this.Height, this.Depth );
		}

		private Vector GetSceneOffset()
		{
			float fOffsetX = 0;
			float fOffsetY = 0;
			float fOffsetZ = 0;

			if ( m_Series.m_SeriesTolerance != SeriesTolerance.SelfAlike
				 && m_Series.m_SeriesTolerance != SeriesTolerance.None )
			{
				fOffsetX += Wall( ChartWallType.Left ).GetVisibleWidth();
				fOffsetX -= Wall( ChartWallType.Right ).GetVisibleWidth();

				fOffsetY += Wall( ChartWallType.Floor ).GetVisibleWidth();

				fOffsetZ -= Wall( ChartWallType.Front ).GetVisibleWidth();
				fOffsetZ += Wall( ChartWallType.Back ).GetVisibleWidth();
			}

			return new Vector( fOffsetX / 2, fOffsetY / 2, fOffsetZ / 2 );
		}

		#endregion

		#region Internal Members
		internal AxisCollection m_Axes;
		internal SeriesCollection m_Series;
		internal ChartWallCollection m_Walls;
		internal LightModel m_LightModel;
		internal View m_View;
		internal bool m_bVisible;
		internal string m_sName;
		internal float m_fWidth, m_fHeight, m_fDepth;
		internal int m_nDisplayOnLegend;
		internal PredefinedChartStyle m_PredefinedChartStyle;
		internal int m_nDataSourceIndex;
		#endregion

		#region Non Serialized Internal Members
		[NonSerialized]
		internal Legend m_Legend;
		[NonSerialized]
		internal ChartControlBase m_ChartControl;
		[NonSerialized]
		internal ChartCollection m_ChartCollection;
		[NonSerialized]
		internal Xceed.Chart.Utilities.IRebindableParent m_Parent;
		[NonSerialized]
		internal float m_fBeginX, m_fEndX, m_fBeginY, m_fEndY, m_fBeginZ, m_fEndZ;
		[NonSerialized]
		internal float m_fOuterBeginX, m_fOuterEndX, m_fOuterBeginY, m_fOuterBeginZ, m_fOuterEndZ;
		#endregion

		#region Non Serialized Protected Members
		[NonSerialized]
		protected bool m_bCanRender;
		#endregion
	}
}
