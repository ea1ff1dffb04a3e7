/*
 * Describes the markers at a series' data points, a point style with a width, height, vertical
 * alignment, fill and border. It turns the style into a drawable item for either renderer: an
 * axis-parallel primitive for the GL scene, or a shape from the GDI scene.
 */
using System;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.GraphicsGL;
using Xceed.Chart.Graphics2D;
using Xceed.Chart.Graphics2D.Shapes;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// The markers drawn at a series' data points.
	/// </summary>
	[Serializable]
	public class Markers
	{
		internal PointStyle m_Style;
		internal VertAlign m_VertAlign;
		internal float m_fWidth;
		internal float m_fHeight;
		internal FillEffect m_FillEffect;
		internal LineProperties m_Border;

		public Markers()
		{
			m_Style = PointStyle.Bar;
			m_VertAlign = VertAlign.Center;
			m_fWidth = 2.5f;
			m_fHeight = 2.5f;
			m_FillEffect = new FillEffect();
			m_Border = new LineProperties();
		}

		public PointStyle Style
		{
			get { return m_Style; }
		}

		public FillEffect FillEffect
		{
			get { return m_FillEffect; }
		}

		public LineProperties Border
		{
			get { return m_Border; }
		}

		internal GLPrimitive GetMarkerPrimitive( SceneGL scene, Vector v, float fDepth )
		{
			GLAxisParallelPrimitive p = scene.GetPrimitiveFromPointStyle( m_Style );
			p.Center = v;
			// Width and height come from the markers, but the depth is the caller's, so the same
			// markers fit series of any depth.
			p.Dimensions = new Vector( m_fWidth, m_fHeight, fDepth );
			return p;
		}

		internal ShapeBase GetMarkerPrimitive2D( SceneGDI scene )
		{
			ShapeBase s;
			scene.GetShapeFromPointStyle( m_Style, out s );
			return s;
		}
	}
}
