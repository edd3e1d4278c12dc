/*
 * Carries polyline editing arguments alongside the application model: two delegates that report
 * the element's shape and whether a Z column exists. Both properties invoke their delegate on
 * every read, so callers get the current answer rather than a value captured at construction.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

namespace Syrofen.Framework.EditorModel
{
    public class PolylineGeometryCollectionArguments : CollectionEventArgs
    {
        public PolylineGeometryCollectionArguments(IApplicationModel applicationModel, GetDomainElementShapeDelegate domainElementShapeDelegate, GetDoesPolylineHaveZColumnDelegate doesPolylineHaveZColumnDelegate) : base(applicationModel)
        {
            DomainElementShapeDelegate = domainElementShapeDelegate;
            DoesPolylineHaveZColumnDelegate = doesPolylineHaveZColumnDelegate;
        }

        public DomainElementShapeType DomainElementShape { get { return DomainElementShapeDelegate(); } }

        public bool HasZColumn { get { return DoesPolylineHaveZColumnDelegate(); } }

        private GetDomainElementShapeDelegate DomainElementShapeDelegate { get; set; }

        private GetDoesPolylineHaveZColumnDelegate DoesPolylineHaveZColumnDelegate { get; set; }
    }
}
