/*
 * Keeps named image files in a gallery saved as registry strings. ImageGallery makes
 * ImageGalleryItem its item type, and each item writes "fileName;" followed by the base item's
 * string. Loading splits at the first semicolon, giving the file name and the base part.
 */
using System;
using Microsoft.Win32;

using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.Standard
{
	internal class ImageGallery : Gallery
	{
    public ImageGallery() : base ( "ImageGallery" )
		{
		}

    /// <summary>
    /// Overrides the item factory so new gallery items are ImageGalleryItem instances.
    /// </summary>
    protected override GalleryItem CreateNewGalleryItem()
    {
      return new ImageGalleryItem();
    }
	}

  internal class ImageGalleryItem : GalleryItem
  {
    protected string m_sFileName;

    public ImageGalleryItem() : base()
    {
    }

    public ImageGalleryItem( string sFileName, string sAlias ) : base ( sAlias )
    {
      m_sFileName = sFileName;
    }

    public string FileName
    {
      get{ return m_sFileName; }
      set{ m_sFileName = value; }
    }

    internal override string SaveToRegistryString()
    {
      return m_sFileName + ";" + base.SaveToRegistryString();
    }

    internal override bool LoadFromRegistryString( string sRegistryString )
    {
      // Example: "a.png;rest" sets the file name to "a.png" and passes "rest" to the base. A
      // string without ";" returns false and leaves the file name unchanged.
      int foundId = sRegistryString.IndexOf( ";" );
      if( foundId == -1 )
        return false;

      m_sFileName = sRegistryString.Substring( 0, foundId );

      return base.LoadFromRegistryString( sRegistryString.Substring( foundId + 1 ) );
    }
  }
}
