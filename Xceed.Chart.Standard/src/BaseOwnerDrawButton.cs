/*
 * Draws a button whose client area is split into a framed content rectangle and a narrow strip at
 * the right edge. The strip holds either a small downward arrow or three dots, next to a two-tone
 * vertical separator. GetDrawRectangle computes the frame from the shared border distance and
 * strip width, and OnPaint uses the same fields, so the frame and strip stay aligned. The mouse
 * enter, leave and up overrides only request a repaint before passing the event on. Each repaint
 * draws the standard button first and paints the custom marks on top of it.
 */
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Standard
{
  using System.ComponentModel;

  using Cursors = System.Windows.Forms.Cursors;
  using Form = System.Windows.Forms.Form;
  using ImageList = System.Windows.Forms.ImageList;
  using FontStyle = System.Drawing.FontStyle;
  using Font = System.Drawing.Font;
  using Graphics = System.Drawing.Graphics;
  using Point = System.Drawing.Point;
  using Rectangle = System.Drawing.Rectangle;
  using Pen = System.Drawing.Pen;
  using Color = System.Drawing.Color;
  using Size = System.Drawing.Size;
  using KnownColor = System.Drawing.KnownColor;
  using SystemColors = System.Drawing.SystemColors;
  using Area = System.Drawing.Graphics;
  using Button = System.Windows.Forms.Button;
  using EventArgs = System.EventArgs;
  using TabControl = System.Windows.Forms.TabControl;
  using TabPage = System.Windows.Forms.TabPage;
  using PaintEventArgs = System.Windows.Forms.PaintEventArgs;
  using MouseEventArgs = System.Windows.Forms.MouseEventArgs;

  /// <summary>
  /// Hidden from the designer toolbox and from editor member lists; the protected fields and
  /// GetDrawRectangle let derived buttons reuse the same layout.
  /// </summary>
  [ToolboxItem(false), EditorBrowsable(EditorBrowsableState.Never)]
  public class BaseOwnerDrawButton : Button
  {
    /// <summary>
    /// Inset in pixels between the client edge and the content frame. It is also the top and bottom
    /// margin of the separator line.
    /// </summary>
    protected int m_nBorderDistance;
    /// <summary>
    /// Width of the right-hand strip reserved for the arrow or dots.
    /// </summary>
    protected int m_nArrowWidth;
    /// <summary>
    /// When true, OnPaint outlines the content rectangle in black.
    /// </summary>
    protected bool m_bDrawImageBoundRect;
    /// <summary>
    /// Selects which mark OnPaint draws in the strip and whether GetDrawRectangle leaves room for
    /// it.
    /// </summary>
    protected ButtonImageType m_nButtonImageType;

    //____________________________________________________________________________________________
    public BaseOwnerDrawButton()
    {
      // An empty caption means the base button paints no text under the custom frame.
      Text = "";
      m_nBorderDistance = 5;
      m_nButtonImageType = ButtonImageType.Arrow;
      m_bDrawImageBoundRect = true;
      // Computed once from the border distance, so it is 16 with the default of 5. A later change
      // to m_nBorderDistance does not update it.
      m_nArrowWidth = m_nBorderDistance + 11;
    }

    //____________________________________________________________________________________________
    public bool DrawImageBoundRect
    {
      get
      {
        return m_bDrawImageBoundRect;
      }
      set
      {
        m_bDrawImageBoundRect = value;
      }
    }

    //____________________________________________________________________________________________
    public ButtonImageType ButtonImageType
    {
      get
      {
        return m_nButtonImageType;
      }
      set
      {
        m_nButtonImageType = value;
      }
    }

    //____________________________________________________________________________________________
    protected override void OnMouseEnter(EventArgs e)
    {
      // Requests a repaint so the custom marks are drawn again over whatever the base button
      // paints for the new mouse state.
      Invalidate();

      base.OnMouseEnter(e);
    }

    //____________________________________________________________________________________________
    protected override void OnMouseLeave(EventArgs e)
    {
      // Repaint on leave for the same reason as on enter.
      Invalidate();

      base.OnMouseLeave(e);
    }

    //____________________________________________________________________________________________
    protected override void OnMouseUp(MouseEventArgs e)
    {
      // Repaint after release so the marks are redrawn over the button's un-pressed look.
      Invalidate();

      base.OnMouseUp(e);
    }

    //____________________________________________________________________________________________
    protected override void OnPaint(PaintEventArgs e)
    {
      // The standard background and border are painted first; everything below draws on top of
      // them.
      base.OnPaint(e);

      Rectangle RectClient = ClientRectangle;
      Graphics Area = e.Graphics;

      // Uses the same rectangle derived classes get, so the outline matches their content area.
      Rectangle RectDraw = GetDrawRectangle();

      // The pen is created and disposed whether or not the outline is drawn.
      Pen Outline = new Pen(Color.Black);

      if (m_bDrawImageBoundRect)
      {
        Area.DrawRectangle(Outline, RectDraw);
      }

      Outline.Dispose();

      Point pt1;
      Point pt2;

      switch (m_nButtonImageType)
      {
        case ButtonImageType.Arrow:
          // Draw the arrow itself.

          if (this.Enabled)
            Outline = new Pen(Color.Black);
          else
            Outline = new Pen(Color.FromKnownColor(KnownColor.ControlDark));

          // Three rows shrinking from five pixels to two form a downward triangle. For a 100×24
          // button with the 16-pixel strip, the rows are x 88–92 at y 11 and x 89–91 at y 12, then
          // a column at x 90 for y 12–13.
          pt1 = new Point(RectClient.Width - m_nArrowWidth + 4, RectClient.Height / 2 - 1);
          pt2 = new Point(RectClient.Width - m_nArrowWidth + 8, RectClient.Height / 2 - 1);
          Area.DrawLine(Outline, pt1, pt2);

          pt1 = new Point(RectClient.Width - m_nArrowWidth + 5, RectClient.Height / 2);
          pt2 = new Point(RectClient.Width - m_nArrowWidth + 7, RectClient.Height / 2);
          Area.DrawLine(Outline, pt1, pt2);

          pt1 = new Point(RectClient.Width - m_nArrowWidth + 6, RectClient.Height / 2);
          pt2 = new Point(RectClient.Width - m_nArrowWidth + 6, RectClient.Height / 2 + 1);
          Area.DrawLine(Outline, pt1, pt2);

          Outline.Dispose();

          // Draw the separation line.
          Outline = new Pen(SystemColors.ControlDark);

          // A dark line at strip offset 1 and a light line at offset 2 give an etched look. The
          // separator runs from the border distance down to Height − border − 1, for example y 5
          // to 18 on a 24-pixel-high button.
          pt1 = new Point(RectClient.Width - m_nArrowWidth + 1, m_nBorderDistance);
          pt2 = new Point(RectClient.Width - m_nArrowWidth + 1, RectClient.Height - m_nBorderDistance - 1);
          Area.DrawLine(Outline, pt1, pt2);

          Outline.Dispose();

          Outline = new Pen(SystemColors.ControlLightLight);
          pt1 = new Point(RectClient.Width - m_nArrowWidth + 2, m_nBorderDistance);
          pt2 = new Point(RectClient.Width - m_nArrowWidth + 2, RectClient.Height - m_nBorderDistance - 1);
          Area.DrawLine(Outline, pt1, pt2);

          Outline.Dispose();

          break;

        case ButtonImageType.Dots:
          // Draw the 3 dots.

          if (this.Enabled)
            Outline = new Pen(Color.Black);
          else
            Outline = new Pen(Color.FromKnownColor(KnownColor.ControlDark));

          Point pt = new Point();
          // The dots sit on the bottom content row, Height − border − 1. On a 100×24 button the
          // origin is (84, 18), giving 1×1 ellipses at x 88, 90 and 92.
          pt.X = RectClient.Width - m_nArrowWidth;
          pt.Y = RectClient.Height - m_nBorderDistance - 1;

          Area.DrawEllipse(Outline, pt.X + 4, pt.Y, 1, 1);
          Area.DrawEllipse(Outline, pt.X + 6, pt.Y, 1, 1);
          Area.DrawEllipse(Outline, pt.X + 8, pt.Y, 1, 1);

          Outline.Dispose();

          // Draw the separation line.
          Outline = new Pen(SystemColors.ControlDark);

          // Here the separator ends at the row of the dots instead of Height − border − 1.
          pt1 = new Point(pt.X + 1, m_nBorderDistance);
          pt2 = new Point(pt.X + 1, pt.Y);
          Area.DrawLine(Outline, pt1, pt2);

          Outline.Dispose();

          Outline = new Pen(SystemColors.ControlLightLight);
          pt1 = new Point(pt.X + 2, m_nBorderDistance);
          pt2 = new Point(pt.X + 2, pt.Y);
          Area.DrawLine(Outline, pt1, pt2);

          Outline.Dispose();

          break;
      }
    }

    //____________________________________________________________________________________________
    protected Rectangle GetDrawRectangle()
    {
      Rectangle RectDraw;
      Rectangle RectClient = ClientRectangle;

      // Arrow and Dots take the strip out of the width; any other value uses the full width minus
      // both borders. The extra −1 in each size keeps the outline inside the client area, because
      // DrawRectangle covers one pixel more than the given width and height.
      switch (m_nButtonImageType)
      {
        case ButtonImageType.Arrow:
        case ButtonImageType.Dots:
          // For a 100×24 client with the defaults, this gives (5, 5, 78, 13); the default branch
          // would give a width of 89.
          RectDraw = new Rectangle(RectClient.Left + m_nBorderDistance, RectClient.Top + m_nBorderDistance,
                                   RectClient.Width - m_nBorderDistance - m_nArrowWidth - 1,
                                   RectClient.Height - m_nBorderDistance * 2 - 1);
          break;

        default:
          RectDraw = new Rectangle(RectClient.Left + m_nBorderDistance, RectClient.Top + m_nBorderDistance,
                                   RectClient.Width - m_nBorderDistance * 2 - 1,
                                   RectClient.Height - m_nBorderDistance * 2 - 1);
          break;
      }

      return RectDraw;
    }
  }
}
