/*
 * Draws a surface series as colored zones, framing lines or dots from a palette of elevation
 * values, and fills the legend from the same palette. Render drives each pass: it first calls
 * InitRenderCache, which picks the automatic or custom palette and the fill alpha. It then calls
 * BuildAutoPalette, which refills the automatic palette from the vertical axis ticks or the data
 * range. The zone, frame and mesh-line helpers then split each triangle or segment at the
 * palette's isolines. Derived classes supply the geometry through the abstract render methods.
 * Those methods call back into the helpers here, which depend on the cache set by InitRenderCache.
 */
using System;
using System.Drawing;
using Xceed.Chart.Utilities;
using Xceed.Chart.Standard;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.GraphicsGL;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using Xceed.Chart;
using Xceed.Chart.Core;

namespace Xceed.Chart.Core
{
  [Serializable]
  [ClassInterface(ClassInterfaceType.AutoDual)]
  public abstract partial class SurfaceSeriesBase : SeriesBase, IDataUserControl
  {
    // Custom palette mode
    protected Palette m_CustomPalette ;
    /// <summary>
    /// Eight colors shared by all instances; BuildAutoPalette gives entry i the color at i % 8, so
    /// a ninth entry repeats Red.
    /// </summary>
    [NonSerialized] internal static Color [] m_arrPalColors ;
    protected bool m_bDrawFlat ;
    protected bool m_bSmoothPalette ;
    protected bool m_bPaletteFrame ;
    protected bool m_bAutomaticPalette ;
    protected bool m_bSyncPaletteWithAxisScale ;
    /// <summary>
    /// Always at least 1 through the PaletteSteps setter, which keeps the step division in
    /// BuildAutoPalette from dividing by zero.
    /// </summary>
    protected int m_nPaletteSteps ;
    protected SurfaceFillStyle m_FillStyle ;
    protected SurfaceFrameStyle m_FrameStyle ;
    protected SurfacePositionMode m_PositionMode ;
    protected double m_dPositionValue ;
    protected LineProperties m_FrameLine ;
    protected FillEffect m_FillEffect ;
    protected ValueFormatting m_ValueFormat ;
    // Optimized rendering members
    [NonSerialized][ChildField] internal ZoneTriangle m_ZoneTriangle ;
    [NonSerialized][ChildField] internal Palette m_AutoPalette ;
    /// <summary>
    /// The palette in use for the current render, pointing at either m_AutoPalette or
    /// m_CustomPalette; it stays null until InitRenderCache runs.
    /// </summary>
    [NonSerialized] internal Palette m_Palette ;
    /// <summary>
    /// Set by Render before each RenderPolygons or RenderLines call: FrontRight2BackLeft for opaque
    /// filling, BackLeft2FrontRight for the alpha pass and for lines.
    /// </summary>
    [NonSerialized] internal RenderOrder m_RenderOrder ;
    /// <summary>
    /// Fill diffuse alpha scaled to 0..1; any value other than 1 moves polygon drawing into the
    /// alpha pass.
    /// </summary>
    [NonSerialized] internal float m_fPaletteAlpha ;
    [NonSerialized] internal float m_fFlatElevation ;
    /// <summary>
    /// Data range used by BuildAutoPalette when the palette is not synced to the axis; both start
    /// at zero here.
    /// </summary>
    [NonSerialized] internal double m_dDataMinY ;
    [NonSerialized] internal double m_dDataMaxY ;

    internal abstract void RenderZoneFilling() ;
    internal abstract void RenderUniformFilling() ;
    internal abstract void RenderFrameMeshContour( SceneGL scene ) ;
    internal abstract void RenderFrameDots( SceneGL scene ) ;
    internal abstract void RenderSelectionPolygons( SceneGL scene ) ;
    internal abstract void SetTexturePlane( SceneGL scene ) ;
    /// <summary>
    /// Guards every render entry point here, so derived classes need not draw anything when there
    /// is no geometry.
    /// </summary>
    internal abstract bool HasNoSegments() ;
    internal abstract int GetCellCountX() ;

