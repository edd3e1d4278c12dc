/*
 * Runs an interactive selection of several elements on the drawing and stores them as the element
 * list of a new row in a power outage collection model. DoMultipleSelect subscribes a channel
 * handler and builds a multi-select that starts empty and carries two element type IDs. It shows
 * the assistance form, wires SelectionEnded and raises EnterSnapPick so the handler clears the
 * power outage after-draw layer, then enables the owner window and starts the selection. When
 * selection ends, QuickAdd either records a cancel or adds a row filled with the chosen IDs and
 * commits it. Every mode then raises ExitSnapPick, restores the owner window, forwards
 * SelectionEnded and unsubscribes the handler, and afterwards the owner model is committed.
 */
#region Using Directives

using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Drawing;
using Syrofen.Water.Forms.Library.SCADA;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.EditorModel;
using Syrofen.Drawing.Control.EditorModel.Collection;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Framework.Windows.Forms.Library;
#endregion

namespace Syrofen.Water.Forms.Drawing.SCADA
{
   /// <summary>
   /// Keeps the project, the outage collection model and the owner window across selections; each
   /// DoMultipleSelect call attaches its own channel handler and detaches it when that selection
   /// ends.
   /// </summary>
   public class QuickAddPowerOutageSinglePickHelper
    {

        #region Overridden Class Methods

        /// <summary>
        /// Forwards the multi-select's end arguments, with their IDs and cancel flag, after the
        /// cleanup in MultipleSelectSelectionEnded and before the owner commit.
        /// </summary>
        public event MultiSelectExSelectionEndedEventHandler SelectionEnded;
        /// <summary>
        /// Raised last in SinglePickAfterSelectionValueSet, once any refresh or QuickAdd commit has
        /// finished.
        /// </summary>
        public event EventHandler AfterSelectionValueSet;

        public QuickAddPowerOutageSinglePickHelper(IDomainProject domainProject,
                                                   IDomainElementEditorModel quickAddPowerOutageCollectionTableModel,
                                                   int calcOptionsID,
                                                   bool useFind,
                                                   ApplicationEventChannel applicationEventChannel,
                                                   object ownerWindow)
        {
            DomainProject = domainProject;
            QuickAddPowerOutageCollectionTableModel = quickAddPowerOutageCollectionTableModel;
            CalcOptionsID = calcOptionsID;
            UseFind = useFind;
            ApplicationEventChannel = applicationEventChannel;
            OwnerWindow = ownerWindow;

            // The four highlight flags are read once at construction; later changes to the
            // after-draw settings do not reach this helper.
            IsPipeBreakHighlightEnabled = FeatureManager.IsAfterDrawEnabled(DomainProject, (int)AfterDrawIDs.PipeBreaks);
            IsFireDemandHighlightEnabled = FeatureManager.IsAfterDrawEnabled(DomainProject, (int)AfterDrawIDs.FireDemands);
            IsShutdownHighlightEnabled = FeatureManager.IsAfterDrawEnabled(domainProject, (int)AfterDrawIDs.Shutdowns);
            IsPowerOutageHighlightEnabled = FeatureManager.IsAfterDrawEnabled(domainProject, (int)AfterDrawIDs.PowerOutages);
        }

