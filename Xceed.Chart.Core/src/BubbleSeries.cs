using System;
using System.Drawing;
using System.ComponentModel;
using Xceed.Chart.Utilities;
using Xceed.Chart.Standard;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.GraphicsGL;
using Xceed.Chart.Graphics2D;
using System.Runtime.InteropServices;
using Xceed.Chart.Graphics2D.Shapes;
using System.Drawing.Drawing2D;

namespace Xceed.Chart.Core
{
	/// <summary>
	///   Draws bubbles to represent the series values in the chart.
	/// </summary>
	[Serializable]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class BubbleSeries : XYScatterSeries, System.Collections.IComparer
	{
    internal PointStyle m_BubbleStyle;
    internal float m_fMinSize;
    internal float m_fMaxSize;

    internal FillEffect m_BubbleFillEffect;
    internal LineProperties m_BubbleBorder;

    internal DataSeries m_Sizes;

    /// <summary>
    /// These fields are derived by CalculateBubbleScale before each render and are not serialized,
    /// so they hold no meaning until a render has started.
    /// </summary>
    [NonSerialized]
    internal double m_dBubbleScale;
    [NonSerialized]
    internal float m_fRealMaxSize;
    [NonSerialized]
    internal float m_fRealMinSize;
    [NonSerialized]
    internal double m_dVirtMinSize;
    [NonSerialized]
    internal double m_dVirtMaxSize;

		/// <summary>
		/// Used for serialization. 
		/// Should not be used for another purpose.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )] 

    public BubbleSeries()
		{
			m_BubbleStyle = PointStyle.Ellipse;
			m_fMinSize = (float) 2.5;
			m_fMaxSize = (float) 12.5;


      m_Sizes = new DataSeries(DataSeriesType.Double,"Bubble Size", DataSeriesMask.BubbleSizes );
	
			m_BubbleBorder = new LineProperties();

			m_BubbleFillEffect = new FillEffect();
			m_BubbleFillEffect.SetSolidColor( Color.Red );

		}

		/// <summary>
		/// Used for serialization. 
		/// Should not be used for another purpose.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]

    public override void CreateNonSerializedObjects()
		{
			base.CreateNonSerializedObjects();
			if (this.m_CurDataPoint == null)
			{
				// Only a missing point is replaced. The render methods cast this point to
				// BubbleDataPoint.
				m_CurDataPoint = new BubbleDataPoint();
			}
		}

    /// <summary>
    /// Orders boxed int point indexes by their value in Sizes, largest first. Any other argument
    /// type throws on the cast. Missing sizes (DBNull) sort after every number, and two missing
    /// sizes compare equal.
    /// </summary>
    public int Compare(Object objA, Object objB)
    {
      //sort the indexes using the values contained in the sizes series
      Object zValSObjA = m_Sizes.GetValueForIndex((int)objA);
      Object zValSObjB = m_Sizes.GetValueForIndex((int)objB);

      if (zValSObjA == DBNull.Value)
      {
        if (zValSObjB == DBNull.Value)
          return 0;
        return 1;
      }
      else if (zValSObjB == DBNull.Value)
        return -1;

      double zValA = CommonFunctions.ToDouble(zValSObjA);
      double zValB = CommonFunctions.ToDouble(zValSObjB);

      if (zValA < zValB)
        return 1;
      else if (zValA > zValB)
        return -1;
      else
        return 0;
    }

		/// <summary>
		///  cones: cylinders with the diameter of one base set to 0.  
		///  cylinders: regular 3D cylinders.  
		///  ellipses: icosahedrons in 3D mode or circles in 2D mode
		///  rectangles: prisms with rectangular bases.  
		///  pyramid: pyramids are prisms with one base diameter set to 0.  
		/// </summary>
		[DefaultValue( PointStyle.Ellipse )]
    [Category("Options")]
		[Description("Controls the bubble style.")]
    public PointStyle BubbleStyle
		{
      get
      {
        return this.m_BubbleStyle;
      }
      set
      {
        this.m_BubbleStyle = value;
      }
		}

		/// <summary>
		/// Equal to the auto-inflate minimum in bubble charts. The minimum size of the bubbles drawn in the graph.
		/// </summary>

    [Description("Controls the minimal bubble size.")]
    [DefaultValue((float)2.5)]
		[Category("Options")]
		public float MinSize
		{
			get
			{
				return this.m_fMinSize;
			}
			set
			{
				m_fMinSize = value;
			}
		}

		/// <summary>
		/// Equal to the auto-inflate maximum in bubble charts.The maximum size of 
		/// the bubbles drawn in the graph.
		/// </summary>

		[Category("Options")]
    [Description("Controls the maximal bubble size.")]
		[DefaultValue( (float) 12.5 )]
		public float MaxSize
		{
			get
			{
				return this.m_fMaxSize;
			}
			set
			{
				m_fMaxSize = value;
			}
		}

		/// <summary>
		/// Use to set a FillEffect on the series.
		/// </summary>

		[Category("Series Appearance")]
    [Description("Controls the fill effects applied on the bubbles.")]
		public FillEffect BubbleFillEffect
		{
			get
			{
				return m_BubbleFillEffect;
			}
			set
			{
				m_BubbleFillEffect = value;
			}
		}

		/// <summary>
		/// LineProperties of the bubble's border. Valid only for 2D bubble
		/// graphs.
		/// </summary>
    [Category("Series Appearance")]
    [Description("Controls the line properties applied on the bubble borders.")]
    public LineProperties BubbleBorder
		{
			get
			{
				return m_BubbleBorder;
			}
			set
			{
				m_BubbleBorder = value;
			}
		}

    /// <summary>
    /// Represents a data series containing the size to use for each bubble.
    /// </summary>
    [Category("Data Series")]
    [Description("Gives you access to the data series containing the bubble sizes")]
    public DataSeries Sizes
    {
      get
      {
        return m_Sizes;
      }
      set
      {
        // The back-pointer walk runs after the replacement, so it covers the new series.
        DataSeries.ReplaceDataSeries(this, ref m_Sizes, value);
        ReflectorReplicator replicator = new ReflectorReplicator();
        replicator.UpdateBackpointers(this, this);
      }
    }

    /// <summary>
    /// Adds a bubble to the data.
    /// Implicitly converts numeric values to double.
    /// Use DBNull.Value to represent missing data.
    /// </summary>
    /// <param name="y"><B>Y</B> value of the bubble.</param>
    /// <param name="x"><B>X</B> value of the bubble.</param>
    /// <param name="size">Relative size factor of the bubble.</param>
    public void AddBubble(double y, double x, double size)
    {
      // Values, XValues and Sizes grow together so that index i refers to the same bubble in each.
      m_Values.Add(y);
      m_XValues.Add(x);
      m_Sizes.Add(size);
    }

    /// <summary>
    /// Adds a bubble to the data with a chart specific label.
    /// Implicitly converts numeric values to double.
    /// Use DBNull.Value to represent missing data.
    /// </summary>
    /// <param name="y"><B>Y</B> value of the bubble.</param>
    /// <param name="x"><B>X</B> value of the bubble.</param>
    /// <param name="size">Relative size factor of the bubble.</param>
    /// <param name="label">String label of the bubble.</param>
    public void AddBubble(double y, double x, double size, string label)
    {
      m_Values.Add(y);
      m_XValues.Add(x);
      m_Sizes.Add(size);
      m_Labels.Add(label);
    }

    /// <summary>
    /// Adds a bubble to the data with a specific fill effect and a chart specific label.
    /// Implicitly converts numeric values to double.
    /// Use DBNull.Value to represent missing data.
    /// </summary>
    /// <param name="y"><B>Y</B> value of the bubble.</param>
    /// <param name="x"><B>X</B> value of the bubble.</param>
    /// <param name="size">Relative size factor of the bubble.</param>
    /// <param name="label">String label of the bubble.</param>
    /// <param name="bubbleFE">Fill effect of the bubble.</param>
    public void AddBubble(double y, double x, double size, string label, FillEffect bubbleFE)
    {
      m_Values.Add(y);
      m_XValues.Add(x);
      m_Sizes.Add(size);
      m_Labels.Add(label);
      // A null fill effect adds nothing, so FillEffects can hold fewer entries than there are
      // points.
      if (bubbleFE != null)
        m_Appearance.FillEffects.Add(bubbleFE);      
    }

    /// <summary>
    /// Adds a bubble to the data with a specific fill effect and border properties and a chart specific label.
    /// Implicitly converts numeric values to double.
    /// Use DBNull.Value to represent missing data.
    /// </summary>
    /// <param name="y"><B>Y</B> value of the bubble.</param>
    /// <param name="x"><B>X</B> value of the bubble.</param>
    /// <param name="size">Relative size factor of the bubble.</param>
    /// <param name="label">String label of the bubble.</param>
    /// <param name="bubbleFE">Fill effect of the bubble.</param>
    /// <param name="bubbleBorder">Line properties of the bubble borders.</param>
    public void AddBubble(double y, double x, double size, string label, FillEffect bubbleFE, LineProperties bubbleBorder)
    {
      m_Values.Add(y);
      m_XValues.Add(x);
      m_Sizes.Add(size);
      m_Labels.Add(label);
      if (bubbleFE != null)
        m_Appearance.FillEffects.Add(bubbleFE);
      if (bubbleBorder != null)
        m_Appearance.LineProperties.Add(bubbleBorder);
    }

    public override DataSeriesCollection GetDataSeries(DataSeriesMask included, DataSeriesMask excluded, bool forceAlign)
    {
      DataSeriesCollection col = base.GetDataSeries(included, excluded, forceAlign);
      
      // Sizes is appended after the base series and is aligned only when forceAlign is set.
      if (IsDataSeriesIncluded(included, excluded, DataSeriesMask.BubbleSizes))
        col.Add(Sizes);

      if (!col.IsAligned())
      {
        if (forceAlign)
          col.Align();       
      }

      return col;
    }

    internal override string GetSeriesTypeStr()
    {
      return "Bubble";
    }

    internal override SeriesType GetSeriesType()
    {
      return SeriesType.Bubble;
    }

    internal override string GetFormattedString(int index,
      string sFormatString)
    {
      // A null format string yields an empty string, not null.
      if (sFormatString == null)
        return "";

      string sResult = sFormatString;
      // <size> is replaced before the base formatter runs, and the base formatter then handles the
      // other commands.
      this.ReplaceFormatCommandSeries("<size>", m_Sizes, index, ref sResult);
      sResult = base.GetFormattedString(index, sResult);

      return sResult;
    }

    internal override void GetInflateMinMax(Axis axis, InflateInfo info)
    {
      if (!m_bInflateMargins)
        return;

      info.Reset();

      // Inflates by the larger of the two size properties, so the margin is the same whichever one
      // holds the bigger value.
      float fMaxRadius = Math.Max(m_fMaxSize, m_fMinSize);
      info.InflateWithSizeWidth(axis, fMaxRadius);
      info.InflateWithSizeHeight(axis, fMaxRadius);
      info.InflateWithSizeDepth(axis, fMaxRadius);
    }

    internal override void GetEqualMinMaxInflate(ref double rMin, ref double rMax)
    {
      // A collapsed range is widened by one on each side, so 5..5 becomes 4..6 and the axis keeps
      // a nonzero span.
      rMin -= 1;
      rMax += 1;
    }

    internal override void PopulateLegendSeries()
    {
      LegendDataItem legendItem = new LegendDataItem(m_sName,
        GetLegendMarkShape(),
        m_BubbleBorder, m_BubbleFillEffect);
      m_Chart.m_Legend.Data.Items.AddEx( legendItem );
    }

    internal override LegendMarkShape GetLegendMarkShape()
    {
      return SeriesBase.GetShapeFromPointStyle(m_BubbleStyle);
    }

    internal override void SetDataSeries(DataSeriesCollection col)
    {
      base.SetDataSeries(col);

      foreach (DataSeries ds in col)
      {
        // Assigns through the Sizes property so back pointers are updated. If several series carry
        // the mask, the last one wins.
        if (ds.m_DataSeriesMask == DataSeriesMask.BubbleSizes)
          Sizes = ds;
      }
    }

    internal override bool BeforeRender(SceneGL scene)
    {
      base.BeforeRender(scene);
      // The scale is recalculated on every render because the fields it fills are not serialized.
      CalculateBubbleScale();

			// The primitive is looked up once per render and reused for every point.
			scene.m_CacheAxisParallelPrim = scene.GetPrimitiveFromPointStyle(m_BubbleStyle);

      return true;

    }

    internal override void RenderDataPoint(SceneGL scene)
    {
      // This is the shared cached primitive, so its center and dimensions are overwritten for each
      // point.
      GLAxisParallelPrimitive prim = scene.m_CacheAxisParallelPrim;
      m_CurDataPoint.GetCenter(ref prim.Center);
      Single fBubbleSize = ((BubbleDataPoint)m_CurDataPoint).GetBubbleSize();
      // All three dimensions are set equal, so the bubble keeps the same size along every axis.
      prim.Dimensions.x =
        prim.Dimensions.y =
        prim.Dimensions.z = fBubbleSize;

      scene.RenderPrimitive(prim,
        m_CurDataPoint.m_FillEffect,
        m_CurDataPoint.m_LineProps);
    }

    internal override bool BeforeRender2D(SceneGDI scene)
    {
      if (!base.BeforeRender2D(scene))
        return false;

      // The scale is computed only when the base preparation succeeds.
      CalculateBubbleScale();

      return true;
    }

    internal override void Render2D(SceneGDI scene,
      RenderPass rp)
    {
      RenderDataPointsSorted2D(scene, rp);
    }

    internal override void RenderDataPoint2D(SceneGDI scene, RenderPass rp)
    {
      ShapeBase shapeBase;
      SizeF ssf;
      Single fX, fY;

      if ((scene.GetShapeFromPointStyle(m_BubbleStyle, out shapeBase)) ||
        (scene.SmoothingMode != SmoothingMode.AntiAlias))
      {
        Single fBubbleSize = ((BubbleDataPoint)m_CurDataPoint).GetBubbleSize();
        ssf = scene.ModelScaleSize(fBubbleSize, fBubbleSize);
        fX = scene.ModelScaleX(m_CurDataPoint.GetXCenter());
        fY = scene.ModelScaleY(m_CurDataPoint.GetYCenter());

        // Converts the scaled center into the rounded top-left corner of the bubble's box.
        fX = CommonFunctions.Round(fX - ssf.Width / 2);
        fY = CommonFunctions.Round(fY - ssf.Height / 2);

        // Adjusts the box position against the horizontal and vertical axis rulers, after
        // rounding.
        ChartSceneBaseGDI.AlignSegment(
          ref fX, ssf.Width,
          scene.ModelScaleX(m_HorizontalAxis.m_AxisRuler.m_fBegin),
          scene.ModelScaleX(m_HorizontalAxis.m_AxisRuler.m_fEnd));
        ChartSceneBaseGDI.AlignSegment(
          ref fY, ssf.Height,
          scene.ModelScaleY(m_VerticalAxis.m_AxisRuler.m_fBegin),
          scene.ModelScaleY(m_VerticalAxis.m_AxisRuler.m_fEnd));
      }
      else
      {
        Single fBubbleSize = ((BubbleDataPoint)m_CurDataPoint).GetBubbleSize();
        ssf = scene.ModelScaleSizeNR(fBubbleSize, fBubbleSize);
        // This path skips rounding and works in unrounded model units, converting only the final
        // corner.
        fX = (m_CurDataPoint.m_fXBegin + m_CurDataPoint.m_fXEnd -
          fBubbleSize ) / 2;
        fY = (m_CurDataPoint.m_fYBegin + m_CurDataPoint.m_fYEnd +
          fBubbleSize ) / 2;
        fX = scene.ModelScaleXNR(fX);
        fY = scene.ModelScaleYNR(fY);
      }

      // Set the rectangle in which to draw.
      shapeBase.m_Rect = new RectangleF(fX, fY, ssf.Width, ssf.Height);

      if (rp == RenderPass.Shadows)
      {
        shapeBase.RenderShadow();
      }
      else
      {
        shapeBase.m_fElevation = 5f;

        // Activate the bubble fill effect
        scene.ActivateFillEffect(m_CurDataPoint.m_FillEffect);
        // Activate the bubble border line properties
        scene.ActivateLineProperties(m_CurDataPoint.m_LineProps, 0);

        shapeBase.Render();
      }
    }

    /// <summary>
    /// Maps the span of the Sizes values onto the span between the two size properties. With
    /// MinSize 2.5, MaxSize 12.5 and sizes from 10 to 50, the scale is 10 / 40 = 0.25.
    /// </summary>
    internal void CalculateBubbleScale()
    {
      // Min and max are taken again here, so swapped MinSize and MaxSize still give a positive
      // range.
      m_fRealMaxSize = Math.Max(m_fMaxSize, m_fMinSize);
      m_fRealMinSize = Math.Min(m_fMaxSize, m_fMinSize);

      // Reset first, so an empty or all-missing Sizes series leaves every derived value at zero
      // rather than at values from an earlier render.
      m_dVirtMinSize = 0;
      m_dVirtMaxSize = 0;
      m_dBubbleScale = 0;

      Object objMin = m_Sizes.GetMinValueDbl();
      if (objMin == DBNull.Value)
        return;

      Object objMax = m_Sizes.GetMaxValueDbl();
      if (objMax == DBNull.Value)
        return;

      m_dVirtMinSize = CommonFunctions.ToDouble(objMin);
      m_dVirtMaxSize = CommonFunctions.ToDouble(objMax);
      // Identical sizes would divide by zero, so the scale is set to zero instead.
      if (m_dVirtMaxSize == m_dVirtMinSize)
        m_dBubbleScale = 0;
      else
        m_dBubbleScale = Math.Abs((m_fRealMaxSize - m_fRealMinSize) / 
          (m_dVirtMaxSize - m_dVirtMinSize));
    }
	}
}