    [ EditorBrowsable( EditorBrowsableState.Never ) ]
    public SurfaceSeriesBase()
    {
      m_bDrawFlat = false ;
      m_bSmoothPalette = false ;
      m_bPaletteFrame = false ;
      m_bAutomaticPalette = true ;
      m_bSyncPaletteWithAxisScale = true ;
      m_nPaletteSteps = 3 ;
      m_FillStyle = SurfaceFillStyle.Zone ;
      m_FrameStyle = SurfaceFrameStyle.Contour ;
      m_PositionMode = SurfacePositionMode.AxisBegin ;
      m_dPositionValue = 0 ;
      m_FrameLine = new LineProperties() ;
      m_FillEffect = new FillEffect() ;
      m_ValueFormat = new ValueFormatting() ;

      m_Interactivity = new SurfaceSeriesInteractivity() ;
      m_Legend.m_sFormat = "<zone_begin> - <zone_end>" ;

      // Default custom palette with two entries gives a single zone from 0 (red) to 100.
      m_CustomPalette = new Palette() ;
      m_CustomPalette.Add( 0, Color.Red ) ;
      m_CustomPalette.Add( 100, Color.Blue ) ;
      m_Palette = null ;
      m_fPaletteAlpha = 1.0f ;
      m_RenderOrder = RenderOrder.FrontRight2BackLeft ;
      m_dDataMinY = 0 ;
      m_dDataMaxY = 0 ;
    }

    static SurfaceSeriesBase()
    {
      m_arrPalColors = new Color[8] ;
      m_arrPalColors[0] = Color.Red ;
      m_arrPalColors[1] = Color.Orange ;
      m_arrPalColors[2] = Color.Yellow ;
      m_arrPalColors[3] = Color.LightGreen ;
      m_arrPalColors[4] = Color.LimeGreen ;
      m_arrPalColors[5] = Color.CornflowerBlue ;
      m_arrPalColors[6] = Color.MediumSlateBlue ;
      m_arrPalColors[7] = Color.Purple ;
    }

    [ EditorBrowsable( EditorBrowsableState.Never ) ]
    public UserControl GetUserControl( DataSeriesGrid grid )
    {
      return new SurfaceDataUserControl( grid, this ) ;
    }

    [EditorBrowsable( EditorBrowsableState.Never )]
    public override void CreateNonSerializedObjects()
    {
      // Only missing objects are created, so objects that already exist are kept.
      base.CreateNonSerializedObjects ();
      if ( m_ZoneTriangle == null )
        m_ZoneTriangle = new ZoneTriangle() ;
      if ( m_AutoPalette == null )
        m_AutoPalette = new Palette() ;
    }

    [Description("Gives access to the custom palette associated with the surface.")]
    [Category("Palette")]
    public Palette Palette 
    {
      get { return m_CustomPalette ; }
      set { m_CustomPalette = value ; }
    }

    [Category("Palette")]
    [Description("When this property is enabled the zone colors gradate smoothly from one to another.")]
    [DefaultValue(false)]
    public bool SmoothPalette
    {
      get { return m_bSmoothPalette ; }
      set { m_bSmoothPalette = value ; }
    }

    [DefaultValue(true)]    
    [Category("Palette")]
    [Description("Switches between automatic and custom palette mode.")]
    public bool AutomaticPalette
    {
      get { return m_bAutomaticPalette ; }
      set { m_bAutomaticPalette = value ; }
    }

    [Category("Palette")]
    [Description("Synchronizes the automatic palette with the current scale of the vertical axis.")]
    [DefaultValue(true)]
    public bool SyncPaletteWithAxisScale
    {
      get { return m_bSyncPaletteWithAxisScale ; }
      set { m_bSyncPaletteWithAxisScale = value ; }
    }

    [DefaultValue(3)]
    [Category("Palette")]
    [Description("Controls the number of entries in the automatic palette.")]
    public int PaletteSteps
    {
      get { return m_nPaletteSteps ; }
      // Values below 1 are clamped, so 0 or -5 become 1.
      set { m_nPaletteSteps = Math.Max( 1, value ) ; }
    }

    [Description("Controls the appearance of the surface frame lines and dots.")]
    [Category("Appearance")]
    public LineProperties FrameLine
    {
      get { return m_FrameLine ; }
      set { m_FrameLine = value ; }
    }

