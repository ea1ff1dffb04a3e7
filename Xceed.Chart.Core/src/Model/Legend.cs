/*
 * Holds what a legend shows: each Legend has a mode and a LegendData whose typed list carries
 * LegendDataItem entries. Each entry pairs a mark shape, border and filling with a text. The chart
 * control clears every automatic legend's items before its charts fill them again, so items added
 * by hand to an automatic legend last only until the next render. SeriesLegend keeps, per series,
 * how it appears on the legend and the format of its text.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Core
{
	/// <summary>A chart legend: the items the charts that display on it put there.</summary>
	[Serializable]
	[ClassInterface( ClassInterfaceType.AutoDual )]
	public class Legend
	{
		public Legend()
		{
			// Mode has no public setter, so a new legend stays automatic, and is cleared and
			// refilled on each render, unless m_Mode is set internally.
			m_Mode = LegendMode.Automatic;
			m_Data = new LegendData();
		}

		[Category( "General" ), Description( "Automatic legends are filled by the charts" ), DefaultValue( LegendMode.Automatic )]
		public LegendMode Mode
		{
			get { return m_Mode; }
		}

		[Category( "Attributes" ), Description( "Gives you access to the items of the legend" )]
		public LegendData Data
		{
			get { return m_Data; }
		}

		internal LegendMode m_Mode;
		internal LegendData m_Data;
	}

	/// <summary>The legends of a chart control.</summary>
	[Serializable]
	public class LegendCollection : RebindableArrayList
	{
		public LegendCollection()
			: base( typeof( Legend ) )
		{
		}

		public new Legend this[ int index ]
		{
			get { return (Legend)base[index]; }
		}
	}

	/// <summary>The items shown by a legend.</summary>
	[Serializable]
	public class LegendData
	{
		public LegendData()
		{
			// The list is created with LegendDataItem as its element type and a display name.
			m_Items = new TypedArrayList( "Legend Items", typeof( LegendDataItem ) );
		}

		public TypedArrayList Items
		{
			get { return m_Items; }
		}

		internal TypedArrayList m_Items;
	}

	/// <summary>One legend line: a mark (shape, border, filling) and its text.</summary>
	[Serializable]
	public class LegendDataItem
	{
		public LegendDataItem( LegendMarkShape shape )
		{
			// The text starts empty rather than null, and the mark gets its own default border and
			// filling.
			m_sText = "";
			m_MarkShape = shape;
			m_MarkLineProps = new LineProperties();
			m_MarkFillEffect = new FillEffect();
		}

		public LegendDataItem( string sText, LegendMarkShape shape, LineProperties lineProps, FillEffect fillEffect )
		{
			m_sText = sText;
			m_MarkShape = shape;
			m_MarkLineProps = lineProps;
			m_MarkFillEffect = fillEffect;
		}

		public string Text
		{
			get { return m_sText; }
			set { m_sText = value; }
		}

		internal string m_sText;
		internal LegendMarkShape m_MarkShape;
		internal LineProperties m_MarkLineProps;
		internal FillEffect m_MarkFillEffect;
	}

	/// <summary>How a series shows on the legend and the format of its text.</summary>
	[Serializable]
	[ClassInterface( ClassInterfaceType.AutoDual )]
	public class SeriesLegend
	{
		public SeriesLegend()
		{
			m_Mode = SeriesLegendMode.Series;
			// The defaults are mode Series and the <label> placeholder as the text format; neither
			// setter checks its value.
			m_sFormat = "<label>";
		}

		[Description( "How the series shows on the legend" ), DefaultValue( SeriesLegendMode.Series )]
		public SeriesLegendMode Mode
		{
			get { return m_Mode; }
			set { m_Mode = value; }
		}

		[Description( "The format of the legend texts" ), DefaultValue( "<label>" )]
		public string Format
		{
			get { return m_sFormat; }
			set { m_sFormat = value; }
		}

		internal SeriesLegendMode m_Mode;
		internal string m_sFormat;
	}
}
