using System.ComponentModel;
using System.Windows.Forms;

namespace Xceed.Chart.Utilities
{
	/// <summary>
	/// Implemented by objects that offer their own user control to the object editor.
	/// </summary>
	public interface IUserControlSupport
	{
		UserControlBase GetUserControl();
	}

	/// <summary>
	/// Base of the user controls hosted by the ObjectForm: the control edits its own copy of the object.
	/// </summary>
	[ToolboxItem(false)]
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class UserControlBase : UserControl
	{
		public UserControlBase()
		{
		}

		/// <summary>
		/// The caption of the form hosting this control.
		/// </summary>
		public virtual string GetCaption()
		{
			// An empty caption leaves the hosting form untitled unless the caller set a title.
			return "";
		}

		/// <summary>
		/// Hands the edited object back.
		/// </summary>
		public virtual void UpdateObject( ref object obj )
		{
		}

		/// <summary>
		/// Takes the object to edit.
		/// </summary>
		public virtual void UpdateFromObject( object obj )
		{
		}
	}
}