    [Description("Controls the fill effect applied to the surface.")]
    [Category("Appearance")]
    public FillEffect FillEffect
    {
      get { return m_FillEffect ; }
      set { m_FillEffect = value ; }
    }

    [Category("Appearance")]
    [DefaultValue(SurfaceFillStyle.Zone)]
    [Description("Controls the way in which the surface is filled.")]
    public SurfaceFillStyle FillStyle
    {
      get { return m_FillStyle ; }
      set { m_FillStyle = value ; }
    }

    [DefaultValue(SurfaceFrameStyle.Contour)]
    [Category("Appearance")]
    [Description("Controls the surface frame style.")]
    public SurfaceFrameStyle FrameStyle
    {
      get { return m_FrameStyle ; }
      set { m_FrameStyle = value ; }
    }

    [Description("When set to true the frame is displayed with the current palette colors.")]
    [Category("Appearance")]
    [DefaultValue(false)]
    public bool PaletteFrame
    {
      get { return m_bPaletteFrame ; }
      set { m_bPaletteFrame = value ; }
    }

    [Description("Gives access to the ValueFormatting object controlling the formatting of the elevation values.")]
    [Category("Formatting")]
    public ValueFormatting ValueFormatting
    {
      get { return m_ValueFormat ; }
    }

    [Category("Interactivity")]
    [Description("")]
    public SurfaceSeriesInteractivity Interactivity
    {
      get { return (SurfaceSeriesInteractivity)m_Interactivity ; }
      set { m_Interactivity = value ; }
    }

    [DefaultValue(false)]
    [Category("Contour Chart")]
    [Description("Draws the surface in flat mode (contour chart).")]
    public bool DrawFlat
    {
      get { return m_bDrawFlat ; }
      set { m_bDrawFlat = value ; }
    }

    [Description("Controls the vertical position of the surface. Used in flat mode only.")]
    [Category("Contour Chart")]
    [DefaultValue(SurfacePositionMode.AxisBegin)]
    public SurfacePositionMode PositionMode
    {
      get { return m_PositionMode ; }
      set { m_PositionMode = value ; }
    }

    [Description("Specifies the value for the vertical position of the surface. Used in flat mode only.")]
    [Category("Contour Chart")]
    [DefaultValue(0d)]
    public double PositionValue
    {
      get { return m_dPositionValue ; }
      set { m_dPositionValue = value ; }
    }

    /// <summary>
    /// Adds a single legend entry for the whole series, using its name, frame line and fill.
    /// </summary>
    internal override void PopulateLegendSeries()
    {
      LegendDataItem item = new LegendDataItem( m_sName, GetLegendMarkShape(), m_FrameLine, m_FillEffect ) ;
      m_Chart.m_Legend.Data.Items.AddEx( item ) ;
    }

    /// <summary>
    /// Adds one legend entry per palette entry or zone, each drawn with a 1-pixel black border and
    /// the palette color. It reads m_Palette, so the render cache must already be set.
    /// </summary>
    internal override void PopulateLegendSeriesCustom()
    {
      LegendDataItem newItem ;
      LegendMarkShape legendMarkShape = GetLegendMarkShape() ;
      TypedArrayList legendItems = m_Chart.m_Legend.Data.Items ;
      LineProperties tempLine = new LineProperties( 1, Color.Black ) ;

      // Smooth mode lists every palette value through the <zone_value> token, so a palette of 0,
      // 10, 20, 30 gives four entries.
      if ( m_bSmoothPalette )
      {
        for ( int i = 0 ; i < m_Palette.Count ; i++ )
        {
          newItem = new LegendDataItem( legendMarkShape ) ;
          newItem.m_MarkLineProps = tempLine;
          newItem.m_MarkFillEffect.SetSolidColor( m_Palette.ColorByIndex( i ) ) ;
          string str = m_Legend.m_sFormat ;
          double dValue = m_Palette.ValueByIndex( i ) ;
          ReplaceFormatCommandValue( "<zone_value>", dValue, m_ValueFormat, ref str ) ;
          newItem.Text = str ;
          legendItems.Add( newItem ) ;
        }
      }
      else
      {
        double dZoneBegin ;
        double dZoneEnd ;
        // Discrete mode lists the Count - 1 zones between neighboring entries, so 0, 10, 20, 30
        // gives three items with texts such as "0 - 10", "10 - 20" and "20 - 30". Each item takes
        // the color of its lower bound.
        int nZoneCount = m_Palette.Count - 1 ;
        for ( int i = 0 ; i < nZoneCount ; i++ )
        {
          dZoneBegin = m_Palette.ValueByIndex( i ) ;
          dZoneEnd = m_Palette.ValueByIndex( i + 1 ) ;
          string str = m_Legend.m_sFormat ;
          ReplaceFormatCommandValue( "<zone_begin>", dZoneBegin, m_ValueFormat, ref str ) ;
          ReplaceFormatCommandValue( "<zone_end>", dZoneEnd, m_ValueFormat, ref str ) ;
          newItem = new LegendDataItem( legendMarkShape ) ;
          newItem.Text = str ;
          newItem.m_MarkLineProps = tempLine;
          newItem.m_MarkFillEffect.SetSolidColor( m_Palette.ColorByIndex( i ) ) ;
          legendItems.Add( newItem ) ;
        }
      }
    }

