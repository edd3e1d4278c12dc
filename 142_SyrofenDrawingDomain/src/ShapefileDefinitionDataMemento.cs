using Syrofen.Drawing;
using Syrofen.Drawing.Domain;
using Syrofen.Support.Cad;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

/// <summary>
/// Snapshot of a shapefile background layer's settings, filled by SetState from the layer's
/// interface properties and read back only inside this assembly. The constructor is internal, so
/// only code in the assembly creates one. The private setters leave SetState as the only way to
/// change the values.
/// </summary>
public class ShapefileDefinitionDataMemento
{
    internal ShapefileDefinitionDataMemento()
    {
    }

    public void SetState(IBackgroundLayerShapefileDefinitionData shapefileData)
    {
        // Each value is taken as the interface returns it; DataSets and DisplayListIDs are arrays,
        // so the memento holds whatever array references the layer hands out.
        BackgroundLayerType = shapefileData.BackgroundLayerType;
        DataSets = shapefileData.DataSets;
        DefaultColor = shapefileData.DefaultColor;
        DisplayListIDs = shapefileData.DisplayListIDs;
        Extents = shapefileData.Extents;
        Filename = shapefileData.Filename;
        FillColor = shapefileData.FillColor;
        FillFigure = shapefileData.FillFigure;
        IsVisibleStateModified = shapefileData.IsVisibleStateModified;
        // The layer's LengthUnit is kept under the name ShapefileLengthUnit.
        ShapefileLengthUnit = shapefileData.LengthUnit;
        LineColor = shapefileData.LineColor;
        LineWidth = shapefileData.LineWidth;
        PointLayerIndex = shapefileData.PointLayerIndex;
        RelativePath = shapefileData.RelativePath;
        Symbol = shapefileData.Symbol;
        SymbolSize = shapefileData.SymbolSize;
        Transparency = shapefileData.Transparency;
        Visible = shapefileData.Visible;
    }

    /// <summary>
    /// The internal getters let restore code in the assembly read the snapshot, while outside
    /// callers can only call SetState.
    /// </summary>
    internal BackgroundLayerType BackgroundLayerType { get; private set; }
    internal IVectorFileDataSet[] DataSets { get; private set; }
    internal bool DefaultColor { get; private set; }
    internal uint[] DisplayListIDs { get; private set; }
    internal GeometryRectangle Extents { get; private set; }
    internal string Filename { get; private set; }
    internal int FillColor { get; private set; }
    internal bool FillFigure { get; private set; }
    internal bool IsVisibleStateModified { get; private set; }
    internal Unit ShapefileLengthUnit { get; private set; }
    internal int LineColor { get; private set; }
    internal double LineWidth { get; private set; }
    internal int PointLayerIndex { get; private set; }
    internal string RelativePath { get; private set; }
    internal DrawingSymbol Symbol { get; private set; }
    internal double SymbolSize { get; private set; }
    internal double Transparency { get; private set; }
    internal bool Visible { get; private set; }
}