        public void DoMultipleSelect(PowerOutageSelectionType outageSelectionType, ElementEditorModelBase ownerEditorModel, ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper, QuickAddSelectionStatus quickAddSelectionStatus)
        {
            // Captured before EnableOwnerWindow below, so the end handler disables the window
            // again only if it was disabled at entry.
            bool isOwnerWindowEnabled = FormLibrary.IsWindowEnabled(OwnerWindow);
            // Kept in a local so the same delegate instance can be removed at the end of the
            // selection; it binds this call's selection type.
            ApplicationChangedHandler handler = delegate(object aobject, ApplicationChangedArgs aaea)
            {
                ApplicationEventChannel_ApplicationChanged(aobject, aaea, outageSelectionType);
            };
            
            ApplicationEventChannel.ApplicationChanged += handler;

            // The selection starts with an empty ID collection; the second collection holds the
            // two element type IDs, the same pair that is also passed to the assistance form.
            IMultipleSelectEx multipleSelect = new StandardMultiSelectEx(DomainDataSet, new HmIDCollection(), new HmIDCollection(new int[] { 68, 72 }));

            // Unlike the single-pick helper, the form also receives the type IDs and the owner
            // window.
            selectFromDrawingAssistanceFormHelper.ShowForm(multipleSelect, FeatureManager, new int[] { 68, 72 }, OwnerWindow);

            // The owner model is committed after the shared end handler in every mode, even after
            // a cancel; because of the as-cast, ownerEditorModel must be non-null and implement
            // ICommitModel here.
            multipleSelect.SelectionEnded += delegate(object sender, MultiSelectExSelectionEndedEventArgs e)
            {
                MultipleSelectSelectionEnded(e, outageSelectionType, quickAddSelectionStatus, CalcOptionsID, isOwnerWindowEnabled, handler);
                (ownerEditorModel as ICommitModel).Commit();
            };

            // Raising EnterSnapPick makes this helper's own handler clear the
            // stranded area highlight before selecting starts.
            ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EnterSnapPick);

            // The owner window stays enabled for the whole selection; the end handler restores the
            // disabled state if there was one.
            FormLibrary.EnableOwnerWindow(OwnerWindow);

            // Starts the selection; everything else runs later from the SelectionEnded event.
            FeatureManager.DoMultipleSelect(multipleSelect, false, TextManager.Current["SinglePickSelectionLabel"]);
        }

        /// <summary>
        /// Only QuickAdd changes data when selection ends; NewRowInGrid and GridCellEdit just pass
        /// through the shared cleanup.
        /// </summary>
        public enum PowerOutageSelectionType
        {
            NewRowInGrid,
            GridCellEdit,
            QuickAdd
        }

        /// <summary>
        /// The null check lets the event be raised safely when nobody has subscribed.
        /// </summary>
        private void OnSelectionEnded(MultiSelectExSelectionEndedEventArgs e)
        {
            if (SelectionEnded != null)
            {
                SelectionEnded(this, e);
            }
        }

        private void OnAfterSelectionValueSet(EventArgs e)
        {
            if (AfterSelectionValueSet != null)
            {
                AfterSelectionValueSet(this, e);
            }

        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Holds the single element type ID for pick restriction; DoMultipleSelect builds its own
        /// type list inline.
        /// </summary>
        private int[] GetValidElementTypeIDs()
        {
            int[] returnValue = new int[] { 69 };
            return returnValue;
        }

        /// <summary>
        /// Projects a clicked point onto a pipe's HMI polyline and stores the distance from the
        /// reference point in the ShutdownCollection offset column of the collection's current
        /// element.
        /// </summary>
        private void SetOffsetDistanceFromStartNode(int selectedElementId, double offsetX, double offsetY)
        {
            IDomainElementManager pipeManager = DomainDataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager);
            IField hmiDataSetGeometry = pipeManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            IField startNodeField = pipeManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
            IField stopNodeField = pipeManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

            // The cast assumes the geometry field holds a GeometryPoint array for the given pipe
            // ID.
            GeometryPoint[] hmiGeometryPoints = (GeometryPoint[])hmiDataSetGeometry.GetValue(selectedElementId);

            GeometryReferenceNode offsetGeometry = GeometryLibraryEx.GetGeometryReferenceNode(hmiGeometryPoints, new GeometryPoint(offsetX, offsetY), true);

            IDomainFieldDefinition offsetField = (IDomainFieldDefinition)QuickAddPowerOutageCollectionTableModel.
                                                                           FieldDefinitionNamed("ShutdownCollection_OffsetDistanceFromStartNode");

            // The value goes to the model's current ElementId, so the row being edited must
            // already be current.
            offsetField.SetValue(QuickAddPowerOutageCollectionTableModel.ElementId, offsetGeometry.DistanceFromRefPoint);
        }

