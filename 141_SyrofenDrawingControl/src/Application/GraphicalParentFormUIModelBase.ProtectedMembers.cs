/*
 * Holds the protected and private helpers a graphical parent form UI model uses to batch-split
 * links, build prototypes from existing elements, restore the active timestep after a compute,
 * show one-time notices and start graphs or element reports. RunBatchSplitPipe walks parallel
 * candidate node and link lists in ascending distance order and asks the layout controller's
 * domain manager to split each link. It records each outcome in hashtables, notification lists and
 * a scope collection owned by the caller. CreatePrototypeFromElement drives the prototype control:
 * it selects the root for the element's type, adds a child, asks for a label and copies editable
 * field values in index-aligned pairs. Flags on the instance make library registration and the
 * SQLite notice run once, and the graph and report paths either use the current selection or open
 * a multi-pick form whose SelectionEnded handler continues the work.
 */
namespace Syrofen.Drawing.Control.Application
{
  #region Using Directives

  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.Data;
  using System.Globalization;
  using System.Windows.Forms;

  using DevExpress.XtraPrinting;
  using DevExpress.XtraReports.UI;

  using Syrofen.Drawing.Domain;
  using Syrofen.Drawing.Control.Components;
  using Syrofen.Drawing.Control.Forms;
  using Syrofen.Drawing.Control.Support;
  using Syrofen.Drawing.Control.Support.Actions;
  using Syrofen.Domain;
  using Syrofen.Domain.DataExchange;
  using Syrofen.Domain.LibraryObjects;
  using Syrofen.ProjectWiseFacade;
  using Syrofen.Domain.ModelingObjects;
  using Syrofen.Framework.Adapting;
  using Syrofen.Framework.Application;
  using Syrofen.Framework.EditorModel;
  using Syrofen.Framework.Manager;
  using Syrofen.Framework.Support;
  using Syrofen.Framework.Support.Actions;
  using Syrofen.Framework.Windows.Forms.Application;
  using Syrofen.Framework.Windows.Forms.Components;
  using Syrofen.Framework.Windows.Forms.Forms;
  using Syrofen.Framework.Windows.Forms.Library;
  using Syrofen.Framework.Windows.Forms.Support;
  using Syrofen.Framework.Windows.Forms.Support.Actions;
  using Syrofen.GraphicsLibrary.OpenGL;
  using Syrofen.Maps.Domain;
  using Syrofen.Mapping;
  using Syrofen.Mapping.Application;
  using Syrofen.Mapping.Forms;
  using Syrofen.Mapping.Support;
  using Syrofen.Support.Library;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;
  using Syrofen.Support.User;
  //WAITUSING using Syrofen.ModelBuilder;
  //WAITUSING using Syrofen.ModelBuilder.Forms;
  #endregion
  #region <AUTO-DOCUMENT> class GraphicalParentFormUIModelBase : SyrofenParentFormUIModelBase, IGraphicalParentFormUIModel, IGraphicalUIAdapter, IParentFormHelper, IPresentationSettingsHelper  </AUTO-DOCUMENT>
  /// <summary>
  /// Provides the UI model functionality for a parent form in 
  /// an application that has a graphical interface to its data.
  /// </summary>
  /// <remarks>
  /// <para>
  /// This class handles common commands and functionality of a 
  /// graphical application that has a Layout Editor and 
  /// which uses tree-based editor forms to allow access to the 
  /// modeling elements.  Common functionality incudes
  /// the management of Layout Views, SelectionSets and 
  /// Prototypes.
  /// </para>
  /// <para>
  /// The graphical parent forms require a 
  /// <see cref="LayoutControllerBase"/> for management of the
  /// data in the Layout Editor and wiring between the 
  /// <see cref="LayoutControllerBase"/> and the modeling 
  /// elements.
  /// </para>
  /// </remarks>
  public abstract partial class GraphicalParentFormUIModelBase : SyrofenParentFormUIModelBase,
    IGraphicalParentFormUIModel,
    IGraphicalUIAdapter,
    IParentFormHelper,
    IPresentationSettingsHelper
  {
      #region << Protected/Private/Internal Methods >>
      /// <summary>
      /// The three candidate lists are parallel: entry k of linkSplitCandidatesNodeIDs,
      /// linkSplitCandidatesLinkIDs and distances describe one node/link pair. processedNodeIDs and
      /// failedNodeIDs are read and written here, so a node recorded in either by an earlier call
      /// is skipped. Successful and failed splits add a notification to userNotifications. Nodes
      /// whose link no longer exists go into currentScopeIds. Every split records into the single
      /// compositeBatchSplitUndoableAction passed in.
      /// </summary>
      protected virtual void RunBatchSplitPipe(HmIDCollection linkSplitCandidatesNodeIDs,
        Hashtable processedNodeIDs,
        Hashtable failedNodeIDs,
        HmIDCollection linkSplitCandidatesLinkIDs,
        ArrayList distances,
        IDomainProject domainProject,
        IProgressIndicator progressIndicator,
        ArrayList userNotifications,
        IUndoableActionManager compositeBatchSplitUndoableAction,
        HmIDCollection currentScopeIds)
      {
        // Sort the separate entity lists by distance.

        double[] distArray = (double[])distances.ToArray(typeof(double));

        // Starts as the identity permutation 0..n-1 so that, after sorting, each slot still tells
        // which candidate its distance came from. The fill loop runs over the node ID count, so
        // the lists must have equal length.
        int[] originalArrayIndex = new int[distArray.Length];
        for (int k = 0; k < linkSplitCandidatesNodeIDs.Count; k++)
        {
          originalArrayIndex[k] = k;
        }

        // Array.Sort(keys, items) reorders originalArrayIndex together with distArray. Example:
        // distances [5.0, 1.2, 3.0] become [1.2, 3.0, 5.0] and the indices become [1, 2, 0], so
        // candidate 1 is handled first.
        Array.Sort(distArray, originalArrayIndex);

        // To process the nodes in distance order
        Hashtable alreadyProcessedNodes = new Hashtable(linkSplitCandidatesNodeIDs.Count);

        // The project's identifier format is read once and used for every label placed in the
        // notification arguments.
        ElementIdentifierFormat format = base.ParentFormModel.CurrentProject.Options.ElementIdentifierFormat;

        // The Label field is fetched once outside the loop. The same field formats both the link
        // and the node label in each notification.
        IField nodeLabelField = domainProject.DomainDataSet.FieldManager.ModelingElementField("Label",
                                                                                 ModelingElementType.DomainElement,
                                                                                 0);

        // Iterates in ascending distance order. The loop index i is a sorted position, and
        // availableIndex maps it back to the original list entry.
        for (int i = 0; i < originalArrayIndex.Length; i++)
        {
          int availableIndex = originalArrayIndex[i];

          int nodeId = linkSplitCandidatesNodeIDs[availableIndex];

          int linkIndex = linkSplitCandidatesLinkIDs[availableIndex];


          // A node can appear in several candidate pairs. Because the pairs are sorted, only its
          // first pair, the one with the smallest distance, is attempted. Its other pairs, and
          // nodes already processed or failed in earlier calls, are skipped but still advance the
          // progress bar.
          if (!processedNodeIDs.ContainsKey(nodeId) && !alreadyProcessedNodes.ContainsKey(nodeId) && !failedNodeIDs.ContainsKey(nodeId))
          {

            int nodeElementType
              = domainProject.DomainDataSet.DomainElementTypeID(nodeId);

            int linkElementType
              = domainProject.DomainDataSet.DomainElementTypeID(linkIndex);

            int startNodeId;
            int endNodeId;
            int startNodeElementType;
            int endNodeElementType;

            // The element type of the link selects the manager whose topology fields give the
            // link's current start and stop node IDs. The casts to int assume those fields hold
            // integer values for this link.
            IDomainElementManager linkManager = domainProject.DomainDataSet.DomainElementManager(linkElementType);

            IField topologyStartNodeIDField = linkManager.DomainElementField("HMITopologyStartNodeID",
                                                                             "HMIDataSetTopology");
            IField topologyStopNodeIDField = linkManager.DomainElementField("HMITopologyStopNodeID",
                                                                      "HMIDataSetTopology");

            startNodeId = (int)topologyStartNodeIDField.GetValue(linkIndex);
            endNodeId = (int)topologyStopNodeIDField.GetValue(linkIndex);


            startNodeElementType = domainProject.DomainDataSet.DomainElementTypeID(startNodeId);
            endNodeElementType = domainProject.DomainDataSet.DomainElementTypeID(endNodeId);

            // The node is marked before the split is tried, so it is not retried within this call
            // whether the split succeeds, fails, or its link is missing.
            alreadyProcessedNodes[nodeId] = true;

            // A link that no longer exists in its manager is not split. The node is handed back
            // through currentScopeIds instead.
            if (linkManager.Exists(linkIndex))
            {
              // The cast to ILabeledElementDomainProject throws InvalidCastException if the
              // project does not implement it. A positive return value is treated as success; zero
              // or less is treated as a failed split.
              int n = LayoutController.DomainManager.SplitLink(
                new ElementIdentifier(nodeElementType, nodeId),
                new ElementIdentifier(linkElementType, linkIndex),
                new ElementIdentifier(startNodeElementType, startNodeId),
                new ElementIdentifier(endNodeElementType, endNodeId),
                null,
                (ILabeledElementDomainProject)domainProject,
                compositeBatchSplitUndoableAction);

              // Holds the formatted link label followed by the node label. The same array is
              // passed to both the success and the failure notification.
              object[] args = {
                          GetElementIdentifierFormattedLabel(nodeLabelField, linkIndex, format),
                          GetElementIdentifierFormattedLabel(nodeLabelField, nodeId, format) };

              if (n > 0)
              {
                // Recording the node in the caller's processedNodeIDs makes later calls that share
                // the table skip it.
                processedNodeIDs[nodeId] = true;

                IUserNotification notification =
                  new StandardUserNotification(nodeElementType,
                                               NotificationLevel.Information,
                                               "linkSplitByNode",
                                               "batchSplitNotificationSource",
                                               nodeId,
                                               "",
                                               -1,
                                               args);
                userNotifications.Add(notification);

                // Writes the rendered text of the success notification into the node's Notes
                // field. This leaves the outcome visible on the element itself as well as in
                // userNotifications.
                IEditField notesFieldForThisNodeID = (IEditField)domainProject.DomainDataSet.FieldManager.ModelingElementField("Notes",
                                                                                                           ModelingElementType.Notes,
                                                                                                           0);
                notesFieldForThisNodeID.SetValue(nodeId, CurrentGraphicalProject.UserNotificationManager.GetMessageFor(notification));
              }
              else
              {
                // A failed node goes into failedNodeIDs so later calls skip it. Its notification
                // is still at Information level, and its Notes field is not written.
                failedNodeIDs[nodeId] = true;
                IUserNotification notification =
                  new StandardUserNotification(nodeElementType,
                                               NotificationLevel.Information,
                                               "linkCouldNotBeSplitByNode",
                                               "batchSplitNotificationSource",
                                               nodeId,
                                               "",
                                               -1,
                                               args);
                userNotifications.Add(notification);
              }
            }
            else
            {
              currentScopeIds.Add(nodeId);
            }
          }

          // Progress advances once per candidate, including skipped ones, so the total steps equal
          // the number of candidates. DoEvents lets the UI repaint and process an abort request.
          // On abort the method returns at once, and the splits already made stay recorded in the
          // shared undo action and tables.
          progressIndicator.IncrementStep();
          System.Windows.Forms.Application.DoEvents();
          if (progressIndicator.IsAborted)
          {
            return;
          }
        }

      }

      /// <summary>
      /// Picks one of three forms. Example with ID 42 and label "J-1": Index returns "42",
      /// LabelOnly returns "J-1", and any other format fills the "idLabelIdentifier" text resource
      /// with "42" and "J-1". The label field is only read when the format needs it.
      /// </summary>
      protected string GetElementIdentifierFormattedLabel(IField labelField,
                                                          int elementID,
                                                          ElementIdentifierFormat format)
      {
        string elementIndexString = elementID.ToString(CultureInfo.InvariantCulture);
        // The ID is formatted with the invariant culture so the index string does not vary with
        // the user's locale.
        if (format == ElementIdentifierFormat.Index)
        {
          return elementIndexString;
        }
        string labelString = labelField.GetValue(elementID).ToString();
        
        if (format == ElementIdentifierFormat.LabelOnly)
        {
          return labelString;
        }
        return TextManager.Current["idLabelIdentifier", elementIndexString, labelString];
      }

      #region << Protected/Private/Internal Event Handlers >>

      #region <AUTO-DOCUMENT> Method CreatePrototypeFromElement(e)  </AUTO-DOCUMENT>
      /// <summary>
      /// The method updates the input argument and add the prototype to the Prototype Editor
      /// </summary>
      protected virtual void CreatePrototypeFromElement(CreatePrototypeEventArgs e)
      {
        // The prototype control is reached by casting PrototypeProxy.WrappedControl each time. Its
        // user control model gives access to the prototype tree.
        PrototypeUserControlModelBase prototypeUserControlModel
          = ((PrototypeControl)PrototypeProxy.WrappedControl).GetPrototypeUserControlModel();

        // Selects the first root node whose domain element type matches the source element's type,
        // then stops searching.
        ITreeNodeModel[] rootNodes = prototypeUserControlModel.PrototypeTreeEditorModel.GetRootTreeNodeModels();
        foreach (PrototypeTreeNodeModel nodeModel in rootNodes)
        {
          if (nodeModel.DomainElementTypeId == e.ElementIdentifier.ElementTypeID)
          {
            ((PrototypeControl)PrototypeProxy.WrappedControl).SelectPrototype(nodeModel);
            break;
          }
        }

        // Work continues only if the control reports a selected node after the search. That node
        // becomes the parent of the new prototype.
        if (((PrototypeControl)PrototypeProxy.WrappedControl).GetSelectedNode() != null)
        {
          ((PrototypeControl)PrototypeProxy.WrappedControl).AddPrototype();

          // After AddPrototype, the last child of the selected node is taken to be the newly added
          // prototype and is selected. The later steps label it and copy values into it.
          ITreeNodeModel[] childNodes = prototypeUserControlModel.PrototypeTreeEditorModel.GetChildTreeNodeModels(prototypeUserControlModel.PrototypeTreeEditorModel.SelectedNodeModel);
          if (childNodes.Length != 0)
          {
            prototypeUserControlModel.PrototypeTreeEditorModel.SelectedNodeModel = childNodes[childNodes.Length - 1];
          }

          // If no active selection editor model is returned, nothing further is done and the
          // prototype just added is left as it is.
          IPrototypePropertyGridEditorModel editorModel = (IPrototypePropertyGridEditorModel)prototypeUserControlModel.GetActiveSelectionEditorModel();

          if (editorModel != null)
          {
            // Both managers are taken for the source element's type: the regular one supplies
            // source fields, and the prototype one supplies the matching target fields.
            IDomainElementManager domainEleManager = CurrentGraphicalProject.DomainDataSet.DomainElementManager(e.ElementIdentifier.ElementTypeID);
            IPrototypeDomainElementManager domainEleProtoManager = CurrentGraphicalProject.DomainDataSet.PrototypeDomainElementManager(e.ElementIdentifier.ElementTypeID);

            //Get the label for the new prototype
            InputBoxForm inputBox = new InputBoxForm(TextManager.Current["NewPrototypeTitle"],
                                                     TextManager.Current["NewPrototypePrompt"],
                                                     ((PrototypeTreeNodeModel)prototypeUserControlModel.PrototypeTreeEditorModel.SelectedNodeModel).Label,
                                                     256,
                                                     null);
            // On OK the new prototype is labeled and filled from the element. On any other result
            // the prototype added above is deleted, so cancelling leaves the tree unchanged.
            if (FormLibrary.ShowDialog(inputBox, ApplicationModel.UserInterface.OwnerWindow) == DialogResult.OK)
            {
              ((PrototypeControl)PrototypeProxy.WrappedControl).UpdateLabel(inputBox.InputText);

              //Bring up edit tool in order to copy all the feilds from existing element
              ((PrototypeControl)PrototypeProxy.WrappedControl).MakeCurrent();

              // A property grid editor model for the source element supplies the filtered field
              // definitions. Only fields listed there are considered for copying.
              IPropertyGridEditorModel propGridModel = (IPropertyGridEditorModel)(this.EditorModelFactory.PropertyGridEditorModelFor((DomainElementType)e.ElementIdentifier.ElementTypeID,
                                                                  e.ElementIdentifier.ID,
                                                                  CurrentGraphicalProject));

              IList fieldDefinitions = propGridModel.FilteredFieldDefinitions();

              // Builds a name-to-field lookup over the element's supported fields. It keeps domain
              // element fields, editable Notes-type modeling fields, and modeling fields named
              // "Notes". Dictionary.Add throws if two kept fields share a name.
              FieldCollection currentElementFields = domainEleManager.SupportedFields();
              IDictionary<string, IField> currentElementFieldsDic = new Dictionary<string, IField>(currentElementFields.Count);
              for (int j = 0; j < currentElementFields.Count; j++)
              {
                IField field = currentElementFields[j];
                if ((field is IDomainElementField) ||
                  ((field is IModelingElementField) && (field is IEditField) && (((IModelingElementField)field).SupportedModelingElementType == ModelingElementType.Notes)) ||
                  ((field is IModelingElementField) && field.Name.Equals("Notes")))
                {
                  currentElementFieldsDic.Add(field.Name, field);
                }
              }

              // fields holds source fields and thatFields the prototype fields. They must stay
              // index-aligned, because entry i of one is copied into entry i of the other. Every
              // add, insert or remove below keeps the two lists the same length.
              FieldCollection fields = new FieldCollection(fieldDefinitions.Count);
              FieldCollection thatFields = new FieldCollection(fieldDefinitions.Count);

              // Null definitions, names not in the lookup and non-editable fields are skipped, so
              // only editable fields of the element are copied.
              foreach (IFieldDefinition fieldDefinition in fieldDefinitions)
              {
                if (fieldDefinition != null)
                {
                  if (currentElementFieldsDic.ContainsKey(fieldDefinition.Name))
                  {
                    IField field = currentElementFieldsDic[fieldDefinition.Name];
                    if (field is IEditField)
                    {
                      //These fields are not copy over
                      if ((field.Name != "Label") &&
                          (field.Name != "HMIActiveTopologyIsActive"))
                      {
                        // The source field is added first. Each branch below then appends exactly
                        // one prototype counterpart, keeping the pair aligned.
                        fields.Add(currentElementFieldsDic[fieldDefinition.Name]);

                        if (field is IDomainElementField)
                        {
                          IDomainElementField domainField = (IDomainElementField)currentElementFieldsDic[fieldDefinition.Name];
                          // The prototype counterpart is found by the field name together with its
                          // alternative type's name.
                          thatFields.Add(domainEleProtoManager.PrototypeDomainElementField(domainField.Name,
                                                                                            domainField.AlternativeType.Name));

                          //Inflow hydrograph list and infiltration and inflow curves are separate lists
                          //sanitary hydrograph list and sanitary inflow curve are separate list
                          switch (domainField.Name)
                          {
                            // Insert at Count appends an extra aligned pair after the current one,
                            // so these companion lists are copied together with their parent
                            // field.
                            case "InflowList":
                              fields.Insert(fields.Count, currentElementFieldsDic["InflowHydrographList"]);
                              thatFields.Insert(thatFields.Count, domainEleProtoManager.PrototypeDomainElementField("InflowHydrographList", "InfiltrationAndInflow"));
                              break;
                            case "SanitaryLoads":
                              fields.Insert(fields.Count, currentElementFieldsDic["SanitaryInflowHydrographCurve"]);
                              thatFields.Insert(thatFields.Count, domainEleProtoManager.PrototypeDomainElementField("SanitaryInflowHydrographCurve", "SanitaryLoading"));
                              break;
                            case "PondCompositeOutletType_CompositeOutletStrucuteID":
                              // The outlet structure link is not copied for this element type
                              if (e.ElementIdentifier.ElementTypeID == 8)
                              {
                                // Removes the pair that was just added: the source field by
                                // reference and the prototype field by its last position. Example:
                                // [A, B, X] and [A', B', X'] become [A, B] and [A', B'].
                                fields.Remove(domainField);
                                thatFields.RemoveAt(thatFields.Count - 1);
                              }
                              break;
                            case "Hydrologic_OutflowNode":
                              // This field's pair is always dropped, for every element type.
                              fields.Remove(domainField);
                              thatFields.RemoveAt(thatFields.Count - 1);
                              break;
                            case "HMITopologyReferenceNodeLinkID":
                              // This field's pair is also always dropped, so the reference is not
                              // copied into the prototype.
                              fields.Remove(domainField);
                              thatFields.RemoveAt(thatFields.Count - 1);
                              break;
                            default:
                              break;
                          }

                        }
                        else if (((IModelingElementField)field).SupportedModelingElementType == ModelingElementType.Notes)
                        {
                          thatFields.Add(domainEleProtoManager.PrototypeDomainElementField(field.Name));
                        }
                        else
                        {
                          // Remaining modeling fields map to the prototype's modeling field with
                          // the definition's name.
                          thatFields.Add(domainEleProtoManager.ModelingElementField(fieldDefinition.Name));
                        }
                      }
                    }
                  }
                }
              }

              PrototypeTreeNodeModel nodeModel = (PrototypeTreeNodeModel)prototypeUserControlModel.PrototypeTreeEditorModel.SelectedNodeModel;

              // The selected tree node is the prototype created above, and its Id is the target
              // row for the copy.
              int PrototypeID = nodeModel.Id;

              // Copies each source field value of the element's ID into the aligned prototype
              // field at PrototypeID, pair by pair.
              FieldLibrary.CopyFieldValues(CurrentGraphicalProject.DomainDataSet, fields, thatFields, e.ElementIdentifier.ID, PrototypeID);

              // Refreshes the property grid so it shows the values just copied into the prototype.
              PropertyGridControl.RefreshControls();
            }
            else
            {
              ((PrototypeControl)PrototypeProxy.WrappedControl).DeletePrototype();
            }
            // The input box is disposed after either branch, once its text has been read.
            inputBox.Dispose();
          }
        }
      }
      #endregion
      #region <AUTO-DOCUMENT> Method ResetUndoManager(domainProject)  </AUTO-DOCUMENT>
      /// <summary>
      /// Convenience method to reset the undo manager and ask the 
      /// features to reset as necessary to follow suit.
      /// </summary>
      protected void ResetUndoManager(IDomainProject domainProject)
      {
        // The undo manager is reset first and the features are told afterwards, so each feature
        // reacts to an already cleared undo history.
        domainProject.UndoManager.Reset();
        LayoutController.FeatureManager.NotifyUndoManagerReset(domainProject);
      }
      #endregion

      #endregion
      #region << Protected/Private Overrides/Implemented Abstract Methods >>

      #region <AUTO-DOCUMENT> Method LazyRegisterEngineeringLibraries()  </AUTO-DOCUMENT>
      /// <summary>
      /// Engineering libraries are registered and although
      /// libraries may be added later in the program's life
      /// on demand, these libraries must be loaded by the 
      /// program for correct data management.
      /// <para>
      /// This version of the method loads the default libraries
      /// on demand.
      /// </para>
      /// </summary>
      protected override void LazyRegisterEngineeringLibraries()
      {
        // The flag is set only after the base call returns. If base registration throws, the flag
        // stays false and registration is tried again on the next call.
        if (!m_wereEngineeringLibrariesRegistered)
        {
          base.LazyRegisterEngineeringLibraries();
        }
        m_wereEngineeringLibrariesRegistered = true;
      }
      #endregion
      #region <AUTO-DOCUMENT> Method UpdateActiveTimestepAfterCompute(numericalEngineName)  </AUTO-DOCUMENT>
      /// <summary>
      /// Injects the user preferred timestep in the current active 
      /// scenario of the active project. If the preferred timestep 
      /// is invalid, the same is injected with timestep # 0.
      /// </summary>
      /// <remarks>Stores the timestep into the graphical domain project.</remarks>
      protected void UpdateActiveTimestepAfterCompute(string numericalEngineName)
      {
        // The stored animation settings for the active scenario hold the preferred timestep index
        // that is re-applied here.
        ScenarioAnimationSettingsElement scenarioAnimationSettings
                   = CurrentGraphicalProject.GetScenarioAnimationSettings(CurrentGraphicalProject.ScenarioManager.ActiveScenarioID);
        IScenario activeScenario = (IScenario)CurrentGraphicalProject.ScenarioManager.Element(
                                            CurrentGraphicalProject.ScenarioManager.ActiveScenarioID);
        // The result manager for the named engine is opened if needed, so its timesteps can be
        // read.
        if (!activeScenario.ResultManager(numericalEngineName).IsActive)
          activeScenario.ResultManager(numericalEngineName).Open();
        double[] timeSteps = activeScenario.ResultManager(numericalEngineName).TimeSteps(TimeUnit.Hours);

        // The stored index is used only if it is below the number of result timesteps. Example:
        // with 24 timesteps, a stored 30 resets both the scenario and the stored setting to 0.
        if (scenarioAnimationSettings.ActiveTimeStep < timeSteps.Length)
          activeScenario.ActiveTimeStep = scenarioAnimationSettings.ActiveTimeStep;
        else
        {
          activeScenario.ActiveTimeStep = 0;
          scenarioAnimationSettings.ActiveTimeStep = 0;
        }
      }
      #endregion

      #region <AUTO-DOCUMENT> Method NewQueryApplicationState()  </AUTO-DOCUMENT>
      /// <summary>
      /// The query state is created with the application model, this UI model and the layout
      /// controller, giving graphical commands access to layout state.
      /// </summary>
      protected override IQueryApplicationState NewQueryApplicationState()
      {
        return new
          QueryGraphicalApplicationState(ApplicationModel, this, LayoutController);
      }
      #endregion
      #region <AUTO-DOCUMENT> Method NewActionFactory()  </AUTO-DOCUMENT>
      /// <summary>
      /// The action factory reads the query application state as IQueryGraphicalApplicationState,
      /// so the state created by NewQueryApplicationState needs to implement that interface.
      /// </summary>
      protected override ActionFactory NewActionFactory()
      {
        return new
          GraphicalActionFactory(GetQueryApplicationState<IQueryGraphicalApplicationState>());
      }
      #endregion
      #region <AUTO-DOCUMENT> Method NotifyUserAboutSqlite()  </AUTO-DOCUMENT>
      protected virtual void NotifyUserAboutSqlite()
      {
        // Returns without showing anything if the notice was already shown, the data source is not
        // SQLite, or a test unit is running.
        if (m_sqliteNotified)
          return;

        if (!(Syrofen.Framework.Application.DomainApplicationModel.GetDataSourceConnectionType() == ConnectionType.Sqlite))
          return;

        if (TestUnitPermission.IsTestUnitRunning())
          return;

        // The flag is set before the message box is shown, so a failure while showing it does not
        // cause further attempts.
        m_sqliteNotified = true;

        // Must not pass the owner window when we are in headless mode
        IWin32Window parentWindow = ApplicationModel.UserInterface != null
                                    && GraphicalParentFormModel.GraphicalEditorFormModelFactory.FeatureManager.PlatformType != PlatformType.Headless ?
                                        ApplicationModel.UserInterface.OwnerWindow as IWin32Window :
                                        null;

        try
        {
          // Shows a stored-response message box: its PromptKey identifies the stored answer, and
          // OK is the default result. The help file and topic let F1 open the help.
          MessageBoxLibrary.ShowStoredResponseMessageBox((PromptKey)25,
                                                                  DialogResult.OK,
                                                                  parentWindow,
                                                                  TextManager.Current["hdwf_info_NewSQLiteFormatNotification"],
                                                                  ApplicationModel.Description.Label,
                                                                  MessageBoxButtons.OK,
                                                                  MessageBoxIcon.Asterisk,
                                                                  MessageBoxDefaultButton.Button1,
                                                                  ApplicationModel.Description.HelpFile,
                                                                  "1001" /* reference number of the topic in help file for which F1 will map to */);

        }
        catch (Exception ex)
        {
          // Any exception from showing the box is written to the trace at Release level and
          // swallowed, so the notice never interrupts the caller.
          TraceLibrary.WriteLine(HmTraceLevel.Release, this, "NotifyUserAboutSqlite", ex);
          return;
        }
      }
      #endregion

      #endregion

      #endregion

    #region << Protected/Private Properties >>

    #region <AUTO-DOCUMENT> Property SupportedModelessCollectionEditorDomainElementTypes  </AUTO-DOCUMENT>
    /// <summary>
    /// Indicates the element types which are
    /// supposed to be handled for modeless collection editors.
    /// </summary>
    protected HmIDCollection SupportedModelessCollectionEditorDomainElementTypes
    {
        // HandleCollectionEditorParentDomainEditorModel reads the same backing field to decide
        // which element types can parent a modeless collection editor.
        get { return m_supportedModelessCollectionEditorDomainElementTypes; }
        set { m_supportedModelessCollectionEditorDomainElementTypes = value; }
    }
    #endregion
      #region <AUTO-DOCUMENT> Property ParentOwnerWindow  </AUTO-DOCUMENT>
      /// <summary>
      /// Provides and IWin32Window that may be used to show non-modal forms.
      /// </summary>
      /// <returns>the application's parent for non-modal forms.</returns>
      protected object ParentOwnerWindow
      {
        get
        {
          // Returns null when the application has no user interface.
          if (ApplicationModel.UserInterface == null)
            return null;

          return ApplicationModel.UserInterface.OwnerWindow;
        }
      }
      #endregion
      #region <AUTO-DOCUMENT> Property GraphicalParentFormModel  </AUTO-DOCUMENT>
      /// <summary>
      /// This property provides convenience access to the form model 
      /// as a child of GraphicalParentFormModelBase
      /// </summary>
      protected GraphicalParentFormModelBase GraphicalParentFormModel
      {
        get
        {
          // The as cast yields null when the parent form model is not a
          // GraphicalParentFormModelBase.
          return base.ParentFormModel as GraphicalParentFormModelBase;
        }
      }
      #endregion
      #region <AUTO-DOCUMENT> Property IsInitializingControls  </AUTO-DOCUMENT>
      /// <summary>
      /// Indicates if the UI is initializing the controls for the application.
      /// </summary>
      protected bool IsInitializingControls
      {
        get { return m_boolIsInitializingControls; }
        set { m_boolIsInitializingControls = value; }
      }
      #endregion
      #region <AUTO-DOCUMENT> Property RecentFilesMenuItems  </AUTO-DOCUMENT>
      /// <summary>
      /// This is the list of recent files shown in the file menu.
      /// </summary>
      protected override object[] RecentFilesMenuItems
      {
        get
        {
          // Returns the stored array itself, not a copy.
          return m_recentFileMenuItems;
        }
      }
      #endregion
      #region <AUTO-DOCUMENT> Property IsLazyInitializationDone  </AUTO-DOCUMENT>
      /// <summary>
      /// Indicates when lazy initialization has been completed.
      /// </summary>
      protected bool IsLazyInitializationDone
      {
        get
        {
          return m_isLazyInitializationDone;
        }
        set
        {
          m_isLazyInitializationDone = value;
        }
      }
      #endregion
      #region <AUTO-DOCUMENT> Property IsComClient  </AUTO-DOCUMENT>
      /// <summary>
      /// Tells if the graphical parent form is being used as a com client.
      /// </summary>
      protected bool IsComClient
      {
        get
        {
          return m_isComClient;
        }
        set
        {
          m_isComClient = value;
        }
      }
      #endregion
      #region <AUTO-DOCUMENT> Property IsFormInitialized  </AUTO-DOCUMENT>
      /// <summary>
      /// Indicates if the form is initialized or not.
      /// </summary>
      protected bool IsFormInitialized
      {
        get
        {
          return m_initialized;
        }
        set
        {
          m_initialized = value;
        }
      }
      #endregion
      #region <AUTO-DOCUMENT> Property IsLockedDown  </AUTO-DOCUMENT>
      /// <summary>
      /// Indicates that the project is temporarily locked down.
      /// </summary>
      protected bool IsLockedDown
      {
        get
        {
          return m_isLockedDown;
        }
        set
        {
          m_isLockedDown = value;
        }
      }
      #endregion
      #region <AUTO-DOCUMENT> Property ContourFieldChoiceList  </AUTO-DOCUMENT>
      /// <summary>
      /// A field enumeration of contour<BR></BR>
      /// capable fields.
      /// </summary>
      protected IList ContourFieldChoiceList
      {
        get
        {
          return m_listContourFields;
        }
        set
        {
          m_listContourFields = value;
        }
      }
      #endregion
      #region <AUTO-DOCUMENT> Property Graphics  </AUTO-DOCUMENT>
      protected System.Drawing.Graphics Graphics
      {
        get
        {
          // The Graphics object is created on first access and cached. Every later call returns
          // that same object.
          if (m_graphics == null)
            m_graphics = CreateGraphics();
          return m_graphics;
        }
      }
      #endregion
      #region <AUTO-DOCUMENT> Property ScenarioComparisons  </AUTO-DOCUMENT>
      protected IDictionary ScenarioComparisons
      {
        get
        {
          return m_scenarioComparisons;
        }
      }
      #endregion

      #region <AUTO-DOCUMENT> Method ReportBySelection()  </AUTO-DOCUMENT>
      protected void ReportBySelection()
      {
        // The feature-tracking mark is recorded as soon as the command starts, before the user
        // picks anything.
        ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ReportElementDetails);

        // The multi-select starts with an empty ID collection and accepts only the types in
        // DomainElementTypeIds.
        MultiPickAssistWithQueriesFormModel ReportBySelectionFormModel = new MultiPickAssistWithQueriesFormModel(LayoutController.FeatureManager, new StandardMultiSelectEx(CurrentGraphicalProject.DomainDataSet, new HmIDCollection(), DomainElementTypeIds), DomainElementTypeIds);

        MultiPickAssistWithQueriesForm ReportBySelectionForm = new MultiPickAssistWithQueriesForm(ReportBySelectionFormModel);
        // The form is kept in a field after it is shown.
        m_formReportBySelection = ReportBySelectionForm;

        //hook into the selection ended event
        ReportBySelectionFormModel.MultipleSelectEx.SelectionEnded += new MultiSelectExSelectionEndedEventHandler(ReportBySelection_SelectionEnded);

        // The form is shown modeless, listeners are told the selection changed, and a
        // multiple-select operation is started in the layout. The picked elements arrive later
        // through ReportBySelection_SelectionEnded.
        FormLibrary.Show(ReportBySelectionForm, ApplicationModel.UserInterface.OwnerWindow);
        ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.SelectionChanged);

