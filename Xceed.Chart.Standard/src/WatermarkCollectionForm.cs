using System.ComponentModel;
using System.Windows.Forms;

namespace Xceed.Chart.Standard
{
  /// <summary>
	/// This form is used to allow the modification of the watermarks contained in a watermark collection.
	/// </summary>
	[ToolboxItem( false )]
	[EditorBrowsable( EditorBrowsableState.Never )]
  public class WatermarkCollectionForm : CollectionForm
  {
    public WatermarkCollectionForm( bool bTopLevel ) : base( "Watermark Collection Editor", bTopLevel )
    {
			// These run after the base constructor, so they replace any tooltip text it set.
			m_sAddButtonTooltip = "Add Watermark";
      m_sDeleteButtonTooltip = "Delete Watermark";
    }

    protected override object OnAddButtonClicked()
    {
			//create a new default watermark and add it to the collection
      return new Watermark();
    }

    protected override object CreateCollection()
    {
      return new WatermarkCollection();
    }

    protected override string GetObjectName(object obj, int index)
    {
      // Index is shown as passed; index 0 gives "Watermark - 0".
      return "Watermark - " + index.ToString();
    }

    // Determines image thats associated with the item
    protected override int GetImageIndex(object obj, int index)
    {
      // Every item gets the same icon regardless of obj or index.
      return (int)CollectionFormIcons.Watermark;
    }
	}
}
