/*
 * Gathers topology and geometry for every link element type in a storm sewer project and returns
 * them together as contour support data. The constructor only forwards its dependencies to the
 * base contour model.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Support.Contours;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Application.Contours
{
    // Stub just overrides a method so we can provide something specific to storm sewers.
    public class StormSewerContourUserControlModel : ContourUserControlModel
    {
        public StormSewerContourUserControlModel(IDomainApplicationModel domainApplicationModel, IFeatureManager featureManager, InitializeFieldsDelegate fieldsInitializingDelegate, InitializeFieldsList initializeFieldsList, GetContourElementTypesDelegate getContourElementTypes)
            : base(domainApplicationModel, featureManager, fieldsInitializingDelegate, initializeFieldsList, getContourElementTypes)
        {
        }

        /// <summary>
        /// The result is typed as object, so code that reads it must cast it back to
        /// StormSewerSupportDataContainer.
        /// </summary>
        protected override object GetContourElementTypeSupportData(IDomainProject domainProject)
        {
            HmIDCollection linkElementTypeIDs = QuerySupportLibrary.GetLinkElementTypeIDs(domainProject);
            IHmIDToObjectDictionary linkStartNodes, linkStopNodes, nodeLinks;
            // The link type IDs fetched above scope this query, which fills start-node, stop-node
            // and node-to-link dictionaries.
            QuerySupportLibrary.GetTopologyForAllNodesAndLinks(domainProject, linkElementTypeIDs, out linkStartNodes, out linkStopNodes, out nodeLinks);
            // Passing the same link type IDs makes the geometry cover the same link types as the
            // topology.
            IHmIDToObjectDictionary linkGeometries = QuerySupportLibrary.GetGeometryForAllLinks(domainProject, linkElementTypeIDs);
            return new StormSewerContourElementType.StormSewerSupportDataContainer(linkStartNodes, linkStopNodes, nodeLinks, linkGeometries);
        }
    }
}
