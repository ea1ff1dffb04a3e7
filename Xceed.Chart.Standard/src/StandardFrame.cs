/*
 * A serializable frame description with outer and inner bevels, a gap between them and a border
 * line, exposed as property-grid properties over StandardFrameBase fields. The constructor creates
 * a LineProperties border, and SetPredefinedFrameStyle then writes that border's width and color
 * directly when it applies a named style. Clone and ShowEditor both copy state through
 * InitFromFrameProperties. The editor gets a memberwise copy, so value fields are separate but
 * reference fields such as m_Border point at the same objects as this frame's fields.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Drawing.Design;
using System.Windows.Forms;
using Xceed.Chart.Utilities;
using Xceed.Chart.GraphicsCore;

namespace Xceed.Chart.Standard
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Editor(typeof(ObjectEditor), typeof(UITypeEditor))]
	[Serializable]
	public class StandardFrame : StandardFrameBase, IUserControlSupport
	{
		public StandardFrame() : base()
		{
			// The border must be non-null, because SetPredefinedFrameStyle assigns its fields with
			// no check.
			m_Border = new LineProperties();
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public UserControlBase GetUserControl()
		{
			// Each call returns a new property page.
			return new ImageAndStandardFramePropertiesUC();
		}

		#region IFrame properties
		[Description("Controls the outer style of the frame.")]
		[DefaultValue(FrameBevelStyle.None)]
		[Category("Appearance")]
		public FrameBevelStyle OuterStyle
		{
			get
			{
				return m_nOuterStyle;
			}

			set
			{
				m_nOuterStyle = value;
			}
		}
		

		[DefaultValue(FrameBevelStyle.None)]
		[Category("Appearance")]
		[Description("Controls the inner style of the frame.")]
		public FrameBevelStyle InnerStyle
		{
			get
			{
				return m_nInnerStyle;
			}

			set
			{
				m_nInnerStyle = value;
			}

		}

		[DefaultValue(1)]
		[Description("Controls the width of the inner and the outer bevels.")]
		[Category("Size")]
		public int BevelWidth
		{
			get
			{
				return m_nBevelWidth;
			}

			set
			{
				m_nBevelWidth = value;
			}
		}

		[Description("Controls the distance between the inner and the outer bevel.")]
		[DefaultValue(0)]
		[Category("Size")]
		public int BevelDistance
		{
			get
			{
				return m_nBevelDistance;
			}

			set
			{
				m_nBevelDistance = value;
			}
		}

		[Description("The color of the light inner bevel side.")]
		[DefaultValue(typeof(Color), "Control")]
		[Category("Appearance")]
		public Color InnerLight
		{
			get
			{
				return m_InnerLight;
			}

			set
			{
				m_InnerLight = value;
			}
		}

		[Description("The color of the dark inner bevel side.")]
		[DefaultValue(typeof(Color), "ControlDarkDark")]
		[Category("Appearance")]
		public Color InnerDark
		{
			get
			{
				return m_InnerDark;
			}

			set
			{
				m_InnerDark = value;
			}
		}
				
		[Category("Appearance")]
		[Description("The color of the light outer bevel side.")]
		[DefaultValue(typeof(Color), "ControlLightLight")]
		public Color OuterLight
		{
			get
			{
				return m_OuterLight;
			}

			set
			{
				m_OuterLight = value;
			}
		}

		[Description("The color of the dark outer bevel side.")]
		[DefaultValue(typeof(Color), "ControlDark")]
		[Category("Appearance")]
		public Color OuterDark
		{
			get
			{
				return m_OuterDark;
			}

			set
			{
				m_OuterDark = value;
			}
		}

		[Description("The color used to fill the gap between the inner and the outer bevel.")]
		[DefaultValue(typeof(Color), "ControlDark")]
		[Category("Appearance")]
		public Color BevelDistanceColor
		{
			get
			{
				return m_BevelDistanceColor;
			}

			set
			{
				m_BevelDistanceColor = value;
			}
		}

		[Description("Controls the line properties applied on the border of the frame.")]
		[Category("Appearance")]
		public LineProperties Border
		{
			get
			{	
				// The field is stored under a base type and is cast back to LineProperties on
				// read.
				return (LineProperties) m_Border;		
			}

			set
			{
				m_Border = value;
			}
		}
		#endregion IFrame properties

		#region IFrame Methods
		public override object  Clone()
		{
			// The clone starts from a fresh constructor state, including its own border, and then
			// takes this frame's values.
			StandardFrame clone = new StandardFrame();

			clone.InitFromFrameProperties(this);
				
			return clone;
		}

		public void SetPredefinedFrameStyle(PredefinedStandardFrame style)
		{

			// Each style sets only some fields. None and SingleFixed leave the bevel width, bevel
			// distance and all colors as they were, and an unrecognized value leaves the frame
			// unchanged.
			switch(style)
			{
				case PredefinedStandardFrame.None:
					m_nOuterStyle = FrameBevelStyle.None;
					m_nInnerStyle = FrameBevelStyle.None;
					// A border width of 0 turns the border off in every style except SingleFixed.
					m_Border.m_nWidth = 0;
					break;

				case PredefinedStandardFrame.SingleFixed:
					m_nOuterStyle = FrameBevelStyle.None;
					m_nInnerStyle = FrameBevelStyle.None;

					// SingleFixed is the only style that also sets the border color, which it
					// makes black, alongside a width of 1.
					m_Border.m_nWidth = 1;
					m_Border.m_Color = Color.Black;
					break;

				case PredefinedStandardFrame.Sunken:
					m_nOuterStyle = FrameBevelStyle.Sunken;
					m_nInnerStyle = FrameBevelStyle.Sunken;
					m_Border.m_nWidth = 0;
					m_nBevelWidth = 1;
					m_nBevelDistance = 0;
					break;

				case PredefinedStandardFrame.Raised:
					m_nOuterStyle = FrameBevelStyle.Raised;
					m_nInnerStyle = FrameBevelStyle.Raised;
					m_Border.m_nWidth = 0;
					m_nBevelWidth = 1;
					m_nBevelDistance = 0;
					break;

				// The mixed styles use a bevel width of 2 where the single-direction styles use 1.
				case PredefinedStandardFrame.SunkenRaised:
					m_nOuterStyle = FrameBevelStyle.Sunken;
					m_nInnerStyle = FrameBevelStyle.Raised;
					m_Border.m_nWidth = 0;
					m_nBevelWidth = 2;
					m_nBevelDistance = 0;
					break;

				case PredefinedStandardFrame.RaisedSunken:
					m_nOuterStyle = FrameBevelStyle.Raised;
					m_nInnerStyle = FrameBevelStyle.Sunken;
					m_Border.m_nWidth = 0;
					m_nBevelWidth = 2;
					m_nBevelDistance = 0;
					break;
				default:
					break;
			}
		}
		#endregion IFrame Methods

		//public and not supported in ChartArea history mode
		public bool ShowEditor()
		{
			return ShowEditor( FormStartPosition.WindowsDefaultLocation, new Point(0,0) );
		}

		//public and not supported in ChartArea history mode
		public bool ShowEditor( FormStartPosition startPosition, Point location )
		{
			ObjectForm editor = new ObjectForm(true);
			// The copy is shallow, so the editor may change objects that this frame also
			// references, such as the border.
			editor.m_ObjectIn = this.MemberwiseClone();
			editor.StartPosition = startPosition;
			editor.Location = location;

			DialogResult result = editor.ShowDialog();

			// Only Cancel is treated as a rejection; any other dialog result copies the edited
			// frame back.
			if(result == DialogResult.Cancel)
				return false;

			this.InitFromFrameProperties( (StandardFrame) editor.m_ObjectOut );
			return true;
		}
	}
}
