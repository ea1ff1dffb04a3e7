/*
 * A custom-painted control keeps a list of image panels and gives each one bounds in a grid. The
 * column count follows the control's width, or is a single column in the vertical strategy. Panels
 * are repainted with a frame that shows tracking and selection. Each resize lays the panels out
 * again and raises LayoutChanged, and GetSize tells how tall the control must be to show every
 * panel. Each panel paints itself into its bounds less a border distance: a colour panel fills
 * that area, while a bitmap panel asks its subclass for a bitmap of exactly that size and keeps it
 * until the size changes or Clear drops it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Xceed.Chart.Standard
{
	/// <summary>
	/// A control showing a set of image panels laid out in rows or a column; a click selects a panel.
	/// </summary>
	internal class ImageSelector : Control
	{
		protected ArrayList m_arrPanels;
		protected Size m_PanelSize;
		protected Size m_PanelDistance;
		protected LayoutStrategy m_LayoutStrategy;
		/// <summary>
		/// -1 means no panel is selected.
		/// </summary>
		protected int m_nSelectedPanelIndex;

		public event EventHandler LayoutChanged;

		public ImageSelector( Size panelSize, Size panelDistance, LayoutStrategy layoutStrategy )
		{
			m_arrPanels = new ArrayList();
			m_PanelSize = panelSize;
			m_PanelDistance = panelDistance;
			m_LayoutStrategy = layoutStrategy;
			m_nSelectedPanelIndex = -1;
			SetStyle( ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true );
		}

		public Size PanelSize
		{
			get { return m_PanelSize; }
			set { m_PanelSize = value; }
		}

		public int SelectedPanelIndex
		{
			get { return m_nSelectedPanelIndex; }
			set
			{
				// Any value outside 0..Count-1, such as -1, leaves every panel normal; the setter
				// also drops any tracking state until the next mouse move.
				for( int i = 0; i < m_arrPanels.Count; i++ )
					((ImagePanel)m_arrPanels[i]).m_State = ( i == value ) ? PanelState.psSelected : PanelState.psNormal;

				m_nSelectedPanelIndex = value;
				Invalidate();
			}
		}

		protected int GetColumnCount()
		{
			if( m_LayoutStrategy == LayoutStrategy.lsVertical )
				return 1;

			// Horizontal layout fits as many columns as the width holds, with one gap at the left
			// edge and one after each panel. For example, width 200, panel 40 and gap 8 give (200
			// - 8) / 48 = 4 columns. At least one column is kept, so the later division and modulo
			// never see zero.
			return Math.Max( 1, ( Width - m_PanelDistance.Width ) / ( m_PanelSize.Width + m_PanelDistance.Width ) );
		}

		/// <summary>
		/// The size needed to show all panels at the current width.
		/// </summary>
		public Size GetSize()
		{
			// Ceiling division of the panel count by the columns: 10 panels in 4 columns need (10
			// + 3) / 4 = 3 rows, giving a height of 8 + 3 * 48 = 152 with the sizes above. With no
			// panels the height is just one gap.
			int nRows = ( m_arrPanels.Count + GetColumnCount() - 1 ) / GetColumnCount();
			return new Size( Width, m_PanelDistance.Height + nRows * ( m_PanelSize.Height + m_PanelDistance.Height ) );
		}

		/// <summary>
		/// Places the panels in rows (or a column) and raises LayoutChanged.
		/// </summary>
		public void RearrangePanels()
		{
			int nColumns = GetColumnCount();

			for( int i = 0; i < m_arrPanels.Count; i++ )
			{
				ImagePanel panel = (ImagePanel)m_arrPanels[i];
				// Panel i goes to column i % nColumns and row i / nColumns, each step being the
				// panel size plus the gap, offset by one gap from the top-left.
				panel.m_Bounds = new Rectangle( m_PanelDistance.Width + ( i % nColumns ) * ( m_PanelSize.Width + m_PanelDistance.Width ),
					m_PanelDistance.Height + ( i / nColumns ) * ( m_PanelSize.Height + m_PanelDistance.Height ),
					m_PanelSize.Width, m_PanelSize.Height );
			}

			// Raised only after every panel has its new bounds, so a handler reading GetSize or
			// panel bounds sees the new layout.
			if( LayoutChanged != null )
				LayoutChanged( this, EventArgs.Empty );

			Invalidate();
		}

		protected int HitTest( Point pt )
		{
			for( int i = 0; i < m_arrPanels.Count; i++ )
			{
				// The first panel whose bounds contain the point wins; points in the gaps give -1.
				if( ((ImagePanel)m_arrPanels[i]).m_Bounds.Contains( pt ) )
					return i;
			}
			return -1;
		}

		protected override void OnResize( EventArgs e )
		{
			base.OnResize( e );
			RearrangePanels();
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			int nIndex = HitTest( new Point( e.X, e.Y ) );

			// Every panel's state is rebuilt from the hit panel and the selected index, so moving
			// off a panel clears its tracking.
			for( int i = 0; i < m_arrPanels.Count; i++ )
			{
				bool bSelected = ( i == m_nSelectedPanelIndex );
				if( i == nIndex )
					((ImagePanel)m_arrPanels[i]).m_State = bSelected ? PanelState.psTrackSelected : PanelState.psTrack;
				else
					((ImagePanel)m_arrPanels[i]).m_State = bSelected ? PanelState.psSelected : PanelState.psNormal;
			}

			Invalidate();
			base.OnMouseMove( e );
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			int nIndex = HitTest( new Point( e.X, e.Y ) );
			// Clicks in the gaps keep the current selection.
			if( nIndex != -1 )
				SelectedPanelIndex = nIndex;

			base.OnMouseDown( e );
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			Graphics g = e.Graphics;
			g.Clear( BackColor );

			foreach( ImagePanel panel in m_arrPanels )
			{
				panel.OnPanelPaintContents( g );

				if( panel.m_State != PanelState.psNormal )
				{
					// psTrack gets a dark frame; selected, track-selected and any other non-normal
					// state get the highlight frame.
					Pen pen = ( panel.m_State == PanelState.psTrack ) ? SystemPens.ControlDark : SystemPens.Highlight;
					g.DrawRectangle( pen, panel.m_Bounds.X, panel.m_Bounds.Y, panel.m_Bounds.Width - 1, panel.m_Bounds.Height - 1 );
				}
			}
		}
	}

	/// <summary>
	/// A panel of an ImageSelector: paints its contents inside its bounds, less the distance from the border.
	/// </summary>
	internal abstract class ImagePanel : ICloneable, IDisposable
	{
		protected ImageSelector m_ImageSelector;
		protected int m_nDistanceFromBorder;
		internal Rectangle m_Bounds;
		internal PanelState m_State;

		protected ImagePanel( ImageSelector imageSelector, int nDistanceFromBorder )
		{
			m_ImageSelector = imageSelector;
			m_nDistanceFromBorder = nDistanceFromBorder;
			m_State = PanelState.psNormal;
		}

		public PanelState PanelState
		{
			get { return m_State; }
		}

		protected Rectangle ContentsRect
		{
			get
			{
				Rectangle rc = m_Bounds;
				// Negative inflation shrinks each side: 40x40 bounds with a distance of 3 give
				// 34x34 contents.
				rc.Inflate( -m_nDistanceFromBorder, -m_nDistanceFromBorder );
				return rc;
			}
		}

		public abstract void OnPanelPaintContents( Graphics graphics );

		public virtual void SetAlpha( int nAlpha )
		{
		}

		public virtual object Clone()
		{
			// Shallow copy: reference fields, such as the owning selector, are shared with the
			// original.
			return MemberwiseClone();
		}

		public virtual void Dispose()
		{
		}
	}

	/// <summary>
	/// A panel filled with one colour.
	/// </summary>
	internal class ColorPanel : ImagePanel
	{
		protected Color m_Color;

		public ColorPanel( ImageSelector imageSelector, Color color, int nDistanceFromBorder ) : base( imageSelector, nDistanceFromBorder )
		{
			m_Color = color;
		}

		public override void OnPanelPaintContents( Graphics graphics )
		{
			using( SolidBrush brush = new SolidBrush( m_Color ) )
				graphics.FillRectangle( brush, ContentsRect );
		}
	}

	/// <summary>
	/// A panel showing a bitmap that subclasses make on request, at the panel's size.
	/// </summary>
	internal class BitmapPanel : ImagePanel
	{
		protected Bitmap m_Bitmap;
		protected bool m_bEnableAlphaChannel;

		public BitmapPanel( ImageSelector imageSelector, int nDistanceFromBorder ) : base( imageSelector, nDistanceFromBorder )
		{
		}

		protected virtual void OnRequestBitmap( Size szBitmapSize )
		{
		}

		/// <summary>
		/// Drops the bitmap so that it is made again at the next paint.
		/// </summary>
		public void Clear()
		{
			if( m_Bitmap != null )
				m_Bitmap.Dispose();
			m_Bitmap = null;

			// Repainting the selector makes the next paint request the bitmap again.
			if( m_ImageSelector != null )
				m_ImageSelector.Invalidate();
		}

		public override void OnPanelPaintContents( Graphics graphics )
		{
			Rectangle rc = ContentsRect;
			// Nothing is drawn when the border distance takes up the whole panel.
			if( rc.Width <= 0 || rc.Height <= 0 )
				return;

			// A subclass's OnRequestBitmap must set m_Bitmap for anything to show. A bitmap of a
			// different size is requested again on every paint.
			if( m_Bitmap == null || m_Bitmap.Size != rc.Size )
				OnRequestBitmap( rc.Size );

			if( m_Bitmap != null )
				graphics.DrawImage( m_Bitmap, rc );
		}

		public override void Dispose()
		{
			if( m_Bitmap != null )
				m_Bitmap.Dispose();
			m_Bitmap = null;
		}
	}
}