    internal override void Render( SceneGL scene, RenderPass rp ) 
    {
      base.Render( scene, rp ) ;

      // Pending geometry is flushed before drawing starts, so this series' state changes do not
      // apply to it.
      scene.FlushArrays() ;

      // Any mode other than Normal is treated as a selection pass, so only the selection polygons
      // are drawn, with no palette rebuild.
      if ( scene.RenderMode != DeviceRenderMode.Normal )
      {
        InitRenderCache( scene ) ;
        RenderForSelection( scene ) ;
        return ;
      }

      switch( rp )
      {
        case RenderPass.MainScene :
        {
          // InitRenderCache must run before BuildAutoPalette, because the palette build clears and
          // fills m_Palette, which is null until the cache is set.
          InitRenderCache( scene ) ;
          BuildAutoPalette() ;
          // Translucent fills are not drawn in the main pass; the scene is asked for an alpha pass
          // instead. For example, diffuse alpha 128 gives about 0.502.
          if ( m_fPaletteAlpha != 1f )
            scene.AlphaPassIsRequested = true ;
          else
          {
            m_RenderOrder = RenderOrder.FrontRight2BackLeft ;
            RenderPolygons( scene ) ;
          }
          break ;
        }

        case RenderPass.AlphaPass :
        {
          if ( m_fPaletteAlpha != 1f )
          {
            // The alpha pass reuses the palette and cache set during the main pass and draws back
            // to front.
            m_RenderOrder = RenderOrder.BackLeft2FrontRight ;
            RenderPolygons( scene ) ;
          }
          break ;
        }

        case RenderPass.MainSceneSelected :
        {
          // Frame lines and dots are drawn in the selected-scene pass, after the filled polygons.
          m_RenderOrder = RenderOrder.BackLeft2FrontRight ;
          RenderLines( scene ) ;
          break ;
        }
      }
    }

    internal override bool CanRender()
    {
      // Rendering is refused when the render device is set to NoOpenGL.
      if ( m_ChartControl.m_Settings.RenderDevice == RenderDevice.NoOpenGL )
        return false ;

      return base.CanRender() ;
    }

    internal virtual void InitRenderCache( SceneGL scene )
    {
      // Selects the palette and pushes it and the alpha into the shared ZoneTriangle, which the
      // zone and frame helpers then use.
      m_Palette = m_bAutomaticPalette ? m_AutoPalette : m_CustomPalette ;
      // For example, A = 255 gives 1.0 (opaque) and A = 64 gives about 0.25.
      m_fPaletteAlpha = m_FillEffect.Diffuse.A / 255f ;
      m_ZoneTriangle.m_Palette = m_Palette ;
      m_ZoneTriangle.m_fAlpha = m_fPaletteAlpha ;
      if ( m_bDrawFlat )
        CalcFlatElevation() ;
    }

    private void RenderForSelection( SceneGL scene )
    {
      if ( HasNoSegments() )
        return ;

      // Two-sided rendering and polygon offset are changed only for the selection polygons; the
      // previous two-sided state is passed back afterwards to restore it.
      bool bTwoSidedEnabled = scene.EnableTwoSidedRenderingNF() ;
      scene.DisablePolygonOffsetNF() ;
      RenderSelectionPolygons( scene ) ;
      scene.EnablePolygonOffsetNF() ;
      scene.DisableTwoSidedRenderingNF( bTwoSidedEnabled ) ;
    }

