/// <summary>
/// Kinds of source a background layer can be loaded from.
/// </summary>
public enum BackgroundLayerType
{
    DXF,
    ShpLine,
    ShpPoint,
    ShpPolygon,
    Image,
    DgnDb,
    DgnV8,
    iModel,
    BingMap
}
