using System;
using System.Windows.Forms;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// A series that edits its data in a control of its own inside the data series grid.
	/// </summary>
	public interface IDataUserControl
	{
		/// <summary>
		/// Takes the data series grid the control is shown in.
		/// </summary>
		UserControl GetUserControl( DataSeriesGrid grid );
	}
}
