// Example of the chart library: a chart with a bubble series, header and footer labels and a watermark, rendered
// through its control, with one model point converted to client coordinates and back; then the chart's View editor
// opens (with --auto it is closed with OK after two seconds).
using System;
using System.Drawing;
using System.Windows.Forms;
using Xceed.Chart.Core;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Standard;

namespace ChartExample
{
	static class Program
	{
		[STAThread]
		static int Main( string[] args )
		{
			ChartControlBase control = new ChartControlBase();
			Chart chart = new Chart();
			control.Charts.Add( chart );
			BubbleSeries bubbles = new BubbleSeries();
			bubbles.Name = "Licences";
			chart.Series.Add( bubbles );
			bubbles.AddBubble( 12, 1, 4, "Mon" );
			bubbles.AddBubble( 20, 2, 9, "Tue" );
			bubbles.AddBubble( 7, 3, 2, "Wed" );

			ChartLabelCollection labels = new ChartLabelCollection();
			labels.AddHeader( "Licence use" );
			labels.AddFooter( "FENROTOR FlexReport" );

			WatermarkCollection watermarks = new WatermarkCollection();
			Watermark watermark = new Watermark();
			watermarks.Add( watermark );

			SceneGDI scene = new SceneGDI( new Size( 400, 300 ) );
			control.Render( scene );
			labels.Render2D( scene );
			watermarks.Render( scene, true );

			Console.WriteLine( "Chart: " + chart.Series.Count + " series, " + chart.Axes.Count + " axes" );
			Console.WriteLine( "Bubbles: " + bubbles.Sizes.Count + ", header \"" + labels[0].Text + "\", footer \"" + labels[1].Text + "\", watermarks: " + watermarks.Count );

			Vector model = new Vector( 5, 10, 0 ), client = new Vector(), back = new Vector();
			chart.ConvertModelToClientCoordinate( model, ref client );
			chart.ConvertClientToModelCoordinate( client, ref back );
			Console.WriteLine( "Model point (" + model.x + ", " + model.y + ") is client point (" + client.x + ", " + client.y + "), back to model (" + back.x + ", " + back.y + ")" );

			if( Array.IndexOf( args, "--auto" ) != -1 )
			{
				Timer timer = new Timer();
				timer.Interval = 2000;
				timer.Tick += delegate
				{
					timer.Stop();
					Form dialog = null;
					foreach( Form form in Application.OpenForms )
						if( form.Modal )
							dialog = form;
					if( dialog != null )
						dialog.AcceptButton.PerformClick();
				};
				timer.Start();
			}

			bool bChanged = chart.View.ShowEditor();
			Console.WriteLine( "View editor closed, " + ( bChanged ? "view taken: " : "cancelled: " ) + chart.View.Projection );
			return 0;
		}
	}
}
