/*
 * Routes demand control center work for water networks to per-element-type table editors.
 * AddDemand maps a domain element type id onto one of the table editor models and batch-adds the
 * given id there. NewDemandControlCenterTableEditorModel builds a table editor whose values come
 * from NewCrossElementDemandsManager. That manager is resolved from the current project's active
 * scenario and the demand alternative that scenario uses, so the scenario in force when the editor
 * is built decides which demands it lists.
 */
using Syrofen.Water.Forms.EditorModel.DemandControlCenter;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Domain;

namespace Syrofen.Water.Forms.Application.DemandControlCenter
{
    public class DemandControlCenterFormModel : DemandControlCenterFormModelBase
    {
        public DemandControlCenterFormModel(IApplicationModel aapplicationModel, LayoutControllerBase layoutController, IParentFormUIModel parentFormUIModel)
            : base("DemandControlCenterFormModel", aapplicationModel, layoutController, parentFormUIModel)
        {
        }

        public override bool IsDemandControlCenter
        {
            get { return true; }
        }

        /// <summary>
        /// Casts the raw type id to DomainElementType and batch-adds the id to the matching table
        /// editor; any type not listed in the switch falls through and nothing is added, with no
        /// error.
        /// </summary>
        protected override void AddDemand(int id, int domainElementTypeId)
        {
            DomainElementType elementType = (DomainElementType)domainElementTypeId;
            switch (elementType)
            {
                case DomainElementType.IdahoHydrantElementManager:
                    HydrantsDemandControlCenterTableEditorModel.BatchAddNew(id);
                    break;

                case DomainElementType.IdahoTankElementManager:
				    TankDrmandControlCenterTableEditorModel.BatchAddNew(id);
                    break;

                case DomainElementType.SurgeTank:
                    SurgeTankDemandControlCenterTableEditorModel.BatchAddNew(id);
                    break;

                // Junctions and PBV elements share one table, so a PBVElementManager id lands in
                // JunctionDemandControlCenterTableEditorModel just as a junction id does.
                case DomainElementType.IdahoJunctionElementManager:
                case DomainElementType.PBVElementManager:
                    JunctionDemandControlCenterTableEditorModel.BatchAddNew(id);
                    break;
            }
        }

        /// <summary>
        /// A positive type id yields an editor wired to that type's element manager, the pattern
        /// support manager and the active demand alternative's field list. Zero or a negative id
        /// yields an editor with a NullCrossElementFieldListManager, null managers and type id 0.
        /// </summary>
        protected override DemandControlCenterTableEditorModelBase NewDemandControlCenterTableEditorModel(int domainElementTypeId)
        {
            if (domainElementTypeId > 0)
            {
                IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
                return new DemandControlCenterTableEditorModel(NewCrossElementDemandsManager(domainElementTypeId), "demandControlCenter", project.NumericPresentationManager, project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager), project.DomainDataSet.DomainElementManager(domainElementTypeId), DomainApplicationModel, domainElementTypeId, ParentFormUIModel);
            }
            return new DemandControlCenterTableEditorModel(new NullCrossElementFieldListManager(), "demandControlCenter", DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, null, null, DomainApplicationModel, 0, ParentFormUIModel);
        }

        protected override ICrossElementFieldListManager NewCrossElementDemandsManager(int domainElementTypeId)
        {
            IDomainProject project = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
            // Finds the active scenario, then the Demand alternative it points at; if the active
            // scenario uses demand alternative 7, the "DemandCollection" field list is requested
            // for alternative 7.
            IScenario activeScenario = (IScenario)project.ScenarioManager.Element(project.ScenarioManager.ActiveScenarioID);
            IAlternativeManager alternativeManager = project.DomainDataSet.AlternativeManager("Demand");
            int activeDemandAltId = activeScenario.AlternativeID(alternativeManager.AlternativeType().Id);

            IDomainElementManager domainElementManager = project.DomainDataSet.DomainElementManager(domainElementTypeId);
            ICrossElementFieldListManager crossElementDemandsManager = domainElementManager.CrossElementFieldListManager("DemandCollection", "Demand", activeDemandAltId, null, new FilterContextCollection());
 
            return crossElementDemandsManager;
        }

        protected override DemandElementFormModel NewDemandElementFormModel()
        {
            return new DemandElementFormModel(this.DomainApplicationModel, false, this.ParentFormUIModel);
        }


        /// <summary>
        /// These names match the "DemandCollection" and "Demand" names used when the cross-element
        /// demands manager is built.
        /// </summary>
        protected override string CollectionCountFieldName
        {
            get { return "DemandCollectionCount"; }
        }

        protected override string CollectionCountAlternativeTypeName
        {
            get { return "Demand"; }
        }
    }
}
