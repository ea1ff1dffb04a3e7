/*
 * Declares an interface for controls that can create a graphics device for previews.
 */
using System.ComponentModel;
using Xceed.Chart.GraphicsCore;

namespace Xceed.Chart.Standard
{
	[EditorBrowsable( EditorBrowsableState.Never )]
	public interface IBaseControl
	{
		[EditorBrowsable( EditorBrowsableState.Never )]
    GraphicsDeviceBase  CreatePreviewDevice();
	}
}