        /// <summary>
        /// Only QuickAdd writes data. Afterwards every mode raises ExitSnapPick, restores the owner
        /// window, forwards the event and unsubscribes the channel handler, in that order.
        /// </summary>
        private void MultipleSelectSelectionEnded(MultiSelectExSelectionEndedEventArgs e,
                                                  PowerOutageSelectionType outageSelectionType,
                                                  QuickAddSelectionStatus quickAddSelectionStatus,
                                                  int CalcOptionsID,
                                                  bool isOwnerWindowEnabled,
                                                  ApplicationChangedHandler applicationChangedHandler)
        {
            if (outageSelectionType == PowerOutageSelectionType.QuickAdd)
            {
                // On cancel the status is set to false only when no earlier selection succeeded;
                // unlike the pipe break helper, no highlight layers are refreshed here.
                if (e.Cancelled)
                {                    
                    if (quickAddSelectionStatus.WasSelectionMade == false)
                    {
                        quickAddSelectionStatus.OnSelectionMade(false);
                    }
                }
                else
                {
                    // A new row is added; its OutageElementCollection field holds a nested table
                    // model, whose contents ReplaceRange overwrites with the selected IDs.
                    int newElementId = QuickAddPowerOutageCollectionTableModel.AddNew();
                    SelectMultipleElementsCollectionFieldDefinition powerOutageCollectionFieldDefinition
                        = QuickAddPowerOutageCollectionTableModel.FieldDefinitionNamed("OutageElementCollection") as SelectMultipleElementsCollectionFieldDefinition;

                    SelectMultipleElementsCollectionTableEditorModel powerOutageEditorModel = powerOutageCollectionFieldDefinition.Value as SelectMultipleElementsCollectionTableEditorModel;
                    powerOutageEditorModel.ReplaceRange(e.Ids);

                    // Closing the edit before writing the nested model back and reopening it after
                    // leaves the collection model in edit mode for the next quick add.
                    QuickAddPowerOutageCollectionTableModel.EndEdit();
                    powerOutageCollectionFieldDefinition.Value = powerOutageEditorModel;
                    QuickAddPowerOutageCollectionTableModel.BeginEdit();

                    // The status is marked before the commit, so WasSelectionMade is already true
                    // if Commit throws.
                    quickAddSelectionStatus.OnSelectionMade(true);

                    QuickAddPowerOutageCollectionTableModel.Commit();
                }
            }

            // The channel handler is still attached, but it only reacts to EnterSnapPick, so
            // ExitSnapPick reaches other listeners only.
            ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ExitSnapPick);

            if (!isOwnerWindowEnabled)
            {
                FormLibrary.DisableOwnerWindow(OwnerWindow);
            }

            OnSelectionEnded(e);

