/*
 * A borderless, topmost form shows a fixed palette of 40 colours as an 8-column grid of 18-pixel
 * cells, placed under an owner's screen rectangle. Mouse moves track the cell under the pointer so
 * it can be framed. A mouse-up on a cell stores that colour, raises ColorChanged and hides the
 * window, and losing activation also hides it. InitColor sets the highlighted current colour
 * without raising any event. WindowPopup is raised before the window moves and shows, so a handler
 * can call InitColor there.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Xceed.Chart.UIControls
{
	/// <summary>
	/// How the popup hands a colour out: IndirectColor, when a cell is clicked.
	/// </summary>
	public enum ColorSelectMode
	{
		IndirectColor = 0
	}

	/// <summary>
	/// A grid of colours that pops up under its owner; picking a cell sets Color and raises ColorChanged.
	/// </summary>
	[ToolboxItem(false)]
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class ColorPopupWindow : Form
	{
		/// <summary>
		/// The palette is laid out row by row: entry i sits in column i % 8 and row i / 8, so the
		/// 40 entries fill exactly five rows.
		/// </summary>
		internal static readonly Color[] m_arrColors = new Color[]
		{
			Color.Black, Color.Brown, Color.DarkOliveGreen, Color.DarkGreen, Color.Teal, Color.Navy, Color.Indigo, Color.DimGray,
			Color.DarkRed, Color.DarkOrange, Color.Olive, Color.Green, Color.DarkCyan, Color.Blue, Color.SlateGray, Color.Gray,
			Color.Red, Color.Orange, Color.YellowGreen, Color.SeaGreen, Color.MediumTurquoise, Color.RoyalBlue, Color.Purple, Color.DarkGray,
			Color.Magenta, Color.Gold, Color.Yellow, Color.Lime, Color.Cyan, Color.DeepSkyBlue, Color.Orchid, Color.Silver,
			Color.Pink, Color.Tan, Color.LightYellow, Color.LightGreen, Color.LightCyan, Color.LightSkyBlue, Color.Lavender, Color.White
		};
		internal const int m_nColumns = 8;
		internal const int m_nCellSize = 18;

		protected ColorSelectMode m_ColorMode;
		protected Color m_Color;
		/// <summary>
		/// Index of the cell under the mouse, or -1 when there is none; that cell is framed in
		/// addition to the current colour.
		/// </summary>
		protected int m_nTrackIndex;

		public event EventHandler ColorChanged;
		public event EventHandler WindowPopup;

		public ColorPopupWindow()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			TopMost = true;
			BackColor = SystemColors.Control;
			// Five rows of 18-pixel cells plus a 2-pixel margin on each side give 8*18+4 = 148 by
			// 40/8*18+4 = 94.
			ClientSize = new Size( m_nColumns * m_nCellSize + 4, m_arrColors.Length / m_nColumns * m_nCellSize + 4 );
			SetStyle( ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer, true );
			m_nTrackIndex = -1;
		}

		public ColorSelectMode ColorMode
		{
			get { return m_ColorMode; }
			set { m_ColorMode = value; }
		}

		public Color Color
		{
			get { return m_Color; }
		}

		/// <summary>
		/// Sets the colour shown as current, without raising ColorChanged.
		/// </summary>
		public void InitColor( Color color )
		{
			m_Color = color;
			m_nTrackIndex = -1;
			Invalidate();
		}

		/// <summary>
		/// Shows the window under the given screen rectangle of its owner.
		/// </summary>
		public void ShowPopupWindow( Rectangle rectOwner, Control owner )
		{
			if( WindowPopup != null )
				WindowPopup( this, EventArgs.Empty );

			// The window's top-left goes at the owner's bottom-left corner; the form is top level
			// with a manual start position, so rectOwner must be in screen coordinates.
			Location = new Point( rectOwner.Left, rectOwner.Bottom );
			Show();
		}

		public void HidePopupWindow()
		{
			Hide();
		}

		/// <summary>
		/// Index of the grid cell under the given client point, -1 if none.
		/// </summary>
		internal int HitTest( int x, int y )
		{
			int nCol = ( x - 2 ) / m_nCellSize;
			int nRow = ( y - 2 ) / m_nCellSize;

			// The x < 2 and y < 2 checks are needed because integer division truncates toward
			// zero: x = 1 gives (1 - 2) / 18 = 0, which would wrongly hit column 0. Example: (40,
			// 25) gives column 38/18 = 2, row 23/18 = 1, index 1*8+2 = 10.
			if( x < 2 || y < 2 || nCol >= m_nColumns )
				return -1;

			int nIndex = nRow * m_nColumns + nCol;
			// A point below the fifth row gives an index of 40 or more, which returns -1.
			return nIndex < m_arrColors.Length ? nIndex : -1;
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			int nIndex = HitTest( e.X, e.Y );
			// Repaints only when the tracked cell changes, not on every move.
			if( nIndex != m_nTrackIndex )
			{
				m_nTrackIndex = nIndex;
				Invalidate();
			}
			base.OnMouseMove( e );
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			int nIndex = HitTest( e.X, e.Y );
			// A release outside every cell keeps the window open and the colour unchanged.
			if( nIndex != -1 )
			{
				m_Color = m_arrColors[nIndex];
				if( ColorChanged != null )
					ColorChanged( this, EventArgs.Empty );
				HidePopupWindow();
			}
			base.OnMouseUp( e );
		}

		protected override void OnDeactivate( EventArgs e )
		{
			HidePopupWindow();
			base.OnDeactivate( e );
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			Graphics g = e.Graphics;
			g.Clear( BackColor );
			g.DrawRectangle( SystemPens.ControlDark, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1 );

			for( int i = 0; i < m_arrColors.Length; i++ )
			{
				Rectangle rc = new Rectangle( 2 + ( i % m_nColumns ) * m_nCellSize, 2 + ( i / m_nColumns ) * m_nCellSize, m_nCellSize, m_nCellSize );

				using( SolidBrush brush = new SolidBrush( m_arrColors[i] ) )
					g.FillRectangle( brush, rc.X + 3, rc.Y + 3, rc.Width - 6, rc.Height - 6 );

				g.DrawRectangle( SystemPens.ControlDark, rc.X + 3, rc.Y + 3, rc.Width - 7, rc.Height - 7 );

				// The current colour is matched by ARGB value, so a colour with the same
				// components but not built from the named colour still gets the frame. The frame
				// is drawn 1 pixel inside the cell, around the swatch, which is inset by 3.
				if( i == m_nTrackIndex || m_arrColors[i].ToArgb() == m_Color.ToArgb() )
					g.DrawRectangle( SystemPens.Highlight, rc.X + 1, rc.Y + 1, rc.Width - 3, rc.Height - 3 );
			}
		}
	}
}
