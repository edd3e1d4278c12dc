/*
 * Exports transition nodes as InRoads manhole records in the "Manholes" table, building on the
 * node exporter. CreateElement registers each transition by label in the project's transition map.
 * SetData sets the rim elevation from either the ground or the top elevation.
 * CurrentElementIsValid then decides from the transition's incoming and outgoing conduit lists
 * whether it is exported. Every transition, whether accepted or rejected, gets a warning.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.DataObjects;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.StormSewer.Support.InRoads.Data;

namespace Syrofen.StormSewer.Support.InRoads.Export
{
    public class InRoadsTransitionExporter : InRoadsNodeExporter
    {
        public InRoadsTransitionExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, bool syncMode)
            : base(proj, processor, dataSet, syncMode)
        {
        }

        protected override DomainElementType GetDomainElementType()
        {
            return DomainElementType.Transition;
        }

        protected override InRoadsElement CreateElement(string label)
        {
            InRoadsTransition trans = new InRoadsTransition();
            trans.Name = label;
            
            ProjectData.TransitionMap.Add(trans.Name, trans);

            return trans;
        }

        protected override void SetData()
        {
            base.SetData();

            InRoadsTransition trans = CurrentInRoadsElement as InRoadsTransition;

            double rimElev;

            // When this flag is set the rim follows the ground elevation; otherwise the stored top
            // elevation is used.
            bool setToGround = (bool)Processor.GetValue("Physical_SetTopToGroundElevation", CurrentId);

            if (setToGround)
            {
                rimElev = (double)Processor.GetValue("Physical_GroundElevation", CurrentId);
            }
            else
            {
                rimElev = (double)Processor.GetValue("Physical_TopElevation", CurrentId);
            }

            trans.RimElevation = rimElev;
            
        }

        protected override string GetElementTable()
        {
            return "Manholes";

        }

        protected override bool CurrentElementIsValid()
        {
            InRoadsTransition t = CurrentInRoadsElement as InRoadsTransition;

            // A transition with both incoming and outgoing conduits gets the InRoadsLinkTransition
            // warning and is rejected.
            if (t.IncomingConduits.Count != 0 &&
                t.OutgoingConduits.Count != 0)
            {
                ProjectData.AddNotification(
                (int)DomainElementType.Transition,
                CurrentId,
                NotificationLevel.Warning,
                "InRoadsLinkTransition",
                "InRoads");
                
                return false;
            }

            // Any other transition, including one with no conduits at all, is accepted, but it
            // still gets a general transition-export warning.
            ProjectData.AddNotification(
                (int)DomainElementType.Transition,
                CurrentId,
                NotificationLevel.Warning,
                "InRoadsTransitionExport",
                "InRoads");
            
            return true;

        }
    }

} // end namespace
