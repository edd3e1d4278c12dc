/*
 * Exports pond outlet structures to an InRoads project by building each one as an InRoads
 * transition named after its label and recording it in the project's transition map. The base
 * exporter drives the work, using this class for the domain element type, the "Manholes" table
 * name and the design-data step, which is passed straight through.
 */
#region Namespaces

using Syrofen.StormSewer.Support.InRoads.Export;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DaoInterop;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Support.InRoads;

#endregion

namespace Syrofen.InRoads.Export
{
    public class SyrofenInRoadsPondOutletStructureExporter : InRoadsDomainElementExporter
    {
        #region Overridden/Private Methods

        public SyrofenInRoadsPondOutletStructureExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, bool syncMode)
            : base(proj, processor, dataSet, syncMode)
        {
        }

        protected override InRoadsElement CreateElement(string label)
        {
            var newElement = new InRoadsTransition();
            // The label becomes the element's name, which is also the key under which it is added
            // to the transition map.
            newElement.Name = label;

            ProjectData.TransitionMap.Add(newElement.Name, newElement);
            return newElement;
        }

        protected override DomainElementType GetDomainElementType()
        {
            return DomainElementType.PondOutletStructureElementManager;
        }

        protected override string GetElementTable()
        {
            // Pond outlet structures share the Manholes table name rather than having a table of
            // their own.
            return "Manholes";
        }

        #region Design Tables

        protected override void ExportDesignData(DaoDatabase db)
        {
            // Nothing is added to the base design-table export.
            base.ExportDesignData(db);
        }

        #endregion

        #endregion
    }
}
