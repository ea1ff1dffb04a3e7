// Stand-in for the chart library's OpenGL renderer (the 3D chart scene and its line helper).
// Not a renderer: drawing calls draw nothing; the scene keeps the state the chart's code sets and reads back.
using System;
using System.Drawing;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.GraphicsGL;

namespace Xceed.Chart.Core
{
	public class SceneGL : GraphicsDeviceBase
	{
		public GLAxisParallelPrimitive m_CacheAxisParallelPrim;
		public SceneGLLine Line;
		public RenderPass CurrentPass;
		public DeviceRenderMode RenderMode;
		public bool AlphaPassIsRequested;
		public bool EnableAntialiasing;
		public object CurrentTexture;

		public SceneGL() : this( new Size( 400, 300 ) )
		{
		}

		public SceneGL( Size szSurface ) : base( szSurface )
		{
			Line = new SceneGLLine();
			RenderMode = DeviceRenderMode.Normal;
		}

		public void ActivateLightModel( LightModel lightModel )
		{
		}

		public void ActivatePolygonRendering()
		{
		}

		public void DeactivatePolygonRendering()
		{
		}

		public void ActivateAlphaRendering()
		{
		}

		public void DeactivateAlphaRendering()
		{
		}

		public void ActivateLineRendering()
		{
		}

		public void DeactivateLineRendering()
		{
		}

		public void ActivateFillEffect( FillEffect fillEffect )
		{
		}

		public void ActivateLineProperties( LineProperties lineProperties )
		{
		}

		public GLAxisParallelPrimitive GetPrimitiveFromPointStyle( PointStyle style )
		{
			return new GLAxisParallelPrimitive();
		}

		public void RenderPrimitive( GLPrimitive primitive, FillEffect fillEffect, LineProperties border )
		{
		}

		public void BeginTransform()
		{
		}

		public void EndTransform()
		{
		}

		public void SetTranslationNF( float fX, float fY, float fZ )
		{
		}

		public void SetRotationNF( float fAngle, float fX, float fY, float fZ )
		{
		}

		public void FlushArrays()
		{
		}

		public void EnableClipPlaneNF( int nIndex, ref Vector vecOrigin, ref Vector vecNormal )
		{
		}

		public void DisableClipPlaneNF( int nIndex )
		{
		}

		// returns whether two sided rendering was on before
		public bool EnableTwoSidedRenderingNF()
		{
			return false;
		}

		public void DisableTwoSidedRenderingNF( bool bWasEnabled )
		{
		}

		public void EnablePolygonOffsetNF()
		{
		}

		public void DisablePolygonOffsetNF()
		{
		}

		public void PolygonOffsetNF( float fFactor, int nUnits )
		{
		}

		// the texture of the active fill effect spans x and z from vecBegin to vecEnd
		public void SetTexturePlaneNF( ref Vector vecBegin, ref Vector vecEnd )
		{
		}

		public void EnableColorMaterialNF()
		{
		}

		public void DisableColorMaterialNF()
		{
		}
	}

	// The line between v1 and v2, in model coordinates, with the scene's active line properties.
	public class SceneGLLine
	{
		public Vector v1;
		public Vector v2;

		public void RenderBorder()
		{
		}
	}
}
