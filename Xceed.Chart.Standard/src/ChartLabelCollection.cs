/*
 * Keeps an ordered list of chart labels, exposed as ChartLabel through a typed indexer, and draws
 * them in list order with either renderer. AddHeader and AddFooter create a label, give it header
 * or footer placement, add it and return it so callers can adjust it further. In the designer, the
 * Editor attribute routes editing of the collection through a modal dialog editor.
 */
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Standard
{
  using System.Xml.Serialization;

  using ClassInterface = System.Runtime.InteropServices.ClassInterfaceAttribute;
  using ClassInterfaceType = System.Runtime.InteropServices.ClassInterfaceType;
  using COMVisible = System.Runtime.InteropServices.ComVisibleAttribute;
  using Serializable = System.SerializableAttribute;
  using NonSerialized = System.NonSerializedAttribute;

  using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
  using EditorBrowsable = System.ComponentModel.EditorBrowsableAttribute;
  using EditorBrowsableState = System.ComponentModel.EditorBrowsableState;
  using TypeConverter = System.ComponentModel.TypeConverterAttribute;
  using Editor = System.ComponentModel.EditorAttribute;
  using DialogResult = System.Windows.Forms.DialogResult;
  using StringBuilder = System.Text.StringBuilder;

  using IButtonControl = System.Windows.Forms.IButtonControl;
  using ImageList = System.Windows.Forms.ImageList;

  using Point = System.Drawing.Point;
  using PointF = System.Drawing.PointF;
  using Size = System.Drawing.Size;

  /// <summary>
  /// Defines the collection of label objects to display in the chart.
  /// </summary>
  [Serializable, ClassInterface(ClassInterfaceType.AutoDual)]
  [Editor(typeof(ChartLabelCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
  public class ChartLabelCollection : RebindableArrayList
  {
    //____________________________________________________________________________________________
    public ChartLabelCollection()
      : base(typeof(ChartLabel))
    {
    }

    //____________________________________________________________________________________________
    public ChartLabel AddHeader(string Text)
    {
      // The text is set before InitAsHeader, which changes only alignment, position and font, so
      // the text is kept.
      ChartLabel label = new ChartLabel();
      label.Text = Text;
      label.InitAsHeader();
      Add(label);

      return label;
    }

    //____________________________________________________________________________________________
    public ChartLabel AddFooter(string Text)
    {
      // Same steps as AddHeader, but with footer placement at the bottom of the surface.
      ChartLabel label = new ChartLabel();
      label.Text = Text;
      label.InitAsFooter();
      Add(label);

      return label;
    }

    //____________________________________________________________________________________________
    public new ChartLabel this[int index]
    {
      get
      {
        // The getter casts the stored element to ChartLabel, while the setter stores the value
        // through the base list.
        return (ChartLabel)base[index];
      }
      set
      {
        base[index] = value;
      }
    }

    //____________________________________________________________________________________________
    #region Rendering
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Render2D(GraphicsDeviceBase device)
    {
      // In 2D, labels are drawn in list order, so later labels paint over earlier ones where they
      // overlap.
      foreach (ChartLabel label in this)
      {
        label.Render2D(device);
      }
    }

    //____________________________________________________________________________________________
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Render(GraphicsDeviceBase device)
    {
      // Each label converts its own margins against the device's current surface size.
      foreach (ChartLabel label in this)
      {
        label.Render(device);
      }
    }
    #endregion
  }
}
