using System;
using System.Drawing;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.GraphicsCore
{
	// The settings of a text: font, alignment (in the string format), orientation, offset, fill, border,
	// shadow and backplane.
	[Serializable]
	public class TextBase : ICloneable
	{
		public TextType m_nTextType;
		public Font m_Font;
		public float m_fOrientation;
		public PointF m_Offset;
		public FillEffectBase m_FillEffect;
		public ShadowBase m_Shadow;
		public LinePropertiesBase m_Border;
		public BackplaneBase m_Backplane;
		public int m_nTabSizeInSpaces;
		public bool m_bReplaceTabsWithSpaces;
		public bool m_bTextOverlapsImage;
		public StringFormat m_StringFormat;

		// the renderer's key of the text's cached look; 0 when the settings changed
		[NonSerialized]
		public int m_nFastKey;

		public TextBase()
		{
			m_nTextType = TextType.Simple;
			m_Font = new Font( "Arial", 10 );
			m_fOrientation = 0;
			m_Offset = PointF.Empty;
			m_nTabSizeInSpaces = 3;
			m_bReplaceTabsWithSpaces = true;
			m_bTextOverlapsImage = true;

			// Starts from the typographic format, centered both ways; the format is a copy, so
			// changing its alignment affects only this text.
			m_StringFormat = ( StringFormat )StringFormat.GenericTypographic.Clone();
			m_StringFormat.Alignment = StringAlignment.Center;
			m_StringFormat.LineAlignment = StringAlignment.Center;
		}

		public virtual object Clone()
		{
			return new ReflectorReplicator().Replicate( this );
		}
	}
}
