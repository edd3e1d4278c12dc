/*
 * Runs one pick on the drawing to choose a pipe, and a point on it, for a shutdown collection
 * table model. The constructor stores the project, table model, event channel and owner window,
 * and reads four highlight toggles once. DoSinglePick builds a single pick and wires anonymous
 * handlers to the private methods below. The click point becomes an offset distance, and only
 * active elements are accepted. After a value is set, a grid is refreshed or, for QuickAdd, the
 * owner model is committed. When the pick ends, a QuickAdd pick adds a row, the owner window is
 * restored and the change handler is detached. Its own SelectionEnded and AfterSelectionValueSet
 * events are raised last.
 */
#region

using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.SCADA.Domain.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Water.Forms.Library.SCADA;
using System.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;

#endregion

namespace Syrofen.Water.Forms.Drawing.SCADA
{
   public class QuickAddShutdownSinglePickHelper
   {
       #region Data Members

       public event SelectionEndedEventHandler SelectionEnded;
       public event EventHandler AfterSelectionValueSet;

       #endregion

       #region Construction

       public QuickAddShutdownSinglePickHelper(IDomainProject domainProject, IDomainElementEditorModel quickAddShutdownCollectionTableModel,
           int calcOptionID, bool useFind, ApplicationEventChannel applicationEventChannel, object ownerWindow)
       {
           DomainProject = domainProject;
           QuickAddShutdownCollectionTableModel = quickAddShutdownCollectionTableModel;
           CalcOptionID = calcOptionID;
           UseFind = useFind;
           ApplicationEventChannel = applicationEventChannel;
           OwnerWindow = ownerWindow;
           // The four highlight flags are read here once and kept for every later pick made with
           // this helper.
           IsPipeBreakHighlightEnabled = FeatureManager.IsAfterDrawEnabled(DomainProject, (int)AfterDrawIDs.PipeBreaks);
           IsFireDemandHighlightEnabled = FeatureManager.IsAfterDrawEnabled(DomainProject, (int)AfterDrawIDs.FireDemands);
           IsShutdownHighlightEnabled = FeatureManager.IsAfterDrawEnabled(domainProject, (int)AfterDrawIDs.Shutdowns);
           IsPowerOutageHighlghtEnabled = FeatureManager.IsAfterDrawEnabled(domainProject, (int)AfterDrawIDs.PowerOutages);
       }

       #endregion

       public enum ShutdownSelectionType
       { NewRowInGrid, GridCellEdit, QuickAdd };

       #region Methods

