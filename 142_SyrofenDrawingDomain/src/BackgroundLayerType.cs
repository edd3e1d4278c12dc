/// <summary>
/// Lists background layer kinds; the first nine take implicit values 0 to 8 and the rest are
/// numbered 9 to 22, so all values are distinct.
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
    BingMap,
    IModelGeometry = 9,
    SewerCAD = 10,
    ShapeObjectPoint = 11,
    ShapeObjectPolygon = 12,
    ShapeObjectPolyline = 13,
    Shapefile = 14,
    Standard = 15,
    StormCAD = 16,
    VectorArc = 17,
    VectorCircle = 18,
    VectorEllipse = 19,
    VectorFile = 20,
    WaterCAD = 21,
    vDocFile = 22,
}
