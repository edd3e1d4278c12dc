/*
 * Plots points made of three components inside a triangle, with optional bubble radius and weight
 * values per point. Draw first lays out the triangle in the chart rectangle and stores its corners
 * in boundingPoly and the vertex fields. DrawAxes then draws the sides, grids, ticks, labels and
 * vertex titles, and only after that does the base drawing pass draw each point through DrawValue
 * and DrawMark. CalcPointFromValues maps a point's X, Y and Z values to a pixel inside that
 * triangle, and drawing, marks and click testing all depend on it, so a Draw must have run first.
 * The grid, tick and label code share the FBottomPoints, FLeftPoints and FRightPoints arrays,
 * which DrawGrids refills on each pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart.Styles {
  
	/// <summary>
	/// Series whose points sit in a triangle according to the shares of their X, Y and Z values;
	/// pointer style and clicks are routed through the two events below.
	/// </summary>
	[ToolboxBitmap(typeof(Steema.TeeChart.Styles.Ternary), "SeriesIcons.Ternary.bmp"), Description("Ternary Series.")]
	public class Ternary : Custom3DPalette {
		/// <summary>
		/// Signature for ClickPointer, raised by ClickedPoint with the hit point's index and the
		/// clicked pixel.
		/// </summary>
		public  delegate    void    ClickPointerEventHandler ( Ternary series, int valueIndex, int x, int y ) ;

		/// <summary>
		/// Signature for GetPointerStyle; handlers may replace the style and color in the args
		/// before a point is drawn or hit tested.
		/// </summary>
		public  delegate    void    GetPointerStyleEventHandler ( Ternary series, GetPointerStyleEventArgs e ) ;

		#region Private Declarations
    private ClickPointerEventHandler clickPointerHandler = null;
    private GetPointerStyleEventHandler getPointerStyleHandler = null;
    internal TernaryAxisScale FAxisScale;
 
		internal ChartPen FLinesPen;
		internal bool FRotateLabels;
		internal TernaryStyle FTernaryStyle;
		/// <summary>
		/// One list per vertex; only the first string of each list is drawn, as the titles of A, B
		/// and C.
		/// </summary>
		internal List<string>[] FVertexTitles;
		internal TernaryFormat FPlotFormat;
		/// <summary>
		/// Per-point bubble size; in Bubble style PreparePointer rounds it to the pointer's width
		/// and height in pixels.
		/// </summary>
		internal ValueList FRadiusValues;
		/// <summary>
		/// Per-point weight; it is also the series' mandatory list, and a zero total here turns
		/// palette coloring off in DoBeforeDrawChart.
		/// </summary>
		internal ValueList FWeightValues;
		internal SeriesPointer FPointer;
		/// <summary>
		/// Triangles that DrawAxes walks; Draw clears it and, in Ternary format, stores
		/// boundingPoly as its last entry.
		/// </summary>
		internal Point[][] IPolyList;
		/// <summary>
		/// Triangle corners from Draw: [0] top, [1] bottom left, [2] bottom right.
		/// CalcPointFromValues reads it, so it must be set before any point is mapped.
		/// </summary>
		internal Point[] boundingPoly;
		/// <summary>
		/// Copies of the corners: A is the top, B the bottom right, C the bottom left. They change
		/// only when Draw runs in Ternary format.
		/// </summary>
		internal Point FVertexA;
		internal Point FVertexB;
		internal Point FVertexC;
		/// <summary>
		/// Interior division points along the sides, filled by DrawGrids and then read by DrawTicks
		/// and DrawLabels. Left points run from near A toward C, right points from near B toward A,
		/// and bottom points from near B toward C.
		/// </summary>
		internal Point[] FLeftPoints;
		internal Point[] FRightPoints;
		internal Point[] FBottomPoints;
		/// <summary>
		/// Scale factor from the last RationaliseValues call: 1 when the values already sum to 100,
		/// 0 when they sum to 0.
		/// </summary>
		internal double FPercentCoeff;
		internal TernaryLegendStyle FTernaryLegendStyle;
		internal TernaryMarkStyle FTernaryMarkStyle;
		/// <summary>
		/// Palette entry count captured in Draw before GeneratePalette recolors those entries.
		/// </summary>
		internal int paletteLength;

		#endregion

		public Ternary(Steema.TeeChart.Chart c) : base(c) {
      // Mark text for every point comes from GetMarkText through this handler.
      GetSeriesMark += new Series.GetSeriesMarkEventHandler( GetMarkText );
      
			this.Marks.Arrow.Visible = false;
			this.ColorEach = true;
			this.FRotateLabels = true;
			this.FTernaryStyle = TernaryStyle.Point;
			this.FAxisScale = TernaryAxisScale.Percent;
			// Each vertex gets its own list holding one default title, so DrawVertexTitles can
			// always read index 0.
			this.FVertexTitles = new List<string>[3];
			this.FVertexTitles[0] = new List<string>();
			this.FVertexTitles[1] = new List<string>();
			this.FVertexTitles[2] = new List<string>();
			this.FVertexTitles[0].Add("A");
			this.FVertexTitles[1].Add("B");
			this.FVertexTitles[2].Add("C");
			this.Gradient.Visible = true;
			this.Gradient.MiddleColor = Color.White;
			this.FPlotFormat = TernaryFormat.Ternary;
			this.FRadiusValues = new ValueList(this, Texts.ValuesBubbleRadius);
			this.FWeightValues = new ValueList(this, Texts.ValuesWeighting);
			// Making the weight list mandatory ties CalcPercentSt's zero check to the weight
			// total.
			this.mandatory = this.FWeightValues;
			this.VertAxis = VerticalAxis.Both;
			this.HorizAxis = HorizontalAxis.Bottom;
			// Points are placed by the triangle rather than the chart axes, so axis use and
			// clipping are both turned off.
			this.UseAxis = false;
			this.DoClip = this.UseAxis;
		}

		public Ternary() : this(null) {
		}

		#region Public methods

		public event ClickPointerEventHandler ClickPointer {
			add {
				clickPointerHandler += value;
			}

			remove {
				clickPointerHandler -= value;
			}
		}

		public event GetPointerStyleEventHandler GetPointerStyle
		{
			add
			{
				getPointerStyleHandler += value;
			}

			remove
			{
				getPointerStyleHandler -= value;
			}
		}

		[Browsable(true)]
		public TernaryAxisScale AxisScale {
			get { return this.FAxisScale; }
			set {
				this.SetAxisScale(value);
			}
		}

		[Browsable(true)]
		public ChartPen LinesPen {
			// Created on first read, and again after a null is assigned, so this getter does not
			// return null.
			get  {
				if (this.FLinesPen == null)  {
					this.FLinesPen = new Steema.TeeChart.Drawing.ChartPen((Steema.TeeChart.Chart)this.Chart);
				}
				return this.FLinesPen;
			}
			set {
				this.SetLinesPen(value);
			}
		}

		[Browsable(true), DefaultValue(true)]
		public bool RotateLabels {
			get { return this.FRotateLabels; }
			set {
				this.SetBooleanProperty(ref FRotateLabels, value);
			}
		}

		[Browsable(true)]
		public TernaryLegendStyle TernaryLegendStyle {
			get { return this.FTernaryLegendStyle; }
			set {
				this.SetTernaryLegendStyle(value);
			}
		}

		[Browsable(true)]
		public TernaryMarkStyle MarkStyle {
			get { return this.FTernaryMarkStyle; }
			set {
				this.SetTernaryMarkStyle(value);
			}
		}

		[Browsable(true)]
		public TernaryStyle TernaryStyle {
			get { return this.FTernaryStyle; }
			set {
				this.SetTernaryStyle(value);
			}
		}

		[Browsable(true)]
		public List<string>[] VertexTitles {
			get {
				return this.GetVertexTitles();
			}
		}

		[Browsable(true)]
		public Gradient Gradient {
			get { return this.Brush.Gradient; }
			set {
				this.SetGradient(value);
			}
		}

		[Browsable(true)]
		public ValueList RadiusValues {
			get { return this.FRadiusValues; }
			set {
				FRadiusValues = value;
			}
		}
		[Browsable(true)]
		public ValueList WeightValues {
			get { return this.FWeightValues; }
			set {
				FWeightValues = value;
			}
		}
		[Browsable(true)]
		public SeriesPointer Pointer {
			// Created on first read, bound to this series and its chart.
			get {
				if (this.FPointer == null)  {
					this.FPointer = new SeriesPointer(this.Chart, this);
				}
				return this.FPointer;
			}
			set {
				FPointer = value;
			}
		}
		/// <summary>
		/// These vertex properties return the pixel corners cached by the last Ternary Draw, not
		/// values derived from data.
		/// </summary>
		[Browsable(true)]
		public Point VertexB {
			get { return this.FVertexB; }
		}
		[Browsable(true)]
		public Point VertexC {
			get { return this.FVertexC; }
		}
		[Browsable(true)]
		public Point VertexA {
			get { return this.FVertexA; }
		}
		/// <summary>
		/// The radius is staged in TempValue before the base Add appends the point with an empty
		/// label; the new point's index is returned.
		/// </summary>
		public int Add(double AX, double AY, double AZ, double ARadius, Color AColor) {
			this.RadiusValues.TempValue = ARadius;
			return (int)this.Add(AX, AY, AZ, "", AColor);
		}

		/// <summary>
		/// Same as above, with the weight staged as well.
		/// </summary>
		public int Add(double AX, double AY, double AZ, double ARadius, double AWeight, Color AColor) {
			this.RadiusValues.TempValue = ARadius;
			this.WeightValues.TempValue = AWeight;
			return (int)this.Add(AX, AY, AZ, "", AColor);
		}

		#endregion

		public override string Description {
			get {
				return Texts.TernarySeries;
			}
		}

		#region Public functions

		public override void PrepareForGallery(bool isEnabled) {
			base.PrepareForGallery(isEnabled);
			this.Gradient.Visible = true;
			this.TernaryStyle = TernaryStyle.Point;
			this.Pointer.HorizSize = 2;
			this.Pointer.VertSize = 2;
			this.GetVertAxis.Labels.Visible = false;
			this.GetHorizAxis.Labels.Visible = false;
			this.Chart.Aspect.View3D = false;
			this.Chart.Axes.Right.Labels.Visible = false;
			this.FillSampleValues();
		}

		/// <summary>
		/// Builds legend text for three cases. Palette coloring without ColorEach defers to the
		/// base, palette coloring with ColorEach lists palette thresholds, and otherwise each
		/// legend row describes one point.
		/// </summary>
		public override string LegendString(int legendIndex, LegendTextStyles legendTextStyle) {
			string tmpStr;
      LegendStringVars args;
      
      if (( this.UseColorRange || this.UsePalette ) && ( !this.ColorEach )) {
				return base.LegendString(legendIndex, legendTextStyle);
			}
			else if (this.UseColorRange || this.UsePalette) {
				if (this.CountLegendItems() > legendIndex) {
					// Palette rows are listed from the highest entry down; see LegendPaletteIndex.
					double upToValue = this.Palette[this.LegendPaletteIndex(legendIndex)].UpToValue;
					tmpStr = upToValue.ToString(this.ValueFormat);
          
				}
				else {
					// Legend rows past CountLegendItems get an empty string.
					tmpStr = "";
				}
				return tmpStr;
			}

      // From here the text is built per point. Plain style returns just the point's label, and the
      // TernaryLegendStyle suffixes below apply only to the other styles.
      args.ValueIndex = this.LegendToValueIndex(legendIndex);

      tmpStr = this.Labels[args.ValueIndex];

      if (legendTextStyle != LegendTextStyles.Plain) {

          // The three values joined by spaces, so 20, 30 and 50 give "20 30 50".
          string[] valStrs = new string[]{
                            XValues[args.ValueIndex].ToString()
                            , " "
                            , YValues[args.ValueIndex].ToString()
                            , " "
                            , ZValues[args.ValueIndex].ToString()};
        String triValue = String.Concat(valStrs);

        switch (legendTextStyle) {
					case LegendTextStyles.LeftValue:
            if (!Utils.IsNullOrEmpty(tmpStr))
            {
              tmpStr = '\u0006' + tmpStr;
            }
            tmpStr = ( triValue + tmpStr );
						break;
					case LegendTextStyles.RightValue:
            if (!Utils.IsNullOrEmpty(tmpStr))
            {
              tmpStr = tmpStr + '\u0006';
            }
            tmpStr += triValue;
						break;
					case LegendTextStyles.LeftPercent: 
            if (!Utils.IsNullOrEmpty(tmpStr)) {
              tmpStr = '\u0006' + tmpStr;
            }
            tmpStr = ( this.CalcPercentSt(ref args) + tmpStr );           
						break;
					case LegendTextStyles.RightPercent: 
            if (!Utils.IsNullOrEmpty(tmpStr))
            {
              tmpStr = tmpStr + '\u0006';
            }
            tmpStr += this.CalcPercentSt(ref args);
             
						break;
					case LegendTextStyles.XValue: case LegendTextStyles.Value:
						tmpStr = triValue;
						break;
					case LegendTextStyles.Percent: 
						tmpStr = this.CalcPercentSt(ref args);
						break;
					case LegendTextStyles.XAndValue: 
						tmpStr = triValue;
						break;
					case LegendTextStyles.XAndPercent:
            tmpStr = triValue + '\u0006' + this.CalcPercentSt(ref args);               
						break;
          default:
            break;
				}


        // Here tmpStr already holds the text chosen by the legend text style. Values keeps it, the
        // ValuesBubble styles append radius and weight, and the Bubble and Weight styles replace
        // it with just those numbers.
        switch (this.FTernaryLegendStyle) {
          case TernaryLegendStyle.Values:
            return (tmpStr);
          case TernaryLegendStyle.ValuesBubble:
            return tmpStr + " " + this.RadiusValues[args.ValueIndex];
          case TernaryLegendStyle.ValuesBubbleWeight:

            string[] valBubbleWeiStrs = new string[]{
                            tmpStr
                            , " "
                            , RadiusValues[args.ValueIndex].ToString()
                            , " "
                            , WeightValues[args.ValueIndex].ToString()};

            return String.Concat(valBubbleWeiStrs);

          case TernaryLegendStyle.Bubble:
            Double layerValue = this.RadiusValues[args.ValueIndex];
            return layerValue.ToString();
          case TernaryLegendStyle.BubbleWeight:
            Double subLayerValue = this.RadiusValues[args.ValueIndex];
            return subLayerValue.ToString() + " " + this.WeightValues[args.ValueIndex];
          case TernaryLegendStyle.Weight:
            return this.WeightValues[args.ValueIndex].ToString();
          default:
						break;
				}
			}
			
				return tmpStr;
			
		}

		/// <summary>
		/// Maps three values to a pixel in the triangle from the last Draw. The values are first
		/// scaled to sum to 100. The first then sets the height above the base, and the second sets
		/// the distance along the base from corner C toward B. So 100,0,0 lands on A, 0,100,0 on B
		/// and 0,0,100 on C, while 1,1,2 is first scaled to 25,25,50.
		/// </summary>
		public Point CalcPointFromValues(double a, double b, double c)
		{
			Point r = Utils.EmptyPoint;
			double dx = a;
			double dyCopy = b;
			double dzCopy = c;
			this.RationaliseValues(ref dx, ref dyCopy, ref dzCopy);
			// Triangle height in pixels, base Y minus top Y; each scaled value times this height
			// over 100 gives a length in pixels.
			double ySideInPixels = this.boundingPoly[1].Y - this.boundingPoly[0].Y;
			double xSideInPixels = dx * ySideInPixels / (double)100;
			double ySideInPixelsCopy = dyCopy * ySideInPixels / (double)100;
			double zSideInPixels = dzCopy * ySideInPixels / (double)100;
			double zSideCopy = zSideInPixels / Math.Cos(Utils.Deg2Rad(30));
			// Dividing by cos 30° turns the second value's share of the height into the same share
			// of a side, since a side is the height over cos 30°.
			double ySideInPixelsCopy1 = ySideInPixelsCopy / Math.Cos(Utils.Deg2Rad(30));
			// At the first value's height the left side has moved right by that height times tan
			// 30°, so the point starts from there.
			double xSideInPixelsCopy = xSideInPixels * Math.Tan(Utils.Deg2Rad(30));
			Double tmpX = boundingPoly[1].X + xSideInPixelsCopy + ySideInPixelsCopy1;
			// Y rises from the base line by the first value's share of the height; a first value
			// of 100 reaches the top corner.
			Double tmpY = boundingPoly[0].Y + (boundingPoly[1].Y - boundingPoly[0].Y) - xSideInPixels;
			r.X = Utils.Round(tmpX);
			r.Y = Utils.Round(tmpY);
			return r;

		}


		/// <summary>
		/// Skips points whose color is transparent, and all points when the pointer is hidden. The
		/// GetPointerStyle event may change this point's style and color, and in Bubble style the
		/// pointer is resized to the point's radius before being drawn at the mapped pixel.
		/// </summary>
		public override void DrawValue(int index) {
			Color valueColor = this.ValueColor(index);

			if ((valueColor != Color.Transparent) && (this.Pointer.Visible)) {
				PointerStyles pointerStyle = this.Pointer.Style;

				this.Pointer.PrepareCanvas(this.Chart.Graphics3D, valueColor);
				this.OnGetPointerStyle(index, ref pointerStyle, ref valueColor);

        Point p = this.CalcPointFromValues(this.XValues[index], this.YValues[index], this.ZValues[index]);
				// PreparePointer changes Pointer's HorizSize and VertSize in place, so they keep
				// this radius until the next call changes them.
				if (this.FTernaryStyle == TernaryStyle.Bubble)
				{
					PreparePointer(index);
				}

				this.Pointer.Draw(this.Chart.Graphics3D, this.Chart.Aspect.View3D, p.X, p.Y, this.Pointer.HorizSize, this.Pointer.VertSize, valueColor, pointerStyle);
			}
		}

		/// <summary>
		/// IPolyList is cleared on each pass, so DrawAxes only sees the triangle built in this
		/// call; outside Ternary format no triangle is built here.
		/// </summary>
		public override void Draw() {
			this.IPolyList = null;
			Graphics3D g = this.Chart.Graphics3D;

			if (this.FPlotFormat == TernaryFormat.Ternary) {
				Point pOut0 = Utils.EmptyPoint;
				Point pOut1 = Utils.EmptyPoint;
				Point pOut2 = Utils.EmptyPoint;
				Rectangle iR;
        int chartHeight;
        int chartWidth;
        int xCenter;
        int sideWidth;
        int tmpHeight;
        int tmpHypotenuse;
				Rectangle chartRect = this.Chart.ChartRect;
				chartHeight = chartRect.Height;
				chartWidth = chartRect.Width;
				// iR is the largest square centered in the chart rectangle. A 400x300 rectangle
				// gives a 300 wide square, centered on the canvas X center.
				if (chartWidth > chartHeight) {
					iR = Utils.FromLTRB(g.XCenter - chartHeight / 2, chartRect.Top, g.XCenter + chartHeight / 2, chartRect.Bottom);

				}
				else {
					iR = Utils.FromLTRB(chartRect.Left, g.YCenter - chartWidth / 2, chartRect.Right, g.YCenter + chartWidth / 2);
				}

				xCenter = g.XCenter;
				// Half the square's width; tan 60° times it is the height of an equilateral
				// triangle whose base spans the square. A 200 wide square gives a height of
				// round(173.2) = 173 and a margin of (200 - 173) / 2 = 13, which centers the
				// triangle vertically.
				sideWidth = (iR.Width) / 2;
				tmpHeight = Utils.Round(Math.Tan(Utils.Deg2Rad(60)) * sideWidth);
				tmpHypotenuse = ((iR.Bottom - iR.Top) - tmpHeight) / 2;
				this.boundingPoly = new Point[3];

				{ ref Point r1 = ref this.boundingPoly[0]; r1 = new Point(xCenter, iR.Bottom - tmpHeight - tmpHypotenuse); };
				{ ref Point r2 = ref this.boundingPoly[1]; r2 = new Point(iR.Left, iR.Bottom - tmpHypotenuse); };
				{ ref Point r3 = ref this.boundingPoly[2]; r3 = new Point(iR.Right, iR.Bottom - tmpHypotenuse); };
				// B is the bottom right corner and C the bottom left, so the vertex order differs
				// from boundingPoly's.
				this.FVertexA = this.boundingPoly[0];
				this.FVertexB = this.boundingPoly[2];
				this.FVertexC = this.boundingPoly[1];
				g.Line(this.boundingPoly[0], this.boundingPoly[1]);
				g.Line(this.boundingPoly[1], this.boundingPoly[2]);
				g.Line(this.boundingPoly[2], this.boundingPoly[0]);
				// The triangle goes into IPolyList for DrawAxes, which draws sides, grids, ticks
				// and labels before base.Draw draws the points.
				this.IPolyList = (Point[][])Utils.SetLength(this.IPolyList, 1, 1, typeof(Point[]));
				this.IPolyList[this.IPolyList.GetLength(0) - 1] = this.boundingPoly;
			}
			this.DrawAxes();
			// When a color range is in use, palette colors are regenerated from each entry's
			// UpToValue.
			this.paletteLength = Palette.Count;
			if (this.UseColorRange)
			{
				this.GeneratePalette();
			}
			base.Draw();
		}

    /// <summary>
    /// Sets the color of each of the first paletteLength palette entries to the range color at its
    /// UpToValue; each entry is read, changed and stored back.
    /// </summary>
    private void GeneratePalette()
    {
      for (int t = 0; t < this.paletteLength; t++)
      {
        GridPalette item = this.Palette[t];
        item.Color = this.GetValueColorValue(item.UpToValue);
        this.Palette[t] = item;
      }
    }

    /// <summary>
    /// Tests points from the last visible index down to the first and returns the first hit, so a
    /// later point wins over an earlier one it overlaps. Returns -1 when no point is hit.
    /// </summary>
    public override int Clicked(int x, int y)
    {
      ClickedVars clicked = new ClickedVars();
      int result = -1;
      clicked.X = x;
      clicked.Y = y;
      for (int t = this.LastVisibleIndex; t >= this.FirstVisibleIndex; t--)
      {
        result = this.ClickedPoint(ref clicked, t);
        if (result != -1)
        {
          return result;
        }
      }
      return result;
    }

    /// <summary>
    /// Hit-tests one pointer. The click at x, y is checked against a box reaching HorizSize and
    /// VertSize either side of the point's pixel tmpX, tmpY, using the shape the GetPointerStyle
    /// event reports. In Bubble style the box first takes the point's radius.
    /// </summary>
    public bool ClickedPointer(int ValueIndex, int tmpX, int tmpY, int x, int y)
    {
      Point p = Utils.EmptyPoint;
      if (this.FTernaryStyle == TernaryStyle.Bubble)
      {
        this.PreparePointer(ValueIndex);
      }
      PointerStyles pointerStyle = this.DoGetPointerStyle(ValueIndex);
      // The box spans twice each size: a pointer at (50, 50) with both sizes 4 covers 46 to 54 on
      // both axes.
      Rectangle r = Utils.FromLTRB(tmpX - this.Pointer.HorizSize, tmpY - this.Pointer.VertSize, tmpX + this.Pointer.HorizSize, tmpY + this.Pointer.VertSize);
      p.X = x;
      p.Y = y;
      int midX = (r.Left + r.Right) / 2;
      int midY = (r.Top + r.Bottom) / 2;

      switch (pointerStyle)
      {
        case PointerStyles.Circle:
        case PointerStyles.Hexagon:
          return Graphics3D.PointInEllipse(p, r);
        case PointerStyles.Triangle:
          return Graphics3D.PointInTriangle(p, r.Left, r.Right, r.Bottom, r.Top);
        case PointerStyles.DownTriangle:
          return Graphics3D.PointInTriangle(p, r.Left, r.Right, r.Top, r.Bottom);
        case PointerStyles.Diamond:
          Point[] diamond = new Point[]{
                            new Point(midX, r.Top)
                            , new Point(r.Right, midY)
                            , new Point(midX, r.Bottom)
                            , new Point(r.Left, midY)};
          return Graphics3D.PointInPolygon(p, diamond);
        case PointerStyles.LeftTriangle:
          return Graphics3D.PointInHorizTriangle(p, r.Top, r.Bottom, r.Right, r.Left);
        case PointerStyles.RightTriangle:
          return Graphics3D.PointInHorizTriangle(p, r.Top, r.Bottom, r.Left, r.Right);
        default:
          // Other styles use the box with strict bounds, so a click exactly HorizSize away is a
          // miss; the Nothing style never hits.
          return (pointerStyle != PointerStyles.Nothing) && (Math.Abs(tmpX - x) < this.FPointer.HorizSize) && (Math.Abs(tmpY - y) < this.FPointer.VertSize);
      }
    }

    #endregion

    /// <summary>
    /// This setter and the three style setters below repaint only when the value actually changes;
    /// SetLinesPen, SetGradient and SetPlotFormat just store the value.
    /// </summary>
    internal void SetAxisScale(TernaryAxisScale Value)
    {
      if (this.FAxisScale != Value)
      {
        this.FAxisScale = Value;
        Repaint();
      }
    }

    internal void SetLinesPen(ChartPen Value)
    {
      this.FLinesPen = Value;
    }

    internal void SetTernaryLegendStyle(TernaryLegendStyle Value)
    {
      if (this.FTernaryLegendStyle != Value)
      {
        this.FTernaryLegendStyle = Value;
        this.Repaint();
      }
    }

    internal void SetTernaryMarkStyle(TernaryMarkStyle Value)
    {
      if (this.FTernaryMarkStyle != Value)
      {
        this.FTernaryMarkStyle = Value;
        Repaint();
      }
    }

    internal void SetTernaryStyle(TernaryStyle Value)
    {
      if (this.FTernaryStyle != Value)
      {
        this.FTernaryStyle = Value;
        Repaint();
      }
    }

    public List<string>[] GetVertexTitles()
    {
      return this.FVertexTitles;
    }

    internal void SetGradient(Gradient Value)
    {
      this.Brush.Gradient = Value;
    }

		/// <summary>
		/// Hides the base PlotFormat with the ternary format; only Ternary builds the triangle in
		/// Draw and draws the axes.
		/// </summary>
		internal new TernaryFormat PlotFormat {
			get { return this.FPlotFormat; }
			set {
				this.SetPlotFormat(value);
			}
		}

		internal void SetPlotFormat(TernaryFormat Value) {
			this.FPlotFormat = Value;
		}
		/// <summary>
		/// Moves an existing pointer to the new chart and turns off the chart's 3D view.
		/// </summary>
		protected override void SetChart(Steema.TeeChart.Chart c) {
			base.SetChart(c);
			if (this.FPointer != null) {
				this.Pointer.Chart = c;
			}
			if (this.Chart != null) {
				this.Chart.Aspect.View3D = false;
			}
		}

		protected internal override int NumSampleValues() {
			return 15;
		}
		/// <summary>
		/// One legend row per palette step when a palette is used, otherwise one row per point.
		/// </summary>
		protected internal override int CountLegendItems() {
			if (this.UsePalette) {
				return this.PaletteSteps;
			}
			return XValues.Count;
		}

    /// <summary>
    /// When all weights sum to zero, palette and range coloring are turned off before the base
    /// preparation runs, and per-point colors are enabled when no color list exists.
    /// </summary>
    protected internal override void DoBeforeDrawChart()
    {
      if (this.FWeightValues.Total == (double)0)
      {
        this.UsePalette = false;
        this.UseColorRange = false;
        if (this.Colors == null)
        {
          this.ColorEach = true;
        }
      }
      base.DoBeforeDrawChart();
    }

    /// <summary>
    /// Places the mark's left top corner at the point's mapped pixel instead of at an axis
    /// position.
    /// </summary>
    protected internal override void DrawMark(int valueIndex, string s, Steema.TeeChart.Styles.SeriesMarks.Position position)
    {
      Point p1 = this.CalcPointFromValues(this.XValues[(int)valueIndex], this.YValues[(int)valueIndex], this.ZValues[(int)valueIndex]);
      position.LeftTop.X = p1.X;
      position.LeftTop.Y = p1.Y;
      base.DrawMark(valueIndex, s, position);
    }

    /// <summary>
    /// Runs the GetPointerStyle event with the pointer's own style and color and keeps only the
    /// style, for hit testing.
    /// </summary>
    protected internal PointerStyles DoGetPointerStyle(int ValueIndex)
    {
      PointerStyles pointerStyle = this.Pointer.Style;
      Color colorValue = this.Pointer.Color;
      this.OnGetPointerStyle(ValueIndex, ref pointerStyle, ref colorValue);
      return pointerStyle;
    }

    /// <summary>
    /// The radius, rounded to whole pixels, sets both pointer sizes; 7.6 gives 8.
    /// </summary>
    protected internal void PreparePointer(int ValueIndex)
    {
      int tmpInt = Utils.Round(RadiusValues[ValueIndex]);
      this.Pointer.HorizSize = tmpInt;
      this.Pointer.VertSize = tmpInt;
    }

    /// <summary>
    /// Each sample point takes three random components, a radius of 30 minus a random part and a
    /// weight of 10 minus a random part.
    /// </summary>
    protected override void AddSampleValues(int numValues)
    {
      Series.SeriesRandom rnd = this.RandomBounds(numValues);
      
      for (int t = 0; t < numValues; t++)
      {
        this.Add((double)rnd.Random(100), (double)rnd.Random(100), (double)rnd.Random(100), (double)(30 - rnd.Random(25)), (double)(10 - rnd.Random(10)), Utils.EmptyColor);
        rnd.tmpX = rnd.tmpX + rnd.StepX;
      }
    }

    /// <summary>
    /// Scales x, y and z so they sum to 100 and records the factor. For 10, 20 and 20 the sum is 50
    /// and the factor 2, giving 20, 40 and 40. A zero sum sets all three to 0.
    /// </summary>
    protected internal void RationaliseValues(ref double x, ref double y, ref double z)
    {
      double tmpLarge = x + y + z;
      if (tmpLarge == 0)
      {
        this.FPercentCoeff = 0;
        x = 0;
        y = 0;
        z = 0;
      }
      else if (tmpLarge != 100)
      {
        this.FPercentCoeff = 100 / tmpLarge;
        x = x * this.FPercentCoeff;
        y = y * this.FPercentCoeff;
        z = z * this.FPercentCoeff;
      }
      else
      {
        this.FPercentCoeff = 1;
      }
    }

    /// <summary>
    /// For each stored triangle, draws the bottom axis along the base, the left axis from the top
    /// down to the bottom left, and the right axis from the bottom right up to the top. DrawGrids
    /// must run before DrawTicks and DrawLabels because it fills the division point arrays they
    /// read.
    /// </summary>
    protected internal void DrawAxes()
    {
      int thisLen;
      if (this.FPlotFormat == TernaryFormat.Ternary)
      {
        thisLen = this.IPolyList.GetLength(0);

        for (int t = 0; t < thisLen; t++)
        {
          this.DrawAxis(this.Chart.Axes.Bottom, this.IPolyList[t][1], this.IPolyList[t][2]);
          this.DrawAxis(this.Chart.Axes.Left, this.IPolyList[t][0], this.IPolyList[t][1]);
          this.DrawAxis(this.Chart.Axes.Right, this.IPolyList[t][2], this.IPolyList[t][0]);
          this.DrawGrids(this.IPolyList[t]);
          this.DrawTicks(this.IPolyList[t]);
          this.DrawLabels(this.IPolyList[t]);

          this.DrawVertexTitles();
        }
      }
    }

    /// <summary>
    /// Every point counts as inside the chart rectangle, because positions come from the triangle
    /// rather than the axes.
    /// </summary>
    protected override bool IsPointInChartRect(int valueIndex)
    {
      return true;
    }

    /// <summary>
    /// With no handler, style and color pass through unchanged; with one, whatever the handler
    /// leaves in the args is copied back.
    /// </summary>
    protected void OnGetPointerStyle(int valueIndex, ref PointerStyles style, ref Color aColor)
    {
      if (getPointerStyleHandler != null)
      {
        GetPointerStyleEventArgs args = new GetPointerStyleEventArgs(valueIndex, style);
        args.Color = aColor;
        getPointerStyleHandler(this, args);
        style = args.Style;
        aColor = args.Color;
      }
    }

    protected void OnClickPointer(int valueIndex, int x, int y)
    {
      if (clickPointerHandler != null) {
        clickPointerHandler(this, valueIndex, x, y);
      }
    }

    /// <summary>
    /// A's title is centered above the top corner, B's starts at the bottom right corner and C's
    /// ends at the bottom left corner. The offsets move the titles past the end labels DrawLabels
    /// writes when the axes' labels are set OnAxis.
    /// </summary>
    protected internal void DrawVertexTitles()
    {
      int verticalOffset;
      Graphics3D g = this.Chart.Graphics3D;
      Point p0 = this.VertexA;
      Point p1 = this.VertexB;
      Point p2 = this.VertexC;

      if (this.Chart.Axes.Right.Labels.OnAxis)
      {
        verticalOffset = Utils.Round(g.TextHeight("H")) + 15;
      }
      else
      {
        verticalOffset = 0;
      }
      g.TextOut(p0.X - Utils.Round(g.TextWidth(this.FVertexTitles[0][0]) / 2), p0.Y - verticalOffset, this.FVertexTitles[0][0]);
      if (this.GetHorizAxis.Labels.OnAxis)
      {
        verticalOffset = Utils.Round(g.TextHeight("H"));
      }
      else
      {
        verticalOffset = 0;
      }
      g.TextOut(p1.X, p1.Y + verticalOffset, this.FVertexTitles[1][0]);
      g.TextOut(p2.X - Utils.Round(g.TextWidth(this.FVertexTitles[2][0])), p2.Y + verticalOffset, this.FVertexTitles[2][0]);
    }

    /// <summary>
    /// Writes division labels on the visible axes: bottom values rise from B to C, left values fall
    /// from A to C, and right values fall from B to A. With Labels.OnAxis, the end values 0 and 100
    /// are also written at the corners. When the chart's GetAxisLabel handler is assigned, it may
    /// replace each interior label and receives the division index.
    /// </summary>
    protected internal void DrawLabels(Point[] Element)
    {
      DrawLabelsVars locals = new DrawLabelsVars();
      
      Graphics3D g = this.Chart.Graphics3D;

      locals.maxLabelWidth = Utils.Round(g.TextWidth(""));
      // Step between labels: with 9 bottom points it is 100 / 10 = 10, giving 10, 20 up to 90. It
      // relies on the arrays DrawGrids has just filled.
      Double flpDiv = (Double)100 / (Double)((FBottomPoints != null ? FBottomPoints.Length : 0) + 1);
      
      // Bottom Axis Labels
      if (this.Chart.Axes.Bottom.Visible && this.Chart.Axes.Bottom.Labels.Visible)
      {
        locals.tmpVal = (Double)0;
        if (this.GetHorizAxis.Labels.OnAxis)
        {
          locals.labelStr = getValStr(ref locals);
          // Bottom labels are drawn at 300 degrees when rotated; right labels use 60 degrees
          // further down.
          this.writeBottomLabel(ref locals, this.VertexB, (Double)(300), this.FRotateLabels);
        }
        for (int i = 0; i < this.FBottomPoints.Length; i++)
        {
          g.Font = this.Chart.Axes.Bottom.Labels.Font;
          locals.tmpVal = locals.tmpVal + flpDiv;
          locals.labelStr = getValStr(ref locals);
          if (this.Chart.Parent.CheckGetAxisLabelAssigned())
          {
            this.Chart.Parent.DoGetAxisLabel(this.Chart.Axes.Bottom, this, i, ref locals.labelStr);
          }
          writeBottomLabel(ref locals, this.FBottomPoints[i], (Double)(300), this.FRotateLabels);
          // The widest bottom label is kept for the unrotated right labels in writeRightLabel.
          if (locals.maxLabelWidth < g.TextWidth(locals.labelStr))
          {
            locals.maxLabelWidth = Utils.Round(g.TextWidth(locals.labelStr));
          }
        }
        if (this.GetHorizAxis.Labels.OnAxis)
        {
          locals.tmpVal = (Double)100;
          locals.labelStr = getValStr(ref locals);
          writeBottomLabel(ref locals, this.VertexC, (Double)(300), this.FRotateLabels);
        }
      }
      // Left Axis Labels
      if (this.Chart.Axes.Left.Visible && this.Chart.Axes.Left.Labels.Visible)
      {
        locals.tmpVal = (Double)100;
        if (this.Chart.Axes.Left.Labels.OnAxis)
        {
          locals.labelStr = getValStr(ref locals);
          g.TextOut(this.VertexA.X - Utils.Round(g.TextWidth(locals.labelStr)) - 5, this.VertexA.Y - Utils.Round(g.TextHeight(locals.labelStr) / 4f * 3), locals.labelStr);
        }
        for (int i = 0; i < this.FLeftPoints.Length; i++)
        {
          g.Font = this.Chart.Axes.Left.Labels.Font;
          locals.tmpVal = locals.tmpVal - flpDiv;
          locals.labelStr = getValStr(ref locals);
          if (this.Chart.Parent.CheckGetAxisLabelAssigned())
          {
            this.Chart.Parent.DoGetAxisLabel(this.Chart.Axes.Left, this, i, ref locals.labelStr);
          }
          g.TextOut(this.FLeftPoints[i].X - Utils.Round(g.TextWidth(locals.labelStr)) - 5, this.FLeftPoints[i].Y - Utils.Round(g.TextHeight(locals.labelStr) / 4f * 3), locals.labelStr);
        }
        if (this.Chart.Axes.Left.Labels.OnAxis)
        {
          locals.tmpVal = (Double)0;
          locals.labelStr = getValStr(ref locals);
          g.TextOut(this.VertexC.X - Utils.Round(g.TextWidth(locals.labelStr)) - 5, this.VertexC.Y - Utils.Round(g.TextHeight(locals.labelStr) / 4f * 3), locals.labelStr);
        }
      }

      // Right Axis Labels
      if (this.Chart.Axes.Right.Visible && this.Chart.Axes.Right.Labels.Visible)
      {
        locals.tmpVal = (Double)100;
        if (this.Chart.Axes.Right.Labels.OnAxis)
        {
          locals.labelStr = getValStr(ref locals);
          this.writeRightLabel(ref locals, VertexB, (Double)(60), this.FRotateLabels);
        }
        for (int i = 0; i < this.FRightPoints.Length; i++)
        {
          g.Font = this.Chart.Axes.Right.Labels.Font;
          locals.tmpVal = locals.tmpVal - flpDiv;
          locals.labelStr = getValStr(ref locals);
          if (this.Chart.Parent.CheckGetAxisLabelAssigned())
          {
            this.Chart.Parent.DoGetAxisLabel(this.Chart.Axes.Right, this, i, ref locals.labelStr);
          }
          writeRightLabel(ref locals, this.FRightPoints[i], (Double)(60), this.FRotateLabels);
        }
        if (this.Chart.Axes.Right.Labels.OnAxis)
        {
          locals.tmpVal = (Double)0;
          locals.labelStr = getValStr(ref locals);
          writeRightLabel(ref locals, this.VertexA, (Double)(60), this.FRotateLabels);
        }
      }
    }

    /// <summary>
    /// Draws ticks at each division point with the axis's tick pen, at the length from that axis's
    /// Ticks.Length. Bottom ticks are two short lines up along both sloping directions. Left ticks
    /// go down-right along a side and flat to the right, and right ticks go down-left and flat to
    /// the left.
    /// </summary>
    protected internal void DrawTicks(Point[] Element)
    {
      Graphics3D g = this.Chart.Graphics3D;
      for (int i = 0; i < this.FBottomPoints.Length; i++)
      {
        if (this.Chart.Axes.Bottom.Visible && this.Chart.Axes.Bottom.Ticks.Visible)
        {
          Point VerticalOffset = this.GetSideOffset(this.Chart.Axes.Bottom.Ticks.Length);
          Graphics3D canvas = this.Chart.Graphics3D;
          ChartPen datapen = this.Chart.Axes.Bottom.Ticks;
          g.Pen = datapen;

          g.Line(this.FBottomPoints[i].X, this.FBottomPoints[i].Y, this.FBottomPoints[i].X + VerticalOffset.X, this.FBottomPoints[i].Y - VerticalOffset.Y);
          g.Line(this.FBottomPoints[i].X, this.FBottomPoints[i].Y, this.FBottomPoints[i].X - VerticalOffset.X, this.FBottomPoints[i].Y - VerticalOffset.Y);
        }
        if (this.Chart.Axes.Left.Visible && this.Chart.Axes.Left.Ticks.Visible)
        {
          Point vertOffset = this.GetSideOffset(this.Chart.Axes.Left.Ticks.Length);
          Graphics3D canvas = this.Chart.Graphics3D;
          ChartPen datapen = this.Chart.Axes.Left.Ticks;
          g.Pen = datapen;

          g.Line(this.FLeftPoints[i].X, this.FLeftPoints[i].Y, this.FLeftPoints[i].X + vertOffset.X, this.FLeftPoints[i].Y + vertOffset.Y);
          g.Line(this.FLeftPoints[i].X, this.FLeftPoints[i].Y, this.FLeftPoints[i].X + this.Chart.Axes.Left.Ticks.Length, this.FLeftPoints[i].Y);
        }
        if (this.Chart.Axes.Right.Visible && this.Chart.Axes.Right.Ticks.Visible)
        {
          Point VerticalOffset = this.GetSideOffset(this.Chart.Axes.Right.Ticks.Length);
          Graphics3D canvas = this.Chart.Graphics3D;
          ChartPen datapen = this.Chart.Axes.Right.Ticks;
          g.Pen = datapen;

          // Right point i sits at the same height as left point Length - 1 - i, so that left
          // point's Y sets the tick row.
          g.Line(this.FRightPoints[i].X, this.FLeftPoints[this.FBottomPoints.Length - 1 - i].Y, this.FRightPoints[i].X - VerticalOffset.X, this.FRightPoints[i].Y + VerticalOffset.Y);
          g.Line(this.FRightPoints[i].X, this.FLeftPoints[this.FBottomPoints.Length - 1 - i].Y, this.FRightPoints[i].X - this.Chart.Axes.Right.Ticks.Length, this.FLeftPoints[this.FBottomPoints.Length - 1 - i].Y);
        }
      }
    }

    /// <summary>
    /// Draws one side with the axis pen and, when a title is set, writes it. The title of a
    /// horizontal axis that is not OtherSide is centered below the side. A vertical axis title is
    /// rotated 60 degrees to the left of its side, or 300 degrees to the right when OtherSide is
    /// set.
    /// </summary>
    protected internal void DrawAxis(Axis aAxis, Point StarPoint, Point EndPoint)
    {
      int tmpInt, tmpInt2;
      int tmpInt3, tmpInt4;
      if (aAxis.Visible)
      {
        Graphics3D canvas = this.Chart.Graphics3D;
        canvas.Pen = aAxis.AxisPen;
        canvas.Line(StarPoint, EndPoint);
        if (aAxis.Title.Visible && (!Utils.IsNullOrEmpty(aAxis.Title.Text)))
        {
          canvas.Font = aAxis.Title.Font;
          Point VerticalOffset;
          tmpInt = Utils.Round(canvas.TextWidth(aAxis.Title.Text));
          tmpInt2 = canvas.FontHeight;
          if ((aAxis.Horizontal) && (!aAxis.OtherSide))
          {
            tmpInt3 = StarPoint.X + (EndPoint.X - StarPoint.X) / 2 - tmpInt / 2;
            tmpInt4 = StarPoint.Y + Utils.Round(tmpInt2 * 0.5) + aAxis.Labels.Font.Size;
            canvas.TextOut(tmpInt3, tmpInt4, aAxis.Title.Text);
          }
          else
          {
            if (!aAxis.Horizontal && !aAxis.OtherSide)
            {
              // GetVectorLocation at 50 percent gives the side's midpoint; the title is then
              // shifted by half its width along the slope and further out by the font height.
              Point tmpPoint = this.GetVectorLocation(EndPoint, StarPoint, 50);
              VerticalOffset = this.GetSideOffset(tmpInt / 2);
              tmpPoint.X = tmpPoint.X - VerticalOffset.X - Utils.Round(tmpInt2 * 1.4);
              tmpPoint.Y = tmpPoint.Y + VerticalOffset.Y;
              VerticalOffset = this.GetSideOffset(aAxis.Labels.Font.Size * 3);
              canvas.RotateLabel(tmpPoint.X - VerticalOffset.X, tmpPoint.Y - VerticalOffset.Y, aAxis.Title.Caption, 60);
            }
            else if (!aAxis.Horizontal && aAxis.OtherSide)
            {
              Point tmpPoint = this.GetVectorLocation(StarPoint, EndPoint, 50);
              VerticalOffset = this.GetSideOffset(tmpInt / 2);
              tmpPoint.X = tmpPoint.X - VerticalOffset.X + Utils.Round(tmpInt2 * 1.6);
              tmpPoint.Y = tmpPoint.Y - VerticalOffset.Y;
              VerticalOffset = this.GetSideOffset(aAxis.Labels.Font.Size * 3);
              canvas.RotateLabel(tmpPoint.X + VerticalOffset.X, tmpPoint.Y - VerticalOffset.Y, aAxis.Title.Caption, 300);
            }
          }

        }
      }
    }

    /// <summary>
    /// Returns the point PercentOffset percent along the segment, using integer arithmetic. When
    /// EndPoint lies up and left of StarPoint the percent counts from StarPoint; for the other
    /// sloping sides used here it counts from EndPoint. For example, (100,100) to (50,0) at 10
    /// gives (95,90), and (0,100) to (50,0) at 10 gives (45,10).
    /// </summary>
    protected internal Point GetVectorLocation(Point StarPoint, Point EndPoint, int PercentOffset)
    {
      int tmpInt;
      int tmpInt2;
      int tmpInt3, tmpInt4;
      Point Result = Utils.EmptyPoint;
      if (EndPoint.X > StarPoint.X)
      {
        tmpInt = StarPoint.X;
      }
      else
      {
        tmpInt = EndPoint.X;
      }

      if (EndPoint.Y > StarPoint.Y)
      {
        tmpInt2 = StarPoint.Y;
      }
      else
      {
        tmpInt2 = EndPoint.Y;
      }
      tmpInt3 = tmpInt + Math.Abs(EndPoint.X - StarPoint.X) - (Math.Abs(EndPoint.X - StarPoint.X) * PercentOffset) / 100;
      if ((EndPoint.X < StarPoint.X) && (EndPoint.Y < StarPoint.Y))
      {
        tmpInt4 = tmpInt2 + Math.Abs(EndPoint.Y - StarPoint.Y) - (Math.Abs(EndPoint.Y - StarPoint.Y) * PercentOffset) / 100;
      }
      else
      {
        tmpInt4 = tmpInt2 + (Math.Abs(EndPoint.Y - StarPoint.Y) * PercentOffset) / 100;
      }
      Result.X = tmpInt3;
      Result.Y = tmpInt4;
      return Result;
    }

    /// <summary>
    /// Splits a length into the two legs of a 60 degree slope, round(cos 60° × h) across and
    /// round(sin 60° × h) down; 10 gives (5, 9).
    /// </summary>
    protected internal Point GetSideOffset(int Hypoteneuse)
    {
      Point Result = Utils.EmptyPoint;
      int tmpInt = Utils.Round(Math.Cos(Utils.Deg2Rad(60)) * Hypoteneuse);
      int tmpInt2 = Utils.Round(Math.Sin(Utils.Deg2Rad(60)) * Hypoteneuse);
      Result.X = tmpInt;
      Result.Y = tmpInt2;
      return Result;
    }

    /// <summary>
    /// Divides each side into equal parts and draws grid lines through them. The part count is 10
    /// when the bottom axis increment is 0; otherwise it is 100 over the increment, kept only when
    /// it divides 100 and is not 1. An increment of 20 gives 5 parts and 4 interior points per
    /// side, while 30 gives 3 and falls back to 10.
    /// </summary>
    protected internal void DrawGrids(Point[] Element)
    {
      int tmpInt;

      Graphics3D canvas = this.Chart.Graphics3D;

      if (this.Chart.Axes.Bottom.Increment == 0)
      {
        tmpInt = 10;
      }
      else
      {
        tmpInt = this.getRoundedAxisIncr(Utils.Round(100 / this.Chart.Axes.Bottom.Increment));
      }

      // Each array gets one point per interior division, the part count minus 1.
      FLeftPoints = (Point[])Utils.SetLength(FLeftPoints, tmpInt - 1, typeof(Point));
      FRightPoints = (Point[])Utils.SetLength(FLeftPoints, tmpInt - 1, typeof(Point));
      FBottomPoints = (Point[])Utils.SetLength(FLeftPoints, tmpInt - 1, typeof(Point));

      for (int i = 0; i < tmpInt - 1; i++)
      {
        Point tmpPoint = Utils.EmptyPoint;
        // Bottom point i sits (n - 1 - i)/n of the base away from C, so index 0 is nearest B; with
        // n = 10 it is 9/10 of the way along.
        int tmpX = Utils.Round(Element[1].X + (double)Math.Abs(i - (tmpInt - 1)) / tmpInt * (Element[2].X - Element[1].X));
        tmpPoint.X = tmpX;
        tmpPoint.Y = Element[1].Y;
        ref Point f0 = ref FBottomPoints[i]; f0 = tmpPoint;
        // Left and right points sit (i + 1)/n along their sides, the left ones counted from A
        // toward C and the right ones from B toward A.
        ref Point f1 = ref FLeftPoints[i]; f1 = GetVectorLocation(Element[1], Element[0], Utils.Round((double)(i + 1) / tmpInt * 100));
        ref Point f2 = ref FRightPoints[i]; f2 = GetVectorLocation(Element[2], Element[0], Utils.Round((double)(i + 1) / tmpInt * 100));

        Graphics3D g = this.Chart.Graphics3D;
        ChartPen datapen = this.Chart.Axes.Bottom.Grid;
        // The bottom axis grid pen is the only pen set in this method, so all three families of
        // lines below use it.
        g.Pen = datapen;
      }
      // Bottom-axis lines run parallel to the right side, right-axis lines parallel to the left
      // side, and left-axis lines are horizontal, each line joining matching division points.
      for (int i = 0; i < FLeftPoints.Length; i++)
      {
        if (this.Chart.Axes.Bottom.Visible && this.Chart.Axes.Bottom.Grid.Visible)
        {
          canvas.Line(FBottomPoints[i].X, FBottomPoints[i].Y, FLeftPoints[i].X, FLeftPoints[i].Y);
        }
        if (this.Chart.Axes.Right.Visible && this.Chart.Axes.Right.Grid.Visible)
        {
          canvas.Line(FBottomPoints[i].X, FBottomPoints[i].Y, FRightPoints[i].X, FRightPoints[i].Y);
        }
        if (this.Chart.Axes.Left.Visible && this.Chart.Axes.Left.Grid.Visible)
        {
          canvas.Line(FLeftPoints[FLeftPoints.Length - 1 - i].X, FLeftPoints[FLeftPoints.Length - 1 - i].Y, FRightPoints[i].X, FLeftPoints[FLeftPoints.Length - 1 - i].Y);
        }
      }
    }

    /// <summary>
    /// Counts back from the last palette entry: with 10 entries and LegendEvery 2, legend row 1
    /// maps to entry 10 - 2 - 1 = 7.
    /// </summary>
    private int LegendPaletteIndex(int LegendIndex)
    {
      return this.Palette.Count - (this.LegendEvery * LegendIndex) - 1;
    }

    /// <summary>
    /// A newline separates mark parts when marks are multi-line, and a space otherwise.
    /// </summary>
    private string getLineSeparator()
    {
      if (!this.Marks.MultiLine)
      {
        return " ";
      }

      return ('\n').ToString();

    }

    /// <summary>
    /// Mark text is the three values joined by spaces. Long appends the radius and the weight, each
    /// after a space. LongLabelled puts each after a line separator and the caption text for radius
    /// or weight.
    /// </summary>
    private void GetMarkText(Series series, GetSeriesMarkEventArgs e)
    {
      string tmpSeparator1;
      string tmpSeparator2;

      string[] valueStrs = new string[]{
                            XValues[(int)e.ValueIndex].ToString()
                            , " "
                            , YValues[(int)e.ValueIndex].ToString()
                            , " "
                            , ZValues[(int)e.ValueIndex].ToString()};

      e.MarkText = String.Concat(valueStrs);

      if (this.FTernaryMarkStyle == TernaryMarkStyle.Long || this.FTernaryMarkStyle == TernaryMarkStyle.LongLabelled)
      {
        tmpSeparator1 = " ";
        tmpSeparator2 = " ";
        if (this.FTernaryMarkStyle == TernaryMarkStyle.LongLabelled)
        {
          tmpSeparator1 = this.getLineSeparator() + Texts.TernaryMarkRadius + " ";
          tmpSeparator2 = this.getLineSeparator() + Texts.TernaryMarkWeight + " ";
        }

        string[] longValues = new string[]{
                            (string)tmpSeparator1
                            , RadiusValues[(int)e.ValueIndex].ToString()
                            , (string)tmpSeparator2
                            , WeightValues[(int)e.ValueIndex].ToString()};
        e.MarkText = e.MarkText + String.Concat(longValues);
      }
    }

    /// <summary>
    /// Legend symbols are filled without the series gradient; the base preparation is not called.
    /// </summary>
    protected override void PrepareLegendCanvas(Graphics3D g, int valueIndex, ref Color backColor, ref ChartBrush aBrush)
    {
      aBrush.Gradient.Visible = false;
    }

    /// <summary>
    /// Returns -1 for an index of -1 or one past the value count. Otherwise it tests the point's
    /// pixel position against the pointer shape. With the pointer hidden, only an exact pixel match
    /// counts as a hit.
    /// </summary>
    private int ClickedPoint(ref ClickedVars Clicked, int Index)
    {
      bool sayes;
      int result = -1;
      int count = this.XValues.Count;
      if (Index >= count)
      {
        sayes = true;
      }
      else
      { 
        sayes = (Index == -1); 
      }

      if (!sayes)
      {
        Point plotPoint = this.CalcPointFromValues(this.XValues[Index], this.YValues[Index], this.ZValues[Index]);
        Clicked.tmpX = plotPoint.X;
        Clicked.tmpY = plotPoint.Y;
        // A pointer hit also raises ClickPointer before returning. A miss still counts when the
        // click lands exactly on the point's pixel.
        if (this.FPointer.Visible && this.ClickedPointer(Index, Clicked.tmpX, Clicked.tmpY, Clicked.X, Clicked.Y))
        {
          this.OnClickPointer(Index, Clicked.X, Clicked.Y);
          return Index;
        }
        else if (Clicked.tmpX == Clicked.X && Clicked.tmpY == Clicked.Y)
        {
          result = Index;
        }
      }
      return result;
    }

    /// <summary>
    /// Keeps a division count only when it divides 100 evenly and is not 1, and uses 10 for
    /// anything else: 4 stays 4, while 3 or 1 gives 10.
    /// </summary>
    private int getRoundedAxisIncr(int desiredIncr)
    {
      if (desiredIncr == 1 || !(100 % desiredIncr == 0))
      {
        return 10;
      }
      else 
      {
        return desiredIncr;
      }
    }

    /// <summary>
    /// Percent scale prints the value as it is; Unit scale divides it by 100 with one decimal, so
    /// 30 becomes "0.3".
    /// </summary>
    private string getValStr(ref DrawLabelsVars DrawLabels)
    {
      if (this.FAxisScale == TernaryAxisScale.Unit)
      {
        return (DrawLabels.tmpVal / 100).ToString("0.0");
      }
      else
      {
        return DrawLabels.tmpVal.ToString();
      }
    }

    /// <summary>
    /// Rotated labels are anchored half their width to the right of the point; unrotated ones are
    /// centered on it, 2 pixels below.
    /// </summary>
    private void writeBottomLabel(ref DrawLabelsVars DrawLabels, Point location, Double angle, bool rotate)
    {
      Graphics3D g = this.Chart.Graphics3D;
      if (rotate)
      {
        g.RotateLabel(location.X + Utils.Round(g.TextWidth(DrawLabels.labelStr) / 2f), location.Y, DrawLabels.labelStr, angle);
      }
      else
      {
        g.TextOut(location.X - Utils.Round(g.TextWidth(DrawLabels.labelStr) / 2f), location.Y + 2,DrawLabels.labelStr);
      }
    }

    /// <summary>
    /// Rotated labels start 2 pixels left of and 5 above the point. Unrotated ones are shifted
    /// right by the widest bottom label and raised by three quarters of their height.
    /// </summary>
    private void writeRightLabel(ref DrawLabelsVars DrawLabels, Point location, Double angle, bool rotate)
    {
      Graphics3D g = this.Chart.Graphics3D;
      if (rotate)
      {
        g.RotateLabel(location.X - 2, location.Y - 5, DrawLabels.labelStr, angle);
      }
      else
      {
        g.TextOut(location.X + DrawLabels.maxLabelWidth - 5, location.Y - Utils.Round(g.TextHeight(DrawLabels.labelStr) / 4f * 3), DrawLabels.labelStr);
      }
    }

    /// <summary>
    /// Shows each of X, Y and Z as a percent of its own list's absolute total, joined by spaces; X
    /// = 20 with an X total of 200 shows 10. When the mandatory list's absolute total is 0, it
    /// returns 100 in PercentFormat instead.
    /// </summary>
    private string CalcPercentSt(ref LegendStringVars LegendString)
    {
      string tmpStr;
      Double totPercent;

      if (mandatory.TotalABS == 0)
      {
        totPercent = 100;
        return totPercent.ToString(this.PercentFormat);
      }

      string[] xyzStrs = new string[]{
        (100
        * XValues[LegendString.ValueIndex]
        / XValues.TotalABS).ToString(this.PercentFormat)
        , " "
        , (100
        * YValues[LegendString.ValueIndex]
        / YValues.TotalABS).ToString(this.PercentFormat)
        , " "
        , (100
        * ZValues[LegendString.ValueIndex]
        / ZValues.TotalABS).ToString(this.PercentFormat)};

      tmpStr = String.Concat(xyzStrs);

      return tmpStr;
    }

    /// <summary>
    /// Click state: X and Y are the clicked pixel, and tmpX and tmpY are the tested point's pixel.
    /// </summary>
    internal struct ClickedVars
    {
      public int tmpX;
      public int tmpY;
      public int X;
      public int Y;
    }

    /// <summary>
    /// Label state shared by DrawLabels and its helpers: the current text, the current value and
    /// the widest bottom label width.
    /// </summary>
    internal struct DrawLabelsVars
    {
      public string labelStr;
      public int maxLabelWidth;
      public Double tmpVal;
    }

    internal struct LegendStringVars
    {
      public int ValueIndex;
    }

  }
}