       /// <summary>
       /// Runs one pick on the drawing for a pipe and an offset along it. Order matters: the change
       /// handler is attached before the EnterSnapPick notice, so this helper itself clears the
       /// shutdown hover highlight. The owner window is enabled for the pick and put back as it was
       /// once the pick ends.
       /// </summary>
       public void DoSinglePick(ShutdownSelectionType shutdownSelectionType, ElementEditorModelBase ownerEditorModel, ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper, QuickAddSelectionStatus quickAddSelectionStatus)
       {
           // Captured before EnableOwnerWindow runs, so the end-of-pick handler disables the
           // window again only if it was disabled before the pick.
           bool isOwnerWindowEnabled = FormLibrary.IsWindowEnabled(OwnerWindow);

           ApplicationChangedHandler applicationChangedhandler = delegate(object aobject, ApplicationChangedArgs aaea)
           {
               ApplicationEventChannel_ApplicationChanged(aobject, aaea, shutdownSelectionType);
           };
           ApplicationEventChannel.ApplicationChanged += applicationChangedhandler;

           // The offset callback gets the picked element and the clicked coordinates;
           // GetValidElementTypeIDs limits the pick to pipes.
           SelectionSinglePickWithOffset shutdownSinglePick = new SelectionSinglePickWithOffset(DomainDataSet, QuickAddShutdownCollectionTableModel, ElementFieldName, delegate(int selectedElementId, double offsetX, double offsetY)
           {
               SetOffsetDistanceFromStartNode(selectedElementId, offsetX, offsetY);
           }, true,
               GetValidElementTypeIDs());

           // The pick rejects an element whose active-topology flag is false.
           shutdownSinglePick.SetElementValidationCallback
               (
                   delegate(int id)
                   {
                       return SinglePickSetElementValicationCallback(id);
                   }
               );

           shutdownSinglePick.AfterSelectionValueSet +=
               delegate(object sender, EventArgs e)
               {
                   SinglePickAfterSelectionValueSet(e, shutdownSelectionType, ownerEditorModel);
               };
           selectFromDrawingAssistanceFormHelper.ShowForm(shutdownSinglePick, FeatureManager);
            // Attached before FeatureManager starts the pick, so the end of this pick always
            // reaches SinglePickSelectionEnded with the values captured here.
            shutdownSinglePick.SelectionEnded +=
               delegate(object sender, SelectionEndedEventArgs e)
               {
                   SinglePickSelectionEnded(e, shutdownSelectionType, quickAddSelectionStatus, CalcOptionID, isOwnerWindowEnabled,
                                            applicationChangedhandler);
               };

           ApplicationEventChannel.NotifyApplicationChanged(this, Syrofen.Framework.Application.ApplicationChangeType.EnterSnapPick);
           FormLibrary.EnableOwnerWindow(OwnerWindow);

           // The prompt text comes from TextManager under the "SinglePickSelectionLabel" key.
           FeatureManager.DoSinglePick(shutdownSinglePick, false, TextManager.Current["SinglePickSelectionLabel"]);

       }

       /// <summary>
       /// Both raisers skip the call when no subscriber is attached.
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

       private int[] GetValidElementTypeIDs()
       {
           // The only type accepted by the pick, so the offset code can assume the element is a
           // pipe.
           int[] validIds = new int[] { StandardDomainElementTypeID.IdahoPipe };
           return validIds;
       }

       #endregion

        /// <summary>
        /// Reads the picked pipe's geometry points and passes them with the clicked point to
        /// GetGeometryReferenceNode. The node's DistanceFromRefPoint is then written into the
        /// offset field of the table model's current element (ElementId), not of a row added later.
        /// </summary>
        private void SetOffsetDistanceFromStartNode(int selectedElementId, double offsetX, double offsetY)
       {
            IDomainElementManager manager = DomainDataSet.DomainElementManager(StandardDomainElementTypeID.IdahoPipe);
            IField geometryField = manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            IField startNodeField = manager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
            IField stopNodeField = manager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

            GeometryPoint[] geometryPoints = (GeometryPoint[])geometryField.GetValue(selectedElementId);
            GeometryReferenceNode refNode = GeometryLibraryEx.GetGeometryReferenceNode(geometryPoints, new GeometryPoint(offsetX, offsetY), true);

            IDomainFieldDefinition quickAddShutdownCollectionOffsetField =
                (IDomainFieldDefinition)QuickAddShutdownCollectionTableModel.FieldDefinitionNamed("ShutdownCollection_OffsetDistanceFromStartNode");

            quickAddShutdownCollectionOffsetField.SetValue(QuickAddShutdownCollectionTableModel.ElementId, refNode.DistanceFromRefPoint);
        }