            // Removing the handler last leaves no subscription behind once selection has ended.
            ApplicationEventChannel.ApplicationChanged -= applicationChangedHandler;
        }

        /// <summary>
        /// Highlights the picked spot only for offset-carrying arguments whose ID is positive and
        /// exists in the data set. The collection's field list is passed when
        /// IsPipeBreakHighlightEnabled is true, and null otherwise.
        /// </summary>
        private void ShowCurrentShutdownHighlight(SelectionEndedEventArgs e)
        {
            SinglePickWithOffsetSelectionEndedEventArgs args = e as SinglePickWithOffsetSelectionEndedEventArgs;

            if (args == null)
            {
                return;
            }

            int id = args.Id;

            if ((id <= 0) || (DomainProject.DomainDataSet.Exists(id) == false))
            {
                return;
            }

            if (IsPipeBreakHighlightEnabled)
            {
                ICollectionFieldListManager collectionFieldList = (QuickAddPowerOutageCollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager;
                SCADAFormsHighlightingLibrary.HighlightSinglePickShutdown(DomainProject, collectionFieldList, args.OffsetX, args.OffsetY);
            }
            else
            {
                SCADAFormsHighlightingLibrary.HighlightSinglePickShutdown(DomainProject, null, args.OffsetX, args.OffsetY);
            }
        }

        /// <summary>
        /// Grid modes refresh the power outage table model. QuickAdd validates the owner model,
        /// writes the collection into the owner's ShutdownCollection field, updates the list
        /// position, commits the owner and highlights the pick.
        /// </summary>
        private void SinglePickAfterSelectionValueSet(EventArgs e, PowerOutageSelectionType shutdownSelectionType, ElementEditorModelBase ownerEditorModel)
        {
            if ((shutdownSelectionType == PowerOutageSelectionType.NewRowInGrid) || shutdownSelectionType == PowerOutageSelectionType.GridCellEdit)
            {
                (QuickAddPowerOutageCollectionTableModel as PowerOutageCollectionTableModel).Refresh();
            }

            if (shutdownSelectionType == PowerOutageSelectionType.QuickAdd)
            {
                // A null owner, or one that is not an IElementEditorModel, makes QuickAdd throw
                // before any change is made to the collection.
                if (ownerEditorModel == null)
                {
                    throw new ArgumentException("QuickAddShutdownSinglePickHelper::DoSinglePick requires ownerEditorModel not to be null for QuickAdd.");
                }
                if (!(ownerEditorModel is IElementEditorModel))
                {
                    throw new Exception("QuickAddShutdownSinglePickHelper::DoSinglePick requires ownerEditorModel to implement IElementEditorModel for QuickAdd.");
                }
                // The assignment sits between EndEdit and BeginEdit, so the collection model ends
                // this step in edit mode again.
                QuickAddPowerOutageCollectionTableModel.EndEdit();
                IBindingFieldDefinition pipeBreakCollectionFieldDefinition = (IBindingFieldDefinition)((IElementEditorModel)ownerEditorModel).FieldDefinitionNamed("ShutdownCollection");
                pipeBreakCollectionFieldDefinition.Value = QuickAddPowerOutageCollectionTableModel;
                QuickAddPowerOutageCollectionTableModel.BeginEdit();
                ((ListManagerEditorModelBase)QuickAddPowerOutageCollectionTableModel).UpdatePosition();                            
                (ownerEditorModel as ICommitModel).Commit();
                ShowCurrentShutdownHighlight(e as SelectionEndedEventArgs); 
            }

            OnAfterSelectionValueSet(e);
        }

        /// <summary>
        /// Resolves the element's standard type name from its ID and returns that type's HMI
        /// active-topology flag; the cast assumes a boolean is stored.
        /// </summary>
        private bool SinglePickSetElementValicationCallback(int id)
        {
            int elementTypeId = DomainDataSet.DomainElementTypeID(id);
            IField activeField = DomainDataSet.FieldManager.DomainElementField(
                                                               "HMIActiveTopologyIsActive",
                                                               "HMIActiveTopology",
                                                               StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeId));
            return (bool)activeField.GetValue(id);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Clears only the power outage after-draw layer, and only on EnterSnapPick; other change
        /// types do nothing.
        /// </summary>
        private void ApplicationEventChannel_ApplicationChanged(object aobject, ApplicationChangedArgs aaea,
                                              PowerOutageSelectionType shutdownSelectionType)
        {
            ApplicationChangeType changeType = aaea.ChangeType;

            if (changeType == ApplicationChangeType.EnterSnapPick)
            {
                AfterDrawIDs[] afterDrawIds = new AfterDrawIDs[] { AfterDrawIDs.PowerOutages };
                SCADAFormsHighlightingLibrary.RemoveAllHighlightings(DomainProject, FeatureManager, afterDrawIds);
            }
        }

        #endregion

        #region Properties

        private IDomainProject DomainProject
        {
            get;
            set;
        }

        private IDomainElementEditorModel QuickAddPowerOutageCollectionTableModel
        {
            get;
            set;
        }

        private int CalcOptionsID
        {
            get;
            set;
        }

        private bool UseFind
        {
            get;
            set;
        }
        private ApplicationEventChannel ApplicationEventChannel
        {
            get;
            set;
        }

        private object OwnerWindow
        {
            get;
            set;
        }

        private bool IsPipeBreakHighlightEnabled
        {
            get;
            set;
        }

        private bool IsFireDemandHighlightEnabled
        {
            get;
            set;
        }

        private bool IsShutdownHighlightEnabled
        {
            get;
            set;
        }

        private bool IsPowerOutageHighlightEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Resolved from the project's application model on every access; the as-cast expects that
        /// model to implement IMappingApplicationModel.
        /// </summary>
        private IFeatureManager FeatureManager
        {
            get { return (DomainProject.ProjectManager.ApplicationModel as IMappingApplicationModel).FeatureManager; }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return DomainProject.DomainDataSet; }
        }

        private string ElementFieldName
        {
            get;
            set;
        }
        #endregion


    }
}
