/*
 * Design-time type editor that opens a modal dialog hosting the image and standard frame control.
 * The current value goes into the dialog; on Cancel the original value is returned, and on any
 * other result the dialog's output object is returned.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Security.Permissions;

using Xceed.Chart.Utilities;


namespace Xceed.Chart.Standard
{
  [ System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never ) ]
  public class ImageAndStandardFrameTypeEditor : System.Drawing.Design.UITypeEditor
  {
    public ImageAndStandardFrameTypeEditor()
    {
    }

    [ System.Security.Permissions.PermissionSet( System.Security.Permissions.SecurityAction.LinkDemand, Name="FullTrust" ) ]
    public override UITypeEditorEditStyle GetEditStyle( System.ComponentModel.ITypeDescriptorContext context )
    {
      // Modal style makes the property grid show a button that calls EditValue.
      return UITypeEditorEditStyle.Modal;
    }

    [ System.Security.Permissions.PermissionSet( System.Security.Permissions.SecurityAction.LinkDemand, Name="FullTrust" ) ]                                  
    public override object EditValue( System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object inObj )
    {
      ObjectForm editor           = new ObjectForm( true );
      editor.SetUserControl( new ImageAndStandardFramePropertiesUC() );
      editor.m_ObjectIn           = inObj;

      DialogResult result         = editor.ShowDialog();

      // The dialog result is kept before disposal; m_ObjectOut is read afterward as a plain field.
      editor.Dispose();
            
      if( result == DialogResult.Cancel )
        return inObj;

      

      return editor.m_ObjectOut;
    } 
  }
}
