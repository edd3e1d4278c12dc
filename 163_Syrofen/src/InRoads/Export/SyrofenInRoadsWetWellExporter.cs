/*
 * Exports wet-well elements to InRoads by writing each one as a manhole. The base exporter drives
 * the export and calls back into this class for three things: creating each element, getting the
 * domain element type and getting the target table. No wet-well record type is written.
 */
using Syrofen.Domain;
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Export;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Support.User;

namespace Syrofen.InRoads.Export
{
    public class SyrofenInRoadsWetWellExporter : InRoadsDomainElementExporter
    {
        public SyrofenInRoadsWetWellExporter(
            InRoadsExporterProject proj,
            InRoadsElementProcessor processor,
            IDomainDataSet dataSet,
            bool syncMode)
            : base(proj, processor, dataSet, syncMode)
        { }

        protected override InRoadsElement CreateElement(
            string label)
        {
            InRoadsManhole newElement = new InRoadsManhole();
            newElement.Name = label;

            // Registers the new manhole under its label in the project's manhole map, alongside
            // the other manholes being exported.
            ProjectData.ManholeMap.Add(newElement.Name, newElement);
            // Raises a warning for the current wet well each time one is created, recording that
            // it was exported as a manhole.
            ProjectData.AddNotification(
                (int)DomainElementType.WetWellElementManager,
                CurrentId,
                NotificationLevel.Warning,
                "InRoadsWetWellExportedAsManhole",
                "InRoads");

            return newElement;
        }

        protected override DomainElementType GetDomainElementType()
        {
            return DomainElementType.WetWellElementManager;
        }

        protected override string GetElementTable()
        {
            // Wet wells go to the manholes table, matching the manhole object built in
            // CreateElement.
            return "Manholes";
        }

        /// <summary>
        /// This method exports Design Data.
        /// </summary>
        protected override void ExportDesignData(
          Syrofen.Domain.DaoInterop.DaoDatabase db)
        {
            base.ExportDesignData(db);
        }

    }
}
