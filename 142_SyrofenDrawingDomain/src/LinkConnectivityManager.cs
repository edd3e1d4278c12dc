/*
 * Decides whether a link of a given element type may join a start element and a stop element. The
 * ElementIdentifier overload and the type-only check both funnel into the seven-argument overload.
 * That overload first rejects polygon endpoints, unless a subclass enables them, and then defers
 * to an overridable hook that accepts everything by default.
 */
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
    public class LinkConnectivityManager
    {
        public LinkConnectivityManager()
	    {}

        public bool IsLinkConnectionValid(int linkElementTypeID, ElementIdentifier startElement, ElementIdentifier stopElement, bool includeLinkCountTest, ILabeledElementDomainProject project)
        {
            return IsLinkConnectionValid(linkElementTypeID, startElement.ElementTypeID, startElement.ID, stopElement.ElementTypeID, stopElement.ID, includeLinkCountTest, project);
        }

        public bool IsLinkConnectionValid(int linkElementTypeID, int startElementTypeID, int startElementID, int stopElementTypeID, int stopElementID, bool includeLinkCountTest, ILabeledElementDomainProject project)
        {
            // The polygon rejection applies only when both type IDs are positive. If either is
            // zero or negative, no element manager is looked up and the call goes straight to
            // IsLinkConnectionValidImpl, so start type 0 with a polygon stop type is not rejected
            // here.
            if (!SupportsLinkConnectionsToPolygons)
            {
                if (startElementTypeID >0 && stopElementTypeID > 0)
                {
                    if (GetManager(startElementTypeID, project).DomainElementType().DomainElementShapeType() == DomainElementShapeType.Polygon)
                    {
                        return false;
                    }

                    if (GetManager(stopElementTypeID, project).DomainElementType().DomainElementShapeType() == DomainElementShapeType.Polygon)
                    {
                        return false;
                    }
                }
            }

            return IsLinkConnectionValidImpl(linkElementTypeID, startElementTypeID, startElementID, stopElementTypeID, stopElementID, includeLinkCountTest, project);
        }


        /// <summary>
        /// Passes zero for both element IDs and false for the link-count test, so only element
        /// types decide the result.
        /// </summary>
        public virtual bool IsLinkConnectionValidForElementType(int linkElementTypeID, int startElementTypeID, int stopElementTypeID, ILabeledElementDomainProject project)
        {
            return IsLinkConnectionValid(linkElementTypeID, startElementTypeID, 0, stopElementTypeID, 0, false, project);
        }

        #region Implementation

        protected IDomainElementManager GetManager(int elementTypeID, ILabeledElementDomainProject project)
        {
            return project.DomainDataSet.DomainElementManager(elementTypeID);
        }

        /// <summary>
        /// The base rule accepts any pair that passed the polygon check; element IDs and
        /// includeLinkCountTest are not consulted.
        /// </summary>
        protected virtual bool IsLinkConnectionValidImpl(int linkElementTypeID, int startElementTypeID, int startElementID, int stopElementTypeID, int stopElementID, bool includeLinkCountTest, ILabeledElementDomainProject project)
        {
            return true;
        }

        /// <summary>
        /// Polygon endpoints stay rejected unless a subclass overrides this to return true.
        /// </summary>
        protected virtual bool SupportsLinkConnectionsToPolygons
        {
            get { return false; }
        }

        #endregion // Implementation
    }
}
