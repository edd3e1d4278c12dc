/*
 * Imports transitions from the project's transition map as transition nodes, rejecting any that
 * should be treated as headwalls. Ground and top elevation both come from the rim elevation, and
 * structure elevation design is turned off.
 */
using System.Collections;

using Syrofen.Framework;
using Syrofen.StormSewer.Support.InRoads.Data;


namespace Syrofen.StormSewer.Support.InRoads.Import
{
    public class InRoadsTransitionImporter : InRoadsNodeImporter
    {
        // InRoadsImporter builds this one with the import
        // project and its transition processor.
        public InRoadsTransitionImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData)
            : base(pProj, processorData, Syrofen.Domain.DomainElementType.Transition)
        {
        }

        protected override void SetData(InRoadsElement pElement)
        {
            InRoadsTransition pTransition = pElement as InRoadsTransition;
            // InitializeData is called on the transition before base.SetData, so the base node
            // fields are written after it has run.
            pTransition.InitializeData();
            base.SetData(pElement);

            SetValue("Physical_GroundElevation", CurrentId, pTransition.RimElevation);
            SetValue("Physical_TopElevation", CurrentId, pTransition.RimElevation);

            SetValue("Design_DesignStructureElevation", CurrentId, false);
        }

        protected override IDictionaryEnumerator GetEnumerator()
        {
            return ImportProject.TransitionMap.GetEnumerator();
        }

        protected override bool IsValid(InRoadsElement pElement)
        {
           // A transition is rejected when ShouldTreatAsHeadwall is true; unlike the gutter
           // importer, no notification is filed and nothing is added to InvalidElements here.
           return !(pElement as InRoadsTransition).ShouldTreatAsHeadwall();
        }
    }
}
