/*
 * Lets the property grid edit a label collection in a modal dialog. It hands the current
 * collection to the label form and shows the form. It then returns the original object on Cancel,
 * or otherwise the collection the form produced.
 */
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Standard
{
  using System.ComponentModel;
  using System.Xml.Serialization;
  using System.Text.RegularExpressions;
  using Regex = System.Text.RegularExpressions.Regex;
  using System;
  using Microsoft.Win32;
  using System.Drawing;
  using System.Drawing.Design;
  using System.Windows.Forms;
  using System.Windows.Forms.Design;
  using Activator = System.Activator;
  using DialogResult = System.Windows.Forms.DialogResult;
  using Button = System.Windows.Forms.Button;
  using Point = System.Drawing.Point;
  using Size = System.Drawing.Size;
  using TypeConverter = System.ComponentModel.TypeConverter;

  internal class ChartLabelCollectionEditor : System.Drawing.Design.UITypeEditor
  {
    //____________________________________________________________________________________________
    public ChartLabelCollectionEditor()
    {
    }

    //____________________________________________________________________________________________
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      // A modal style makes the grid show an ellipsis button that calls EditValue.
      return UITypeEditorEditStyle.Modal;
    }

    //____________________________________________________________________________________________
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object inObj)
    {
      ChartLabelCollectionForm LabelForm = new ChartLabelCollectionForm(true);
      // The cast throws if the edited value is not a ChartLabelCollection.
      LabelForm.m_CollectionIn = (ChartLabelCollection)inObj;

      DialogResult result = LabelForm.ShowDialog();
      LabelForm.Dispose();
      // On Cancel the untouched input is returned, so the grid keeps its value; any other result
      // takes the form's output.
      if (result == DialogResult.Cancel)
        return inObj;

      return LabelForm.m_CollectionOut;
    }
  }
}
