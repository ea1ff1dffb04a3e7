using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Design;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.UIControls;

namespace Xceed.Chart.Standard
{
  /// <summary>
  /// defines the image size for a button
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public enum ButtonImageType
  {
    /// <summary>
    /// None is zero, so an unset field means no button image.
    /// </summary>
    None = 0,
    Arrow,
    Dots
  }

  /// <summary>
  /// defines the image size for a line
  /// </summary>
  enum LineImageType
  {
    litWidhts = 0,
    litPatterns,
    litEditor
  }

  /// <summary>
  /// defines the layout strategy of the scrollbox
  /// </summary>
  enum LayoutStrategy
  {
    lsHorizontalOverflow = 0,
    lsHorizontalMaxCol,
    lsVertical
  }

  /// <summary>
  /// defines the state of the panel
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  enum PanelState
  {
    /// <summary>
    /// Keep this order: psSelected (1) OR psTrack (2) gives psTrackSelected (3).
    /// </summary>
    psNormal = 0,
    psSelected,
    psTrack,
    psTrackSelected
  }

  // StartImage Attribute
  public enum PredefinedImageFrame
  {
    /// <summary>
    /// Common is zero, the value an unassigned field takes.
    /// </summary>
    Common = 0,
    Embed,
    Emboss,
    Rounded,
    RoundedBorder,
    Rectangular,
    Thin,
    Thick,
    OuterRounded,
    OpenLeft,
    OpenRight
  };

  public enum PredefinedStandardFrame
  {
    /// <summary>
    /// None is zero, so an unassigned frame field means no frame.
    /// </summary>
    None = 0,
    SingleFixed,
    Sunken,
    Raised,
    SunkenRaised,
    RaisedSunken
  };
}
