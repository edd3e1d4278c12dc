/*
 * Draws one cross section at a time on a single-layer canvas, pulling the shape's dimensions from
 * the data loader by id. The constructor builds the canvas and its layer once.
 * UpdateToCrossSectionShape then clears the layer and dispatches on the shape to an Add method.
 * That method loads the matching data object, adds a typed canvas object under the layer's next
 * free ID, passes it each dimension's formatter and display unit, and finally its geometry. The
 * canvas and layer created here are shared by every later call and exposed through the Canvas
 * property.
 */
using Syrofen.CanvasLibrary.Framework;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.Support.CrossSections
{
  public class CrossSectionCanvasManager : ICrossSectionCanvasManager
  {
    private ICrossSectionDataLoader m_crossSectionDataLoader;

    private ICanvas                 m_canvas;

    private ICanvasLayer m_canvasLayer;

    #region Constructors

    /// <summary>
    /// The loader is stored before InitializeCanvas runs; the canvas itself needs only the
    /// presentation manager.
    /// </summary>
    public CrossSectionCanvasManager(ICrossSectionDataLoader crossSectionDataLoader, NumericPresentationManager npm)
    {
      m_crossSectionDataLoader = crossSectionDataLoader;

      InitializeCanvas(npm);
    }

    #endregion

    #region ICrossSectionCanvasManager Members

    public ICanvas Canvas
    {
      get { return m_canvas; }
    }

    /// <summary>
    /// Clearing first keeps at most one cross-section object on the layer; a shape value outside
    /// the five handled cases leaves the layer empty, the same result as UpdateToNoCrossSection.
    /// </summary>
    public void UpdateToCrossSectionShape(int id, CrossSectionShape crossSectionShape)
    {
      UpdateToNoCrossSection();

      switch (crossSectionShape)
      {
        case CrossSectionShape.Rectangular:
          AddNewRectangularCrossSectionCanvasObject(id);
          break;
        case CrossSectionShape.Circular:
          AddNewCircularCrossSectionCanvasObject(id);
          break;
        case CrossSectionShape.Trapezoidal:
          AddNewTrapezoidalCrossSectionCanvasObject(id);
          break;
        case CrossSectionShape.Parabolic:
          AddNewParabolicCrossSectionCanvasObject(id);
          break;
        case CrossSectionShape.Irregular:
          AddNewIrregularCrossSectionCanvasObject(id);
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Removes every object from the single layer; the canvas and the layer themselves stay in
    /// place for the next shape.
    /// </summary>
    public void UpdateToNoCrossSection()
    {
      CanvasLayer.RemoveAllCanvasObjects();
    }

    #endregion

    #region Properties

    private ICrossSectionDataLoader CrossSectionDataLoader
    {
      get { return m_crossSectionDataLoader; }
    }

    private ICanvasLayer CanvasLayer
    {
      get { return m_canvasLayer; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Must run before any update call, since CanvasLayer stays null until AddLayer returns; the
    /// clear leaves the new layer empty.
    /// </summary>
    private void InitializeCanvas(NumericPresentationManager npm)
    {
      m_canvas = new Canvas(1, npm, null);

      m_canvasLayer = m_canvas.AddLayer(1);

      UpdateToNoCrossSection();
    }

    private void AddNewRectangularCrossSectionCanvasObject(int id)
    { 
      RectangularCrossSectionData rectangularCrossSectionData = CrossSectionDataLoader.GetRectangularCrossSectionData(id);

      IRectangularCrossSectionCanvasObject rcsco = CanvasLayer.AddCanvasObjectAs<IRectangularCrossSectionCanvasObject>(CanvasObjectType.RectangularCrossSectionCanvasObject, CanvasLayer.GetNextAvailableID());

      // Each formatter is dereferenced for its DisplayUnit, so a data object whose span or rise
      // formatter is null throws NullReferenceException here, before any geometry is set.
      rcsco.UpdateDimensionUnits(rectangularCrossSectionData.SpanNumericFormatter, rectangularCrossSectionData.SpanNumericFormatter.DisplayUnit, rectangularCrossSectionData.RiseNumericFormatter, rectangularCrossSectionData.RiseNumericFormatter.DisplayUnit);

      // Geometry is passed after the units, in span-then-rise order matching the unit arguments.
      rcsco.UpdateGeometry(rectangularCrossSectionData.Span, rectangularCrossSectionData.Rise);
    }

    private void AddNewCircularCrossSectionCanvasObject(int id)
    {
      CircularCrossSectionData circularCrossSectionData = CrossSectionDataLoader.GetCircularCrossSectionData(id);

      ICircularCrossSectionCanvasObject circularCanvasObject = CanvasLayer.AddCanvasObjectAs<ICircularCrossSectionCanvasObject>(CanvasObjectType.CircularCrossSectionCanvasObject, CanvasLayer.GetNextAvailableID());

      // Same pattern as the rectangular case with a single dimension; for example, data built with
      // the parameterless CircularCrossSectionData constructor has a null formatter and fails on
      // this line.
      circularCanvasObject.UpdateDimensionUnits(circularCrossSectionData.DiameterNumericFormatter, circularCrossSectionData.DiameterNumericFormatter.DisplayUnit);

      circularCanvasObject.UpdateGeometry(circularCrossSectionData.Diameter);
    }

    private void AddNewTrapezoidalCrossSectionCanvasObject(int id)
    {
      TrapezoidalCrossSectionData trapezoidalCrossSectionData = CrossSectionDataLoader.GetTrapezoidalCrossSectionData(id);
      
      ITrapezoidalCrossSectionCanvasObject trapezoidalCanvasObject = CanvasLayer.AddCanvasObjectAs<ITrapezoidalCrossSectionCanvasObject>(CanvasObjectType.TrapezoidalCrossSectionCanvasObject, CanvasLayer.GetNextAvailableID());

      // Units go in rise, bottom width, left slope, right slope order, and UpdateGeometry below
      // takes the values in that same order.
      trapezoidalCanvasObject.UpdateDimensionUnits(trapezoidalCrossSectionData.RiseNumericFormatter, trapezoidalCrossSectionData.RiseNumericFormatter.DisplayUnit, trapezoidalCrossSectionData.BottomWidthNumericFormatter, trapezoidalCrossSectionData.BottomWidthNumericFormatter.DisplayUnit, trapezoidalCrossSectionData.LeftSideSlopeNumericFormatter, trapezoidalCrossSectionData.LeftSideSlopeNumericFormatter.DisplayUnit, trapezoidalCrossSectionData.RightSideSlopeNumericFormatter, trapezoidalCrossSectionData.RightSideSlopeNumericFormatter.DisplayUnit);
      
      trapezoidalCanvasObject.UpdateGeometry(trapezoidalCrossSectionData.Rise, trapezoidalCrossSectionData.BottomWidth, trapezoidalCrossSectionData.LeftSideSlope, trapezoidalCrossSectionData.RightSideSlope);
    }

    private void AddNewParabolicCrossSectionCanvasObject(int id)
    {
      ParabolicCrossSectionData parabolicCrossSectionData = CrossSectionDataLoader.GetParabolicCrossSectionData(id);
      
      IParabolicCrossSectionCanvasObject parabolicCanvasObject = CanvasLayer.AddCanvasObjectAs<IParabolicCrossSectionCanvasObject>(CanvasObjectType.ParabolicCrossSectionCanvasObject, CanvasLayer.GetNextAvailableID());

      parabolicCanvasObject.UpdateDimensionUnits(parabolicCrossSectionData.SpanNumericFormatter, parabolicCrossSectionData.SpanNumericFormatter.DisplayUnit, parabolicCrossSectionData.RiseNumericFormatter, parabolicCrossSectionData.RiseNumericFormatter.DisplayUnit);
      
      parabolicCanvasObject.UpdateGeometry(parabolicCrossSectionData.Span, parabolicCrossSectionData.Rise);
    }

    private void AddNewIrregularCrossSectionCanvasObject(int id)
    {
      IrregularCrossSectionData irregularCrossSectionData = CrossSectionDataLoader.GetIrregularCrossSectionData(id);
      
      IIrregularCrossSectionCanvasObject irregularCanvasObject = CanvasLayer.AddCanvasObjectAs<IIrregularCrossSectionCanvasObject>(CanvasObjectType.IrregularCrossSectionCanvasObject, CanvasLayer.GetNextAvailableID());

      // Station and elevation formatters cover both axes; the geometry call then passes the two
      // bank stations and the station-elevation pairs unchanged from the loader.
      irregularCanvasObject.UpdateDimensionUnits(irregularCrossSectionData.StationNumericFormatter, irregularCrossSectionData.StationNumericFormatter.DisplayUnit, irregularCrossSectionData.ElevationNumericFormatter, irregularCrossSectionData.ElevationNumericFormatter.DisplayUnit);

      irregularCanvasObject.UpdateGeometry(irregularCrossSectionData.LeftBankStation, irregularCrossSectionData.RightBankStation, irregularCrossSectionData.StationElevationPairs);
    }

    #endregion
  }
}
