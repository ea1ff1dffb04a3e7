using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Xceed.Chart.Standard
{
  /// <summary>
  /// Indices of the bitmaps contained in the ImageList used in the collections form
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public enum CollectionFormToolbarIcons
  {
    /// <summary>
    /// Values are ImageList indices, so the order must match the bitmap order; inserting a member
    /// shifts every later index.
    /// </summary>
    Add = 0,
    Delete,
    AddHeader,
    AddFooter,
    MoveUp,
    MoveDown,
    ActiveChart
  }

  /// <summary>
  /// Indices of the bitmaps contained in the ImageList used in the collections form
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public enum CollectionFormIcons
  {
    /// <summary>
    /// Zero-based image indices; add new icons at the end so existing indices stay valid.
    /// </summary>
    Event = 0,
    Label,
    Legend,
    Watermark,
	  Chart,
    /// <summary>
    /// Index 5 here, unlike CollectionFormToolbarIcons.ActiveChart (6); don't cast between the
    /// enums.
    /// </summary>
    ActiveChart,
    DataSeries,
    MouseCursor,
    Offset,
    Tooltip,
    Trackball,
    ZoomInOut,
    DataZoom,
    DataCursor,
    DataPan,
    AxisConstLine,
    AxisStripe,
    AxisLabel,
    HorzAxis,
    VertAxis,
    DepthAxis,
    LeftWall,
    BackWall,
    RightWall,
    FrontWall,
    FloorWall,
    RadarWall,
    PolarWall,
    Bar,
    Line,
    Area,
    Pie,
    Point,
    Bubble,
    Stock,
    FloatBar,
    SurfaceGrid,
    SurfaceMesh,
    Radar,
    Polar,
    Shape,
    HighLow,
    LightSource
  }
}
