/*
 * Holds the settings of an image frame as ImageFrameBase fields and exposes them as property-grid
 * properties: corner and tube sizes, edge rounding percentages, bevel light and shadow colors,
 * background, fill, border and shadow. The constructor and the DefaultValue attributes read the
 * same constants, so freshly built values count as defaults in the grid and in designer
 * serialization. SetPredefinedFrameStyle overwrites a fixed group of fields with a named preset.
 * Clone and ShowEditor both move whole state through InitFromFrameProperties: Clone copies this
 * frame into a new default one, and ShowEditor copies the dialog's result back into this frame.
 */
using System;
using System.Drawing;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Standard
{
  /// <summary>
  /// The Editor attribute attaches ObjectEditor as this type's property-grid editor. AutoDual gives
  /// COM clients a generated dual interface over the public members.
  /// </summary>
  [ Serializable() ]
  [ ClassInterface (ClassInterfaceType.AutoDual) ]  
  [ Editor( typeof( Xceed.Chart.Utilities.ObjectEditor ), typeof( System.Drawing.Design.UITypeEditor ) ) ]
  public class ImageFrame : ImageFrameBase, Xceed.Chart.Utilities.IUserControlSupport
	{
    /// <summary>
    /// Each of these constants feeds both the constructor and a DefaultValue attribute, so changing
    /// one moves the initial value and the grid's default together. All four corners start at 30.
    /// </summary>
    private const float defaultTopCornersHeight            = 30;
    private const float defaultLeftCornersWidth            = 30;
    private const float defaultRightCornersWidth           = 30;
    private const float defaultBottomCornersHeight         = 30;

    /// <summary>
    /// Left and right tubes start at 15 and top and bottom at 20, so a default frame is thicker at
    /// top and bottom than at the sides.
    /// </summary>
    private const float defaultLeftTubeSize                = 15;
    private const float defaultTopTubeSize                 = 20;
    private const float defaultRightTubeSize               = 15;
    private const float defaultBottomTubeSize              = 20;

    /// <summary>
    /// Both rounding percentages start at 50. They are float constants so the DefaultValue compares
    /// equal to the float property value; a boxed double would not.
    /// </summary>
    private const float defaultOuterEdgePercent            = 50.0f;
    private const float defaultInnerEdgePercent            = 50.0f;

    private const int defaultLightEffectSize               = 5;

    private const ImageFrameType defaultType               = ImageFrameType.ftCommon;


		/// <summary>
		/// Sets each scalar from the constants, then creates a new Shadow, FillEffect and three
		/// LineProperties, so a new frame shares no sub-object with another frame.
		/// </summary>
		public ImageFrame()
		{
      this.m_nType                  = defaultType;

      this.m_nLightEffectSize       = defaultLightEffectSize;

      this.m_fTopCornersHeight      = defaultTopCornersHeight;
      this.m_fLeftCornersWidth      = defaultLeftCornersWidth;
      this.m_fRightCornersWidth     = defaultRightCornersWidth;
      this.m_fBottomCornersHeight   = defaultBottomCornersHeight;

      this.m_fLeftTubeSize          = defaultLeftTubeSize;
      this.m_fTopTubeSize           = defaultTopTubeSize;
      this.m_fRightTubeSize         = defaultRightTubeSize;
      this.m_fBottomTubeSize        = defaultBottomTubeSize;

      this.m_fOuterEdgePercent      = defaultOuterEdgePercent;
      this.m_fInnerEdgePercent      = defaultInnerEdgePercent;

      // Alpha 125 gives a half-transparent white bevel light and a half-transparent black bevel
      // shadow. These must match the DefaultValue strings on LightColor and ShadowColor, which
      // ColorConverter reads as alpha, red, green, blue.
      this.m_LightColor             = Color.FromArgb( 125, 255, 255, 255 );
      this.m_ShadowColor            = Color.FromArgb( 125, 0, 0, 0 );

      // This is the system Control color, the same value named by BackgroundColor's DefaultValue.
      this.m_BackgroundColor        = Color.FromKnownColor ( KnownColor.Control );

      // The drop shadow starts as a regular shadow: black at alpha 32, 7 by 7 in area, at offset
      // (7, 7).
      this.m_Shadow                 = new Shadow();
      this.m_Shadow.m_Color         = Color.FromArgb( 32, 0, 0, 0 );
      this.m_Shadow.m_ShadowArea    = new SizeF ( 7, 7 );
      this.m_Shadow.m_Offset        = new PointF ( 7, 7 );
      this.m_Shadow.m_nType         = Xceed.Chart.GraphicsCore.ShadowType.stRegular;

      this.m_FillEffect             = new FillEffect();

      this.m_Border                 = new LineProperties();

      // The dark and light border lines differ from a default LineProperties only in color: gray
      // and light gray.
      this.m_BorderDark             = new LineProperties();
      this.m_BorderDark.m_Color     = Color.Gray;

      this.m_BorderLight            = new LineProperties();
      this.m_BorderLight.m_Color    = Color.LightGray;
    }

    /// <summary>
    /// Gets an user control to use with this type of object in an object editor.
    /// </summary>
    /// <returns>Returns a user control to use with this type of object in an object editor.</returns>
    [ System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never ) ]
    public Xceed.Chart.Utilities.UserControlBase GetUserControl()
    {
      // Each call returns a new control, of the same type the frame type editor hosts for both
      // image and standard frames.
      return new ImageAndStandardFramePropertiesUC();
    }

    /// <summary>
    /// Gets or sets the type of the image frame.
    /// </summary>
    [ System.ComponentModel.Description("The type of the image frame.") ]
    [ System.ComponentModel.Category( "Appearance" ) ]
    [ System.ComponentModel.DefaultValue( defaultType ) ]
    public ImageFrameType Type
    {
      get { return this.m_nType; }
      set { this.m_nType = value; }
    }

    /// <summary>
    /// Gets or sets the background color of the frame.
    /// </summary>
    [ System.ComponentModel.Description("The background color of the frame.") ]
    [ System.ComponentModel.DefaultValue( typeof( System.Drawing.Color ), "Control" ) ]
    [ System.ComponentModel.Category( "Appearance" ) ]
    public Color BackgroundColor
    {
      get { return this.m_BackgroundColor; }
      set { this.m_BackgroundColor = value; }
    }

    /// <summary>
    /// Gets or sets the fill effect applied on the frame.
    /// </summary>
    [ System.ComponentModel.Description("The fill effect applied on the frame.") ]
    [ System.ComponentModel.Category( "Appearance" ) ]
    public FillEffect FillEffect
    {
      // The getter casts the base field. The setter stores the value as given, with no null check,
      // and the same holds for Border and Shadow.
      get { return ( FillEffect )this.m_FillEffect; }
      set { this.m_FillEffect = value; }
    }

    /// <summary>
    /// Gets or sets the border of the image frame.
    /// </summary>
    [ System.ComponentModel.Category( "Appearance" ) ]
    [ System.ComponentModel.Description("Controls the border of the image frame.") ]
    public LineProperties Border
    {
      get { return ( LineProperties)this.m_Border; }
      set { this.m_Border = value; }
    }

    /// <summary>
    /// Gets or sets the shadow of the image frame.
    /// </summary>
    [ System.ComponentModel.Category( "Appearance" ) ]
    [ System.ComponentModel.Description("Controls the shadow of the image frame.") ]
    public Shadow Shadow
    {
      get { return ( Shadow )this.m_Shadow; }
      set { this.m_Shadow = value; }
    }

    #region Bevel controls
    /// <summary>
    /// The setters in this and the following groups store values with no range check, so negative
    /// sizes or percentages above 100 are kept as given.
    /// </summary>
    [ System.ComponentModel.DefaultValue( defaultLightEffectSize ) ]
    [ System.ComponentModel.Description( "Controls the size of the light bevel." ) ] 
    [ System.ComponentModel.Category( "Bevel Effect" ) ]
    public int LightEffectSize
    {
      get { return this.m_nLightEffectSize; }
      set { this.m_nLightEffectSize = value; }
    }

    /// <summary>
    /// ColorConverter parses this string to the same color the constructor sets. If either one
    /// changes alone, the grid would show the constructor's value as non-default.
    /// </summary>
    [ System.ComponentModel.DefaultValue( typeof( System.Drawing.Color ), "125, 255, 255, 255" ) ]
    [ System.ComponentModel.Category( "Bevel Effect" ) ]
    [ System.ComponentModel.Description ( "The light color of the bevel effect applied on the frame." ) ]
    public Color LightColor
    {
      get{ return this.m_LightColor; }
      set{ this.m_LightColor = value; }
    }

    [ System.ComponentModel.DefaultValue( typeof( System.Drawing.Color ), "125, 0, 0, 0" ) ]
    [ System.ComponentModel.Category( "Bevel Effect" ) ]
    [ System.ComponentModel.Description("The shadow color of the bevel effect applied on the frame.") ]
    public Color ShadowColor
    {
      get{ return this.m_ShadowColor; }
      set{ this.m_ShadowColor = value; }
    }
    #endregion Bevel controls


    #region Edge rounding controls
    [ System.ComponentModel.Description( "The amount of rounding when the image frame has round edges." ) ]
    [ System.ComponentModel.DefaultValue( defaultOuterEdgePercent ) ]
    [ System.ComponentModel.Category( "Edge Rounding" ) ]
    public float OuterEdgePercent
    {
      get{ return this.m_fOuterEdgePercent; }
      set{ this.m_fOuterEdgePercent = value; }
    }

    [ System.ComponentModel.Description( "The amount of rounding of the outer edges relative to the corner and tube size." ) ]
    [ System.ComponentModel.DefaultValue( defaultInnerEdgePercent ) ]
    [ System.ComponentModel.Category( "Edge Rounding" ) ]
    public float InnerEdgePercent
    {
      get{ return this.m_fInnerEdgePercent; }
      set{ this.m_fInnerEdgePercent = value; }
    }
    #endregion Edge rounding controls


    #region Corner size controls
    [ System.ComponentModel.Category( "Corners" ) ]
    [ System.ComponentModel.DefaultValue( defaultTopCornersHeight ) ]
    [ System.ComponentModel.Description ( "The height of the top corners of the image frame." ) ]
    public float TopCornersHeight
    {
      get { return this.m_fTopCornersHeight; }
      set { this.m_fTopCornersHeight = value; }
    }

    [ System.ComponentModel.Description ( "The width of the left corners of the image frame." ) ]		
    [ System.ComponentModel.DefaultValue( defaultLeftCornersWidth ) ]
    [ System.ComponentModel.Category( "Corners" ) ]
    public float LeftCornersWidth
    {
      get { return this.m_fLeftCornersWidth; }
      set { this.m_fLeftCornersWidth = value; }
    }

    [ System.ComponentModel.DefaultValue( defaultRightCornersWidth ) ]
    [ System.ComponentModel.Category( "Corners" ) ]
    [ System.ComponentModel.Description ( "The width of the right corners of the image frame." ) ]
    public float RightCornersWidth
    {
      get { return this.m_fRightCornersWidth; }
      set { this.m_fRightCornersWidth = value; }
    }

    [ System.ComponentModel.Category( "Corners" ) ]
    [ System.ComponentModel.DefaultValue( defaultBottomCornersHeight ) ]
    [ System.ComponentModel.Description ( "The height of the bottom corners of the image frame." ) ]
    public float BottomCornersHeight
    {
      get { return this.m_fBottomCornersHeight; }
      set { this.m_fBottomCornersHeight = value; }
    }
    #endregion Corner size controls


    #region Tube size controls
    [ System.ComponentModel.Category( "Tube Sizes" ) ]
    [ System.ComponentModel.DefaultValue( defaultLeftTubeSize ) ]
    [ System.ComponentModel.Description ( "The width of the left tube of the image frame." ) ]
    public float LeftTubeSize
    {
      get { return this.m_fLeftTubeSize; }
      set { this.m_fLeftTubeSize = value; }
    }

    [ System.ComponentModel.DefaultValue( defaultTopTubeSize ) ]
    [ System.ComponentModel.Category( "Tube Sizes" ) ]
    [ System.ComponentModel.Description ( "The height of the top tube of the image frame." ) ]
    public float TopTubeSize
    {
      get { return this.m_fTopTubeSize; }
      set { this.m_fTopTubeSize = value; }
    }

    [ System.ComponentModel.Category( "Tube Sizes" ) ]
    [ System.ComponentModel.DefaultValue( defaultRightTubeSize ) ]
    [ System.ComponentModel.Description( "The width of the right tube of the image frame." ) ]
    public float RightTubeSize
    {
      get { return this.m_fRightTubeSize; }
      set { this.m_fRightTubeSize = value; }
    }

    [ System.ComponentModel.Category( "Tube Sizes" ) ]
    [ System.ComponentModel.Description( "The height of the bottom tube of the image frame." ) ]
    [ System.ComponentModel.DefaultValue( defaultBottomTubeSize ) ]
    public float BottomTubeSize
    {
      get { return this.m_fBottomTubeSize; }
      set { this.m_fBottomTubeSize = value; }
    }
    #endregion Tube size controls


		/// <summary>
		/// Builds a default frame, then overwrites it from this one through
		/// InitFromFrameProperties. Any field that method does not copy keeps the constructor
		/// default in the clone.
		/// </summary>
		public override object Clone()
		{
      ImageFrame NewObject  = new ImageFrame();
      NewObject.InitFromFrameProperties( this );

      return NewObject;
		}

    /// <summary>
    /// Resets the shadow geometry and all tube and corner sizes to a baseline (tubes 10, corners
    /// 30) before the switch, so a preset never inherits sizes from an earlier call. Each listed
    /// case then sets the type, both rounding percentages, light effect size and border width, and
    /// turns the shadow off. A style not listed keeps the baseline and leaves the other fields as
    /// they were. Shadow and Border must be non-null, because their fields are written directly.
    /// </summary>
    public void SetPredefinedFrameStyle( PredefinedImageFrame style )
    {
      // Every listed case sets the shadow type to stNone, so this area, color and offset are
      // stored but no preset switches them on.
      this.m_Shadow.m_ShadowArea  = new SizeF( 5.0f, 5.0f );
      this.m_Shadow.m_Color       = Color.FromArgb( 90, 0, 0, 0 );
      this.m_Shadow.m_Offset      = new PointF( 2.0f, 2.0f );

      this.m_fLeftTubeSize        = 10;
      this.m_fTopTubeSize         = 10;
      this.m_fRightTubeSize       = 10;
      this.m_fBottomTubeSize      = 10;
      this.m_fTopCornersHeight    = 30;
      this.m_fLeftCornersWidth    = 30;
      this.m_fRightCornersWidth   = 30;
      this.m_fBottomCornersHeight = 30;       

      switch( style )
      {
        // Common and Rounded differ only in light effect size: 0 here and 4 for Rounded.
        case PredefinedImageFrame.Common:
        {
          this.m_nType                = ImageFrameType.ftCommon;
          this.m_fOuterEdgePercent    = 25.0f;
          this.m_fInnerEdgePercent    = 15.0f;
          this.m_nLightEffectSize     = 0;
          this.m_Border.m_nWidth      = 0;
          this.m_Shadow.m_nType       = ShadowType.stNone;                      
          break;
        }

        // Embed and Emboss match Rounded in every value except the frame type.
        case PredefinedImageFrame.Embed:
        {
          this.m_nType                = ImageFrameType.ftEmbed;
          this.m_fOuterEdgePercent    = 25.0f;
          this.m_fInnerEdgePercent    = 15.0f;
          this.m_nLightEffectSize     = 4;
          this.m_Border.m_nWidth      = 0;
          this.m_Shadow.m_nType       = ShadowType.stNone;                      
          break;
        }

        case PredefinedImageFrame.Emboss:
        {
          this.m_nType                = ImageFrameType.ftEmboss;
          this.m_fOuterEdgePercent    = 25.0f;
          this.m_fInnerEdgePercent    = 15.0f;
          this.m_nLightEffectSize     = 4;
          this.m_Border.m_nWidth      = 0;
          this.m_Shadow.m_nType       = ShadowType.stNone;                                                
          break;
        }

        case PredefinedImageFrame.Rounded:
        {
          this.m_nType                = ImageFrameType.ftCommon;
          this.m_fOuterEdgePercent    = 25.0f;
          this.m_fInnerEdgePercent    = 15.0f;
          this.m_nLightEffectSize     = 4;
          this.m_Border.m_nWidth      = 0;
          this.m_Shadow.m_nType       = ShadowType.stNone;            
          break;
        }

        // RoundedBorder is Rounded with a border of width 1.
        case PredefinedImageFrame.RoundedBorder:
        {
          this.m_nType                = ImageFrameType.ftCommon;
          this.m_fOuterEdgePercent    = 25.0f;
          this.m_fInnerEdgePercent    = 15.0f;
          this.m_nLightEffectSize     = 4;
          this.m_Border.m_nWidth      = 1;
          this.m_Shadow.m_nType       = ShadowType.stNone;            
          break;
        }

        // Rectangular keeps the width 1 border but uses the rectangular-rounded frame type.
        case PredefinedImageFrame.Rectangular:
        {
          this.m_nType                = ImageFrameType.ftRectangularRounded;
          this.m_fOuterEdgePercent    = 25.0f;
          this.m_fInnerEdgePercent    = 15.0f;
          this.m_nLightEffectSize     = 4;
          this.m_Border.m_nWidth      = 1;
          this.m_Shadow.m_nType       = ShadowType.stNone;            
          break;
        }

        // Thin replaces the baseline: tubes 5 instead of 10, corners 10 instead of 30, both
        // rounding percentages 40, and light effect 2.
        case PredefinedImageFrame.Thin:
        {
          this.m_nType                = ImageFrameType.ftCommon;
          this.m_fLeftTubeSize        = 5;
          this.m_fTopTubeSize         = 5;
          this.m_fRightTubeSize       = 5;
          this.m_fBottomTubeSize      = 5;
          this.m_fTopCornersHeight    = 10;
          this.m_fLeftCornersWidth    = 10;
          this.m_fRightCornersWidth   = 10;
          this.m_fBottomCornersHeight = 10;
          this.m_fOuterEdgePercent    = 40.0f;
          this.m_fInnerEdgePercent    = 40.0f;
          this.m_nLightEffectSize     = 2;
          this.m_Border.m_nWidth      = 0;
          this.m_Shadow.m_nType       = ShadowType.stNone;            
          break;
        }

        // Thick sets the tubes to 16. Its corner values repeat the baseline 30, so only the tubes
        // and the light size of 6 differ from Rounded.
        case PredefinedImageFrame.Thick:
        {
          this.m_nType                = ImageFrameType.ftCommon;
          this.m_fLeftTubeSize        = 16;
          this.m_fTopTubeSize         = 16;
          this.m_fRightTubeSize       = 16;
          this.m_fBottomTubeSize      = 16;
          this.m_fTopCornersHeight    = 30;
          this.m_fLeftCornersWidth    = 30;
          this.m_fRightCornersWidth   = 30;
          this.m_fBottomCornersHeight = 30;
          this.m_fOuterEdgePercent    = 25.0f;
          this.m_fInnerEdgePercent    = 15.0f;
          this.m_nLightEffectSize     = 6;
          this.m_Border.m_nWidth      = 0;
          this.m_Shadow.m_nType       = ShadowType.stNone;            
          break;
        }

        // OuterRounded, OpenLeft and OpenRight share RoundedBorder's values and differ only in
        // frame type.
        case PredefinedImageFrame.OuterRounded:
        {
          this.m_nType                = ImageFrameType.ftRounded;
          this.m_fOuterEdgePercent    = 25.0f;
          this.m_fInnerEdgePercent    = 15.0f;
          this.m_nLightEffectSize     = 4;
          this.m_Border.m_nWidth      = 1;
          this.m_Shadow.m_nType       = ShadowType.stNone;            
          break;
        }

        case PredefinedImageFrame.OpenLeft:
        {
          this.m_nType                = ImageFrameType.ftOpenLeft;
          this.m_fOuterEdgePercent    = 25.0f;
          this.m_fInnerEdgePercent    = 15.0f;
          this.m_nLightEffectSize     = 4;
          this.m_Border.m_nWidth      = 1;
          this.m_Shadow.m_nType       = ShadowType.stNone;            
          break;
        }

        case PredefinedImageFrame.OpenRight:
        {
          this.m_nType                = ImageFrameType.ftOpenRight;
          this.m_fOuterEdgePercent    = 25.0f;
          this.m_fInnerEdgePercent    = 15.0f;
          this.m_nLightEffectSize     = 4;
          this.m_Border.m_nWidth      = 1;
          this.m_Shadow.m_nType       = ShadowType.stNone;            
          break;
        }
      }      
    }

    public bool ShowEditor()
    {
      // With WindowsDefaultLocation, Windows Forms places the dialog itself and does not use the
      // (0, 0) location; a Location is used only with a Manual start position.
      return ShowEditor( System.Windows.Forms.FormStartPosition.WindowsDefaultLocation , new System.Drawing.Point( 0, 0 ) );
    }


    public bool ShowEditor( System.Windows.Forms.FormStartPosition startPosition, System.Drawing.Point location )
    {
      ObjectForm editor           = new ObjectForm( true );
      // The dialog receives a MemberwiseClone, a shallow copy whose fill, border and shadow
      // references point to the same objects this frame holds.
      editor.m_ObjectIn           = this.MemberwiseClone();
      editor.StartPosition        = startPosition;
      editor.Location             = location;

      DialogResult result         = editor.ShowDialog();
      editor.Dispose();

      // Cancel returns false without copying anything back. Any other result copies m_ObjectOut
      // into this frame, and the cast throws if that object is of another type.
      if( result == DialogResult.Cancel )
        return false;

      this.InitFromFrameProperties( ( ImageFrame )editor.m_ObjectOut );

      return true;
    }
  }
}
