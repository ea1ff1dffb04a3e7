/*
 * Lets an interactive chart object report its element kind and describe itself by ID.
 */
using System.ComponentModel;
using Xceed.Chart.GraphicsCore;

namespace Xceed.Chart.Standard
{
	[EditorBrowsable( EditorBrowsableState.Never )]
	public interface IInteractivityCallback
	{
		ChartElement GetChartElement();
    void GetObjectDescription( int nID, ref ObjectDescription objectDescription );
  }
}
