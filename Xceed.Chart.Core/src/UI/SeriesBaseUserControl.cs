using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// Shows a series as an expandable object named by its Name.
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	internal class SeriesBaseConverter : ExpandableObjectConverter
	{
		public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
		{
			// Shows the series by its Name in the property grid.
			if( destinationType == typeof( string ) && value is SeriesBase )
				return ((SeriesBase)value).Name;

			return base.ConvertTo( context, culture, value, destinationType );
		}
	}

	/// <summary>
	/// The object editor's control for a series: its properties, and its data in a DataSeriesGrid
	/// (or in the series' own data control when it offers one).
	/// </summary>
	[ToolboxItem( false )]
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class SeriesBaseUserControl : UserControlBase
	{
		protected SeriesBase m_Series;
		protected PropertyGrid m_PropertyGrid;
		protected TabPage m_DataPage;
		protected DataSeriesGrid m_Grid;

		public SeriesBaseUserControl()
		{
			m_PropertyGrid = new PropertyGrid();
			m_PropertyGrid.Dock = DockStyle.Fill;
			TabPage page = new TabPage( "Properties" );
			page.Controls.Add( m_PropertyGrid );

			m_Grid = new DataSeriesGrid();
			m_Grid.Dock = DockStyle.Fill;
			m_DataPage = new TabPage( "Data" );

			TabControl tabControl = new TabControl();
			tabControl.Dock = DockStyle.Fill;
			tabControl.TabPages.Add( page );
			tabControl.TabPages.Add( m_DataPage );
			Controls.Add( tabControl );
			Size = new System.Drawing.Size( 473, 376 );
		}

		public override string GetCaption()
		{
			return m_Series == null ? "Series Editor" : m_Series.GetSeriesTypeStr() + " Series Editor";
		}

		public override void UpdateFromObject( object obj )
		{
			// Edits a clone. The original series is unchanged until UpdateObject hands the clone
			// back, so a cancelled edit is simply dropped.
			m_Series = (SeriesBase)((SeriesBase)obj).Clone();
			m_PropertyGrid.SelectedObject = m_Series;
			m_Grid.SetSeries( m_Series );

			m_DataPage.Controls.Clear();
			// A series with its own data control hosts the grid inside that control instead of
			// directly on the page. The grid is already filled either way.
			if( m_Series is IDataUserControl )
			{
				Control control = ((IDataUserControl)m_Series).GetUserControl( m_Grid );
				control.Dock = DockStyle.Fill;
				m_DataPage.Controls.Add( control );
			}
			else
			{
				m_DataPage.Controls.Add( m_Grid );
			}
		}

		public override void UpdateObject( ref object obj )
		{
			// Commits a cell still in edit mode, so the last typed value reaches the data series
			// before the clone is returned.
			m_Grid.EndEdit();
			obj = m_Series;
		}
	}

	/// <summary>
	/// A grid with one column for each value or label data series of a series and one row for each data point;
	/// edited cells are written back into the data series.
	/// </summary>
	[ToolboxItem( false )]
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class DataSeriesGrid : DataGridView
	{
		protected DataSeriesCollection m_DataSeries;

		public DataSeriesGrid()
		{
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			RowHeadersWidth = 50;
		}

		/// <summary>
		/// Shows the values, X and Z values, sizes and labels of the series.
		/// </summary>
		public void SetSeries( SeriesBase series )
		{
			// Column order follows this collection. OnCellValueChanged maps a column index
			// straight back to it, so the two must stay in step.
			m_DataSeries = series.GetDataSeries( DataSeriesMask.Values | DataSeriesMask.XValues | DataSeriesMask.ZValues | DataSeriesMask.BubbleSizes | DataSeriesMask.Labels, DataSeriesMask.None, false );

			Rows.Clear();
			Columns.Clear();

			int nRows = 0;
			foreach( DataSeries ds in m_DataSeries )
			{
				Columns.Add( ds.Name, ds.Name );
				// There is one row per point of the longest data series. Edits in rows past a
				// shorter series' count are ignored.
				nRows = Math.Max( nRows, ds.Count );
			}

			// A series with no data series leaves the grid empty.
			if( Columns.Count == 0 )
				return;

			for( int row = 0; row < nRows; row++ )
			{
				object[] arrCells = new object[m_DataSeries.Count];
				for( int col = 0; col < m_DataSeries.Count; col++ )
					arrCells[col] = ((DataSeries)m_DataSeries[col]).GetValueForIndex( row );

				Rows.Add( arrCells );
				// Row headers show the zero-based point index.
				Rows[row].HeaderCell.Value = row.ToString();
			}
		}

		protected override void OnCellValueChanged( DataGridViewCellEventArgs e )
		{
			base.OnCellValueChanged( e );

			// Negative indices come from header cells.
			if( m_DataSeries == null || e.RowIndex < 0 || e.ColumnIndex < 0 )
				return;

			DataSeries ds = (DataSeries)m_DataSeries[e.ColumnIndex];
			if( e.RowIndex >= ds.Count )
				return;

			object value = Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
			double dValue;
			// Text that is not a number is rejected. An empty string is stored as DBNull, and
			// non-double columns take the cell value as it is.
			if( ds.DataSeriesType == DataSeriesType.Double && value is string && value.ToString().Length != 0 && !double.TryParse( (string)value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out dValue ) )
				Rows[e.RowIndex].Cells[e.ColumnIndex].Value = ds.GetValueForIndex( e.RowIndex );	// no number: the cell shows the series' value again
			else if( ds.DataSeriesType == DataSeriesType.Double )
				ds[e.RowIndex] = ( value == null || value is DBNull || value.ToString().Length == 0 ) ? (object)DBNull.Value : Convert.ToDouble( value, CultureInfo.CurrentCulture );
			else
				ds[e.RowIndex] = value;
		}
	}

	/// <summary>
	/// The data control of a surface series: the grid that shows its data, with the surface's palette mode above.
	/// </summary>
	[ToolboxItem( false )]
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class SurfaceDataUserControl : UserControl
	{
		public SurfaceDataUserControl( DataSeriesGrid grid, SurfaceSeriesBase series )
		{
			Label label = new Label();
			label.Dock = DockStyle.Top;
			// Set once at construction. Later palette changes are not reflected.
			label.Text = series.AutomaticPalette ? "Automatic palette, " + series.PaletteSteps.ToString() + " steps" : "Custom palette";

			// The label is added last, so it is docked first and takes the top. The filled grid
			// then takes the remaining area.
			Controls.Add( grid );
			Controls.Add( label );
		}
	}
}