       /// <summary>
       /// Only QuickAdd picks change data here. An Id of -1 adds no row; if no selection was
       /// recorded yet, the status is told none was made and the four highlights are refreshed with
       /// the stored flags. Any other Id adds a new collection row whose pipe field is set to the
       /// picked Id. Grid picks go straight to the exit notice.
       /// </summary>
       private void SinglePickSelectionEnded(SelectionEndedEventArgs e, ShutdownSelectionType shutdownSelectionType, QuickAddSelectionStatus quickAddSelectionStatus,
           int calcOptionsID, bool isOwnerWindowEnabled, ApplicationChangedHandler applicationChangedHandler)
       {
           if (shutdownSelectionType == ShutdownSelectionType.QuickAdd)
           {
               if (e.Id == -1)
               {
                   if (!quickAddSelectionStatus.WasSelectionMade)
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
                   int id = ((ListManagerEditorModelBase)QuickAddShutdownCollectionTableModel).CollectionAddNew();
                   IDomainFieldDefinition colElementFieldDef =
                       QuickAddShutdownCollectionTableModel.FieldDefinitionNamed(ElementFieldName) as IDomainFieldDefinition;
                   colElementFieldDef.SetValue(id, e.Id);
                   quickAddSelectionStatus.OnSelectionMade(true);
               }
           }

           // The owner window is restored and subscribers are told the pick ended before the
           // change handler is detached, so an ExitSnapPick notice still passes through it.
           ApplicationEventChannel.NotifyApplicationChanged(this, Syrofen.Framework.Application.ApplicationChangeType.ExitSnapPick);

           // Puts the owner window back to disabled only when it was disabled before DoSinglePick.
           if (!isOwnerWindowEnabled)
           {
               FormLibrary.DisableOwnerWindow(OwnerWindow);
           }
           OnSelectionEnded(e);
           // Detached last, so each call to DoSinglePick leaves no handler behind once its pick
           // ends.
           ApplicationEventChannel.ApplicationChanged -= applicationChangedHandler;
       }

