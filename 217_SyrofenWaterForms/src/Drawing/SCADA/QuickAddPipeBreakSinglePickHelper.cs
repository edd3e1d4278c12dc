/*
 * Runs one interactive pick of a pipe on the drawing and records it as a pipe break in a
 * collection editor model. DoSinglePick subscribes a handler to the application event channel and
 * builds a single-pick-with-offset selection with its callbacks. It then shows the assistance
 * form, raises EnterSnapPick, enables the owner window and starts the pick. During the pick, the
 * offset callback turns the clicked point into a distance along the pipe, and each candidate
 * element is checked against its active-topology flag. After a value is set, the grid modes
 * refresh the table, while QuickAdd hands the collection to the owner model, commits it and
 * highlights the pick. When the pick ends, QuickAdd adds a row or records a cancel, and the
 * channel, the owner window and the subscription are then restored.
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
   /// Holds the project, the collection model and the owner window across picks; each DoSinglePick
   /// call subscribes its own channel handler and removes it only when that pick's SelectionEnded
   /// arrives.
   /// </summary>
   public class QuickAddPipeBreakSinglePickHelper
   {
      #region Overridden Class Methods

      /// <summary>
      /// Raised at the end of SinglePickSelectionEnded with the pick's own arguments, after
      /// ExitSnapPick and the owner window restore, and before the channel handler is removed.
      /// </summary>
      public event SelectionEndedEventHandler SelectionEnded;
      /// <summary>
      /// Raised last in SinglePickAfterSelectionValueSet, after any grid refresh or QuickAdd commit
      /// has finished.
      /// </summary>
      public event EventHandler AfterSelectionValueSet;

      public QuickAddPipeBreakSinglePickHelper(IDomainProject domainProject,
                                               IDomainElementEditorModel quickAddPipeBreakCollectionTableModel,
                                               int calcOptionID,
                                               bool useFind,
                                               ApplicationEventChannel applicationEventChannel,
                                               object ownerWindow)
      {
         DomainProject = domainProject;
         QuickAddPipeBreakCollectionTableModel = quickAddPipeBreakCollectionTableModel;
         CalcOptionID = calcOptionID;
         UseFind = useFind;
         ApplicationEventChannel = applicationEventChannel;
         OwnerWindow = ownerWindow;

         // The four highlight flags are read once here, so later changes to the after-draw
         // settings are not seen by the refreshes and highlights this helper performs.
         IsPipeBreakHighlightEnabled = FeatureManager.IsAfterDrawEnabled(DomainProject, (int)AfterDrawIDs.PipeBreaks);
         IsFireDemandHighlightEnabled = FeatureManager.IsAfterDrawEnabled(DomainProject, (int)AfterDrawIDs.FireDemands);
         IsShutdownHighlightEnabled = FeatureManager.IsAfterDrawEnabled(domainProject, (int)AfterDrawIDs.Shutdowns);
         IsPowerOutageHighlghtEnabled = FeatureManager.IsAfterDrawEnabled(domainProject, (int)AfterDrawIDs.PowerOutages);
      }

      public void DoSinglePick(PipeBreakSelectionType pipeBreakSelectionType, ElementEditorModelBase ownerEditorModel, ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper, QuickAddSelectionStatus quickAddSelectionStatus)
      {
         // Captured before EnableOwnerWindow below, so that SinglePickSelectionEnded can disable
         // the window again only if it was disabled when the pick began.
         bool isOwnerWindowEnabled = FormLibrary.IsWindowEnabled(OwnerWindow);
         // The delegate is kept in a local so the same instance can be unsubscribed when the pick
         // ends, because a freshly written delegate would not match it; it also binds this pick's
         // selection type.
         ApplicationChangedHandler handler = delegate(object aobject, ApplicationChangedArgs aargs)
         {
            ApplicationEventChannel_ApplicationChanged(aobject, aargs, pipeBreakSelectionType);
         };

         ApplicationEventChannel.ApplicationChanged += handler;

         // The pick works on the ElementFieldName column of the collection model and is limited to
         // the type IDs from GetValidElementTypeIDs; its offset callback stores the clicked
         // position as a distance along the chosen pipe.
         SelectionSinglePickWithOffset singlePick = new SelectionSinglePickWithOffset(DomainDataSet, QuickAddPipeBreakCollectionTableModel, ElementFieldName, delegate(int selectedElementId, double offsetX, double offsetY)
         {
            SetOffsetDistanceFromStartNode(selectedElementId, offsetX, offsetY);
         }, true, GetValidElementTypeIDs());

         // Each candidate ID is judged by its active-topology flag through
         // SinglePickSetElementValicationCallback.
         singlePick.SetElementValidationCallback(delegate(int id)
         {
            return SinglePickSetElementValicationCallback(id);
         });

         singlePick.AfterSelectionValueSet += delegate(object sender, EventArgs e)
         {
            SinglePickAfterSelectionValueSet(e, pipeBreakSelectionType, ownerEditorModel);
         };

         // The form is shown before SelectionEnded is wired; no picking happens until
         // FeatureManager.DoSinglePick at the end of this method.
         selectFromDrawingAssistanceFormHelper.ShowForm(singlePick, FeatureManager);

         // The closure carries the selection type, the status object, the captured window state
         // and the handler into the end-of-pick cleanup.
         singlePick.SelectionEnded += delegate(object sender, SelectionEndedEventArgs e)
         {
            SinglePickSelectionEnded(e, pipeBreakSelectionType, quickAddSelectionStatus, CalcOptionID, isOwnerWindowEnabled, handler);
         };

         // Raising EnterSnapPick also reaches this helper's own handler, which clears
         // the pipe break highlight before picking starts.
         ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EnterSnapPick);

         // The owner window is enabled for the whole pick; SinglePickSelectionEnded disables it
         // again only if it was disabled at entry.
         FormLibrary.EnableOwnerWindow(OwnerWindow);

         // Starts the pick with the localized prompt; all further work runs later from the pick's
         // callbacks and events.
         FeatureManager.DoSinglePick(singlePick, false, TextManager.Current["SinglePickSelectionLabel"]);
      }

      /// <summary>
      /// Chooses the behaviour after a value is set and at the end of the pick: both grid modes
      /// only refresh the table, while QuickAdd adds rows, writes the collection into the owner
      /// model and commits.
      /// </summary>
      public enum PipeBreakSelectionType
      {
         NewRowInGrid,
         GridCellEdit,
         QuickAdd
      }

      /// <summary>
      /// The null check lets the event be raised safely when nobody has subscribed.
      /// </summary>
      private void OnSelectionEnded(SelectionEndedEventArgs e)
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
      /// Restricts the pick to the single element type ID in this array.
      /// </summary>
      private int[] GetValidElementTypeIDs()
      {
         int[] returnValue = new int[] { 69 };
         return returnValue;
      }

      /// <summary>
      /// Reads the picked pipe's polyline from the HMI geometry field and projects the clicked
      /// point onto it. The resulting distance from the reference point is stored in the offset
      /// column of the collection model.
      /// </summary>
      private void SetOffsetDistanceFromStartNode(int selectedElementId, double offsetX, double offsetY)
      {
         IDomainElementManager pipeManager = DomainDataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager);
         IField hmiDataSetGeometry = pipeManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
         IField startNodeField = pipeManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
         IField stopNodeField = pipeManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

         // The cast assumes the geometry field holds a GeometryPoint array for the selected pipe
         // ID.
         GeometryPoint[] hmiGeometryPoints = (GeometryPoint[])hmiDataSetGeometry.GetValue(selectedElementId);

         GeometryReferenceNode offsetGeometry = GeometryLibraryEx.GetGeometryReferenceNode(hmiGeometryPoints, new GeometryPoint(offsetX, offsetY), true);

         IDomainFieldDefinition offsetField = (IDomainFieldDefinition)QuickAddPipeBreakCollectionTableModel.
                                                                        FieldDefinitionNamed("PipeBreakCollection_OffsetDistanceFromStartNode");

         // The distance is written to the model's current ElementId, not to selectedElementId, so
         // the row being edited must already be current when the pick reports an offset.
         offsetField.SetValue(QuickAddPipeBreakCollectionTableModel.ElementId, offsetGeometry.DistanceFromRefPoint);
      }

      /// <summary>
      /// Only QuickAdd changes data here. Every mode then raises ExitSnapPick, restores the owner
      /// window, forwards SelectionEnded and unsubscribes the channel handler, in that order.
      /// </summary>
      private void SinglePickSelectionEnded(SelectionEndedEventArgs e,
                                            PipeBreakSelectionType pipeBreakSelectionType,
                                            QuickAddSelectionStatus quickAddSelectionStatus,
                                            int calcOptionsID,
                                            bool isOwnerWindowEnabled,
                                            ApplicationChangedHandler applicationChangedHandler)
      {
         if (pipeBreakSelectionType == PipeBreakSelectionType.QuickAdd)
         {
            // An Id of -1 counts as no pick. Only when no earlier pick succeeded is the status set
            // to false and all four highlight layers redrawn for the calc option, each with its
            // own enabled flag.
            if (e.Id == -1)
            {
               if (quickAddSelectionStatus.WasSelectionMade == false)
               {
                  quickAddSelectionStatus.OnSelectionMade(false);
                  SCADAFormsHighlightingLibrary.RefreshPipeBreaksHightlight(DomainProject, calcOptionsID, IsPipeBreakHighlightEnabled);
                  SCADAFormsHighlightingLibrary.RefreshFireDemandsHightlight(DomainProject, calcOptionsID, IsFireDemandHighlightEnabled);
                  SCADAFormsHighlightingLibrary.RefreshShutdownHightlight(DomainProject, calcOptionsID, IsShutdownHighlightEnabled);
                  SCADAFormsHighlightingLibrary.RefreshPowerOutageHighlight(DomainProject, calcOptionsID, IsPowerOutageHighlghtEnabled);
               }
            }
            else
            {
               // A real pick appends a new row, writes the picked element ID into its
               // ElementFieldName column and then marks the status as successful.
               int newElementId = ((ListManagerEditorModelBase)QuickAddPipeBreakCollectionTableModel).CollectionAddNew();
               IDomainFieldDefinition pipeBreakIDFieldDefinition = QuickAddPipeBreakCollectionTableModel.FieldDefinitionNamed(ElementFieldName) as IDomainFieldDefinition;
               pipeBreakIDFieldDefinition.SetValue(newElementId, e.Id);
               quickAddSelectionStatus.OnSelectionMade(true);
            }
         }

         // The handler is still subscribed here, but it reacts only to EnterSnapPick, so
         // ExitSnapPick affects other listeners only.
         ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ExitSnapPick);

         if (!isOwnerWindowEnabled)
         {
            FormLibrary.DisableOwnerWindow(OwnerWindow);
         }

         OnSelectionEnded(e);

         // Unsubscribing last means nothing stays attached once the pick ends; a pick that never
         // ends keeps the handler subscribed.
         ApplicationEventChannel.ApplicationChanged -= applicationChangedHandler;
      }

      /// <summary>
      /// Highlights the picked spot only when the arguments carry an offset and the ID is positive
      /// and exists in the data set. The collection's field list is passed when pipe break
      /// highlighting is enabled, and null when it is not.
      /// </summary>
      private void ShowCurrentPipeBreakHighlight(SelectionEndedEventArgs e)
      {
         // The caller passes plain EventArgs through an as-cast, so any other argument type makes
         // this method return without highlighting.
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
            ICollectionFieldListManager collectionFieldList = (QuickAddPipeBreakCollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager;
            SCADAFormsHighlightingLibrary.HighlightSinglePickPipeBreak(DomainProject, collectionFieldList, args.OffsetX, args.OffsetY);
         }
         else
         {
            SCADAFormsHighlightingLibrary.HighlightSinglePickPipeBreak(DomainProject, null, args.OffsetX, args.OffsetY);
         }
      }

      /// <summary>
      /// In the grid modes only the table model is refreshed. QuickAdd checks the owner model,
      /// writes the collection into the owner's PipeBreakCollection field, updates the list
      /// position, commits the owner and highlights the pick.
      /// </summary>
      private void SinglePickAfterSelectionValueSet(EventArgs e, PipeBreakSelectionType pipeBreakSelectionType, ElementEditorModelBase ownerEditorModel)
      {
         if ((pipeBreakSelectionType == PipeBreakSelectionType.NewRowInGrid) || pipeBreakSelectionType == PipeBreakSelectionType.GridCellEdit)
         {
            (QuickAddPipeBreakCollectionTableModel as PipeBreakCollectionTableModel).Refresh();
         }

         if (pipeBreakSelectionType == PipeBreakSelectionType.QuickAdd)
         {
            // These checks run inside the value-set callback, after the pick has already written a
            // value, so a bad owner model fails here rather than when DoSinglePick is called.
            if (ownerEditorModel == null)
            {
               throw new ArgumentException("QuickAddPipeBreakSinglePickHelper::DoSinglePick requires ownerEditorModel not to be null for QuickAdd.");
            }
            if (!(ownerEditorModel is IElementEditorModel))
            {
               throw new Exception("QuickAddPipeBreakSinglePickHelper::DoSinglePick requires ownerEditorModel to implement IElementEditorModel for QuickAdd.");
            }
            // The assignment sits between EndEdit and BeginEdit, so the collection model leaves
            // this step in edit mode again, ready for the next quick add.
            QuickAddPipeBreakCollectionTableModel.EndEdit();
            IBindingFieldDefinition pipeBreakCollectionFieldDefinition = (IBindingFieldDefinition)((IElementEditorModel)ownerEditorModel).FieldDefinitionNamed("PipeBreakCollection");
            pipeBreakCollectionFieldDefinition.Value = QuickAddPipeBreakCollectionTableModel;
            QuickAddPipeBreakCollectionTableModel.BeginEdit();
            ((ListManagerEditorModelBase)QuickAddPipeBreakCollectionTableModel).UpdatePosition();
            (ownerEditorModel as ICommitModel).Commit();
            ShowCurrentPipeBreakHighlight(e as SelectionEndedEventArgs);
         }

         OnAfterSelectionValueSet(e);
      }

      /// <summary>
      /// Looks up the element's standard type name from its ID and returns that type's HMI
      /// active-topology flag; the cast assumes every pickable ID yields a boolean.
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
      /// Clears only the pipe break after-draw layer, and only on EnterSnapPick; every other change
      /// type passes through without effect.
      /// </summary>
      private void ApplicationEventChannel_ApplicationChanged(object aobject, ApplicationChangedArgs aaea,
                                            PipeBreakSelectionType pipeBreakSelectionType)
      {
         ApplicationChangeType changeType = aaea.ChangeType;
         if (changeType == ApplicationChangeType.EnterSnapPick)
         {
            AfterDrawIDs[] afterDrawIds = new AfterDrawIDs[] { 
               AfterDrawIDs.PipeBreaks };
            SCADAFormsHighlightingLibrary.RemoveAllHighlightings(DomainProject, FeatureManager, afterDrawIds);
         }
      }

      #endregion

      #region Properties

      /// <summary>
      /// The collection column that receives the picked pipe's ID, both for the pick itself and for
      /// rows added in QuickAdd.
      /// </summary>
      private string ElementFieldName
      {
         get { return "PipeBreakCollection_BrokenPipeID"; }
      }

      private string EnabledFieldName
      {
         get { return "PipeBreakCollection_PipeBreakEnabled"; }
      }

      private IDomainProject DomainProject
      {
         get;
         set;
      }


      /// <summary>
      /// Resolved again from the project's application model on each access; the as-cast expects
      /// that model to implement IMappingApplicationModel.
      /// </summary>
      private IFeatureManager FeatureManager
      {
         get { return (DomainProject.ProjectManager.ApplicationModel as IMappingApplicationModel).FeatureManager; }
      }

      private IDomainDataSet DomainDataSet
      {
         get { return DomainProject.DomainDataSet; }
      }


      private IDomainElementEditorModel QuickAddPipeBreakCollectionTableModel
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

      private bool IsPowerOutageHighlghtEnabled
      {
         get;
         set;
      }

      /// <summary>
      /// The calc option passed to all four highlight refreshes after a cancelled QuickAdd pick.
      /// </summary>
      private int CalcOptionID
      {
         get;
         set;
      }

      #endregion

   }


}
