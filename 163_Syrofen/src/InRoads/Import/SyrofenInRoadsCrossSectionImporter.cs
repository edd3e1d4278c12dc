/*
 * Imports cross-section nodes. The base class writes the common node data first; the element's
 * downstream link is then checked for a positive injected storm flow, which is registered with the
 * import project against the element being written. User-defined fields are copied last. The
 * elements come from the project's cross-section map, which the enumerator override walks.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Import;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.InRoads.Import
{
    public class SyrofenInRoadsCrossSectionImporter : InRoadsNodeImporter
    {
        // InRoadsImporter builds this one with the import
        // project and its cross-section processor.
        public SyrofenInRoadsCrossSectionImporter(InRoadsImportProject pProj, Syrofen.StormSewer.Support.InRoads.InRoadsElementProcessor processorData)
            : base(pProj, processorData, Syrofen.Domain.DomainElementType.CrossSectionNodeElementManager)
        {
        }

        /// <summary>
        /// InitializeData runs before base.SetData so the cross-section's own values are ready when
        /// the shared fields are written. pElement must be an InRoadsCrossSection, or the cast
        /// yields null.
        /// </summary>
        protected override void SetData(InRoadsElement pElement)
        {
            var pNode = pElement as InRoadsCrossSection;
            pNode.InitializeData();
            base.SetData(pElement);

            InRoadsLink pLink;

            if (pNode.DownstreamLink != null)
            {
                pLink = pNode.DownstreamLink;
                if (pLink != null && pLink.InjStormFlow > 0.0)
                {
                    double injectionStormFlow;

                    IDomainElementManager pElementManager;

                    pElementManager = ImportProject.DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);

                    //set the injection flow
                    injectionStormFlow = pLink.InjStormFlow;
                    if (injectionStormFlow > 0.0)
                    {
                        // CurrentId is the element being written, so the flow is attached to this
                        // cross section, but the manager handed over is the manhole element
                        // manager.
                        ImportProject.AddInjStormFlow(injectionStormFlow, pElementManager, CurrentId);
                    }
                }
            }


            ImportUDXFields(pElement);
        }

        protected override IDictionaryEnumerator GetEnumerator()
        {
            return (ImportProject.CrossSectionMap.GetEnumerator());
        }
    }
}
