/*
 * Exports pump nodes into the InRoads "Pumps" table. For each pump it also creates a companion
 * manhole named "MH-" plus the pump label and links the two both ways: the manhole's ReferencePump
 * points to the pump, and the pump's ManholeID holds the manhole name. Pumps add no result fields
 * and write no element-specific design columns.
 */
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Export;
using Syrofen.Support.Support;

namespace Syrofen.InRoads.Export
{
    public class SyrofenInRoadsPumpExporter : InRoadsNodeExporter
    {
        public SyrofenInRoadsPumpExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, SyrofenInRoadsManholeExporter manholeExporter, bool syncMode)
            : base(proj, processor, dataSet, syncMode)
        {
            _manholeExporter = manholeExporter;
        }

        private SyrofenInRoadsManholeExporter _manholeExporter;
        /// <summary>
        /// Holds the companion manhole made by the most recent CreateElement call; each call
        /// replaces it.
        /// </summary>
        private InRoadsManhole _currentManhole;

        protected override InRoadsElement CreateElement(string label)
        {
            InRoadsPump newElement = new InRoadsPump();
            newElement.Name = label;
            ProjectData.PumpMap.Add(newElement.Name, newElement);

            // For example, label "P-1" gives a manhole named "MH-P-1", and the pump's ManholeID is
            // set to "MH-P-1".
            _currentManhole = new InRoadsManhole();
            _currentManhole.Name = "MH-" + label;

            // A manhole already labelled "MH-" plus this pump's label would share this key in
            // ManholeMap.
            ProjectData.ManholeMap.Add(_currentManhole.Name, _currentManhole);

            _currentManhole.ReferencePump = newElement;
            newElement.ManholeID = _currentManhole.Name;

            return newElement;
        }

        protected override DomainElementType GetDomainElementType()
        {
            return DomainElementType.PumpElementManager;
        }

        protected override string GetElementTable()
        {
            return "Pumps";
        }

        protected override void InitializeResultsFields()
        {
            return;
        }

        protected override void ExportDesignData(DaoDatabase db)
        {
            base.ExportDesignData(db);
        }

        protected override void ExportElementSpecificDesignData(DaoRecordset recordset)
        {
            return;
        }

        protected SyrofenInRoadsManholeExporter ManholeExporter
        {
            get { return _manholeExporter; }
            set { _manholeExporter = value; }
        }

        protected InRoadsManhole CurrentManhole
        {
            get { return _currentManhole; }
            set { _currentManhole = value; }
        }
    }
}
