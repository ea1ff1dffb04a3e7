/*
 * Places watermarks as rectangular backplanes on a device's camera surface, with position and
 * alignment given as percentages of the surface size. The collection renders in one pass only the
 * watermarks whose AlwaysOnTop flag matches the requested layer. Each watermark computes its size
 * and its top-left origin, registers its Interactivity as the event sink with ID 0, and then hands
 * its backplane to the device's backplane renderer. A parent link that is not serialized lets a
 * watermark resolve ancestor types up the parent chain and report its index within its parent
 * collection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Standard
{
  [Editor( typeof( WatermarkCollectionEditor ), typeof( UITypeEditor ) )]
	[Serializable]

  [System.Runtime.InteropServices.ClassInterfaceAttribute(
  System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]public class WatermarkCollection : RebindableArrayList
  {
    /// <summary>
    /// The base constructor receives Watermark as the collection's element type.
    /// </summary>
    public WatermarkCollection() : base( typeof(Xceed.Chart.Standard.Watermark) )
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Render( GraphicsDeviceBase device, bool bTopOnly )
    {
      foreach( Watermark wm in this )
      {
        // Passing false renders only the watermarks that are not on top, and passing true renders
        // only the on-top ones, so neither call draws both layers.
        if( bTopOnly == wm.AlwaysOnTop )
        {
          wm.Render( device );
        }
      }
    }

    public Watermark this[int index] 
    {
      get 
      {
        return(Watermark) base[index];
      }
      set 
      {
        base[index] = value;
      }
    }
  }

	[Serializable]

  [System.Runtime.InteropServices.ClassInterfaceAttribute(
  System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]public class Watermark : ICloneable, IInteractivityCallback, IRebindable, IRebindableParent
  {
    protected HorzAlign     m_nHorzAlign;
    protected VertAlign     m_nVertAlign;
    protected float         m_fHorizontalMargin;
    protected float         m_fVerticalMargin;
    protected bool          m_bAlwaysOnTop;
    protected bool          m_bUseCustomSize;
		protected SizeF					m_CustomSize;
    protected Interactivity m_Interactivity;
    protected Backplane     m_Backplane;

    /// <summary>
    /// The parent is not serialized, so after deserialization it stays null until
    /// UpdateBackpointers or SetParent sets it again.
    /// </summary>
    [NonSerialized()]
    protected IRebindableParent m_Parent;

    public Watermark()
    {
      // Margins of 50 combined with Center alignment put the watermark's center at the middle of
      // the surface.
      m_fHorizontalMargin = 50;
      m_fVerticalMargin   = 50;
      m_bAlwaysOnTop      = true;
      m_bUseCustomSize    = false;
			m_CustomSize				= new SizeF( 50, 50 );
      m_nHorzAlign        = HorzAlign.Center;
      m_nVertAlign        = VertAlign.Center;
      m_Backplane         = new Backplane();
      m_Interactivity     = new Interactivity();
    }

    //---------------------------------------------------------------------
    public object Clone()
    {
			// Copying is delegated entirely to ReflectorReplicator, and the clone is whatever
			// Replicate returns for this instance.
			ReflectorReplicator reflectorReplicator = new ReflectorReplicator();
			return reflectorReplicator.Replicate( this );
    }

    [EditorBrowsable( EditorBrowsableState.Never )]
    public void UpdateBackpointers( IRebindableParent parent )
    {
      // The parent is stored first, and then the replicator walks this object's own members with
      // this watermark passed as both the target and the new parent.
      m_Parent = parent;

			ReflectorReplicator reflectorSwapper = new ReflectorReplicator();
			reflectorSwapper.UpdateBackpointers( this, this );
    }

    [EditorBrowsable( EditorBrowsableState.Never )]
    public void ClearBackpointers()
    {
      m_Parent = null;

			ReflectorReplicator reflectorSwapper = new ReflectorReplicator();
			reflectorSwapper.ClearBackpointers( this );
    }

    [EditorBrowsable( EditorBrowsableState.Never )]
    public void CreateNonSerializedObjects()
		{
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
			// The watermark checks itself first and then asks each ancestor in turn up the parent
			// chain. It returns false once the chain ends at a null parent.
			if( parentType.IsInstanceOfType( this ) )
				return true;

			if( (m_Parent != null) && (m_Parent.CanConvertTo( parentType )) )
				return true;

			return false;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual object ConvertTo( Type parentType )
		{
			if( parentType.IsInstanceOfType( this ) )
				return this;

			// Conversion repeats the CanConvertTo test, so it returns null exactly when
			// CanConvertTo would return false.
			if( (m_Parent != null) && (m_Parent.CanConvertTo( parentType )) )
				return m_Parent.ConvertTo( parentType );

			return null;
		}

    [EditorBrowsable( EditorBrowsableState.Never )]
    public string GetEventDescription(int nID)
    {
			// Without a parent, there is no collection index to report.
			if(m_Parent == null)
				return "";

			// Build the XML description.
			RebindableArrayList wmCollection = (RebindableArrayList) m_Parent;
			System.Text.StringBuilder builder = new System.Text.StringBuilder();

			builder.Append("<Watermark>"); 
			// The reported parameter is the last position at which this instance appears in the
			// parent list.
			builder.AppendFormat( " <parameter value = \"{0:}\"", wmCollection.LastIndexOf( this ) ); 
			builder.Append("/> ");
			builder.Append(" </Watermark>");
			
			return builder.ToString();
			}

			[EditorBrowsable( EditorBrowsableState.Never )]
			public ChartElement GetChartElement()
			{
			// The result is the same for every watermark, regardless of its state.
			return ChartElement.Watermark;
		}

		/// <summary>
		/// Returns the object description for this watermark.
		/// </summary>
		/// <param name="nID">This parameter is not used for the watermark</param>
		[EditorBrowsable( EditorBrowsableState.Never )]
    public void GetObjectDescription( int nID, ref ObjectDescription objectDescription )
    {
			// Get a ref on the parent object.
			RebindableArrayList wmCollection = m_Parent as RebindableArrayList;

			// The ID is ignored, because each watermark registers its sink with ID 0 and is
			// identified by its single collection index.
			objectDescription.m_Object				= this;
      objectDescription.m_nChartElement	= ChartElement.Watermark;
			objectDescription.m_arrIndices		= new int[1];
			// The index is taken from the parent cast with as, so the parent is expected to be the
			// watermark collection.
			objectDescription.m_arrIndices[0] = wmCollection.LastIndexOf( this );
    }
    
    [DefaultValue(HorzAlign.Center),
      Category("Position"),
      Description("The HorzAlign of the watermark")]
    public HorzAlign HorzAlign
    {
      set
      {
        m_nHorzAlign = value;
      }
      get
      {
        return m_nHorzAlign;
      }
    }

    [DefaultValue(VertAlign.Center),
      Category("Position"),
      Description("The VertAlign of the watermark")]
    public VertAlign VertAlign
    {
      set
      {
        m_nVertAlign = value;
      }
      get
      {
        return m_nVertAlign;
      }
    }

    [DefaultValue(50f),
      Category("Position"),
      Description("The horizontal position of the watermark")]
    public float HorizontalMargin
    {
      set
      {
        m_fHorizontalMargin = value;
      }
      get
      {
        return m_fHorizontalMargin;
      }
    }

    [DefaultValue(50f),
      Category("Position"),
      Description("The vertical position of the watermark")]
    public float VerticalMargin
    {
      set
      {
        m_fVerticalMargin = value;
      }
      get
      {
        return m_fVerticalMargin;
      }
    }

    [DefaultValue( false ),
	    Category("Dimensions"),
	    Description("Whether or not the watermark will be displayed with custom size.")]
    public bool UseCustomSize
    {
	    set
	    {
		    m_bUseCustomSize = value;
	    }
	    get
	    {
		    return m_bUseCustomSize;
	    }
    }

    [Category("Dimensions"),
	    Description("The size of the watermark in pixels."),
	    Editor( typeof( SizeEditor ), typeof( UITypeEditor ))]
    public SizeF CustomSize
    {
	    set
	    {
		    m_CustomSize = value;
	    }
	    get
	    {
		    return m_CustomSize;
	    }
    }

    [Category("Appearance"),
      Description("Controls the fill effect applied on the watermark.")]
    public FillEffect FillEffect
    {
      set
      {
        // The fill effect is stored in the backplane, so it affects both rendering and the default
        // size taken from GetImageBestSize.
        m_Backplane.m_FillEffect = value;
      }
      get
      {
        return m_Backplane.m_FillEffect;	
      }
    }

    [Category("Appearance"),
      Description("Controls the standard frame of the watermark."),
      Editor(typeof(ImageAndStandardFrameTypeEditor), typeof(UITypeEditor))]
    public StandardFrame StandardFrame
    {
      set
      {
        m_Backplane.m_StandardFrame = value;
      }
      get
      {
        // The stored frame is cast to StandardFrame when it is read.
        return (StandardFrame) m_Backplane.m_StandardFrame;	
      }
    }

    [DefaultValue(true),
      Category("Appearance"),
      Description("Controls the Z posion of the watermark")]
    public bool AlwaysOnTop
    {
      set
      {
        m_bAlwaysOnTop = value;
      }
      get
      {
        return m_bAlwaysOnTop;
      }
    }

    [Category("Attributes"),
      Description("Gives you access to the Interactivity object associated with the watermark")]
    public Interactivity Interactivity
    {
      set
      {
        m_Interactivity = value;
      }
      get
      {
        return m_Interactivity;
      }
    }
    //////////////////////////////////////////////////////////////////////////
    // Internal
    //////////////////////////////////////////////////////////////////////////

    [EditorBrowsable( EditorBrowsableState.Never )]
    internal void Render( GraphicsDeviceBase device )
    {
      // The size and the origin are both computed against the camera surface dimensions, so
      // percentages scale with the surface.
      Size szBounds = device.CameraSurfaceDimensions;
      SizeF szWatermark = GetWatermarkSize( szBounds, device );
      Point ptOrigin = GetOriginPoint( szBounds, szWatermark );
      // The sink is set before rendering, so the backplane drawn next is associated with this
      // watermark's interactivity.
      device.SetEventSink( m_Interactivity, 0 );
      device.BackplaneRenderer.Render( m_Backplane, new RectangleF( ptOrigin, szWatermark ), 0, false );
    }

    internal SizeF GetWatermarkSize( Size szBounds, GraphicsDeviceBase device )
    {
      if( m_bUseCustomSize )
      {
        // CustomSize is applied as a percentage of the bounds. For example, 50x50 on a 400x300
        // surface gives 200x150.
        return new SizeF( m_CustomSize.Width * szBounds.Width / 100,
                        m_CustomSize.Height * szBounds.Height / 100 );
      }

      // When no custom size is set, the device chooses the best size for the fill effect's image.
      return device.GetImageBestSize( m_Backplane.m_FillEffect );
    }
    
    protected Point GetOriginPoint( Size szBounds, SizeF szWatermark )
    {
      float fX = 0, fY = 0;
      
      // Any alignment other than Center or Right leaves fX at 0, so the margin point becomes the
      // left edge.
      switch( m_nHorzAlign )
      {
        case HorzAlign.Center:
          fX -= szWatermark.Width / 2;
          break;

        case HorzAlign.Right:
          fX -= szWatermark.Width;
          break;
      }

      // Any vertical alignment other than Center or Bottom leaves fY at 0, so the margin point
      // becomes the top edge.
      switch( m_nVertAlign )
      {
        case VertAlign.Center:
          fY -= szWatermark.Height / 2;
          break;

        case VertAlign.Bottom:
          fY -= szWatermark.Height;
          break;
      }

      // The margins are percentages of the bounds and are added after the alignment offset. For
      // example, on a 400x300 surface a centered 100x50 watermark gives fX = -50 + 200 = 150 and
      // fY = -25 + 150 = 125.
      fX += m_fHorizontalMargin * szBounds.Width / 100;
      fY += m_fVerticalMargin * szBounds.Height / 100;

      // The int casts truncate toward zero, so fractional pixel positions are dropped.
      return new Point( (int) fX, (int) fY );
    }
  }
}
