using System;
using System.ComponentModel;
using Xceed.Chart.Standard;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// Edits a chart's series: delete and move (a series is added through the series' own type, not here).
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class SeriesCollectionForm : CollectionForm
	{
		public SeriesCollectionForm( bool bTopLevel ) : base( "Series Collection Editor", bTopLevel )
		{
			m_sDeleteButtonTooltip = "Delete Series";
			// Adding is hidden here.
			m_AddButton.Visible = false;
		}

		protected override object CreateCollection()
		{
			return new SeriesCollection();
		}

		protected override string GetObjectName( object obj, int index )
		{
			return ((SeriesBase)obj).Name;
		}

		protected override int GetImageIndex( object obj, int index )
		{
			string sType = ((SeriesBase)obj).GetSeriesType().ToString();

			// Series types with no icon of the same name fall back to the SurfaceGrid icon.
			if( Enum.IsDefined( typeof( CollectionFormIcons ), sType ) )
				return (int)Enum.Parse( typeof( CollectionFormIcons ), sType );

			return (int)CollectionFormIcons.SurfaceGrid;
		}
	}

	/// <summary>
	/// Edits a chart's walls: their properties only (the walls are fixed: no add, delete or move).
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class ChartWallCollectionForm : CollectionForm
	{
		public ChartWallCollectionForm( bool bTopLevel ) : base( "Chart Wall Collection Editor", bTopLevel )
		{
			m_AddButton.Visible = false;
		}

		protected override object CreateCollection()
		{
			return new ChartWallCollection();
		}

		protected override string GetObjectName( object obj, int index )
		{
			// The name comes from the index cast to ChartWallType, so the collection order must
			// match the enum order.
			return ((ChartWallType)index).ToString() + " Wall";
		}

		protected override int GetImageIndex( object obj, int index )
		{
			// Enum.Parse throws if CollectionFormIcons has no member named after the wall type
			// plus "Wall".
			return (int)Enum.Parse( typeof( CollectionFormIcons ), ((ChartWallType)index).ToString() + "Wall" );
		}

		protected override bool CanDeleteAtIndex( int nIndex )
		{
			return false;
		}
	}
}
