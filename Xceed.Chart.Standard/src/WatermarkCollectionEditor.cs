using System;
using System.Drawing.Design;
using System.ComponentModel;

namespace Xceed.Chart.Standard
{
  /// <summary>
	/// Facilitates editing of a WatermarkCollection.
	/// </summary>
  internal class WatermarkCollectionEditor : UITypeEditor
  {
    public WatermarkCollectionEditor() : base()
    {
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
    {
      return UITypeEditorEditStyle.Modal;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object inObj) 
    {
	    //I need to create a form in order to display the collection
	    WatermarkCollectionForm sf = new WatermarkCollectionForm( /*top level=*/true );
	    // The cast throws when the edited value is not a WatermarkCollection.
	    sf.m_CollectionIn = (WatermarkCollection) inObj;
	    System.Windows.Forms.DialogResult result = sf.ShowDialog();
	    sf.Dispose();

	    //if the user presses cancel the just discart any changes and return
	    if( result ==  System.Windows.Forms.DialogResult.Cancel )
      {
		    // Cancel gives back the same collection, so the property stays as it was; otherwise
		    // the form's output collection replaces it.
		    return inObj;
	    }

	    //set the outbound object to be a watermark collection
	    return sf.m_CollectionOut;
    }
  }
}