    private void RenderPolygons( SceneGL scene ) 
    {      
      if ( m_FillStyle == SurfaceFillStyle.None )
        return ;

      if ( HasNoSegments() )
        return ;

      scene.ActivateFillEffect( m_FillEffect ) ;
      // The texture plane is set only when activating the fill effect produced a texture.
      if ( scene.CurrentTexture != null )
        SetTexturePlane( scene ) ;

      // Color material is enabled only for zone filling, where vertex colors come from the
      // palette; uniform filling uses the fill effect's material.
      if ( m_FillStyle == SurfaceFillStyle.Zone )
        scene.EnableColorMaterialNF() ;

      bool bTwoSidedEnabled = scene.EnableTwoSidedRenderingNF() ;

      // The offset is skipped when no frame will be drawn. Otherwise filled polygons are offset by
      // half the frame line width (width 2 gives 1), so lines drawn over the surface stay in
      // front.
      bool bPolygonOffsetDisabled = ( m_FrameStyle == SurfaceFrameStyle.None || !m_FrameLine.CanRender() ) ;

      if ( bPolygonOffsetDisabled )
        scene.DisablePolygonOffsetNF() ;
      else
        scene.PolygonOffsetNF( m_FrameLine.Width * 0.5f, 1 ) ;

      switch ( m_FillStyle )
      {
        case SurfaceFillStyle.Zone    : RenderZoneFilling() ;    break ;
        case SurfaceFillStyle.Uniform : RenderUniformFilling() ; break ;
      }

      // Polygon offset is re-enabled after the disabled case, so the scene's default offset state
      // is restored.
      if ( bPolygonOffsetDisabled )
        scene.EnablePolygonOffsetNF() ;

      scene.DisableColorMaterialNF() ;
      scene.DisableTwoSidedRenderingNF( bTwoSidedEnabled ) ;
    }

    private void RenderLines( SceneGL scene )
    {
      if ( HasNoSegments() )
        return ;

      if ( !m_FrameLine.CanRender() )
        return ;

      scene.ActivateLineProperties( m_FrameLine ) ;

      // Any frame style other than None and Dots, including Contour, goes through
      // RenderFrameMeshContour.
      switch ( m_FrameStyle )
      {
        case SurfaceFrameStyle.None : break ;
        case SurfaceFrameStyle.Dots    : RenderFrameDots( scene ) ;        break ;
        default                        : RenderFrameMeshContour( scene ) ; break ; 
      }
    }

    internal void RenderZoneFilledTriangle()
    {
      // A palette with n entries makes n - 1 zones; with one entry, or none, no zone polygons are
      // drawn.
      int nZoneCount = m_Palette.Count - 1 ;
      // The triangle is first prepared with RenderNormal, and then each zone is drawn between
      // isolines i and i + 1.
      m_ZoneTriangle.RenderNormal() ;
      if ( m_bSmoothPalette )
      {
        for ( int i = 0 ; i < nZoneCount ; i++ )
        {
          m_ZoneTriangle.SetIsolines( i, i + 1 ) ;
          m_ZoneTriangle.RenderSmoothColorPolygon() ;
        }
      }
      else
      {
        for ( int i = 0 ; i < nZoneCount ; i++ )
        {
          m_ZoneTriangle.SetIsolines( i, i + 1 ) ;
          m_ZoneTriangle.RenderSingleColorPolygon() ;
        }
      }
    }

    /// <summary>
    /// Draws one isoline per palette entry (all Count of them, not Count - 1). Without
    /// PaletteFrame, the color comes from the line properties activated in RenderLines.
    /// </summary>
    internal void RenderZoneFramedTriangle() 
    {
      if ( m_bPaletteFrame )
      {
        for ( int i = 0 ; i < m_Palette.Count ; i++ )
        {
          GLSurfacePolygon.Color( m_Palette.ColorByIndex( i ) ) ;
          m_ZoneTriangle.RenderIsoline( i ) ;
        }
      }
      else
      {
        for ( int i = 0 ; i < m_Palette.Count ; i++ )
          m_ZoneTriangle.RenderIsoline( i ) ;
      }
    }