        LayoutController.FeatureManager.DoMultipleSelect(ReportBySelectionFormModel.MultipleSelectEx, false, String.Empty);
      }
        /// <summary>
        /// Returns InitialCollectionEditorParentDomainEditorModel when it is set. Otherwise it
        /// falls back to the property grid's current editor model, but only if that model is a
        /// domain element editor model of a supported type. In every other case it returns null.
        /// The cast to IPropertyGridEditorModel throws if the grid's model is not one.
        /// </summary>
        private Syrofen.Framework.Adapting.IDomainElementEditorModel HandleCollectionEditorParentDomainEditorModel()
        {
            if (InitialCollectionEditorParentDomainEditorModel == null)
            {
                IPropertyGridEditorModel currentElementEditorModel = (IPropertyGridEditorModel)PropertyGridControl.ElementEditorModel;
                if (currentElementEditorModel is IDomainElementEditorModel)
                {
                    if (m_supportedModelessCollectionEditorDomainElementTypes.Contains(
                        ((IDomainElementEditorModel)currentElementEditorModel).ElementTypeID))
                        return (IDomainElementEditorModel)currentElementEditorModel;
                }

            }
            return InitialCollectionEditorParentDomainEditorModel;
        }
      /// <summary>
      /// Modeless collection editors are kept in a map keyed by collection field name. On close,
      /// the form stored under the sender's field name is disposed and its entry removed, so a
      /// later request for that field opens a new form.
      /// </summary>
      private void ModelessCollectionEditorForm_Closed(object sender, System.EventArgs e)
      {
          if (m_ModelessCollectionEditorFormMap.Contains(((SyrofenModelessCollectionForm)sender).CollectionFieldName))
          {
              SyrofenForm syrofenMCForm = (SyrofenForm)m_ModelessCollectionEditorFormMap[((SyrofenModelessCollectionForm)sender).CollectionFieldName];
              if (syrofenMCForm != null)
              {
                  syrofenMCForm.Dispose();
                  syrofenMCForm = null;
                  m_ModelessCollectionEditorFormMap.Remove(((SyrofenModelessCollectionForm)sender).CollectionFieldName);
              }
          }
      }
      #endregion
      #region <AUTO-DOCUMENT> Method OpenNewGraph(e)  </AUTO-DOCUMENT>
      /// <summary>
      /// Handles the graph graphRequested event.  If the currently
      /// selected element is a valid element, reports the graph 
      /// for the current element.  If not, opens a multipickassist
      /// forms for the user to choose.
      /// </summary>
      /// <param name="e">Event Args</param>
      private void OpenNewGraph(GraphRequestedEventArgs e)
      {
        ChartType ct = e.ChartType;

        ElementIdentifier[] elementIdentifiers = null;
        // The feature manager fills elementIdentifiers and returns the count of selected elements
        // and features.
        int numberOfSelectedElementsAndFeatures
              = LayoutController.FeatureManager.GetSelectedElementIdentifiers(base.ParentFormModel.CurrentProject as IDomainProject, out elementIdentifiers);
        // With no selection, the chart type is stored in OpenGraphChartType and a picker limited
        // to ValidGraphElementTypeIDs is opened. OpenNewGraph_SelectionEnded then continues with
        // the picked elements. With a selection, the graph is built at once.
        if (numberOfSelectedElementsAndFeatures <= 0 || elementIdentifiers == null)
        {
          OpenGraphChartType = ct;

          HmIDCollection domainElementsSupportedByDrawingLabel = ValidGraphElementTypeIDs;

          // The multi-select starts from an empty ID collection in the current project's data set.
          IMultipleSelectEx multiSelectEx = new StandardMultiSelectEx(((IDomainProject)ApplicationModel.ProjectManager.CurrentProject).DomainDataSet, new HmIDCollection(new HmIDCollection()), domainElementsSupportedByDrawingLabel);

          multiSelectEx.SelectionEnded += new MultiSelectExSelectionEndedEventHandler(OpenNewGraph_SelectionEnded);

          MultiPickAssistWithQueriesFormModel multiPick = new MultiPickAssistWithQueriesFormModel(
                  LayoutController.FeatureManager,
                  multiSelectEx,
                  domainElementsSupportedByDrawingLabel);

          MultiPickAssistWithQueriesForm mulitPickForm = new MultiPickAssistWithQueriesForm(multiPick);

          FormLibrary.Show(mulitPickForm, ApplicationModel.UserInterface.OwnerWindow);
          ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.SelectionChanged);

          // Starts the interactive multiple-select in the layout, tied to the picker form's
          // multi-select object.
          LayoutController.FeatureManager.DoMultipleSelect(multiSelectEx, false, String.Empty);
        }
        else
        {
          DisplayGraph(ref e, elementIdentifiers, ct);
        }
      }
      #region <AUTO-DOCUMENT> Property OpenGraphChartType  </AUTO-DOCUMENT>
      /// <summary>
      /// The chart type of a graph that is opened once the user 
      /// has picked its elements.
      /// </summary>
      protected ChartType OpenGraphChartType
      {
        get
        {
          return m_openGraphChartType;
        }
        set
        {
          m_openGraphChartType = value;
        }
      }
      #endregion
      #region <AUTO-DOCUMENT> Method DisplayGraph(e,elementIdentifiers,chartType)  </AUTO-DOCUMENT>
      protected virtual void DisplayGraph(ref GraphRequestedEventArgs e, ElementIdentifier[] elementIdentifiers, ChartType chartType)
      {
        // The graph element manager of the current project holds the graphs. Its next untitled
        // name is cached so it is offered as the new graph's label.
        GraphElementManager graphs = ((ProjectBase)base.ParentFormModel.CurrentProject).GraphElementManager;

        HelpProviderBinder helpProviderBinder = new HelpProviderBinder(
                       ApplicationModel.Description.HelpFile);

        //Cache an untitled graph so that it appears as a sugestion to the users
        graphs.CacheNextElementLabel(graphs.CalcNextUntitledName());

        // Maps element ID to element type for identifiers whose type is in DomainElementTypeIds.
        // Other types are dropped, and Hashtable.Add throws if the same ID appears twice.
        IDictionary selectedElementsToDisplay = new Hashtable();
        foreach (ElementIdentifier elementIdentifier in elementIdentifiers)
        {
          if (DomainElementTypeIds.Contains(elementIdentifier.ElementTypeID))
          {
            selectedElementsToDisplay.Add(elementIdentifier.ID, elementIdentifier.ElementTypeID);
          }
        }

        //Add
        int index = m_graphListViewUserControlProxy.WrappedControl.AddGraph();
        GraphElement graphElement = (GraphElement)graphs.ElementAt(index);
        graphElement.ChartType = chartType;

        // The map is written back into the caller's event args through the ref parameter. The
        // overload then displays the graph from those args, with both flags false.
        e.SelectedElementIDsElementTypeIDs = selectedElementsToDisplay;
        DisplayGraph(e, graphElement, false, false);
      }
      #endregion

      #endregion

    #endregion
  }
  #endregion
}
