using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.GraphicsCore
{
	// The line of a border or an outline: a width of 0 draws no line.
	[Serializable]
	public class LinePropertiesBase : ICloneable
	{
		public int m_nWidth;
		public Color m_Color;

		/// <summary>
		/// A default line is 1 pixel wide and black, so it shows.
		/// </summary>
		public LinePropertiesBase() : this( 1, Color.Black )
		{
		}

		public LinePropertiesBase( int nWidth, Color color )
		{
			m_nWidth = nWidth;
			m_Color = color;
		}

		// whether the line shows at all
		public bool CanRender()
		{
			// A fully transparent color also counts as no line, even when the width is above 0.
			return m_nWidth > 0 && m_Color.A > 0;
		}

		public virtual object Clone()
		{
			return new ReflectorReplicator().Replicate( this );
		}
	}

	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class LineProperties : LinePropertiesBase
	{
		public LineProperties()
		{
		}

		public LineProperties( int nWidth, Color color ) : base( nWidth, color )
		{
		}

		[Description( "The width of the line in pixels; 0 draws no line." )]
		public int Width
		{
			get { return m_nWidth; }
			set { m_nWidth = value; }
		}

		[Description( "The color of the line." )]
		public Color Color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}

	// A filter applied on the image of a fill: it needs extra room around the image.
	[Serializable]
	public abstract class ImageFilter
	{
		public abstract Size GetRequiredExtraBitmapSize();
	}

	[Serializable]
	public class ImageFiltersCollection : ArrayList
	{
		// the largest extra room any of the filters needs
		public Size GetMaxRequiredExtraBitmapSize()
		{
			// Starts at (0, 0), so an empty collection needs no extra room. Width and height are
			// maximized separately: filters needing (4, 0) and (0, 6) give (4, 6).
			Size szMax = Size.Empty;

			// foreach casts each item to ImageFilter, so any other object in the list throws
			// InvalidCastException, and a null entry throws on the call.
			foreach( ImageFilter filter in this )
			{
				Size sz = filter.GetRequiredExtraBitmapSize();
				szMax.Width = Math.Max( szMax.Width, sz.Width );
				szMax.Height = Math.Max( szMax.Height, sz.Height );
			}

			return szMax;
		}
	}

	// How a surface is filled: a color, or an image when it has one.
	[Serializable]
	public class FillEffectBase : ICloneable
	{
		public Color m_Color;
		public Image m_Image;
		public ImageFiltersCollection m_ImageFiltersCollection;

		public FillEffectBase() : this( Color.White )
		{
		}

		public FillEffectBase( Color color )
		{
			m_Color = color;
			m_ImageFiltersCollection = new ImageFiltersCollection();
		}

		public bool HasImageFilters()
		{
			// Also tolerates a null collection, not only an empty one.
			return m_ImageFiltersCollection != null && m_ImageFiltersCollection.Count > 0;
		}

		public virtual object Clone()
		{
			return new ReflectorReplicator().Replicate( this );
		}
	}

	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class FillEffect : FillEffectBase
	{
		public FillEffect()
		{
		}

		public FillEffect( Color color ) : base( color )
		{
		}

		[Description( "The color of the fill (its alpha is the fill's transparency)." )]
		public Color Diffuse
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public void SetSolidColor( Color color )
		{
			// Dropping the image makes the color the only fill.
			m_Color = color;
			m_Image = null;
		}
	}

	// A shadow cast by an object: offset from it and fading over its shadow area.
	[Serializable]
	public class ShadowBase : ICloneable
	{
		public ShadowType m_nType;
		public Color m_Color;
		public PointF m_Offset;
		public float m_Scale;
		public SizeF m_ShadowArea;

		public ShadowBase()
		{
			m_nType = ShadowType.None;
			// The shadow is off by default (None); its half transparent black, offset and area
			// apply only once it is turned on.
			m_Color = Color.FromArgb( 128, 0, 0, 0 );
			m_Offset = new PointF( 3, 3 );
			m_Scale = 1;
			m_ShadowArea = new SizeF( 3, 3 );
		}

		// the rectangle the shadow of rect covers
		public RectangleF GetInvalidRect( RectangleF rect, GraphicsDeviceBase device )
		{
			RectangleF rcShadow = rect;
			// The offset is scaled and the area is split over both sides. With the defaults, (0,
			// 0, 10, 10) becomes (3, 3, 10, 10) and then (1.5, 1.5, 13, 13).
			rcShadow.Offset( m_Offset.X * m_Scale, m_Offset.Y * m_Scale );
			rcShadow.Inflate( m_ShadowArea.Width / 2, m_ShadowArea.Height / 2 );
			return rcShadow;
		}

		public virtual object Clone()
		{
			return new ReflectorReplicator().Replicate( this );
		}
	}

	// What lies behind an object: a fill and a standard or an image frame (or none).
	[Serializable]
	public class Background : ICloneable
	{
		public FrameType m_FrameType;
		internal StandardFrame m_StandardFrame;
		public ImageFrameBase m_ImageFrame;
		public FillEffect m_FillEffect;

		public Background()
		{
			m_FrameType = FrameType.ftNoFrame;
			// The field's type is the internal interface; the value is the public
			// Xceed.Chart.Standard.StandardFrame. The image frame stays null, and with ftNoFrame
			// neither frame is drawn.
			m_StandardFrame = new Xceed.Chart.Standard.StandardFrame();
			m_FillEffect = new FillEffect();
		}

		public virtual object Clone()
		{
			return new ReflectorReplicator().Replicate( this );
		}
	}

	// The plate drawn behind a text or a watermark, larger than it by Inflate on each side.
	[Serializable]
	public class BackplaneBase : Background
	{
		public bool m_bVisible;
		public SizeF m_Inflate;

		public BackplaneBase()
		{
			m_bVisible = true;
			m_Inflate = SizeF.Empty;
		}

		// the rectangle the backplane of rect covers
		public RectangleF GetInvalidRect( RectangleF rect, GraphicsDeviceBase device )
		{
			RectangleF rcBackplane = rect;
			// Inflate grows each side: a 100 x 20 rect at (0, 0) with Inflate (4, 2) gives (-4,
			// -2, 108, 24). The default Empty leaves the text's rect.
			rcBackplane.Inflate( m_Inflate );
			return rcBackplane;
		}
	}

	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class Backplane : BackplaneBase
	{
		public Backplane()
		{
		}

		[Description( "Whether the backplane is shown." )]
		public bool Visible
		{
			get { return m_bVisible; }
			set { m_bVisible = value; }
		}

		[Description( "How much larger than the text the backplane is on each side." )]
		public SizeF Inflate
		{
			get { return m_Inflate; }
			set { m_Inflate = value; }
		}

		public void InitFromBackplane( Backplane backplane )
		{
			m_bVisible = backplane.m_bVisible;
			m_Inflate = backplane.m_Inflate;
			m_FrameType = backplane.m_FrameType;
			// Each part is cloned, or stays null when the source has none, so the two backplanes
			// never share a fill or a frame.
			m_FillEffect = backplane.m_FillEffect != null ? ( FillEffect )backplane.m_FillEffect.Clone() : null;
			m_StandardFrame = backplane.m_StandardFrame != null ? ( StandardFrame )backplane.m_StandardFrame.Clone() : null;
			m_ImageFrame = backplane.m_ImageFrame != null ? ( ImageFrameBase )backplane.m_ImageFrame.Clone() : null;
		}
	}

	// What happens when the user points at an object: its tooltip.
	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class Interactivity
	{
		public string m_sTooltip;

		public Interactivity()
		{
			// Starts as an empty string, not null.
			m_sTooltip = "";
		}

		[Description( "The tooltip shown over the object." )]
		public string Tooltip
		{
			get { return m_sTooltip; }
			set { m_sTooltip = value; }
		}
	}
}
