/*
 * Exports property-connection elements from the domain data set to the InRoads "Manholes" table,
 * each one written as an InRoads transition. As overrides of InRoadsNodeExporter, CreateElement
 * builds the transition and registers it by label in the project's property-connection map.
 * SetData copies the ground elevation into both rim and elevation, and the invert elevation into
 * both invert in and invert out. CurrentElementIsValid rejects a connection that has conduits on
 * both sides and records a notification whether the element passes or not.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Export;

namespace Syrofen.InRoads.Export
{
    public class SyrofenInRoadsPropertyConnectionExporter : InRoadsNodeExporter
    {
        public SyrofenInRoadsPropertyConnectionExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, bool syncMode)
            : base(proj, processor, dataSet, syncMode)
        {
        }

        protected override DomainElementType GetDomainElementType()
        {
            return DomainElementType.PropertyConnectionElementManager;
        }

        protected override InRoadsElement CreateElement(string label)
        {
            InRoadsTransition inrElement = new InRoadsTransition();
            inrElement.Name = label;
            // The new transition is registered under its label in
            // ProjectData.PropertyConnectionMap before it is returned, so the map holds every
            // element this exporter creates.
            ProjectData.PropertyConnectionMap.Add(inrElement.Name, inrElement);
            return inrElement;
        }

        protected override void SetData()
        {
            // The base node data is set first, then the transition-specific elevations below are
            // filled for the same current element.
            base.SetData();
            InRoadsTransition inrTransition = CurrentInRoadsElement as InRoadsTransition;
            // GetValue returns an object that is unboxed straight to double, so a null or
            // non-double value throws here instead of giving a default.
            double elev = (double)Processor.GetValue("Physical_GroundElevation", CurrentId);
            inrTransition.RimElevation = elev;
            // A property connection has a single elevation and a single invert, so each value
            // fills both of the paired InRoads fields.
            inrTransition.Elevation = elev;
            double val = (double)Processor.GetValue("Physical_InvertElevation", CurrentId);
            inrTransition.InvertIn = val;
            inrTransition.InvertOut = val;
        }

        protected override string GetElementTable()
        {
            return "Manholes";
        }

        protected override bool CurrentElementIsValid()
        {
            InRoadsTransition inrTransition = CurrentInRoadsElement as InRoadsTransition;
            // Rejects only connections with conduits on both sides; for example 1 incoming and 0
            // outgoing passes, while 1 and 1 fails with an error notification.
            if (inrTransition.IncomingConduits.Count != 0 && inrTransition.OutgoingConduits.Count != 0)
            {
                ProjectData.AddNotification((int)DomainElementType.PropertyConnectionElementManager, CurrentId, Syrofen.Support.User.NotificationLevel.Error,
                    "InRoadsLinkPropertyConnection", "InRoads");
                return false;
            }
            //export is successful.. add export message
            ProjectData.AddNotification((int)DomainElementType.PropertyConnectionElementManager, CurrentId, Syrofen.Support.User.NotificationLevel.Error,
               "InRoadsPropertyConnectionExport", "InRoads");

            return true;
        }
    }
}
