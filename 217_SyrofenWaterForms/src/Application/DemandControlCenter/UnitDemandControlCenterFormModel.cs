/*
 * Specializes the demand control center for unit demands. It supplies the table editor models, the
 * cross-element field list over each element type's unit demand loads, and the count field names
 * the base class asks for. New rows are routed by element type to the matching per-type table
 * editor. The element form it creates is flagged as a unit-demand form. The cross-element manager
 * is bound to the demand alternative of the scenario that is active when it is built.
 */
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Water.Forms.EditorModel.DemandControlCenter;
using Syrofen.Water.Forms.Support.Domain;
using Syrofen.Support.Support;


namespace Syrofen.Water.Forms.Application.DemandControlCenter
{
    public class UnitDemandControlCenterFormModel : DemandControlCenterFormModelBase
    {
        #region Construction
        public UnitDemandControlCenterFormModel(IApplicationModel aapplicationModel, LayoutControllerBase layoutController,
            IParentFormUIModel parentFormUIModel)
            : base("UnitDemandControlCenterFormModel", aapplicationModel, layoutController, parentFormUIModel)
        {

        }
        #endregion

        /// <summary>
        /// Returning false marks this model as the unit-demand variant rather than the general
        /// demand control center.
        /// </summary>
        public override bool IsDemandControlCenter
        {
            get { return false; }
        }

        /// <summary>
        /// Sends a batch add to the table editor for junctions, hydrants, tanks or surge tanks. Any
        /// other element type id matches no case and adds nothing.
        /// </summary>
        protected override void AddDemand(int id, int domainElementTypeId)
        {
            switch ((DomainElementType)domainElementTypeId)
            {
                case DomainElementType.IdahoJunctionElementManager:
                    {
                        JunctionDemandControlCenterTableEditorModel.BatchAddNew(id);
                        break;
                    }
                case DomainElementType.IdahoHydrantElementManager:
                    {
                        HydrantsDemandControlCenterTableEditorModel.BatchAddNew(id);
                        break;
                    }
                case DomainElementType.IdahoTankElementManager:
                    {
                        TankDrmandControlCenterTableEditorModel.BatchAddNew(id);
                        break;
                    }
                case DomainElementType.SurgeTank:
                    {
                        SurgeTankDemandControlCenterTableEditorModel.BatchAddNew(id);
                        break;
                    }
            }
        }
        protected override DemandControlCenterTableEditorModelBase NewDemandControlCenterTableEditorModel(int domainElementTypeId)
        {
            // A positive type id gets a fully wired editor. Zero or a negative id gets an editor
            // with no element type behind it: a NullCrossElementFieldListManager, null pattern,
            // element and load managers, and type id 0.
            if (domainElementTypeId > 0)
            {
                IDomainProject project = this.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
                return new UnitDemandControlCenterTableEditorModel(NewCrossElementDemandsManager(domainElementTypeId),
                    "unitDemandControlCenter",
                    project.NumericPresentationManager,
                    project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager),
                    project.DomainDataSet.DomainElementManager(domainElementTypeId),
                    this.DomainApplicationModel,
                    domainElementTypeId,
                    project.DomainDataSet.SupportElementManager((int)SupportElementType.UnitDemandLoadElementManager),
                    this.ParentFormUIModel);
            }
            else
            {
                return new UnitDemandControlCenterTableEditorModel(
                    new NullCrossElementFieldListManager(),
                    "unitDemandControlCenter",
                    this.DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                    null,
                    null,
                    DomainApplicationModel,
                    0,
                    null, this.ParentFormUIModel);
            }
        }
        protected override ICrossElementFieldListManager NewCrossElementDemandsManager(int domainElementTypeId)
        {
            IDomainProject project = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
            // The active scenario decides whose demand data is listed. For example, if it maps the
            // demand alternative type to alternative 7, the list is built over the unit demand
            // loads of alternative 7.
            IScenario scenario = (IScenario)project.ScenarioManager.Element(project.ScenarioManager.ActiveScenarioID);

            IAlternativeManager demandAlternatives = project.DomainDataSet.AlternativeManager("Demand");
            
            int demandAlternativeId = scenario.AlternativeID(demandAlternatives.AlternativeType().Id);

            IDomainElementManager unitDemandElementManager = project.DomainDataSet.DomainElementManager(domainElementTypeId);
            // Lists the UnitDemandLoadCollection field of the given element type under the Demand
            // alternative, passing a new, empty FilterContextCollection.
            ICrossElementFieldListManager crossElementFieldListManager = unitDemandElementManager.CrossElementFieldListManager("UnitDemandLoadCollection", "Demand", demandAlternativeId, null, new FilterContextCollection());
            return crossElementFieldListManager;
        }
        protected override DemandElementFormModel NewDemandElementFormModel()
        {
            // Passing true makes the created element form report IsUnitDemand as true.
            return new DemandElementFormModel(this.DomainApplicationModel, true, this.ParentFormUIModel);
        }

        /// <summary>
        /// Name of the count field this variant hands to the base class; it is paired with the
        /// alternative type name returned below.
        /// </summary>
        protected override string CollectionCountFieldName
        {
            get { return "UnitDemandLoadCollectionCount"; }
        }

        protected override string CollectionCountAlternativeTypeName
        {
            get { return "Demand"; }
        }
    }
}
