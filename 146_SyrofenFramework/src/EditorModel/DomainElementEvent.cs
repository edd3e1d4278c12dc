/*
 * Declares two parameterless delegates, one returning a bool and one a shape type.
 */
using Syrofen.Domain;

namespace Syrofen.Framework.EditorModel
{
    public delegate bool GetDoesPolylineHaveZColumnDelegate();
    public delegate DomainElementShapeType GetDomainElementShapeDelegate();
}
