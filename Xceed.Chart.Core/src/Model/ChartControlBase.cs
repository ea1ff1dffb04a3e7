using System;
using System.ComponentModel;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// What a chart control holds for its charts: the charts, the legends they display on, the rendering
	/// settings, and the device the charts convert their coordinates through.
	/// </summary>
	public class ChartControlBase : IRebindableParent
	{
		public ChartControlBase()
		{
			m_Settings = new ChartSettings();

			m_Legends = new LegendCollection();
			// The control always starts with one legend. AddNoRebind defers the backpointers to
			// the UpdateBackpointers call for the whole collection.
			m_Legends.AddNoRebind( new Legend() );
			m_Legends.UpdateBackpointers( this );

			m_Charts = new ChartCollection();
			m_Charts.UpdateBackpointers( this );
		}

		public ChartCollection Charts
		{
			get { return m_Charts; }
		}

		public LegendCollection Legends
		{
			get { return m_Legends; }
		}

		/// <summary>
		/// Renders all the charts on the device, a SceneGL (3D) or a SceneGDI (2D), and keeps the device for the
		/// charts' coordinate conversions. Each chart then fills the automatic legend it displays on.
		/// </summary>
		public void Render( GraphicsDeviceBase device )
		{
			SceneGL sceneGL = device as SceneGL;
			// The device is kept before the charts render, so ConvertTo can hand it to them during
			// rendering.
			m_Device = device;
			m_Settings.m_RenderDevice = sceneGL != null ? RenderDevice.OpenGL : RenderDevice.NoOpenGL;

			foreach ( Legend legend in m_Legends )
			{
				if ( legend.Mode == LegendMode.Automatic )
					legend.Data.Items.Clear();
			}

			foreach ( Chart chart in m_Charts )
			{
				if ( sceneGL != null )
				{
					chart.Render( sceneGL );
					chart.RenderTexts( sceneGL );
				}
				else
				{
					// Any device that is not a SceneGL is cast to SceneGDI; other device types
					// throw InvalidCastException.
					chart.Render2D( (SceneGDI)device );
					chart.RenderTexts2D( (SceneGDI)device );
				}

				chart.PopulateLegend();
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public IRebindableParent GetParent()
		{
			// The control is the top of the parent chain: it has no parent and ignores SetParent.
			return null;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void SetParent( IRebindableParent parent )
		{
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool CanConvertTo( Type parentType )
		{
			return ConvertTo( parentType ) != null;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public object ConvertTo( Type parentType )
		{
			if ( parentType.IsInstanceOfType( this ) )
				return this;

			// The device can be reached only once Render has run.
			if ( m_Device != null && parentType.IsInstanceOfType( m_Device ) )
				return m_Device;

			return null;
		}

		internal ChartCollection m_Charts;
		internal LegendCollection m_Legends;
		internal ChartSettings m_Settings;
		internal GraphicsDeviceBase m_Device;
	}

	/// <summary>The rendering settings of a chart control.</summary>
	[Serializable]
	public class ChartSettings
	{
		public ChartSettings()
		{
			// OpenGL is the default until Render sets the setting from the device it gets.
			m_RenderDevice = RenderDevice.OpenGL;
		}

		public RenderDevice RenderDevice
		{
			get { return m_RenderDevice; }
		}

		/// <summary>Renders the transparent polygons again after the lines when antialiasing is on.</summary>
		public bool DoublePassBlending
		{
			get { return m_bDoublePassBlending; }
		}

		internal RenderDevice m_RenderDevice;
		internal bool m_bDoublePassBlending;
	}

	/// <summary>The charts of a chart control.</summary>
	[Serializable]
	public class ChartCollection : RebindableArrayList
	{
		public ChartCollection()
			: base( typeof( Chart ) )
		{
		}
	}
}