       /// <summary>
       /// Acts only when the arguments carry offsets and a positive Id that exists in the data set.
       /// With pipe-break highlighting on, the collection field list manager is passed along;
       /// otherwise null is passed.
       /// </summary>
       private void ShowCurrentShutdownHighlight(SelectionEndedEventArgs e)
       {
           SinglePickWithOffsetSelectionEndedEventArgs shutdownSinglePickEventArgs = e as SinglePickWithOffsetSelectionEndedEventArgs;
           if (shutdownSinglePickEventArgs == null)
           {
               return;
           }

           int shutdownId = shutdownSinglePickEventArgs.Id;
           if (shutdownId <= 0
               || !DomainProject.DomainDataSet.Exists(shutdownId))
           {
               return;
           }

           if (IsPipeBreakHighlightEnabled)
           {
               ICollectionFieldListManager fieldListManager =
                   (QuickAddShutdownCollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager;
               SCADAFormsHighlightingLibrary.HighlightSinglePickShutdown(DomainProject, fieldListManager,
                   shutdownSinglePickEventArgs.OffsetX, shutdownSinglePickEventArgs.OffsetY);
           }
           else
           {
               SCADAFormsHighlightingLibrary.HighlightSinglePickShutdown(DomainProject, null, shutdownSinglePickEventArgs.OffsetX, shutdownSinglePickEventArgs.OffsetY);
           }
       }

       /// <summary>
       /// Grid picks only refresh the table. QuickAdd needs an owner that is non-null, else
       /// ArgumentException, and implements IElementEditorModel, else Exception. Editing is closed,
       /// the table model is assigned to the owner's ShutdownCollection field, and editing is
       /// reopened. The position is then updated, the owner committed and the current shutdown
       /// highlighted. AfterSelectionValueSet is raised for every selection type.
       /// </summary>
       private void SinglePickAfterSelectionValueSet(EventArgs e, ShutdownSelectionType shutdownSelectionType, ElementEditorModelBase ownerEditorModel)
       {
           if (shutdownSelectionType == ShutdownSelectionType.NewRowInGrid ||
               shutdownSelectionType == ShutdownSelectionType.GridCellEdit)
           {
               ((ShutdownCollectionTableModel)QuickAddShutdownCollectionTableModel).Refresh();
           }
           if (shutdownSelectionType == ShutdownSelectionType.QuickAdd)
           {
               if (ownerEditorModel == null)
               {
                   throw new ArgumentException("QuickAddShutdownSinglePickHelper::DoSinglePick requires ownerEditorModel not to be null for QuickAdd.");
               }
               if (!(ownerEditorModel is IElementEditorModel))
               {
                   throw (new Exception("QuickAddShutdownSinglePickHelper::DoSinglePick requires ownerEditorModel to implement IElementEditorModel for QuickAdd."));
               }

               // Update the control element within the control element editor model.
               QuickAddShutdownCollectionTableModel.EndEdit();
               IBindingFieldDefinition collectionFieldDef = ((IElementEditorModel)ownerEditorModel).FieldDefinitionNamed("ShutdownCollection") as IBindingFieldDefinition;
               collectionFieldDef.Value = QuickAddShutdownCollectionTableModel;
               QuickAddShutdownCollectionTableModel.BeginEdit();

               ((ListManagerEditorModelBase)QuickAddShutdownCollectionTableModel).UpdatePosition();
               ((IElementEditorModel)ownerEditorModel).Commit();
               // Receives the arguments raised by the pick; ShowCurrentShutdownHighlight returns
               // early unless they carry offsets.
               ShowCurrentShutdownHighlight(e as SelectionEndedEventArgs);
           }
           OnAfterSelectionValueSet(e);
       }

       /// <summary>
       /// The active-topology field is looked up by the element's own type name. Its value is
       /// unboxed to bool, so a missing or non-bool value throws instead of returning false.
       /// </summary>
       private bool SinglePickSetElementValicationCallback(int id)
       {
           int typeID = DomainDataSet.DomainElementTypeID(id);
           IField isActiveField = DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology", StandardDomainElementTypeName.GetStandardDomainElementTypeName(typeID));
           return (bool)isActiveField.GetValue(id);
       }


       private void ApplicationEventChannel_ApplicationChanged(object aobject, ApplicationChangedArgs aaea, ShutdownSelectionType shutdownSelectionType)
       {
           ApplicationChangeType changeType = aaea.ChangeType;

           // Only EnterSnapPick is handled, and only the Shutdowns highlighting is removed; other
           // change types pass through untouched.
           if (changeType == ApplicationChangeType.EnterSnapPick)
           {
               SCADAFormsHighlightingLibrary.RemoveAllHighlightings(DomainProject, FeatureManager, new AfterDrawIDs[] { AfterDrawIDs.Shutdowns });
           }
       }

       #region Private Properties

       /// <summary>
       /// The collection field that holds the picked pipe ID, used both by the pick and by rows
       /// added in QuickAdd.
       /// </summary>
       string ElementFieldName
       {
           get
           {
               return "ShutdownCollection_ShutdownPipeID";
           }
       }

       string EnabledFieldName
       {
           get
           {
               return "ShutdownCollection_ShutdownEnabled";
           }
       }

       IDomainProject DomainProject { get; set; }

       /// <summary>
       /// Read through the project's application model on each access; the cast throws if that
       /// model is not a mapping application model.
       /// </summary>
       IFeatureManager FeatureManager
       {
           get { return ((IMappingApplicationModel)DomainProject.ProjectManager.ApplicationModel).FeatureManager; }
       }

       IDomainDataSet DomainDataSet
       {
           get { return DomainProject.DomainDataSet; }

       }

       IDomainElementEditorModel QuickAddShutdownCollectionTableModel { get; set; }

       private bool UseFind { get; set; }

       private ApplicationEventChannel ApplicationEventChannel { get; set; }

       private object OwnerWindow { get; set; }

       private bool IsPipeBreakHighlightEnabled { get; set; }
       private bool IsShutdownHighlightEnabled { get; set; }
       private bool IsPowerOutageHighlghtEnabled { get; set; }

       private bool IsFireDemandHighlightEnabled { get; set; }

       private int CalcOptionID { get; set; }

       #endregion
   }
}
