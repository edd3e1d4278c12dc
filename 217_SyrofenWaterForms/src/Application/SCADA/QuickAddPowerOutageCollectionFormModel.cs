/*
 * Backs a collection editor form for power outage rows. New rows are filled by a multiple-element
 * selection in the drawing. Zooming selects and frames every existing pipe and pump listed in the
 * edited outage's element collection. The constructor snapshots four highlight flags from the
 * feature manager, and the refresh methods pass the matching flag to
 * SCADAFormsHighlightingLibrary, either for a collection field list manager or for this element
 * id. DomainProject and DomainDataSet are resolved from the current project on every access.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Control.EditorModel.Collection;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Drawing.SCADA;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Water.Forms.Library.SCADA;

namespace Syrofen.Water.Forms.Application.SCADA
{
    public class QuickAddPowerOutageCollectionFormModel : Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel
    {
        /// <summary>
        /// ZoomToElement compares these ids with DomainElementTypeID results to sort elements into
        /// the pipe and pump selection sets.
        /// </summary>
        private const int PipeElementTypeId = 68;
        private const int PumpElementTypeId = 72;

        /// <summary>
        /// Read once in the constructor and not refreshed afterwards.
        /// </summary>
        private bool IsFireDemandHighlightEnabled { get; set; }
        private bool IsShutdownHighlightEnabled { get; set; }
        private bool IsPipeBreakHighlightEnabled { get; set; }
        private bool IsPowerOutageHighlghtEnabled { get; set; }

        #region 'Constructors

        public QuickAddPowerOutageCollectionFormModel(string name, IElementEditorModel elementmodel,
            CollectionDomainFieldDefinition collectionfielddefinition, string helpid, int elementID, int elementTypeID,
            CollectionDomainFieldDefinition acfdreporting, IFeatureManager featureManager)
            : base(name, elementmodel, collectionfielddefinition, helpid, elementID, elementTypeID, acfdreporting)
        {
            FeatureManager = featureManager;
            IsFireDemandHighlightEnabled = featureManager.IsAfterDrawEnabled(DomainProject, (int)Syrofen.Mapping.AfterDrawIDs.FireDemands);
            IsPipeBreakHighlightEnabled = featureManager.IsAfterDrawEnabled(DomainProject, (int)Syrofen.Mapping.AfterDrawIDs.PipeBreaks);
            IsShutdownHighlightEnabled = featureManager.IsAfterDrawEnabled(DomainProject, (int)Syrofen.Mapping.AfterDrawIDs.Shutdowns);
            IsPowerOutageHighlghtEnabled = featureManager.IsAfterDrawEnabled(DomainProject, (int)Syrofen.Mapping.AfterDrawIDs.PowerOutages);
        }

        #endregion

        public override void Dispose()
        {
            base.Dispose();
        }

        #region 'Methods

        /// <summary>
        /// Starts a multiple-element selection that fills a new grid row, attaching the
        /// SelectionEnded handler before the selection begins.
        /// </summary>
        public void DoSinglePick(IDomainElementEditorModel quickAddPowerOutageCollectionTableModel,
            ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper,
            GetOwnerFormDelegate ownerFormDelegate)
        {
            var powerOutageSinglePickHelper = new QuickAddPowerOutageSinglePickHelper(DomainProject,
                quickAddPowerOutageCollectionTableModel, DomainElementId, true,
                ApplicationModel.ApplicationEventChannel, ApplicationModel.UserInterface.OwnerWindow);
            // The handler captures wasHandled, so its value carries over between SelectionEnded
            // events from this helper.
            bool wasHandled = false;
            powerOutageSinglePickHelper.SelectionEnded +=
                (s, e) =>
                {
                    // On a cancelled selection, the first event removes the row at the current
                    // position and sets wasHandled. A second cancelled event only clears the flag,
                    // so two consecutive cancellations remove one row.
                    if (e.Cancelled)
                    {
                        if (!wasHandled)
                        {
                            quickAddPowerOutageCollectionTableModel.RemoveIndices(new[] { quickAddPowerOutageCollectionTableModel.Position });
                            wasHandled = true;
                        }
                        else
                        {
                            wasHandled = false;
                        }
                    }
                };

            powerOutageSinglePickHelper.DoMultipleSelect(QuickAddPowerOutageSinglePickHelper.PowerOutageSelectionType.NewRowInGrid, null,
                selectFromDrawingAssistanceFormHelper, null);
        }

        /// <summary>
        /// Gathers the ids in the OutageElementCollection table of the edited element, keeps those
        /// that still exist and are pipes or pumps, then selects and zooms to them.
        /// </summary>
        public void ZoomToElement(IElementEditorModel editorModel)
        {
            var fieldDef = editorModel.FieldDefinitionNamed("OutageElementCollection") as CollectionDomainFieldDefinition;
            var tableModel =
                    fieldDef
                            .Value as SelectMultipleElementsCollectionTableEditorModel;

            // pumpIDs holds every id in the collection, pipes included; the loop below sorts them
            // by type.
            var pumpIDs = tableModel.CurrentIDCollection;
            
            // Set 0 collects pipes and set 1 collects pumps. The loop and the check below address
            // them by these positions, so this order must be kept.
            SelectionSetItemCollection sets = new SelectionSetItemCollection();
            sets.Add(new SelectionSetItem(PipeElementTypeId, new HmIDCollection()));
            sets.Add(new SelectionSetItem(PumpElementTypeId, new HmIDCollection()));

            // For example, ids 10 (a pipe), 20 (a pump) and 30 (not in the data set) leave set 0
            // with 10 and set 1 with 20, and 30 is dropped. Ids of any other element type are also
            // dropped.
            for (int i = 0; i < pumpIDs.Count; i++)
            {
                if (DomainProject.DomainDataSet.Exists(pumpIDs[i])) {
                    int domainType = DomainProject.DomainDataSet.DomainElementTypeID(pumpIDs[i]);
                    if (domainType == PipeElementTypeId)
                    {
                        sets[0].Ids.Add(pumpIDs[i]);
                    }
                    else if (domainType == PumpElementTypeId)
                    {
                        sets[1].Ids.Add(pumpIDs[i]);
                    }
                }
            }

            // When no pipe or pump survives, there is no selection or zoom, so the current map
            // view and selection stay as they were.
            if (sets[0].Ids.Count > 0 || sets[1].Ids.Count > 0)
            {
                FeatureManager.SelectElements(DomainProject, sets, true);
                FeatureManager.ZoomToElements(DomainProject, sets);
            }
        }

        /// <summary>
        /// Uses the overload that takes a collection field list manager;
        /// RefreshPowerOutageHighlight below uses this element's id instead.
        /// </summary>
        public void RefreshPowerOutagesHighlight(ICollectionFieldListManager cflm)
        {
            SCADAFormsHighlightingLibrary.RefreshPowerOutageHighlight(DomainProject, cflm, IsPowerOutageHighlghtEnabled);
        }

        public void RefreshFireDemandsHightlight()
        {
            SCADAFormsHighlightingLibrary.RefreshFireDemandsHightlight(DomainProject, DomainElementId, IsFireDemandHighlightEnabled);
        }

        public void RefreshPipeShutdownHighlight()
        {
            SCADAFormsHighlightingLibrary.RefreshShutdownHightlight(DomainProject, DomainElementId, IsShutdownHighlightEnabled);
        }

        public void RefreshPowerOutageHighlight()
        {
            SCADAFormsHighlightingLibrary.RefreshPowerOutageHighlight(DomainProject, DomainElementId, IsPowerOutageHighlghtEnabled);
        }

        /// <summary>
        /// Combines all four flags. Power outage highlighting for this element is refreshed as
        /// active if any highlight layer was enabled at construction, and as inactive only if none
        /// was.
        /// </summary>
        public void RefreshSCADAHighlightOnFormClosing()
        {
            bool isHighLightActive = IsFireDemandHighlightEnabled || IsShutdownHighlightEnabled ||
                IsPipeBreakHighlightEnabled || IsPowerOutageHighlghtEnabled;
            SCADAFormsHighlightingLibrary.RefreshPowerOutageHighlight(DomainProject, DomainElementId, isHighLightActive);
        }

        #endregion

        #region 'Properties

        /// <summary>
        /// No graph viewer is offered for this form.
        /// </summary>
        public override SyrofenFormModel GenericGraphViewerFormModel
        {
            get { return null; }
        }

        public IFeatureManager FeatureManager { get; private set; }

        public override string HelpId
        {
            get
            {
                return "81410";
            }
        }

        #endregion

        #region 'Implementation

        /// <summary>
        /// Resolved each time, so it tracks the current project. It is null when the current
        /// project is not an IDomainProject.
        /// </summary>
        IDomainProject DomainProject
        {
            get
            {
                return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            }
        }

        IDomainDataSet DomainDataSet
        {
            get
            {
                return this.DomainProject.DomainDataSet;
            }
        }

        #endregion
    }
}
