/*
 * Expands an object in a property grid but lists only its browsable properties that are not also
 * marked EditorBrowsable Never. Members hidden from code editors are therefore also hidden from
 * the grid.
 */
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Standard
{
  using System.ComponentModel;
  using System;
  using Microsoft.Win32;
  using System.Drawing.Design;
  using System.Windows.Forms;
  using System.Windows.Forms.Design;

  internal class BrowseablePropertyConverter : ExpandableObjectConverter
  {
    //____________________________________________________________________________________________
    public BrowseablePropertyConverter()
    {
    }

    //____________________________________________________________________________________________
    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
      // Always reporting support makes the grid offer an expand box.
      return true;
    }

    //____________________________________________________________________________________________
    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
      // Without a context or a value there is nothing to describe, and null is returned.
      if (context == null || value == null)
      {
        return null;
      }

      // Create a new PropertyDescriptorCollection to return. This will contain the properties.
      PropertyDescriptorCollection colPropsIn, colPropsOut;

      // Only properties carrying Browsable(true) are fetched; the loop below filters them further.
      colPropsIn = TypeDescriptor.GetProperties(value, new System.Attribute[]{new BrowsableAttribute(true)});
      colPropsOut = new PropertyDescriptorCollection(null);

      for (int i = 0; i < colPropsIn.Count; i++)
      {
        // Each property is checked on its own. An exception for one shows its message in a box,
        // and the loop goes on with the next.
        try
        {
          PropertyDescriptor propDesc = colPropsIn[i];

          if (!propDesc.Attributes.Contains(new EditorBrowsableAttribute(EditorBrowsableState.Never)))
            colPropsOut.Add(propDesc);
        }
        catch (Exception e)
        {
          MessageBox.Show(e.Message);
        }

      }

      return colPropsOut;
    }
  }

}
