/*
 * Backs a collection editor form for pipe break rows. It adds rows by picking an element in the
 * drawing, centres the map on a row's broken pipe, and refreshes map highlighting. The constructor
 * reads four highlight flags from the feature manager once, and each refresh method passes the
 * matching flag to SCADAFormsHighlightingLibrary. DoSinglePick attaches a SelectionEnded handler
 * before starting the pick, so that a pick which ends without an element can remove the row it was
 * for. DomainProject and DomainDataSet are looked up from the current project on every access
 * rather than stored.
 */
using Syrofen.Domain;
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
    public class QuickAddPipeBreakCollectionFormModel : Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel
    {
        /// <summary>
        /// These flags are snapshots taken in the constructor, so later changes to the feature
        /// manager's after-draw settings are not seen until a new model is built.
        /// </summary>
        private bool IsFireDemandHighlightEnabled { get; set; }
        private bool IsPipeBreakHighlightEnabled { get; set; }
        /// <summary>
        /// Unlike the other three flags this one has a public setter, so callers can change what
        /// RefreshSCADAHighlightOnFormClosing combines.
        /// </summary>
        public bool IsPipeShutdownHighlightEnabled { get; set; }
        private bool IsPowerOutageHighlghtEnabled { get; set; }

        #region 'Constructors

        public QuickAddPipeBreakCollectionFormModel(string name, IElementEditorModel elementmodel,
            CollectionDomainFieldDefinition collectionfielddefinition, string helpid, int elementID, int elementTypeID,
            CollectionDomainFieldDefinition acfdreporting, IFeatureManager featureManager)
            : base(name, elementmodel, collectionfielddefinition, helpid, elementID, elementTypeID, acfdreporting)
        {
            FeatureManager = featureManager;
            // Each query asks whether an after-draw layer is enabled for the current project, and
            // the cast turns the AfterDrawIDs member into the integer id the feature manager
            // takes.
            IsFireDemandHighlightEnabled = featureManager.IsAfterDrawEnabled(DomainProject, (int)Syrofen.Mapping.AfterDrawIDs.FireDemands);
            IsPipeBreakHighlightEnabled = featureManager.IsAfterDrawEnabled(DomainProject, (int)Syrofen.Mapping.AfterDrawIDs.PipeBreaks);
            IsPipeShutdownHighlightEnabled = featureManager.IsAfterDrawEnabled(DomainProject, (int)Syrofen.Mapping.AfterDrawIDs.Shutdowns);
            IsPowerOutageHighlghtEnabled = featureManager.IsAfterDrawEnabled(DomainProject, (int)Syrofen.Mapping.AfterDrawIDs.PowerOutages);
        }

        #endregion

        public override void Dispose()
        {
            base.Dispose();
        }

        #region 'Methods

        /// <summary>
        /// Starts a pick in the drawing that fills a new grid row. The SelectionEnded handler is
        /// attached before DoSinglePick is called, so it is already in place when the pick ends.
        /// </summary>
        public void DoSinglePick(IDomainElementEditorModel quickAddFireDemandCollectionTableModel,
            ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper)
        {
            var pipeBreakSinglePickHelper = new QuickAddPipeBreakSinglePickHelper(DomainProject,
                quickAddFireDemandCollectionTableModel, DomainElementId, true,
                ApplicationModel.ApplicationEventChannel, ApplicationModel.UserInterface.OwnerWindow);
            // The handler captures wasHandled, so its value carries over between every
            // SelectionEnded event from this helper.
            bool wasHandled = false;
            pipeBreakSinglePickHelper.SelectionEnded +=
                (s, e) =>
                {
                    // An Id of -1 is treated as a pick with no element. The first such event
                    // removes the row at the table's current position and sets wasHandled, and the
                    // next one only clears the flag. Of two consecutive -1 events, exactly one
                    // removes a row.
                    if (e.Id == -1)
                    {
                        if (!wasHandled)
                        {
                            quickAddFireDemandCollectionTableModel.RemoveIndices(new[] { quickAddFireDemandCollectionTableModel.Position });
                            wasHandled = true;
                        }
                        else
                        {
                            wasHandled = false;
                        }
                    }
                };

            pipeBreakSinglePickHelper.DoSinglePick(QuickAddPipeBreakSinglePickHelper.PipeBreakSelectionType.NewRowInGrid, null,
                selectFromDrawingAssistanceFormHelper, null);
        }

        /// <summary>
        /// Reads the broken pipe id from the row at the table's current position, then centres the
        /// map on that element while keeping the current zoom level.
        /// </summary>
        public void ZoomToElement(CollectionElementTableEditorModelBase tableModel)
        {
            var idDefinition =
                tableModel.FieldDefinitionNamed("PipeBreakCollection_BrokenPipeID") as IDomainFieldDefinition;
            int id = (int) idDefinition.GetValue(tableModel.Position);

            // Ids of zero or below, and ids no longer in the data set, leave the map unchanged.
            // For example, a row still holding 0 does nothing.
            if (id > 0 && DomainDataSet.Exists(id))
            {
                FeatureManager.CenterOn(DomainProject, DomainDataSet.DomainElementTypeID(id),
                                    id,
                    FeatureManager.GetCurrentZoom());
            }
        }

        public void RefreshPipeBreaksHightlight(ICollectionFieldListManager cflmPipeBreakCollection)
        {
            SCADAFormsHighlightingLibrary.RefreshPipeBreaksHightlight(DomainProject, cflmPipeBreakCollection, IsPipeBreakHighlightEnabled);
        }

        public void RefreshFireDemandsHightlight()
        {
            SCADAFormsHighlightingLibrary.RefreshFireDemandsHightlight(DomainProject, DomainElementId,
                    IsFireDemandHighlightEnabled);
        }

        /// <summary>
        /// Uses one combined flag. If any of the four highlight layers was enabled at construction,
        /// pipe break highlighting for this element is refreshed as active. Only when all four are
        /// off is it refreshed as inactive.
        /// </summary>
        public void RefreshSCADAHighlightOnFormClosing()
        {
            bool isFDActive = IsFireDemandHighlightEnabled || IsPipeBreakHighlightEnabled || IsPipeShutdownHighlightEnabled || IsPowerOutageHighlghtEnabled;
            SCADAFormsHighlightingLibrary.RefreshPipeBreaksHightlight(this.DomainProject, this.DomainElementId, isFDActive);
        }

        #endregion

        #region 'Properties

        public override SyrofenFormModel GenericGraphViewerFormModel
        {
            // No graph viewer is offered for this form.
            get { return null; }
        }

        public IFeatureManager FeatureManager { get; private set; }

        public override string HelpId
        {
            get
            {
                return "80054";
            }
        }

        #endregion

        #region 'Implementation

        /// <summary>
        /// Resolved on each access, so it follows the current project. The as cast gives null when
        /// the current project is not an IDomainProject.
        /// </summary>
        IDomainProject DomainProject
        {
            get
            {
                return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            }
        }

        /// <summary>
        /// Requires DomainProject to be non-null, since it is dereferenced directly.
        /// </summary>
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
