/*
 * Runs a single pick of a fire demand node from the drawing for a quick-add fire demand collection
 * table model, in one of three modes. DoSinglePick records whether the owner window was enabled
 * and subscribes a temporary ApplicationChanged handler that clears fire-demand highlighting on
 * snap-pick entry. It then builds a selection limited to two element types and gated by an
 * active-topology check, shows the find form and starts the pick. When the selection sets a value,
 * the grid modes refresh the table model, while QuickAdd binds the collection into the owner
 * editor model, commits it and highlights the picked node. When the selection ends, QuickAdd adds
 * a row holding the picked id or, if nothing was ever picked, refreshes highlights. Then snap-pick
 * exit is announced, the owner window state is restored, SelectionEnded is raised and the
 * temporary handler is removed.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Water.Forms.Library.SCADA;

namespace Syrofen.Water.Forms.Drawing.SCADA
{
    public class QuickAddFireDemandSinglePickHelper
    {
        /// <summary>
        /// NewRowInGrid and GridCellEdit only refresh the table after a value is set. QuickAdd also
        /// adds rows when the selection ends and commits the owner editor model.
        /// </summary>
        public enum FireSelectionType { NewRowInGrid, GridCellEdit, QuickAdd }

        #region Events

        public event SelectionEndedEventHandler SelectionEnded;

        #endregion

        #region Constructors

        public QuickAddFireDemandSinglePickHelper(
            IDomainProject domainProject,
            IDomainElementEditorModel quickAddFireDemandCollectionTableModel,
            int calcOptionID,
            bool useFind,
            ApplicationEventChannel applicationEventChannel,
            object ownerWindow)
        {
            DomainProject = domainProject;
            QuickAddFireDemandCollectionTableModel = quickAddFireDemandCollectionTableModel;
            CalcOptionID = calcOptionID;
            UseFind = useFind;
            ApplicationEventChannel = applicationEventChannel;
            OwnerWindow = ownerWindow;
            // FeatureManager is resolved through DomainProject, so DomainProject must be assigned
            // before these reads. The four highlight flags are read once here and are not updated
            // for later changes.
            IsPipeBreakHighlightEnabled = FeatureManager.IsAfterDrawEnabled(DomainProject, (int)AfterDrawIDs.PipeBreaks);
            IsFireDemandHighlightEnabled = FeatureManager.IsAfterDrawEnabled(DomainProject, (int)AfterDrawIDs.FireDemands);
            IsShutdownHighlightEnabled = FeatureManager.IsAfterDrawEnabled(domainProject, (int)AfterDrawIDs.Shutdowns);
            IsPowerOutageHighlghtEnabled = FeatureManager.IsAfterDrawEnabled(domainProject, (int)AfterDrawIDs.PowerOutages);
        }

        #endregion

        #region Methods
        public void DoSinglePick(FireSelectionType fireSelectionType,
                                      ElementEditorModelBase ownerEditorModel, ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper,
                                      QuickAddSelectionStatus quickAddSelectionStatus)
        {
            // Captured before EnableOwnerWindow runs, so SinglePickSelectionEnded disables the
            // window again only if it was disabled to begin with.
            bool isOwnerWindowEnabled = FormLibrary.IsWindowEnabled(OwnerWindow);
            // The lambda captures fireSelectionType. The same delegate instance is passed to
            // SinglePickSelectionEnded so that the -= there removes exactly this subscription.
            ApplicationChangedHandler applicationChangedHandler = new ApplicationChangedHandler((aobject, aaea) =>
            {
                ApplicationEventChannel_ApplicationChanged(aobject, aaea, fireSelectionType);
            });
            // Subscribed before this helper sends EnterSnapPick, so its own notification clears
            // the fire-demand highlighting.
            ApplicationEventChannel.ApplicationChanged += applicationChangedHandler;

            SelectionSinglePick singleSelection = new SelectionSinglePick(DomainDataSet, QuickAddFireDemandCollectionTableModel,
                ElementFieldName, GetValidElementTypeIDs());
            selectFromDrawingAssistanceFormHelper.ShowFormWithFind(singleSelection, FeatureManager, GetValidElementTypeIDs());
            singleSelection.SetElementValidationCallback(id => SinglePickSetElementValicationCallback(id));
            singleSelection.SelectionEnded += (sender, e) =>
            {
                IDomainElementEditorModel editorModel = ownerEditorModel as IDomainElementEditorModel;
                // The owner model's ElementId, or 0 when the owner is not an
                // IDomainElementEditorModel, is what SinglePickSelectionEnded receives as
                // calcOptionsID for refreshing highlights.
                int elementId = editorModel != null ? editorModel.ElementId : 0;
                SinglePickSelectionEnded(fireSelectionType, quickAddSelectionStatus, elementId, isOwnerWindowEnabled, sender, e, applicationChangedHandler);
            };
            singleSelection.AfterSelectionValueSet += (sender, arguments) => SinglePickAfterSelectionValueSet(arguments, fireSelectionType, ownerEditorModel);
            ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EnterSnapPick);
            FormLibrary.EnableOwnerWindow(OwnerWindow);
            // Everything the pick relies on is subscribed before this call, so the pick starts
            // only after those handlers are attached.
            FeatureManager.DoSinglePick(singleSelection, false, TextManager.Current["SinglePickSelectionLabel"]);
        }

        private void OnSelectionEnded(SelectionEndedEventArgs e)
        {
            if (SelectionEnded != null)
            {
                SelectionEnded(this, e);
            }
        }

        /// <summary>
        /// Builds a new two-element array on each call, so the selection and the find form never
        /// share one array.
        /// </summary>
        private int[] GetValidElementTypeIDs()
        {
            int[] validTypeIDs = new[] { 55, 54 };

            return validTypeIDs;
        }

        private void SinglePickAfterSelectionValueSet(EventArgs e, FireSelectionType fireSelectionType, ElementEditorModelBase ownerEditorModel)
        {
            if (fireSelectionType == FireSelectionType.NewRowInGrid ||
                fireSelectionType == FireSelectionType.GridCellEdit)
            {
                 ((QuickAddFireDemandCollectionTableModel)QuickAddFireDemandCollectionTableModel).Refresh();
            }
            if (fireSelectionType == FireSelectionType.QuickAdd)
            {
                // These checks run only when a value is set, not when DoSinglePick starts, so a
                // null or unsuitable owner throws from inside the selection event.
                if (ownerEditorModel == null)
                {
                    throw new ArgumentException("QuickAddFireDemandSinglePickHelper::DoSinglePick requires ownerEditorModel not to be null for QuickAdd.");
                }
                if (!(ownerEditorModel is IElementEditorModel))
                {
                    throw new Exception("QuickAddFireDemandSinglePickHelper::DoSinglePick requires ownerEditorModel to implement IElementEditorModel for QuickAdd.");
                }
                // EndEdit before the binding and BeginEdit after it leave the collection open for
                // editing again, ready for the next quick-add pick.
                QuickAddFireDemandCollectionTableModel.EndEdit();

                IBindingFieldDefinition bindingFieldDefinition = (IBindingFieldDefinition)(((IElementEditorModel)ownerEditorModel).FieldDefinitionNamed("QuickAddFireDemandCollection"));
                bindingFieldDefinition.Value = QuickAddFireDemandCollectionTableModel;

                QuickAddFireDemandCollectionTableModel.BeginEdit();
                ((ListManagerEditorModelBase)QuickAddFireDemandCollectionTableModel).UpdatePosition();

                ((IElementEditorModel)ownerEditorModel).Commit();
                // If the arguments are not SelectionEndedEventArgs, the as-cast gives null and no
                // highlight is drawn.
                ShowCurrentFireDemandHighlight(e as SelectionEndedEventArgs);
            }
        }

        private void SinglePickSelectionEnded(FireSelectionType fireSelectionType, QuickAddSelectionStatus quickAddSelectionStatus, int calcOptionsID, 
            bool isOwnerWindowEnabled, object sender, SelectionEndedEventArgs e, ApplicationChangedHandler applicationChangedHandler)
        {
            if (fireSelectionType == FireSelectionType.QuickAdd)
            {
                // Only an id of exactly -1 takes this branch. Highlights are refreshed only if no
                // selection was made earlier; other ids, including 0, add a row.
                if (e.Id == -1)
                {
                    if (!quickAddSelectionStatus.WasSelectionMade)
                    {
                        quickAddSelectionStatus.OnSelectionMade(false);
                        SCADAFormsHighlightingLibrary.RefreshPipeBreaksHightlight(DomainProject, calcOptionsID, IsPipeBreakHighlightEnabled);
                        SCADAFormsHighlightingLibrary.RefreshFireDemandsHightlight(DomainProject, calcOptionsID, IsFireDemandHighlightEnabled);
                    }
                }
                else
                {
                    // The new row's index from CollectionAddNew is used to write the picked id
                    // into the demand-node field. If that field is not an IDomainFieldDefinition,
                    // SetValue throws a NullReferenceException.
                    int newIndex = ((ListManagerEditorModelBase)QuickAddFireDemandCollectionTableModel).CollectionAddNew();
                    IDomainFieldDefinition elementIdFieldDefinition = QuickAddFireDemandCollectionTableModel.FieldDefinitionNamed(ElementFieldName) as IDomainFieldDefinition;
                    elementIdFieldDefinition.SetValue(newIndex, e.Id);

                    quickAddSelectionStatus.OnSelectionMade(true);
                }
            }
            // The temporary ApplicationChanged handler is removed last, after SelectionEnded has
            // been raised to subscribers.
            ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ExitSnapPick);

            if (!isOwnerWindowEnabled)
            {
                FormLibrary.DisableOwnerWindow(OwnerWindow);
            }

            OnSelectionEnded(e);
            ApplicationEventChannel.ApplicationChanged -= applicationChangedHandler;
        }

        private void ApplicationEventChannel_ApplicationChanged(object aobject, ApplicationChangedArgs aaea, FireSelectionType pipeBreakSelectionType)
        {
            ApplicationChangeType actionType = aaea.ChangeType;
            // Reacts only to EnterSnapPick; ExitSnapPick and every other change type are ignored.
            if (actionType == ApplicationChangeType.EnterSnapPick)
            {
                AfterDrawIDs[] afterDrawIDs = new AfterDrawIDs[] { AfterDrawIDs.FireDemands };
                SCADAFormsHighlightingLibrary.RemoveAllHighlightings(DomainProject, FeatureManager, afterDrawIDs);
            }
        }

        private void ShowCurrentFireDemandHighlight(SelectionEndedEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                return;
            }
            int id = eventArgs.Id;
            // Null arguments, non-positive ids and ids missing from the data set all return
            // without highlighting anything.
            if (id <= 0 || !DomainDataSet.Exists(id))
            {
                return;
            }
            int domainElementTypeID = DomainDataSet.DomainElementTypeID(id);
            IDomainElementManager elementManager = DomainDataSet.DomainElementManager(domainElementTypeID);
            IField locationField = elementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            // The location comes from the element's geometry field; a value that is not a
            // GeometryPoint makes this cast throw.
            GeometryPoint location = (GeometryPoint)locationField.GetValue(id);
            
            // With fire-demand highlighting on, the collection's list manager is passed along with
            // the point. Otherwise null is passed, and only the picked location is used.
            if(IsFireDemandHighlightEnabled)
            {
                var collectionFieldListManager = ((QuickAddFireDemandCollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager);
                SCADAFormsHighlightingLibrary.HighlightSinglePickFireDemand(DomainProject, collectionFieldListManager, location.X, location.Y);
            }
            else
            {
                SCADAFormsHighlightingLibrary.HighlightSinglePickFireDemand(DomainProject, null, location.X, location.Y);
            }
        }

        private bool SinglePickSetElementValicationCallback(int id)
        {
            int domainElementTypeID = DomainDataSet.DomainElementTypeID(id);
            IField field = DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive",
                                    "HMIActiveTopology",
                                    StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeID));
            // An element is accepted only when its active-topology flag reads true. A null value
            // makes the unboxing cast throw, and ids of other types are looked up under their
            // standard type name.
            return (bool)field.GetValue(id);
        }
        #endregion

        #region Properties and Readonly variables

        /// <summary>
        /// Name of the table model field that holds the picked node id for each row.
        /// </summary>
        private string ElementFieldName { get { return "QuickAddFireDemandCollection_DemandNode"; } }

        private string EnabledFieldName { get { return "QuickAddFireDemandCollection_DemandEnabled"; } }

        /// <summary>
        /// Resolved through the project's application model on every access; it is not stored, so
        /// it needs DomainProject to be set.
        /// </summary>
        private IFeatureManager FeatureManager
        {
            get
            {
                return ((IMappingApplicationModel)DomainProject.ProjectManager.ApplicationModel).FeatureManager;
            }
        }

        private IDomainDataSet DomainDataSet
        {
            get
            {
                return DomainProject.DomainDataSet;
            }
        }

        private IDomainElementEditorModel QuickAddFireDemandCollectionTableModel { get; set; }

        private bool UseFind { get; set; }

        private ApplicationEventChannel ApplicationEventChannel { get; set; }

        private object OwnerWindow { get; set; }

        private IDomainProject DomainProject { get; set; }

        private bool IsPipeBreakHighlightEnabled { get; set; }

        private bool IsFireDemandHighlightEnabled { get; set; }

        private int CalcOptionID { get; set; }

        private bool IsShutdownHighlightEnabled { get; set; }

        private bool IsPowerOutageHighlghtEnabled { get; set; }
        #endregion
    }
}
