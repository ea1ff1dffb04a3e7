/*
 * An owner-drawn button that paints a swatch of its current color and toggles a ColorPopupWindow
 * on click. When the popup opens it is loaded with the current color. Colors picked in the popup
 * flow back through the Color property, which raises ColorChanged and repaints. The button owns
 * the popup and disposes it with itself.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using Xceed.Chart.Utilities;
using Xceed.Chart.UIControls;

namespace Xceed.Chart.Standard
{
   /// <summary>
   ///  Class exposing a user option selection of color properties.
   /// </summary>
   [ToolboxItem( false )]
   [EditorBrowsable( EditorBrowsableState.Never )]
   public class ColorButton : BaseOwnerDrawButton
   {

      #region constructor

      public ColorButton()
      {
         // Starts as Transparent. Because painting forces full alpha, this shows as opaque white.
         m_Color = Color.FromKnownColor( KnownColor.Transparent );

         m_Window = new ColorPopupWindow();

         m_Window.ColorMode = ColorSelectMode.IndirectColor;
         m_Window.ColorChanged += new EventHandler( Window_ColorChanged );
         m_Window.WindowPopup += new EventHandler( Window_WindowPopup );
      }

      #endregion

      #region Public properties

      /// <summary>
      /// Color to be displayed in this ColorButton
      /// </summary>
      [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
      public Color Color
      {
         get
         {
            return m_Color;
         }
         set
         {
            // An equal value returns early, with no event and no repaint.
            if( m_Color == value )
               return;

            m_Color = value;

            OnColorChanged();
            Invalidate();
         }
      }

      #endregion

      #region Public events

      public event EventHandler ColorChanged;

      #endregion

      #region Protected implementation

      protected override void OnPaint( PaintEventArgs e )
      {
         Graphics g = e.Graphics;
         Rectangle rectDraw = GetDrawRectangle();

         // Alpha is forced to 255, so the swatch always paints opaque whatever the stored alpha
         // is.
         SolidBrush brush = new SolidBrush( Color.FromArgb( 255, m_Color ) );
         g.FillRectangle( brush, rectDraw );
         brush.Dispose();

         base.OnPaint( e );
      }

      protected override void OnClick( EventArgs e )
      {
         // A click while the popup is showing only hides it.
         if( m_Window.Visible )
         {
            m_Window.HidePopupWindow();
            return;
         }
         // The popup is placed using the button's bounds in screen coordinates.
         Rectangle rect = this.RectangleToScreen( this.ClientRectangle );
         m_Window.ShowPopupWindow( rect, this );
      }

      protected override void Dispose( bool disposing )
      {
         if( disposing )
            m_Window.Dispose();

         base.Dispose( disposing );
      }

      protected void OnColorChanged()
      {
         if( ColorChanged != null )
            ColorChanged( this, new EventArgs() );
      }

      #endregion

      #region Private implementation

      private void Window_ColorChanged( object sender, EventArgs e )
      {
         // Going through the property raises ColorChanged and repaints only when the color really
         // differs.
         Color = m_Window.Color;
      }

      private void Window_WindowPopup( object sender, EventArgs e )
      {
         // Loads the popup with the button's color each time it opens, so it reflects any color
         // set in code.
         m_Window.InitColor( m_Color );
      }

      #endregion

      #region Private/Protected Data

      private Color m_Color;
      private ColorPopupWindow m_Window;

      #endregion
   }
}
