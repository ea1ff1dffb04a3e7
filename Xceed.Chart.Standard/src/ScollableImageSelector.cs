/*
 * A Panel that hosts one ImageSelector as a child, pinned at the top-left with its width 20 pixels
 * narrower than the panel, and zooms it by growing or shrinking the selector's PanelSize in
 * 20-pixel steps, then rearranging and repainting it. When the selector raises LayoutChanged, the
 * host sets the selector's height to its computed size. The ImageSelector property must be
 * assigned before any zoom method is called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Utilities;
using Graphics=System.Drawing.Graphics;

namespace Xceed.Chart.Standard
{
	internal class ScollableImageSelector : Panel
	{
		protected ImageSelector m_ImageSelector;

		public ScollableImageSelector()
		{
		}

		public ImageSelector ImageSelector
		{
			get
			{
				return m_ImageSelector;
			}

			set
			{
				// Unhook the previous selector so that it no longer resizes this panel.
				if(m_ImageSelector != null)
				{
					m_ImageSelector.LayoutChanged -= new EventHandler(OnLayoutChanged);
				}    
			
				m_ImageSelector = value;

				if(m_ImageSelector != null)
				{
					m_ImageSelector.LayoutChanged += new EventHandler(OnLayoutChanged);

					m_ImageSelector.Parent = this;
					m_ImageSelector.Location = new Point(0, 0);
					m_ImageSelector.Width = Width - 20;
					m_ImageSelector.Height = Height;
					m_ImageSelector.Invalidate();
				}
			}
		}

		public bool CanZoomIn()
		{
			// For example, with a client width of 200, zooming in works while PanelSize.Width is
			// below 180, so a width of 160 grows to 180 and then stops.
			return m_ImageSelector.PanelSize.Width < ClientRectangle.Width - 20;
		}

		public bool CanZoomOut()
		{
			return m_ImageSelector.PanelSize.Width > 40;
		}

		public void ZoomOut()
		{
			Size size = m_ImageSelector.PanelSize;
			if(CanZoomOut())
			{
				m_ImageSelector.PanelSize = new Size(size.Width - 20, size.Height - 20);
				m_ImageSelector.RearrangePanels();
				m_ImageSelector.Invalidate();
				
			}
		}

		public void ZoomIn()
		{
			Size size = m_ImageSelector.PanelSize;
			if(CanZoomIn())
			{
				m_ImageSelector.PanelSize = new Size(size.Width + 20, size.Height + 20);
				m_ImageSelector.RearrangePanels();
				m_ImageSelector.Invalidate();
			}
		}

		private void OnLayoutChanged(object sender, EventArgs e)
		{
			// The height follows the selector's own size rather than the host's, so the selector
			// may become taller than the panel.
			m_ImageSelector.Height = m_ImageSelector.GetSize().Height;
		}
	}
}
