/*
 * Settings of the two frame kinds a Background can draw around its content: a standard frame of
 * bevels and a border, and an image frame of tubes, corners, light, shadow, fill and borders. Each
 * has InitFromFrameProperties, which copies another frame's settings into an existing instance and
 * clones its reference members so the two don't share them. Clone is what
 * Backplane.InitFromBackplane calls to copy a backplane's frames.
 */
using System;
using System.Drawing;
using Xceed.Chart.Utilities;

namespace Xceed.Chart.GraphicsCore
{
	// What a backplane holds as its standard frame (Background.m_StandardFrame). Internal, so that
	// Xceed.Chart.Standard.StandardFrame is the only public StandardFrame.
	internal interface StandardFrame : ICloneable
	{
	}

	// A frame of two bevels (outer and inner, each raised, sunken or none) and a border line.
	[Serializable]
	public class StandardFrameBase : StandardFrame
	{
		public FrameBevelStyle m_nOuterStyle;
		public FrameBevelStyle m_nInnerStyle;
		public int m_nBevelWidth;
		public int m_nBevelDistance;
		public Color m_InnerLight;
		public Color m_InnerDark;
		public Color m_OuterLight;
		public Color m_OuterDark;
		public Color m_BevelDistanceColor;
		public LinePropertiesBase m_Border;

		public StandardFrameBase()
		{
			// Both bevels start as None, so a new frame shows only its border until a style is
			// set.
			m_nOuterStyle = FrameBevelStyle.None;
			m_nInnerStyle = FrameBevelStyle.None;
			m_nBevelWidth = 1;
			m_nBevelDistance = 0;
			// The default colors are read from SystemColors when the frame is built, so they
			// follow the Windows colors of that moment.
			m_InnerLight = SystemColors.Control;
			m_InnerDark = SystemColors.ControlDarkDark;
			m_OuterLight = SystemColors.ControlLightLight;
			m_OuterDark = SystemColors.ControlDark;
			m_BevelDistanceColor = SystemColors.ControlDark;
			// A LineProperties built with no arguments is a 1-pixel black line, and as the public
			// expandable subclass it opens in a property grid.
			m_Border = new LineProperties();
		}

		public void InitFromFrameProperties( StandardFrameBase frame )
		{
			m_nOuterStyle = frame.m_nOuterStyle;
			m_nInnerStyle = frame.m_nInnerStyle;
			m_nBevelWidth = frame.m_nBevelWidth;
			m_nBevelDistance = frame.m_nBevelDistance;
			m_InnerLight = frame.m_InnerLight;
			m_InnerDark = frame.m_InnerDark;
			m_OuterLight = frame.m_OuterLight;
			m_OuterDark = frame.m_OuterDark;
			m_BevelDistanceColor = frame.m_BevelDistanceColor;
			// The border is cloned, not shared, so editing this frame's border later leaves the
			// source frame alone; the source and its border must not be null.
			m_Border = ( LinePropertiesBase )frame.m_Border.Clone();
		}

		public virtual object Clone()
		{
			return new ReflectorReplicator().Replicate( this );
		}
	}


	// A frame drawn as an image around its content: tubes on the sides, shaped corners, a light bevel,
	// a border and a shadow.
	[Serializable]
	public abstract class ImageFrameBase : ICloneable
	{
		/// <summary>
		/// With no constructor, every field starts at its default and the reference members stay
		/// null until set, so a frame passed to InitFromFrameProperties must already have its
		/// shadow, fill effect and all three border lines.
		/// </summary>
		public ImageFrameType m_nType;
		public int m_nLightEffectSize;
		public float m_fTopCornersHeight;
		public float m_fLeftCornersWidth;
		public float m_fRightCornersWidth;
		public float m_fBottomCornersHeight;
		public float m_fLeftTubeSize;
		public float m_fTopTubeSize;
		public float m_fRightTubeSize;
		public float m_fBottomTubeSize;
		public float m_fOuterEdgePercent;
		public float m_fInnerEdgePercent;
		public Color m_LightColor;
		public Color m_ShadowColor;
		public Color m_BackgroundColor;
		public ShadowBase m_Shadow;
		public FillEffectBase m_FillEffect;
		public LinePropertiesBase m_Border;
		public LinePropertiesBase m_BorderDark;
		public LinePropertiesBase m_BorderLight;

		public void InitFromFrameProperties( ImageFrameBase frame )
		{
			m_nType = frame.m_nType;
			m_nLightEffectSize = frame.m_nLightEffectSize;
			m_fTopCornersHeight = frame.m_fTopCornersHeight;
			m_fLeftCornersWidth = frame.m_fLeftCornersWidth;
			m_fRightCornersWidth = frame.m_fRightCornersWidth;
			m_fBottomCornersHeight = frame.m_fBottomCornersHeight;
			m_fLeftTubeSize = frame.m_fLeftTubeSize;
			m_fTopTubeSize = frame.m_fTopTubeSize;
			m_fRightTubeSize = frame.m_fRightTubeSize;
			m_fBottomTubeSize = frame.m_fBottomTubeSize;
			m_fOuterEdgePercent = frame.m_fOuterEdgePercent;
			m_fInnerEdgePercent = frame.m_fInnerEdgePercent;
			m_LightColor = frame.m_LightColor;
			m_ShadowColor = frame.m_ShadowColor;
			m_BackgroundColor = frame.m_BackgroundColor;
			m_Shadow = ( ShadowBase )frame.m_Shadow.Clone();
			m_FillEffect = ( FillEffectBase )frame.m_FillEffect.Clone();
			m_Border = ( LinePropertiesBase )frame.m_Border.Clone();
			m_BorderDark = ( LinePropertiesBase )frame.m_BorderDark.Clone();
			m_BorderLight = ( LinePropertiesBase )frame.m_BorderLight.Clone();
		}

		public abstract object Clone();
	}
}
