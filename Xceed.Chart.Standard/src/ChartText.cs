/*
 * Holds the appearance settings for one piece of chart text: text type, font, string format,
 * orientation, offset, fill, border, shadow, backplane and tab handling. It serializes them under
 * short keys, and leaves drawing and measuring to the device's TextRenderer. Every setter first
 * reports the field name to the history stub, if one exists and is valid, and only then assigns.
 * Setting the font, the string format, TextOverlapsImage, or copying through InitFromText resets
 * m_nFastKey to 0. The layout helpers measure the string and place the box from the horizontal and
 * vertical alignment. GetOutlinePoints then rotates and offsets that box, and GetInvalidRect grows
 * a rectangle for image filters, shadow and backplane.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Security.Permissions;

using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Utilities;
using Xceed.Chart.Geometry;
using Xceed.Chart.Graphics2D;

namespace Xceed.Chart.Standard
{
   /// <summary>
   ///  Class exposing a user option selection of TextProperties.
   /// </summary>
   [Serializable]
   [ClassInterface( ClassInterfaceType.AutoDual )]
   [EditorAttribute( typeof( ObjectEditor ), typeof( UITypeEditor ) )]
   public class ChartText : TextBase, Xceed.Chart.Utilities.IRebindable, ISerializable
   {
      /// <summary>
      /// Stays null until InitHistoryStub runs. While it is non-null and IsStubValid, each setter
      /// records its field before changing it, and InitFromText records the whole state and wraps
      /// the copy in before/after notifications.
      /// </summary>
      [EditorBrowsable( EditorBrowsableState.Never )]
      public NestedObjectHistoryStubHolder m_HistoryStubHolder;


      /// <summary>
      /// Not serialized, so after deserialization it stays null until UpdateBackpointers or
      /// SetParent supplies it again.
      /// </summary>
      [NonSerialized]
      private Xceed.Chart.Utilities.IRebindableParent m_Parent;

      /// <summary>
      /// Starts with a hidden backplane inflated by 2 by 2, a black fill, a black border and a
      /// default shadow. Because the backplane is hidden, the render methods draw nothing for an
      /// empty string until the backplane is made visible.
      /// </summary>
      public ChartText()
      {
         m_Backplane = new Backplane();
         m_Backplane.m_bVisible = false;
         m_Backplane.m_Inflate = new SizeF( 2.0f, 2.0f );

         m_FillEffect = new FillEffect( Color.Black );
         m_Border = new LineProperties( 0, Color.Black );
         m_Shadow = new Xceed.Chart.Standard.Shadow();

         m_Parent = null;
         m_HistoryStubHolder = null;
      }

      [EditorBrowsable( EditorBrowsableState.Never )]
      public void UpdateBackpointers( Xceed.Chart.Utilities.IRebindableParent parent )
      {
         // Rebinding resets m_nFastKey to 0, as the other state-changing paths in this class do.
         m_nFastKey = 0;
         m_Parent = parent;

         if( m_HistoryStubHolder != null )
         {
            // Only an existing holder is rebuilt, so history recording resumes against the new
            // parent. Without InitHistoryStub there is nothing to rebuild.
            m_HistoryStubHolder.RecreateStub( m_Parent );
         }
      }

      [EditorBrowsable( EditorBrowsableState.Never )]
      public void CreateNonSerializedObjects()
      {
         // Invalidate FastKey
         m_nFastKey = 0;

         ReflectorReplicator BackPointerBinder = new ReflectorReplicator();
         BackPointerBinder.CreateNonSerializedObjects( this );
      }

      [EditorBrowsable( EditorBrowsableState.Never )]
      public void ClearBackpointers()
      {
         ReflectorReplicator BackPointerBinder = new ReflectorReplicator();
         BackPointerBinder.ClearBackpointers( this );
      }


      [EditorBrowsable( EditorBrowsableState.Never )]
      public Xceed.Chart.Utilities.IRebindableParent GetParent()
      {
         return m_Parent;
      }

      [EditorBrowsable( EditorBrowsableState.Never )]
      public void SetParent( Xceed.Chart.Utilities.IRebindableParent parent )
      {
         m_Parent = parent;
      }


      /// <summary>
      /// Reads back exactly the keys that GetObjectData writes, so any key added or renamed must
      /// change in both places. The history stub and parent are not stored and stay null here.
      /// </summary>
      [EditorBrowsable( EditorBrowsableState.Never )]
      public ChartText( SerializationInfo info, StreamingContext context )
      {
         m_nTextType = ( TextType )info.GetInt32( "tt" );
         m_Font = ( Font )info.GetValue( "fo", typeof( Font ) );
         // Orientation is written as a float and read as a double, which SerializationInfo
         // converts, then cast back to float.
         m_fOrientation = ( float )info.GetDouble( "or" );
         m_Offset = ( PointF )info.GetValue( "of", typeof( PointF ) );
         m_FillEffect = ( FillEffect )info.GetValue( "ff", typeof( FillEffect ) );
         m_Shadow = ( Shadow )info.GetValue( "sw", typeof( Shadow ) );
         m_Border = ( LineProperties )info.GetValue( "bo", typeof( LineProperties ) );
         m_nTabSizeInSpaces = info.GetInt32( "ts" );
         m_bReplaceTabsWithSpaces = info.GetBoolean( "rt" );
         m_Backplane = ( Backplane )info.GetValue( "bp", typeof( Backplane ) );
         m_bTextOverlapsImage = info.GetBoolean( "to" );

         // The string format is not stored whole. It is rebuilt from a copy of GenericTypographic,
         // so every format setting other than the five keys below takes that preset's value.
         m_StringFormat = ( StringFormat )StringFormat.GenericTypographic.Clone();
         m_StringFormat.Alignment = ( StringAlignment )info.GetInt32( "sa" );
         m_StringFormat.FormatFlags = ( StringFormatFlags )info.GetInt32( "sf" );
         m_StringFormat.HotkeyPrefix = ( System.Drawing.Text.HotkeyPrefix )info.GetInt32( "sh" );
         m_StringFormat.LineAlignment = ( StringAlignment )info.GetInt32( "sl" );
         m_StringFormat.Trimming = ( StringTrimming )info.GetInt32( "st" );
      }

      [EditorBrowsable( EditorBrowsableState.Never )]
      [SecurityPermissionAttribute( SecurityAction.Demand, SerializationFormatter = true )]
      [SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter )]
      public void GetObjectData( SerializationInfo info, StreamingContext context )
      {
         // Enums and the StringFormat parts are written as ints so the deserializing constructor
         // can cast them back. The parent and history stub are left out.
         info.AddValue( "tt", ( int )m_nTextType );
         info.AddValue( "fo", m_Font );
         info.AddValue( "or", m_fOrientation );
         info.AddValue( "of", m_Offset );
         info.AddValue( "ff", m_FillEffect );
         info.AddValue( "sw", m_Shadow );
         info.AddValue( "bo", m_Border );
         info.AddValue( "ts", m_nTabSizeInSpaces );
         info.AddValue( "rt", m_bReplaceTabsWithSpaces );
         info.AddValue( "bp", m_Backplane );
         info.AddValue( "to", m_bTextOverlapsImage );
         info.AddValue( "sa", ( int )m_StringFormat.Alignment );
         info.AddValue( "sf", ( int )m_StringFormat.FormatFlags );
         info.AddValue( "sh", ( int )m_StringFormat.HotkeyPrefix );
         info.AddValue( "sl", ( int )m_StringFormat.LineAlignment );
         info.AddValue( "st", ( int )m_StringFormat.Trimming );
      }


      #region Public properties

      /// <summary>
      /// Choose between simple and XML fomatted text.
      /// </summary>
      [Category( "Formatting" )]
      [DefaultValue( TextType.Simple )]
      [Description( "Chooses between simple and XML fomatted text." )]
      public TextType TextType
      {
         get
         {
            return m_nTextType;
         }
         set
         {
            // Recording happens before the assignment, so the history sees the old value. The
            // other setters follow the same pattern.
            if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
            {
               m_HistoryStubHolder.m_Stub.RecordField( "m_nTextType" );
            }

            m_nTextType = value;
         }
      }
   
      /// <summary>
      /// Determine whether the control should replace tabs with
      /// spaces.
      /// </summary>
      [Description( "Determines whether the control should replace tabs with spaces." )]
      [DefaultValue( true )]
      [Category( "Formatting" )]
      public bool ReplaceTabsWithSpaces
      {
         get
         {
            return m_bReplaceTabsWithSpaces;
         }
         set
         {
            if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
            {
               m_HistoryStubHolder.m_Stub.RecordField( "m_bReplaceTabsWithSpaces" );
            }

            m_bReplaceTabsWithSpaces = value;
         }
      }

      /// <summary>
      /// Determine the number of space that replace a single
      /// tab.
      /// </summary>
      [Description( "Determines the number of spaces that replace a single tab." )]
      [DefaultValue( 3 )]
      [Category( "Formatting" )]
      public int TabSizeInSpaces
      {
         get
         {
            return m_nTabSizeInSpaces;
         }
         set
         {
            if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
            {
               m_HistoryStubHolder.m_Stub.RecordField( "m_nTabSizeInSpaces" );
            }

            m_nTabSizeInSpaces = value;
         }
      }

      /// <summary>
      ///  The StringFormat used in drawing the text.
      /// </summary>
      [Browsable( false )]
      public StringFormat StringFormat
      {
         get
         {
            return m_StringFormat;
         }
         set
         {
            if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
            {
               m_HistoryStubHolder.m_Stub.RecordField( "m_StringFormat" );
            }

            m_StringFormat = value;
            // A new string format resets m_nFastKey, as the Font and TextOverlapsImage setters do.
            // The other setters leave it unchanged.
            m_nFastKey = 0;
         }
      }

      /// <summary>
      ///  Controls the Font of the text.
      /// </summary>
      [Category( "General" )]
      [Description( "Controls the font of the text." )]
      public Font Font
      {
         get
         {
            return m_Font;
         }
         set
         {
            if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
            {
               m_HistoryStubHolder.m_Stub.RecordField( "m_Font" );
            }

            m_Font = value;
            m_nFastKey = 0;
         }
      }

      /// <summary>
      ///  Gives access to the Backplane object of the text.
      /// </summary>
      [Category( "General" )]
      [Description( "Gives you access to the Backplane object of the text." )]
      public Backplane Backplane
      {
         get
         {
            return ( Backplane )m_Backplane;
         }
         set
         {
            if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
            {
               m_HistoryStubHolder.m_Stub.RecordField( "m_Backplane" );
            }

            m_Backplane = value;
         }
      }

      /// <summary>
      ///  In x3d this controls wether the text should use the Z position of the 
      ///  base point.
      /// </summary>
      [Category( "General" )]
      [Description( "Controls whether or not the text should use the Z position of the base point." )]
      [DefaultValue( true )]
      public bool TextOverlapsImage
      {
         get
         {
            return m_bTextOverlapsImage;
         }
         set
         {
            if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
            {
               m_HistoryStubHolder.m_Stub.RecordField( "m_bTextOverlapsImage" );
            }

            m_bTextOverlapsImage = value;
            m_nFastKey = 0;
         }
      }

      /// <summary>
      ///  Controls the color of the text.
      /// </summary>
      [Category( "Appearance" )]
      [Description( "Controls the color of the text." )]
      public FillEffect FillEffect
      {
         get
         {
            return ( FillEffect )m_FillEffect;
         }
         set
         {
            if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
            {
               m_HistoryStubHolder.m_Stub.RecordField( "m_FillEffect" );
            }

            m_FillEffect = value;
         }
      }

      /// <summary>
      ///  Controls the border of the text.
      /// </summary>
      [Category( "Appearance" )]
      [Description( "Controls the border of the text." )]
      public LineProperties Border
      {
         get
         {
            return ( LineProperties )m_Border;
         }
         set
         {
            if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
            {
               m_HistoryStubHolder.m_Stub.RecordField( "m_Border" );
            }

            m_Border = value;
         }
      }

      /// <summary>
      ///  Controls the text shadow.
      /// </summary>
      [Category( "Appearance" )]
      [Description( "Controls the text shadow." )]
      public Shadow Shadow
      {
         get
         {
            return ( Shadow )m_Shadow;
         }
         set
         {
            if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
            {
               m_HistoryStubHolder.m_Stub.RecordField( "m_Shadow" );
            }

            m_Shadow = value;
         }
      }

      /// <summary>
      ///  Controls the offset of the text origin point from the Text base Point.
      /// </summary>
      [Editor( typeof( Xceed.Chart.GraphicsCore.PointEditor ), typeof( UITypeEditor ) )]
      [Category( "Position" )]
      [Description( "Controls the offset of the text origin point from the text base point." )]
      public PointF Offset
      {
         get
         {
            return m_Offset;
         }
         set
         {
            if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
            {
               m_HistoryStubHolder.m_Stub.RecordField( "m_Offset" );
            }

            m_Offset = value;
         }
      }

      /// <summary>
      ///  Controls the orientation of the text in Degrees.
      /// </summary>
      [Category( "Position" )]
      [Description( "Controls the orientation of the texts in degrees." )]
      public float Orientation
      {
         get
         {
            return m_fOrientation;
         }
         set
         {
            if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
            {
               m_HistoryStubHolder.m_Stub.RecordField( "m_fOrientation" );
            }

            m_fOrientation = value;
         }
      }

      /// <summary>
      ///  The horizontal alignment of the text relative to the text origin.
      /// </summary>
      [Category( "Alignment" )]
      [Description( "The horizontal alignment of the texts relative the text origin point." )]
      public HorzAlign HorzAlign
      {
         get
         {
            // No separate alignment field exists. The value is read from m_StringFormat.Alignment:
            // Near gives Left, Far gives Right, Center gives Center.
            return SAtoHA( m_StringFormat.Alignment );
         }
         set
         {
            if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
            {
               // Alignment lives inside the StringFormat object, so the whole m_StringFormat field
               // is recorded before that object is changed in place.
               m_HistoryStubHolder.m_Stub.RecordField( "m_StringFormat" );
            }

            m_StringFormat.Alignment = HAtoSA( value );
         }
      }

      /// <summary>
      ///  The vertical alignment of the text relative to the text origin.
      /// </summary>
      [Category( "Alignment" )]
      [Description( "The vertical alignment of the texts relative the text origin point." )]
      public VertAlign VertAlign
      {
         get
         {
            // Read from m_StringFormat.LineAlignment: Near gives Top, Far gives Bottom, Center
            // gives Center.
            return SAtoVA( m_StringFormat.LineAlignment );
         }
         set
         {
            if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
            {
               m_HistoryStubHolder.m_Stub.RecordField( "m_StringFormat" );
            }

            m_StringFormat.LineAlignment = VAtoSA( value );
         }
      }

      #endregion 

      #region Functions exposed to users

      /// <summary>
      ///  Opens a ChartText object editor.
      /// </summary>
      /// <returns> True if the ChartText was modified. </returns>
      public bool ShowEditor()
      {
         // With WindowsDefaultLocation, the (0, 0) location is only a placeholder passed along to
         // the form.
         return ShowEditor( FormStartPosition.WindowsDefaultLocation, new Point( 0, 0 ) );
      }

      /// <summary>
      ///  Opens a ChartText object editor.
      /// </summary>
      /// <returns> True if the ChartText was modified. </returns>
      public bool ShowEditor( FormStartPosition startPosition, Point location )
      {
         // The form works on this object and returns its result in m_ObjectOut. On OK that result
         // is copied into this instance through InitFromText, so existing references to this
         // object see the edits.
         ObjectForm form = new ObjectForm( true );
         form.m_ObjectIn = this;
         form.StartPosition = startPosition;
         form.Location = location;
         form.Text = "Text Properties Editor";

         DialogResult result = form.ShowDialog();
         form.Dispose();

         if (result == DialogResult.OK)
         {
            // Returns true only when the dialog ends with OK. Any other result leaves this object
            // unchanged and returns false.
            InitFromText((ChartText)form.m_ObjectOut);
            return true;
         }

         return false;
      }

      /// <summary>
      ///    Initializes the TextProperties values from another TextProperties
      ///    object.
      /// </summary>
      public void InitFromText( ChartText textProps )
      {
         // A null source returns at once, with no history record and no notifications.
         if( textProps == null )
         {
            return;
         }

         if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
         {
            // The state is recorded and the before-change notice sent before any field is copied.
            // NotifyTargetAfterChange at the end closes the pair.
            m_HistoryStubHolder.m_Stub.RecordState();
            m_HistoryStubHolder.m_Stub.NotifyTargetBeforeChange();
         }


         m_nTextType = textProps.m_nTextType;
         // Font, string format, fill, shadow and border are cloned, so the two objects do not
         // share these mutable objects. Offset is a struct and is copied by assignment.
         m_Font = ( Font )textProps.m_Font.Clone();
         m_StringFormat = ( StringFormat )textProps.m_StringFormat.Clone();
         m_fOrientation = textProps.m_fOrientation;
         m_Offset = textProps.m_Offset;
         m_FillEffect = ( FillEffectBase )textProps.m_FillEffect.Clone();
         m_Shadow = ( ShadowBase )textProps.m_Shadow.Clone();
         m_Border = ( LinePropertiesBase )textProps.m_Border.Clone();
         m_nTabSizeInSpaces = textProps.m_nTabSizeInSpaces;
         m_bReplaceTabsWithSpaces = textProps.m_bReplaceTabsWithSpaces;
         m_fOrientation = textProps.m_fOrientation;
         m_bTextOverlapsImage = textProps.m_bTextOverlapsImage;
         ( ( Backplane )m_Backplane ).InitFromBackplane( ( Backplane )textProps.m_Backplane );
         m_nFastKey = 0;

         if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
         {
            m_HistoryStubHolder.m_Stub.NotifyTargetAfterChange();
         }
      }

      [EditorBrowsable( EditorBrowsableState.Never )]
      public void InitHistoryStub( string[] pathFromHistoryTarget )
      {
         // Each call replaces any earlier holder. The path array is cloned, so later changes to
         // the caller's array do not reach the stub.
         m_HistoryStubHolder = new NestedObjectHistoryStubHolder();
         m_HistoryStubHolder.m_NestedObjectPath = ( string[] )pathFromHistoryTarget.Clone();
      }

      #endregion

      #region Private/Protected Implementation

      //Convert a StringAlignment to a HorzAlign.
      protected HorzAlign SAtoHA( StringAlignment stringAlignment )
      {
         // Any alignment value not listed falls back to Left. The other three converters fall back
         // the same way, to Top, Near and Near.
         switch( stringAlignment )
         {
            case StringAlignment.Near:
               return HorzAlign.Left;
            case StringAlignment.Far:
               return HorzAlign.Right;
            case StringAlignment.Center:
               return HorzAlign.Center;
         }

         return HorzAlign.Left;
      }

      //Convert a StringAlignment to a VertAlign.
      protected VertAlign SAtoVA( StringAlignment stringAlignment )
      {
         switch( stringAlignment )
         {
            case StringAlignment.Near:
               return VertAlign.Top;
            case StringAlignment.Far:
               return VertAlign.Bottom;
            case StringAlignment.Center:
               return VertAlign.Center;
         }

         return VertAlign.Top;
      }

      //Convert a VertAlign to a StringAlignment.
      protected StringAlignment VAtoSA( VertAlign VertAlign )
      {
         // Top maps to Near and Bottom to Far. With SAtoVA this round-trips each of the three
         // listed values.
         switch( VertAlign )
         {
            case VertAlign.Top:
               return StringAlignment.Near;
            case VertAlign.Bottom:
               return StringAlignment.Far;
            case VertAlign.Center:
               return StringAlignment.Center;
         }

         return StringAlignment.Near;
      }

      //Convert a HorzAlign to a StringAlignment.
      protected StringAlignment HAtoSA( HorzAlign horizontalAlignment )
      {
         // Left maps to Near and Right to Far. This is the inverse of SAtoHA for the three listed
         // values.
         switch( horizontalAlignment )
         {
            case HorzAlign.Left:
               return StringAlignment.Near;
            case HorzAlign.Right:
               return StringAlignment.Far;
            case HorzAlign.Center:
               return StringAlignment.Center;
         }

         return StringAlignment.Near;
      }

      [EditorBrowsable( EditorBrowsableState.Never )]
      public void Render2D( GraphicsDeviceBase device, PointF ptPosition, string sToDraw )
      {
         // Skips drawing only when the string is empty and no backplane margin would show, that is
         // when the backplane is hidden or its inflate is empty. For example, an empty string with
         // a visible backplane inflated by 2 by 2 still renders, so the backplane alone appears.
         if( sToDraw.Length == 0 && ( ( m_Backplane.m_bVisible && m_Backplane.m_Inflate.IsEmpty ) || ( !m_Backplane.m_bVisible ) ) )
         {
            return;
         }


         // Adding 0.5 and truncating to int snaps the point to whole pixels. For example, 10.6
         // becomes 11.1 and then 11, while 10.4 becomes 10.9 and then 10. Truncation goes toward
         // zero, and the depth passed is 0.
         device.TextRenderer.Render( this, new PointF( ( int )( ptPosition.X + 0.5f ), ( int )( ptPosition.Y + 0.5f ) ), 0, sToDraw );
      }

      [EditorBrowsable( EditorBrowsableState.Never )]
      public void Render2D( GraphicsDeviceBase device, RectangleF rcPosition, string sToDraw )
      {
         if( sToDraw.Length == 0 && ( ( m_Backplane.m_bVisible && m_Backplane.m_Inflate.IsEmpty ) || ( !m_Backplane.m_bVisible ) ) )
         {
            return;
         }


         // The rectangle is passed on without pixel snapping, with depth 0.
         device.TextRenderer.Render( this, rcPosition, 0, sToDraw );
      }

      [EditorBrowsable( EditorBrowsableState.Never )]
      public void Render( GraphicsDeviceBase device, ViewBase projectView, Vector vecOrigin, string sToDraw )
      {
         // Same rule for skipping empty text as in Render2D.
         if( sToDraw.Length == 0 && ( ( m_Backplane.m_bVisible && m_Backplane.m_Inflate.IsEmpty ) || ( !m_Backplane.m_bVisible ) ) )
         {
            return;
         }


         Vector vecProjectedPosition = new Vector();
         // With a view, the 3D origin is projected into viewport coordinates. Without one, the
         // origin is taken to be in device coordinates already.
         if( projectView != null )
         {
            device.ProjectIntRelativeToViewport( projectView, ref vecOrigin, ref vecProjectedPosition );
         }
         else
         {
            vecProjectedPosition = vecOrigin;
         }

         // The projected x and y are snapped to whole pixels as in Render2D. The projected z is
         // passed as the text depth.
         device.TextRenderer.Render( this, 
                                     new PointF( ( int )( vecProjectedPosition.x + 0.5f ), ( int )( vecProjectedPosition.y + 0.5f ) ), 
                                     vecProjectedPosition.z, 
                                     sToDraw );
      }

      [EditorBrowsable( EditorBrowsableState.Never )]
      public SizeF MeasureString( GraphicsDeviceBase device, string sToDraw )
      {
         return device.TextRenderer.MeasureString( this, sToDraw );
      }

      [EditorBrowsable( EditorBrowsableState.Never )]
      public RectangleF GetTextBounds( GraphicsDeviceBase device, PointF position, string sToDraw )
      {
         // Returns the unrotated, unoffset box placed by alignment. For example, position (100,
         // 50), a 40 by 10 size and Center/Center alignment give origin (80, 45) and the rectangle
         // (80, 45, 40, 10).
         SizeF size = device.TextRenderer.MeasureString( this, sToDraw );
         PointF finalPosition = GetTextOrigin( position, size );

         return new RectangleF( finalPosition, size );
      }

      [EditorBrowsable( EditorBrowsableState.Never )]
      public PointF[] GetOutlinePoints( GraphicsDeviceBase device, PointF position, string sToDraw )
      {
         SizeF size = device.TextRenderer.MeasureString( this, sToDraw );
         PointF pointOrigin = GetTextOrigin( position, size );

         // The corners run top-left, top-right, bottom-right, bottom-left of the aligned box,
         // before any rotation.
         PointF[] arrPoint = new PointF[ 4 ];

         // Start with unrotated bounding box
         arrPoint[0] = pointOrigin;
         arrPoint[1].X = pointOrigin.X + size.Width;
         arrPoint[1].Y = pointOrigin.Y;
         arrPoint[2].X = pointOrigin.X + size.Width;
         arrPoint[2].Y = pointOrigin.Y + size.Height;
         arrPoint[3].X = pointOrigin.X;
         arrPoint[3].Y = pointOrigin.Y + size.Height;

         if( m_fOrientation != 0 )
         {
            // Degrees become radians with the sign negated, so 90 degrees gives -π/2. The rotation
            // pivots on the anchor position, not on the box corner.
            float fAngle = -m_fOrientation * ( float )Math.PI / 180; // convert degrees to radians
            GeometryObject.RotatePointsAt( arrPoint, fAngle, position );
         }

         // The offset is applied after rotation, so it shifts the rotated outline without being
         // rotated itself.
         if( m_Offset != PointF.Empty )
         {
            GeometryObject.TranslatePoints( arrPoint, m_Offset.X, m_Offset.Y );
         }

         return arrPoint;
      }

      [EditorBrowsable( EditorBrowsableState.Never )]
      public RectangleF GetInvalidRect( RectangleF rect, GraphicsDeviceBase device )
      {
         RectangleF invalidRect = rect;

         // Image filters
         if( m_FillEffect.HasImageFilters() )
         {
            // Half of the extra size is added on each side, so the total growth equals the extra
            // size. For example, 10 by 6 widens the rectangle by 5 on the left and 5 on the right,
            // and by 3 at the top and 3 at the bottom.
            SizeF extraSize = m_FillEffect.m_ImageFiltersCollection.GetMaxRequiredExtraBitmapSize();
            invalidRect.Inflate( extraSize.Width / 2, extraSize.Height / 2 );
         }

         // Shadow
         if( m_Shadow.m_nType != ShadowType.None )
         {
            // The shadow and backplane rectangles are computed from the original rect, not the
            // inflated one, and then merged in by union.
            invalidRect = RectangleF.Union( invalidRect, m_Shadow.GetInvalidRect( rect, device ) );
         }

         // Backplane
         if( m_Backplane.m_bVisible )
         {
            invalidRect = RectangleF.Union( invalidRect, m_Backplane.GetInvalidRect( rect, device ) );
         }

         return invalidRect;
      }

      //Get the position of the text's origin from its horizontal and vertical alignment.
      private PointF GetTextOrigin( PointF position, SizeF size )
      {
         PointF origin = new PointF();

         // The switch reads the alignment properties, which derive from m_StringFormat. For
         // example, Right/Bottom with position (100, 50) and size 40 by 10 gives origin (60, 40).
         // A value not listed leaves that coordinate at 0.
         switch( HorzAlign )
         {
            case HorzAlign.Center:
               origin.X = position.X - size.Width / 2;
               break;
            case HorzAlign.Left:
               origin.X = position.X;
               break;
            case HorzAlign.Right:
               origin.X = position.X - size.Width;
               break;
         }

         switch( VertAlign )
         {
            case VertAlign.Center:
               origin.Y = position.Y - size.Height / 2;
               break;
            case VertAlign.Bottom:
               origin.Y = position.Y - size.Height;
               break;
            case VertAlign.Top:
               origin.Y = position.Y;
               break;
         }

         return origin;
      }

      #endregion
   }
}
