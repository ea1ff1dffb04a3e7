/*
 * A serializable 3D camera description (elevation, rotation, zoom, projection, field of view, tilt
 * and orthogonal depth offsets) stored in ViewBase fields and exposed to the property grid. The
 * Zoom and PerspectiveAngle setters clamp their input, while the other setters store values as
 * given. The parent backpointer is restored through the IRebindable overrides, and GetUserControl
 * uses it to get a preview device from the owning control. ShowEditor hands this view to an
 * ObjectForm and copies the returned view back through InitFromView.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Windows.Forms;
using Xceed.Chart.Utilities;
using Xceed.Chart.GraphicsCore;

namespace Xceed.Chart.Standard
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Editor(typeof(ObjectEditor), typeof(UITypeEditor))]
	[Serializable]
	public class View : ViewBase, IUserControlSupport
	{
		//since the ChartArea is a MarshalByRefObject, this backpointer cannot
		//be serialized automatically, serialize and use it manually
		[field: NonSerialized]
		internal IRebindableParent m_Parent;

		public View()
		{
			// Only these three fields are set here, matching their DefaultValue attributes of 60
			// and 0.25; every other field keeps the value ViewBase gives it.
			m_fPerspectiveAngle	= 60	;
			m_fXDepth			= 0.25f	;
			m_fYDepth			= 0.25f	;
		}

		#region UserControl support
		[EditorBrowsable( EditorBrowsableState.Never )]
		public UserControlBase GetUserControl()
		{
			GraphicsDeviceBase device = null;

			//the owner of this view is the ChartArea
			if( m_Parent != null )
			{
				// If there is no parent, or the parent does not convert to IBaseControl, the
				// device stays null and the editor is built with a null device.
				IBaseControl parentControl = m_Parent.ConvertTo( typeof(IBaseControl) ) as IBaseControl;
				if( parentControl != null )
					device = parentControl.CreatePreviewDevice();
			}

			return new ViewEditorUC( device );
		}
		#endregion UserControl support	


		#region IRebindable
		[EditorBrowsable( EditorBrowsableState.Never )]
		public override void UpdateBackpointers( IRebindableParent parent )
		{
			// Unlike Shadow, a view has no history stub to rebuild, so only the reference is
			// stored.
			m_Parent = parent; 
		}		

		[EditorBrowsable( EditorBrowsableState.Never )]
		public override void ClearBackpointers()
		{
			m_Parent = null;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public override IRebindableParent GetParent()
		{
			return m_Parent;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public override void SetParent( IRebindableParent parent )
		{
			m_Parent = parent;
		}
		#endregion


		#region IView properties
		[Category("General")]
		[DefaultValue(0.0F)]
		[Description("The elevation of the viewpoint in degrees. ")]
		public float Elevation
		{
			get
			{
				return m_fElevation;
			}

			set
			{
				m_fElevation = value;
			}
		}
		
		[DefaultValue(0.0F)]
		[Description("The rotation of the viewpoint in degrees.")]
		[Category("General")]
		public float Rotation
		{
			get
			{
				return m_fRotation;
			}

			set
			{
				m_fRotation = value;
			}

		}

		[DefaultValue(100.0F)]
		[Category("General")]
		[Description("The zooming factor applied to the chart camera in percents.")]
		public float Zoom
		{
			get
			{
				return m_fZoom;
			}

			set
			{
				// Negative values are raised to 0, so -20 becomes 0. There is no upper limit.
				if( value < 0 )
				{
					//disable zoom
					m_fZoom = 0;
				}
				else
				{
					m_fZoom = value;
				}
			}
		}

		[DefaultValue(ProjectionType.Perspective)]
		[Category("General")]
		[Description("Controls the projection type of the camera. Can be ProjectionType.Orthogonal or ProjectionType.Perspective.")]
		public ProjectionType Projection
		{
			get
			{
				return m_nProjection;
			}

			set
			{
				m_nProjection = value;
			}
		}

		[DefaultValue(60.0F)]
		[Category("General")]
		[Description("The field of view angle, in degrees when the Projection property is set to ProjectionType.Perspective")]
		public float PerspectiveAngle
		{
			get
			{
				return m_fPerspectiveAngle;
			}

			set
			{
				// The angle is clamped to the range 0.01 to 179.99, so 0 becomes 0.01 and 180
				// becomes 179.99.
				if( value < 0.01 )
				{
					m_fPerspectiveAngle = 0.01f;
				}
				else
				{
					if( value > 179.99 )
					{
						m_fPerspectiveAngle = 179.99f;
					}
					else
					{
						m_fPerspectiveAngle = value;
					}
				}
			}
		}

		[Category("General")]
		[DefaultValue(0.0F)]
		[Description("The rotation (or tilting) of the camera.")]
		public float ViewerRotation
		{
			get
			{
				return m_fViewerRotation;
			}

			set
			{
				m_fViewerRotation = value;
			}
		}

		[DefaultValue(0.25F)]
		[Description("The offset of the 3D objects along the X axis depending on their Z depth when the projection is ProjectionType.Orthogonal")]
		[Category("General")]
		public float XDepth
		{
			get
			{
				return m_fXDepth;
			}
			set
			{
				m_fXDepth = value;
			}
		}
		

		[DefaultValue(0.25F)]
		[Description("The offset of the 3D objects along the Y axis depending on their Z depth when the projection is ProjectionType.Orthogonal.")]
		[Category("General")]
		public float YDepth
		{
			get
			{
				return m_fYDepth;
			}

			set
			{
				m_fYDepth = value;
			}
		}
		#endregion IView properties


		//public but not supported in ChartArea history mode
		public bool ShowEditor()
		{
			return ShowEditor( FormStartPosition.WindowsDefaultLocation, new Point(0,0) );	
		}
	
		//public but not supported in ChartArea history mode
		public bool ShowEditor( FormStartPosition startPosition, Point location )
		{
			ObjectForm editor = new ObjectForm(true);
			editor.m_ObjectIn = this;
			editor.StartPosition = startPosition;
			editor.Location = location;

			DialogResult result = editor.ShowDialog();

			// Only Cancel is treated as a rejection; any other result copies the edited view back.
			if(result == DialogResult.Cancel)
				return false;

			InitFromView( (View) editor.m_ObjectOut );
			return true;
		}

		public void InitFromView( Standard.View view )
		{
			// The fields are written directly, so the Zoom and PerspectiveAngle clamping is not
			// applied to copied values. A null view throws NullReferenceException here.
			m_fElevation		= view.m_fElevation		;
			m_fRotation			= view.m_fRotation		;
			m_fZoom				= view.m_fZoom			;		
			m_fViewerRotation	= view.m_fViewerRotation;
			m_fPerspectiveAngle	= view.m_fPerspectiveAngle;
			m_fXDepth			= view.m_fXDepth		;	
			m_fYDepth			= view.m_fYDepth		;	
			
			m_nProjection		= view.m_nProjection	;
		}
	}
}
