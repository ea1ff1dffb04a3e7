/*
 * Holds one text label placed on the chart by percentages of the drawing surface, with its text
 * style and interactivity settings, and renders it in 2D or 3D. Each render call turns the two
 * margins into pixels of the current camera surface, so the label keeps its relative place when
 * the surface size changes. The label also keeps a non-serialized pointer to its parent, normally
 * the label collection. The rebinding methods maintain that pointer after cloning, and the
 * interactivity methods use it to find the label's index. Both constructors run Init before
 * setting the text.
 */
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Standard
{
  using System.Xml.Serialization;

  using ArrayList = System.Collections.ArrayList;
  using Debug = System.Diagnostics.Debug;
  using ClassInterface = System.Runtime.InteropServices.ClassInterfaceAttribute;
  using ClassInterfaceType = System.Runtime.InteropServices.ClassInterfaceType;
  using COMVisible = System.Runtime.InteropServices.ComVisibleAttribute;
  using Serializable = System.SerializableAttribute;
  using NonSerialized = System.NonSerializedAttribute;
  using System.ComponentModel;

  using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
  using DialogResult = System.Windows.Forms.DialogResult;
  using StringBuilder = System.Text.StringBuilder;

  using IButtonControl = System.Windows.Forms.IButtonControl;
  using ImageList = System.Windows.Forms.ImageList;

  using Point = System.Drawing.Point;
  using PointF = System.Drawing.PointF;
  using Size = System.Drawing.Size;
  using SizeF = System.Drawing.SizeF;
  using Font = System.Drawing.Font;
  using FontStyle = System.Drawing.FontStyle;

  /// <summary>
  /// The label object to use to affix text at any desired coordinates within the chart viewport.
  /// </summary>
  [Serializable, ClassInterface(ClassInterfaceType.AutoDual)]
  public class ChartLabel : System.ICloneable, IInteractivityCallback, Xceed.Chart.Utilities.IRebindable, Xceed.Chart.Utilities.IRebindableParent
  {
    //____________________________________________________________________________________________
    protected float m_fHorizontalMargin;
    /// <summary>
    /// Like the horizontal margin, this is a percentage of the surface size, not a pixel count;
    /// Render2D shows the conversion.
    /// </summary>
    protected float m_fVerticalMargin;
    protected string m_sText;
    /// <summary>
    /// Font, alignment and backplane used to draw the text; Init replaces it with a fresh instance.
    /// </summary>
    protected ChartText m_TextProps;
    /// <summary>
    /// Passed to the device as the event sink on every render call.
    /// </summary>
    protected Interactivity m_Interactivity;
    /// <summary>
    /// Excluded from serialization, so after loading it stays null until UpdateBackpointers or
    /// SetParent supplies it.
    /// </summary>
    [NonSerialized]
    protected Xceed.Chart.Utilities.IRebindableParent m_Parent;

    //____________________________________________________________________________________________
    public ChartLabel()
    {
      // Init sets every default except the text.
      Init();

      m_sText = "";
    }

    //____________________________________________________________________________________________
    public ChartLabel(string text)
    {
      Init();

      // The text is stored exactly as given.
      m_sText = text;
    }

    //____________________________________________________________________________________________
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Init()
    {
      // A value of 50 for both margins puts the anchor at the centre of the surface.
      m_fHorizontalMargin = 50;
      m_fVerticalMargin = 50;
      m_TextProps = new ChartText();
      // The backplane is shown, inflated by 6 by 6 around the text.
      m_TextProps.Backplane.Inflate = new SizeF(6, 6);
      m_TextProps.Backplane.Visible = true;
      // Regular Arial 12; InitAsHeader and InitAsFooter switch to bold.
      m_TextProps.Font = new Font("Arial", 12);
      m_Interactivity = new Interactivity();
    }

    //____________________________________________________________________________________________
    public object Clone()
    {
      // Copies the object by reflection, then points the copy at this label's parent and rebinds
      // the copy's children to the copy.
      ReflectorReplicator Replicator = new ReflectorReplicator();
      ChartLabel NewObj = (ChartLabel)Replicator.Replicate(this);
      NewObj.UpdateBackpointers(m_Parent);
      return NewObj;
    }

    //____________________________________________________________________________________________
    #region IRebindable
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool CanConvertTo(System.Type parentType)
    {
      // A label answers for its own type first, then asks up the parent chain. A request for an
      // ancestor type can succeed only while the label is attached.
      if (parentType.IsInstanceOfType(this))
        return true;

      if (m_Parent != null)
      {
        if (m_Parent.CanConvertTo(parentType))
          return true;
      }

      return false;
    }

    //____________________________________________________________________________________________
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual object ConvertTo(System.Type parentType)
    {
      // Returns this label, the parent's conversion, or null when neither matches or there is no
      // parent.
      if (parentType.IsInstanceOfType(this))
      {
        return this;
      }
      else
      {
        if (m_Parent != null)
        {
          if (m_Parent.CanConvertTo(parentType))
            return m_Parent.ConvertTo(parentType);
        }
      }

      return null;
    }

    //____________________________________________________________________________________________
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void UpdateBackpointers(Xceed.Chart.Utilities.IRebindableParent parent)
    {
      // Update the parent backpointer.
      m_Parent = parent;

      // Update all children backpointers.
      ReflectorReplicator Replicator = new ReflectorReplicator();
      // The label passes itself as the parent argument, so its child objects are rebound to it.
      Replicator.UpdateBackpointers(this, this);
    }

    //____________________________________________________________________________________________
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ClearBackpointers()
    {
      // Clear the parent backpointer.
      m_Parent = null;

      // Clear all children backpointers.
      ReflectorReplicator Replicator = new ReflectorReplicator();
      // Children are cleared after the parent pointer, leaving the whole subtree detached.
      Replicator.ClearBackpointers(this);
    }

    //____________________________________________________________________________________________
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void CreateNonSerializedObjects()
    {
      ReflectorReplicator Replicator = new ReflectorReplicator();
      // Rebuilds this label's fields that serialization skipped.
      Replicator.CreateNonSerializedObjects(this);
    }

    //____________________________________________________________________________________________
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual Xceed.Chart.Utilities.IRebindableParent GetParent()
    {
      return m_Parent;
    }

    //____________________________________________________________________________________________
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetParent(Xceed.Chart.Utilities.IRebindableParent parent)
    {
      // Only an unattached label may take a parent. In debug builds a second attach fails the
      // assertion; in release builds it simply overwrites the pointer.
      Debug.Assert(m_Parent == null);
      m_Parent = parent;
    }
    #endregion

    #region IInteractivity
    //____________________________________________________________________________________________
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetEventDescription(int nID)
    {
      // A detached label yields an empty description.
      if (m_Parent == null)
        return "";

      RebindableArrayList LabelCollection = m_Parent as RebindableArrayList;

      StringBuilder st = new StringBuilder();
      st.Append("<Label> <parameter value = \"");
      st.AppendFormat("{0:}\"", LabelCollection.LastIndexOf(this));
      st.Append("/>  </Label>");

      return st.ToString();

    }

    //____________________________________________________________________________________________
    [EditorBrowsable(EditorBrowsableState.Never)]
    public ChartElement GetChartElement()
    {
      return ChartElement.Labels;
    }

    //____________________________________________________________________________________________
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void GetObjectDescription(int nID, ref ObjectDescription objectDescription)
    {
      // If the parent is not a label collection, the description is cleared and no chart element
      // is reported.
      RebindableArrayList LabelCollection = m_Parent as RebindableArrayList;

      if (LabelCollection == null)
      {
        objectDescription.m_Object = null;
        objectDescription.m_nChartElement = 0;
        objectDescription.m_arrIndices = null;
        return;
      }

      objectDescription.m_Object = this;
      objectDescription.m_nChartElement = ChartElement.Labels;
      objectDescription.m_arrIndices = new int[1];
      // The index path has one entry: the label's last position in its collection.
      objectDescription.m_arrIndices[0] = LabelCollection.LastIndexOf(this);
    }
    #endregion

    #region Properties
    //____________________________________________________________________________________________
    [Category("Text"), Description("The text displayed by the label")]
    public string Text
    {
      get { return m_sText; }
      set { m_sText = value; }
    }

    //____________________________________________________________________________________________
    [Category("Position"), DefaultValue(50f), Description("The horizontal position (or origin point) of the label object")]
    public float HorizontalMargin
    {
      get { return m_fHorizontalMargin; }
      set { m_fHorizontalMargin = value; }
    }

    //____________________________________________________________________________________________
    [Category("Position"), DefaultValue(50f), Description("The vertical position (or origin point) of the label object")]
    public float VerticalMargin
    {
      get { return m_fVerticalMargin; }
      set { m_fVerticalMargin = value; }
    }

    //____________________________________________________________________________________________
    [Category("Text"), Description("Gives you access to the ChartText applied on the label's text")]
    public ChartText TextProps
    {
      get { return m_TextProps; }
      set { m_TextProps = value; }
    }

    //____________________________________________________________________________________________
    [Category("Attributes"), Description("Gives you access to the Interactivity object associated with the label")]
    public Interactivity Interactivity
    {
      get { return m_Interactivity; }
      set { m_Interactivity = value; }
    }
    #endregion

    #region Rendering
    //____________________________________________________________________________________________
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Render2D(GraphicsDeviceBase device)
    {
      Size DevSize = device.CameraSurfaceDimensions;
      // Margins scale the last pixel index, not the size. On a 401×301 surface, margins of 50 and
      // 50 give the anchor (200, 150), while 0 and 100 land on the first and last pixel.
      PointF Anchor = new PointF(m_fHorizontalMargin * (DevSize.Width - 1) / 100f, m_fVerticalMargin * (DevSize.Height - 1) / 100f);

      // Registers the label's interactivity with ID 0 before drawing, so the text drawn next is
      // tied to these settings.
      device.SetEventSink(m_Interactivity, 0);
      m_TextProps.Render2D(device, Anchor, m_sText);
    }

    //____________________________________________________________________________________________
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Render(GraphicsDeviceBase device)
    {
      Vector Anchor;
      Anchor = new Vector();
      Size DevSize = device.CameraSurfaceDimensions;
      Anchor.x = m_fHorizontalMargin * (DevSize.Width - 1) / 100f;
      Anchor.y = m_fVerticalMargin * (DevSize.Height - 1) / 100f;
      // The same anchor as Render2D, placed at a small positive depth of 0.001.
      Anchor.z = 1e-3f;

      device.SetEventSink(m_Interactivity, 0);
      // The second argument is null here, unlike the 2D path, which passes only the anchor and
      // text.
      m_TextProps.Render(device, null, Anchor, m_sText);
    }

    #endregion

    #region Default initialization
    //____________________________________________________________________________________________
    internal void InitAsHeader()
    {
      // Header placement puts top-aligned text centred 6% down from the top of the surface.
      m_TextProps.VertAlign = VertAlign.Top;
      m_fVerticalMargin = 6;
      m_TextProps.HorzAlign = HorzAlign.Center;
      m_fHorizontalMargin = 50;
      m_TextProps.Font = new Font("Arial", 12, FontStyle.Bold);
    }

    //____________________________________________________________________________________________
    internal void InitAsFooter()
    {
      // The footer mirrors the header: bottom-aligned text at 94%, which is 6% up from the bottom
      // edge.
      m_TextProps.VertAlign = VertAlign.Bottom;
      m_fVerticalMargin = 94;
      m_TextProps.HorzAlign = HorzAlign.Center;
      m_fHorizontalMargin = 50;
      m_TextProps.Font = new Font("Arial", 12, FontStyle.Bold);
    }

    #endregion
  }
}
