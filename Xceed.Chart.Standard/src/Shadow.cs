/*
 * A serializable shadow description (type, offset, color, fade area and scale) layered over
 * ShadowBase fields, which can record undo history through an optional nested history stub. The
 * stub exists only after InitHistoryStub, and each property setter records the field name before
 * assigning the new value. The owning parent is a non-serialized backpointer, restored through
 * UpdateBackpointers, which also rebuilds the stub against that parent. ShowEditor opens a modal
 * ObjectForm on this shadow and copies the returned shadow back through InitFromShadow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Standard
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Editor(typeof(ObjectEditor), typeof(UITypeEditor))]
	[Serializable]
	public class Shadow : ShadowBase, IRebindable
	{
		/// <summary>
		/// Stays null until InitHistoryStub runs, and while it is null every setter skips history
		/// recording.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public  NestedObjectHistoryStubHolder m_HistoryStubHolder;

		/// <summary>
		/// This field is not serialized, so after deserialization the parent stays null until
		/// UpdateBackpointers or SetParent supplies it.
		/// </summary>
		[field: NonSerialized]
		protected IRebindableParent m_Parent;
		
		public Shadow()
		{
			m_Parent = null;
			m_HistoryStubHolder = null;
		}

		#region IRebindable
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void UpdateBackpointers( IRebindableParent parent )
		{
			m_Parent = parent; 

			// The stub is recreated whenever the parent changes; SetParent stores the parent
			// without doing this.
			if( m_HistoryStubHolder != null )
				m_HistoryStubHolder.RecreateStub( m_Parent );
		}		
		
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void ClearBackpointers()
		{
			m_Parent = null;
		}
		
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void CreateNonSerializedObjects()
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
		#endregion


		//public and NotifyRecord
		[Category("General")]
		[Description("Controls the type of the shadow")]
		public ShadowType Type
		{
			get
			{
				return m_nType;
			}
			set
			{
				// The field is recorded before the assignment so the stub can capture the old
				// value, and the string must match the field's actual name.
				if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
					m_HistoryStubHolder.m_Stub.RecordField( "m_nType" );

				m_nType = value;
			}
		}

		//public and NotifyRecord
		[Category("General")]
		[Description("Controls the shadow offset")]
		[Editor(typeof(PointEditor), typeof(UITypeEditor))]
		public PointF Offset
		{
			get
			{
				return m_Offset;
			}
			set
			{
				if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
					m_HistoryStubHolder.m_Stub.RecordField( "m_Offset" );

				//we don't convert from screen to position because it doesn't
				//depend on screen resolution, it depends only on the scale

				m_Offset = value;
			}
		}


		//public and NotifyRecord
		[Category("General")]
		[Description("Specifies the color of the shadow")]
		public Color Color
		{
			get
			{
				return m_Color;
			}
			set
			{
				if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
					m_HistoryStubHolder.m_Stub.RecordField( "m_Color" );

				m_Color = value;
			}
		}


		//public and NotifyRecord
		[Category("General")]
		[Description("Controls the size of the fading area")]
		public float FadeArea
		{
			get
			{
				// The getter returns only the width, while the setter writes both dimensions, so
				// setting 5 stores SizeF(5, 5).
				return m_ShadowArea.Width;
			}

			set
			{
				if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
					m_HistoryStubHolder.m_Stub.RecordField( "m_ShadowArea" );

				m_ShadowArea = new SizeF( value, value );
			}
		}

		//internal and NotifyRecord
		public void InitFromShadow( Shadow shadow )
		{
			// A null source changes nothing and sends no history notification.
			if( shadow == null )
				return;

			// One whole-state record and one before/after notification pair cover all five copied
			// fields, rather than one record per field.
			if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
			{
				m_HistoryStubHolder.m_Stub.RecordState();
				m_HistoryStubHolder.m_Stub.NotifyTargetBeforeChange();			
			}

			m_nType			= shadow.m_nType			;
			m_Color			= shadow.m_Color			;
			m_Offset		= shadow.m_Offset			;
			// The scale is copied too, even though this class exposes no property for it.
			m_Scale			= shadow.m_Scale			;
			m_ShadowArea	= shadow.m_ShadowArea		;

			if( m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid )
				m_HistoryStubHolder.m_Stub.NotifyTargetAfterChange();
		}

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
			editor.Text = "Shadow Editor";

			DialogResult result = editor.ShowDialog();
			// The dialog is disposed before its result is used; only the already-read result and
			// the m_ObjectOut reference are needed after this.
			editor.Dispose();

			if(result == DialogResult.OK)
			{
				InitFromShadow( (Shadow) editor.m_ObjectOut );
				return true;
			}
			else
			{
				return false;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void InitHistoryStub( string[] pathFromHistoryTarget )
		{
			m_HistoryStubHolder = new NestedObjectHistoryStubHolder();
			// The path is cloned so that later changes to the caller's array do not change the
			// stored path.
			m_HistoryStubHolder.m_NestedObjectPath = (string[]) pathFromHistoryTarget.Clone();
		}
	}
}
