using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{
  /// <summary></summary>
  public class BackArrowRadRibbonBackstageItem : Telerik.Windows.Controls.RadRibbonBackstageItem
  {
    #region Constructors

    /// <summary></summary>
    public BackArrowRadRibbonBackstageItem(Color normalColor, Color highlightColor)
    {
      NormalColor = normalColor;
      HighlightColor = highlightColor;
      ButtonMetricsCalculated = false;
      IsMouseOverBackButton = false;

      InitializeEvents();
    }

    #endregion Constructors

    #region Event Handlers

    /// <summary></summary>
    private void BackArrowRadRibbonBackstageItem_Loaded(object sender, RoutedEventArgs e)
    {
      // A fixed height of 80 gives a diameter of 36 and a radius of 18 once the metrics are
      // recalculated.
      Height = 80;
      CalculateButtonMetrics();
    }
    
    #endregion Event Handlers

    #region Overrides

    /// <summary></summary>
    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
    {
      base.OnRenderSizeChanged(sizeInfo);
      
      // The circle and arrow scale with ActualHeight, so they have to be recomputed on every
      // resize.
      CalculateButtonMetrics();
    }

    /// <summary></summary>
    protected override void ChangeVisualState(bool useTransitions)
    {
      // This base method MUST be overwritten and MUST NOT call the base method

      // The reason for this is that when the base method runs mouse over, mouse out, etc.
      // actions are recognized and the VisualStateManager is called.  This renders the
      // back arrow button invisible because the backstage button does not have the
      // VisualStateManager set up properly.
    }

    /// <summary></summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      // The hover state must be updated before InvalidateVisual, so that OnRender picks the
      // matching pen and brush.
      UdpateIsMouseOverBackButton(e);

      InvalidateVisual();
    }

    /// <summary></summary>
    protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
    {
      // If the left mouse button is released on the Syrofen.Methods backstage area (i.e.,
      // the background area of the Telerik RadRibbonBackstageItem), then we want to handle
      // the event so that the backstage area is not closed.  Thus, if the mouse is up within
      // the background area, mark the left mouse button click event as handled (and do
      // nothing else because that will allow the backstage to stay open).  If the mouse up is
      // within the back arrow button, then the backstage area will be closed naturally, which
      // is what we want.  Thus, if the mouse up is within the back arrow button region, don't
      // set the event as handled.

      if (!IsMouseOverBackButton)
      {
        // The base handler is never called, so the back arrow closes the backstage only through
        // whatever handling happens further along the route.
        e.Handled = true;
      }
    }

    /// <summary></summary>
    protected override void OnRender(DrawingContext drawingContext)
    {
      // OnRender or a mouse move can come before Loaded, so the metrics are computed lazily.
      // Before layout, ActualHeight may be 0, which gives a zero-size button.
      if (!ButtonMetricsCalculated)
      {
        CalculateButtonMetrics();
      }

      Pen pen = IsMouseOverBackButton ? HighlightPen : NormalPen;
      // The pen is the ring outline only, and the arrow below is filled with no stroke.
      drawingContext.DrawEllipse(null, pen, ButtonCenter, Radius, Radius);
      Brush brush = IsMouseOverBackButton ? HighlightBrush : NormalBrush;
      DrawPolygon(drawingContext, brush, null, ArrowPoints, FillRule.EvenOdd);
    }

    #endregion Overrides

    #region Methods
    
    /// <summary></summary>
    private void InitializeEvents()
    {
      Loaded += BackArrowRadRibbonBackstageItem_Loaded;
    }

    /// <summary></summary>
    private void CalculateButtonMetrics()
    {
      // For ActualHeight 80: the diameter is 36, the radius 18, and the centre sits at (39, 36), a
      // 3-pixel left margin plus one diameter. This is a full diameter in, not a radius, so there
      // is space around the ring.
      Diameter = ActualHeight * 0.45;
      Radius = Diameter / 2;
      // The Point is used for drawing and the GeometryPoint for hit testing; both must always hold
      // the same centre.
      m_buttonCenter.X = m_buttonCenterGP.X = 3 + Diameter;
      m_buttonCenter.Y = m_buttonCenterGP.Y = Diameter;

      // With radius 18, dA is 3.6 and the pen width is about 2.55, since 0.7071 ≈ 1/√2 turns the
      // diagonal into a perpendicular thickness.
      double dA = 0.2 * Radius; // Diagonal length
      double dAHalf = dA / 2;
      double teardrop1Y = ButtonCenter.Y - Radius * 0.4;
      double teardrop2Y = ButtonCenter.Y + Radius * 0.4;

      PenWidth = dA * 0.7071;
      // Both pens are dropped so they are rebuilt with the new PenWidth the next time they are
      // read. The brushes depend only on the colours, so they are kept.
      m_normalPen = null;
      m_highlightPen = null;

      // The nine points run clockwise from the arrow tip on the left, through the upper barb,
      // along the shaft to its right end, and back through the lower barb. The figure is symmetric
      // about ButtonCenter.Y.
      ArrowPoints = new Point[]
      {
        new Point(ButtonCenter.X - Radius * 0.50,     ButtonCenter.Y),
        new Point(ButtonCenter.X - Radius * 0.20,     teardrop1Y),
        new Point(ButtonCenter.X - Radius * 0.20 + dA, teardrop1Y),
        new Point(ButtonCenter.X - Radius * 0.275,    ButtonCenter.Y - dAHalf * 0.7071),
        new Point(ButtonCenter.X + Radius * 0.6,      ButtonCenter.Y - dAHalf * 0.7071),
        new Point(ButtonCenter.X + Radius * 0.6 ,     ButtonCenter.Y + dAHalf * 0.7071),
        new Point(ButtonCenter.X - Radius * 0.275,    ButtonCenter.Y + dAHalf * 0.7071),
        new Point(ButtonCenter.X - Radius * 0.20 + dA, teardrop2Y),
        new Point(ButtonCenter.X - Radius * 0.20,     teardrop2Y)
      };

      ButtonMetricsCalculated = true;
    }

    /// <summary></summary>
    private void DrawPolygon(DrawingContext drawingContext, Brush brush, Pen pen,
      Point[] points, FillRule fillRule)
    {
      StreamGeometry streamGeometry = new StreamGeometry();
      streamGeometry.FillRule = fillRule;

      using (StreamGeometryContext streamGeometryContext = streamGeometry.Open())
      {
        // The figure is closed and filled, so the last point joins back to the tip without a
        // repeated point. At least one point is required.
        streamGeometryContext.BeginFigure(points[0], true, true);
        // isSmoothJoin is false, which keeps the barb corners sharp.
        streamGeometryContext.PolyLineTo(points.Skip(1).ToArray(), true, false);
      }

      drawingContext.DrawGeometry(brush, pen, streamGeometry);
    }

    /// <summary></summary>
    private void UdpateIsMouseOverBackButton(MouseEventArgs e)
    {
      if (!ButtonMetricsCalculated)
      {
        CalculateButtonMetrics();
      }

      Point mousePoint = e.MouseDevice.GetPosition(this);
      double distanceBetweenPoints = MathLibrary.CalculateLineLength(ButtonCenterGP, new GeometryPoint(mousePoint.X, mousePoint.Y));
      // The hit area is the whole disc inside the ring, boundary included, not just the ring's
      // outline.
      IsMouseOverBackButton = distanceBetweenPoints <= Radius;
    }

    #endregion Methods

    #region Properties

    /// <summary></summary>
    private Point ButtonCenter
    {
      get { return m_buttonCenter; }
    }

    /// <summary></summary>
    private GeometryPoint ButtonCenterGP
    {
      get { return m_buttonCenterGP; }
    }

    /// <summary></summary>
    private Point[] ArrowPoints
    {
      get;
      set;
    }
    
    /// <summary></summary>
    private Pen NormalPen
    {
      get
      {
        if (m_normalPen == null)
        {
          m_normalPen = new Pen(NormalBrush, PenWidth);
        }

        return m_normalPen;
      }
    }

    /// <summary></summary>
    private Pen HighlightPen
    {
      get
      {
        if (m_highlightPen == null)
        {
          m_highlightPen = new Pen(HighlightBrush, PenWidth);
        }

        return m_highlightPen;
      }
    }

    /// <summary></summary>
    private Brush NormalBrush
    {
      get
      {
        if (m_normalBrush == null)
        {
          m_normalBrush = new System.Windows.Media.SolidColorBrush(NormalColor);
        }

        return m_normalBrush;
      }
    }

    /// <summary></summary>
    private Brush HighlightBrush
    {
      get
      {
        if (m_highlightBrush == null)
        {
          m_highlightBrush = new System.Windows.Media.SolidColorBrush(HighlightColor);
        }

        return m_highlightBrush;
      }
    }

    /// <summary></summary>
    private Color NormalColor
    {
      get;
      set;
    }

    /// <summary></summary>
    private Color HighlightColor
    {
      get;
      set;
    }

    /// <summary></summary>
    private double Radius
    {
      get;
      set;
    }

    /// <summary></summary>
    private double Diameter
    {
      get;
      set;
    }

    /// <summary></summary>
    private double PenWidth
    {
      get;
      set;
    }

    /// <summary></summary>
    private bool ButtonMetricsCalculated
    {
      get;
      set;
    }

    /// <summary></summary>
    private bool IsMouseOverBackButton
    {
      get;
      set;
    }

    #endregion Properties

    #region Variables

    /// <summary></summary>
    private Brush m_normalBrush;
    
    /// <summary></summary>
    private Brush m_highlightBrush;

    /// <summary></summary>
    private Pen m_normalPen;

    /// <summary></summary>
    private Pen m_highlightPen;

    /// <summary></summary>
    private Point m_buttonCenter;

    /// <summary></summary>
    private GeometryPoint m_buttonCenterGP;

    #endregion Variables
  }
}