    /// <summary>
    /// With PaletteFrame, the segment is cut at the zone isolines and each piece is colored from
    /// its zone. Otherwise the two endpoints are emitted as they are.
    /// </summary>
    internal void RenderMeshLine( SurfacePoint p1, SurfacePoint p2 ) 
    {
      if ( m_bPaletteFrame )
      {
        int nZoneCount = m_Palette.Count - 1 ;
        if ( m_bSmoothPalette )
        {
          for ( int i = 0 ; i < nZoneCount ; i++ )
          {
            m_ZoneTriangle.SetIsolines( i, i + 1 ) ;
            m_ZoneTriangle.RenderSplitLineSmooth( p1, p2 ) ;
          }
        }
        else
        {
          for ( int i = 0 ; i < nZoneCount ; i++ )
          {
            // In exact mode each piece takes the color of its zone's lower palette entry; in
            // smooth mode RenderSplitLineSmooth handles the coloring.
            GLSurfacePolygon.Color( m_Palette.ColorByIndex( i ) ) ;
            m_ZoneTriangle.SetIsolines( i, i + 1 ) ;
            m_ZoneTriangle.RenderSplitLineExact( p1, p2 ) ;
          }
        }
      }
      else
      {
        GLSurfacePolygon.Vertex( ref p1.m_vec ) ;
        GLSurfacePolygon.Vertex( ref p2.m_vec ) ;
      }
    }
    
    internal void CalcFlatElevation()
    {
      // Modes not listed here leave m_fFlatElevation at its previous value.
      switch ( m_PositionMode )
      {
        case SurfacePositionMode.CustomValue :
          // CustomValue converts PositionValue from axis units into a vertical coordinate.
          m_fFlatElevation = m_VerticalAxis.GetValueCoordinate( m_dPositionValue ) ;
          break ;
        case SurfacePositionMode.AxisBegin   :
          m_fFlatElevation = m_VerticalAxis.m_AxisRuler.m_fBegin ;
          break ;
        case SurfacePositionMode.AxisEnd     :
          m_fFlatElevation = m_VerticalAxis.m_AxisRuler.m_fEnd ;
          break ;
      }

      // A flat surface placed exactly at the chart's bottom Y is lifted by 0.2 so it does not sit
      // on that plane.
      if ( m_fFlatElevation == m_Chart.m_fBeginY )
        m_fFlatElevation += 0.2f ;
    }

    internal void BuildAutoPalette()
    {
      // The custom palette is never changed here.
      if ( !m_bAutomaticPalette )
        return ;
      // Clearing m_Palette clears m_AutoPalette, since InitRenderCache points m_Palette at the
      // automatic palette in this mode.
      m_Palette.Clear() ;
      if ( m_bSyncPaletteWithAxisScale )
      {
        // One entry per displayed major tick, at the tick value, with colors cycling through the
        // eight shared colors.
        for ( int i = 0 ; i < m_VerticalAxis.m_arrDisplayedMajorTicks.Count ; i++)
          m_Palette.Add( CommonFunctions.ToDouble( m_VerticalAxis.m_arrDisplayedMajorTicks[ i ] ), m_arrPalColors[ i % 8 ] ) ;
      }
      else
      {
        double dValue = 0 ;
        // Makes PaletteSteps + 1 evenly spaced entries. For example, a data range of 0 to 30 with
        // 3 steps gives a step of 10 and entries 0, 10, 20 and 30 in Red, Orange, Yellow and
        // LightGreen.
        double dStep = ( m_dDataMaxY - m_dDataMinY ) / m_nPaletteSteps ;
         // When the data range is flat, the step becomes 0.01, so entries still differ. For
         // example, min = max = 5 with 3 steps gives 5, 5.01, 5.02 and 5.03.
         if ( dStep == 0 )
           dStep = 0.01 ;
        for ( int i = 0 ; i <= m_nPaletteSteps ; i++ )
        {
          dValue = m_dDataMinY + dStep * i ;
          m_Palette.Add( dValue, m_arrPalColors[ i % 8 ] ) ;
        }
      }
    }
  }
}
