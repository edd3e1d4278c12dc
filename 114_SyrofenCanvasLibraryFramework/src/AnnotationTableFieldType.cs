/*
 * Lists the four kinds of annotation table field, numbered 0 to 3.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public enum AnnotationTableFieldType
    {
        DomainElementField = 0,
        ModelingElementField = 1,
        ResultElementField = 2,
        CustomElementField = 3
    }
}
