/*
 * Adapts the storm sewer parent form UI model to this product in a partial class that adds
 * profiling, library, prototype, editor and tool behaviour. A profile trace from the network is
 * reordered so node-like elements and conduits alternate. Legacy pipe and pump curve engineering
 * libraries are upgraded once per session, guarded by the EngineeringLibrariesRegistered flag. A
 * prototype is built from a drawing element by adding a copy under its type node in the prototype
 * control and then copying field values between parallel field lists. The factories and typed
 * models come from casting ApplicationModel and ParentFormModel to the product's types, so those
 * must be the product's own models.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Drawing.Control;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Domain;
using Syrofen.StormSewer.Application;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Support.Actions;
using Syrofen.Mapping.Support;
using Syrofen.Mapping.Application;
using Syrofen.StormSewerProduct.Forms;
using Syrofen.StormSewerProduct.Support.File.Export.DXF;
using Syrofen.Drawing.Support;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.StormSewer.Application.Editors;
using Syrofen.StormSewer.Forms.Editors;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.LibraryObjects.LibraryUpdaters;
using Syrofen.Domain.LibraryObjects.Dynamic;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Application
{
   /// <summary>
   /// This is the UI model of the main form for StormSewerProduct
   /// </summary>
   public partial class StormSewerProductParentFormUIModel : StormSewerParentFormUIModelBase
   {
      #region Internal & Protected Methods

      /// <summary>
      /// Rearrange the network results so they are in an order suitable for the profiling tools.
      /// </summary>
      /// <param name="ids">The HmID collection.</param>
      protected override Syrofen.Support.Support.HmIDCollection RearrangeNetworkResultsForProfiling(
         Syrofen.Support.Support.HmIDCollection ids)
      {
         // An empty or one-id trace goes to the base class unchanged. From two ids on, the ids are
         // split into leading non-polyline elements and the rest, then interleaved.
         if (ids.Count <= 1)
            return base.RearrangeNetworkResultsForProfiling(ids);

         // The current project must be an IDomainProject. Its data set supplies each id's element
         // type and the shape of that type.
         var dataSet = ((IDomainProject)this.CurrentGraphicalProject).DomainDataSet;

         //find the first conduit and separate the elements before it
         var conKids = new Syrofen.Support.Support.HmIDCollection(ids.Count / 2);
         // Everything before the first polyline-shaped element goes to stickyKids. That element
         // and every one after it, polyline or not, goes to conKids in order. Example: [O, N1, N2,
         // C1, C2] gives stickyKids [O, N1, N2] and conKids [C1, C2].
         var stickyKids = new Syrofen.Support.Support.HmIDCollection(ids.Count);
         for (var i = 0; i < ids.Count; i++)
         {
            var typeId = dataSet.DomainElementTypeID(ids[i]);
            var dt = dataSet.DomainDataSetType().DomainElementType(typeId);
            var shapeType = dt.DomainElementShapeType();

            if (shapeType == DomainElementShapeType.Polyline)
            {
               for (var j = i; j < ids.Count; j++)
                  conKids.Add(ids[j]);
               break;
            }

            stickyKids.Add(ids[i]);
         }


         //interleave the elements, starting with the kind of the first element.
         var shapeType0 = dataSet.DomainDataSetType().DomainElementType(dataSet.DomainElementTypeID(ids[0])).DomainElementShapeType();
         // When ids[0] is itself a polyline, stickyKids is empty, so the first pass below copies
         // conKids, which then holds all ids in their given order.
         bool toConduit = (shapeType0 != DomainElementShapeType.Polyline);

         int lastElemId = 0, j0 = 0, j1 = 0;
         var rval = new Syrofen.Support.Support.HmIDCollection(ids.Count);
         // Builds the result by alternating node-like and conduit elements; stickyKids is read by
         // j0 and conKids by j1. The loop runs at most ids.Count times, so each pass must consume
         // exactly one element from one of the two lists. Once stickyKids is used up, the rest of
         // conKids is appended in its original order.
         for (int i = 0; i < ids.Count; i++)
         {
            if (j0 >= stickyKids.Count)
            {
               while (j1 < conKids.Count)
                  rval.Add(conKids[j1++]);
               break;
            }

            var id = stickyKids[j0];
            // An outfall is appended as it comes, and a conduit follows it (the trace gives the
            // outfall first, its nodes then links from the far end up).
            bool isOutfall = (dataSet.DomainElementTypeID(id) == (int)DomainElementType.OutfallElementManager);
            if (isOutfall)
            {
               rval.Add(id);
               lastElemId = id;
               j0++;
               // Forcing toConduit to false and skipping the toggle at the end makes the next pass
               // take a conduit.
               toConduit = false;
               continue;
            }
            else
            {
               int elemTypeId;

               //note:  it's possible we don't add a pipe in this part
               if (toConduit)
               {
                  rval.Add(id);
                  lastElemId = id;
                  j0++;

                  // A weir or headwall whose boundary condition names an element that is not an
                  // outfall skips the toggle. That keeps toConduit true, so the next sticky
                  // element follows it with no conduit between. A null element id or any other
                  // condition type falls through to the toggle.
                  elemTypeId = dataSet.DomainElementTypeID(id);
                  if (elemTypeId == (int)DomainElementType.Weir || elemTypeId == (int)DomainElementType.Headwall)
                  {
                     var bcType = (BoundaryConditionTypeEnum)dataSet.DomainElementManager(elemTypeId).DomainElementField("BoundaryConditionType", "BoundaryCondition").GetValue(id);
                     if (bcType == BoundaryConditionTypeEnum.BoundaryElementType)
                     {
                        var bcElemIdField = dataSet.DomainElementManager(dataSet.DomainElementTypeID(id)).DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
                        var bcElemIdObj = bcElemIdField.GetValue(id);
                        if (bcElemIdObj != null)
                        {
                           var bcElemId = (int)bcElemIdObj;
                           if (dataSet.DomainElementTypeID(bcElemId) != (int)DomainElementType.OutfallElementManager)
                              continue;
                        }
                     }
                  }
               }
               else
               {
                  // Takes the next conduit-side element without advancing j0, so the same sticky
                  // element is examined again on the next pass.
                  int elmID = conKids[j1++];
                  rval.Add(elmID);
                  lastElemId = elmID;
               }
            }

            // Trace for [O, N1, N2, C1, C2]. O is an outfall, giving [O]. Then C1 is added
            // (toConduit false), then N1 (true), then C2, then N2. The result is [O, C1, N1, C2,
            // N2] after five passes.
            if (!isOutfall)
               toConduit = !toConduit;

         }

         return rval;
      }

      /// <summary>
      /// Determines whether [the profile path count supplied is valid].
      /// SSP should support multiple profile paths, so we'll return true for ids.Count >= 2
      /// </summary>
      /// <param name="ids">The ids.</param>
      /// <returns>
      /// 	True if the # of ids suggests that auto-detect on the path will do the "right" thing.
      /// </returns>
      protected override bool IsProfilePathCountValid(Syrofen.Support.Support.HmIDCollection ids)
      {
         // A null collection and a single id both count as invalid; any count of two or more is
         // accepted.
         if (ids == null || ids.Count < 2)
            return false;

         return true;
      }

      protected override void LazyRegisterEngineeringLibraries()
      {
         // The flag is set only at the very end, so a call that throws before that point runs the
         // whole registration again next time.
         if (!EngineeringLibrariesRegistered)
         {
            base.LazyRegisterEngineeringLibraries();

            HmiProductBeta targetProdInfo = (HmiProductBeta)this.ApplicationModel.Description.HmiProduct;
            // The schema updater for the new conduit library type is registered before any legacy
            // CatalogPipe libraries are upgraded into that type.
            EngineeringLibraryService.SetXmlEngineeringLibrarySchemaUpdater("CatalogConduitLibrary",
                                                                            new CatalogConduitXmlLibrarySchemaUpdater(null, targetProdInfo));

            var legacyPipeSchemaLimit = new Version(4, 0, 3, 60);
            var newestPipeSchemaLimit = new Version(4, 0, 0, 0);
            // Declared outside the loop, so once a CatalogPipe upgrade sets it, it is still true
            // when PumpCurveLibrary is handled.
            bool sschemaRequiresUpdate = false;
            string[] s = EngineeringLibraryService.EngineeringLibraryTypeNames(targetProdInfo);
            foreach (var libraryTypeName in s)
            {
               // The sorted version array is walked from its last index back to its first.
               Version[] versions = EngineeringLibraryService.GetVersionsInRegistrySorted(libraryTypeName, targetProdInfo);

               if (libraryTypeName == "CatalogPipe" || libraryTypeName == "PumpCurveLibrary")
               {
                  bool processedNewerVersion = false;
                  for (int i = versions.Length - 1; i >= 0; i--)
                  {
                     Version libVersion = versions[i];

                     // process only the newest version of the schema lower than the legacy schema which is not the newest version
                     // or newer than the newest prior version.  At the end, unregister all other versions.
                     if (!processedNewerVersion)
                     {
                        if (libVersion < legacyPipeSchemaLimit && libVersion != newestPipeSchemaLimit)
                        {
                           EngineeringLibraryCollection legacyPipeLibraries = EngineeringLibraryService.EngineeringLibraries(
                              libraryTypeName, targetProdInfo, libVersion);

                           // A legacy version with no libraries leaves processedNewerVersion
                           // false, so the walk goes on to look for an upgrade candidate at the
                           // next lower index.
                           if (legacyPipeLibraries.Count > 0)
                           {
                              if (libraryTypeName == "CatalogPipe")
                              {
                                 // CatalogPipe libraries are translated into
                                 // CatalogConduitLibrary, and pump curve libraries into
                                 // PumpDefinitionLibrary, at the version being processed.
                                 UpgradeEngineeringLibraries("CatalogConduitLibrary", this.NewCatalogPipeLibaryTranslator, legacyPipeLibraries, libVersion);
                                 sschemaRequiresUpdate = true;
                              }
                              else if (libraryTypeName == "PumpCurveLibrary")
                              {
                                 UpgradeEngineeringLibraries("PumpDefinitionLibrary", this.NewPumpCurveLibaryTranslator, legacyPipeLibraries, libVersion);
                                 sschemaRequiresUpdate = true;
                              }

                              processedNewerVersion = true;
                           }
                        }
                     }
                     else
                     {
                        if (libVersion != newestPipeSchemaLimit)
                        {
                           EngineeringLibraryCollection legacyPipeLibraries = EngineeringLibraryService.EngineeringLibraries(libraryTypeName, targetProdInfo, libVersion);

                           foreach (IEngineeringLibrary library in legacyPipeLibraries)
                           {
                              EngineeringLibraryService.UnregisterEngineeringLibrary(library.Guid, targetProdInfo, libVersion);
                           }
                        }
                     }
                  }

                  if (sschemaRequiresUpdate)
                  {
                     // Removes the legacy type's registration info for the listed products once
                     // any upgrade has taken place in this call.
                     EngineeringLibraryService.DropEngineeringLibraryTypeInfo(
                        libraryTypeName,
                        new HmiProductBeta[] { HmiProductBeta.ChannelManager, HmiProductBeta.InRoadsStormAndSanitaryAnalysis, HmiProductBeta.StormCAD, HmiProductBeta.PondPack, HmiProductBeta.HydraulicsAndHydrology });
                  }
               }
            }

            EngineeringLibrariesRegistered = true;
         }
      }

      protected override SyrofenDockingUserControlModel NewDockingUserControlModel(DockingManagerType atypeDockingManager)
      {
         if (atypeDockingManager == DockingManagerType.Properties)
         {
            // Only the Properties panel gets a custom model. It is a property grid from the
            // product's editor form model factory with navigation turned on; every other docking
            // type is built by the base class.
            var propertyGridModel = (PropertyGridUserControlModel)this.StormSewerProductParentFormModel.GraphicalEditorFormModelFactory.NewPropertyGridUserControlModel();
            propertyGridModel.SupportsNavigation = true;
            return propertyGridModel;
         }
         return base.NewDockingUserControlModel(atypeDockingManager);
      }

      protected override void DisplayUserNotifications()
      {
         // Raises an application change event rather than showing anything directly, so listeners
         // on the event channel decide how the notifications appear.
         this.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ShowUserNotifications);
      }

      protected override void AddIntermediateUserNotifications(IDomainProject project)
      {
         // The data source must be a DynamicDataSource, or the cast throws. Notifications gathered
         // while opening are added to the project's manager in the order they were generated.
         DynamicDataSource dynamicDataSource = (DynamicDataSource)project.DomainDataSet.DomainDataSetType().DataSource;

         for (int i = 0; i < dynamicDataSource.NotificationsGeneratedDuringOpen.Count; i++)
            project.UserNotificationManager.AddIntermediateMessage(dynamicDataSource.NotificationsGeneratedDuringOpen[i]);
      }

      protected override void LockDownForm(bool aenabled)
      {
         // The parameter says whether the form is enabled, so lock-down is its negation.
         this.IsLockedDown = !aenabled;
      }
      protected virtual IrregularChannelEditorUserControlModelBase NewConduitIrregularSectionEditorFormModel(
         IDomainElementEditorModel irregularSectionEditorParentDomainEditorModel)
      {
         // Used by OpenIrregularSectionEditor for conduits. The two strings are the model's name
         // and the text key of the form title.
         return new Syrofen.StormSewer.Application.Editors.IrregularChannelEditorUserControlModel.ConduitDomainIrregularChannelEditorUserControlModel(
            irregularSectionEditorParentDomainEditorModel,
            this.ApplicationModel,
            this.CurrentGraphicalProject.DomainDataSet,
            "IrregularSectionEditorFormModel",
            "IrregularSectionEditorForm.Title");
      }

      protected virtual IrregularChannelEditorUserControlModelBase NewCrossSectionIrregularSectionEditorFormModel(
         IDomainElementEditorModel irregularSectionEditorParentDomainEditorModel)
      {
         // The cross-section node counterpart of the conduit editor model above, with the same
         // name and title key.
         return new Syrofen.StormSewer.Application.Editors.IrregularChannelEditorUserControlModel.CrossSectionDomainIrregularChannelEditorUserControlModel(
            irregularSectionEditorParentDomainEditorModel,
            this.ApplicationModel,
            this.CurrentGraphicalProject.DomainDataSet,
            "IrregularSectionEditorFormModel",
            "IrregularSectionEditorForm.Title");
      }

      protected override void CreatePrototypeFromElement(CreatePrototypeEventArgs e)
      {
         // The prototype panel's wrapped control must be a PrototypeControl; it is cast again at
         // every use below.
         PrototypeUserControlModelBase prototypeUserControlModel = ((Syrofen.Drawing.Control.Components.PrototypeControl)this.PrototypeProxy.WrappedControl).GetPrototypeUserControlModel();

         // Select the element that this prototype is being based on.
         PrototypeTreeEditorModel ptm = prototypeUserControlModel.PrototypeTreeEditorModel;
         ITreeNodeModel[] treeNodes = ptm.GetRootTreeNodeModels();

         // The first root node whose element type matches the source element is selected. When
         // none matches, no node is selected and the method does nothing further.
         foreach (PrototypeTreeNodeModel node in treeNodes)
         {
            if (node.DomainElementTypeId == e.ElementIdentifier.ElementTypeID)
            {
               ((Syrofen.Drawing.Control.Components.PrototypeControl)this.PrototypeProxy.WrappedControl).SelectPrototype(node);
               break;
            }
         }

         // If an element was selected, create a new prototype under it.
         if (((Syrofen.Drawing.Control.Components.PrototypeControl)this.PrototypeProxy.WrappedControl).GetSelectedNode() != null)
         {
            ((Syrofen.Drawing.Control.Components.PrototypeControl)this.PrototypeProxy.WrappedControl).AddPrototype(); // Add the Copy!

            // The last child of the selected type node is taken to be the copy just added, and
            // becomes the selection the editor and label work on.
            var childNodes = ptm.GetChildTreeNodeModels(ptm.SelectedNodeModel);
            if (childNodes.Length > 0)
               ptm.SelectedNodeModel = childNodes[childNodes.Length - 1];

            // Open the Property Grid Form.
            IPrototypePropertyGridEditorModel editorModel =
               (IPrototypePropertyGridEditorModel)prototypeUserControlModel.GetActiveSelectionEditorModel();
            if (editorModel != null)
            {
               var eleMgr = this.CurrentGraphicalProject.DomainDataSet.DomainElementManager(e.ElementIdentifier.ElementTypeID);
               var protoEleMgr = this.CurrentGraphicalProject.DomainDataSet.PrototypeDomainElementManager(e.ElementIdentifier.ElementTypeID);

               // The name prompt is prefilled with the new prototype's current label.
               var form = new Syrofen.Framework.Windows.Forms.Forms.InputBoxForm(
                                  TextManager.Current["NewPrototypeTitle"],
                                  TextManager.Current["NewPrototypePrompt"],
                                  ((PrototypeTreeNodeModel)ptm.SelectedNodeModel).Label,
                                  256, null);
               // OK renames the prototype, makes it current and copies the element's field values.
               // Cancel deletes the prototype that was just added.
               if (FormLibrary.ShowDialog(form, this.ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
               {
                  ((Syrofen.Drawing.Control.Components.PrototypeControl)this.PrototypeProxy.WrappedControl).UpdateLabel(form.InputText);
                  ((Syrofen.Drawing.Control.Components.PrototypeControl)this.PrototypeProxy.WrappedControl).MakeCurrent();

                  IPropertyGridEditorModel elementEditorModel = (IPropertyGridEditorModel)this.EditorModelFactory.PropertyGridEditorModelFor((DomainElementType)e.ElementIdentifier.ElementTypeID, e.ElementIdentifier.ID, this.CurrentGraphicalProject);

                  var elementFields = elementEditorModel.FilteredFieldDefinitions();

                  // Keeps only the element manager's fields that apply to prototypes, indexed by
                  // name for lookup against the property grid's field definitions.
                  FieldCollection fields = Syrofen.Domain.FieldLibrary.FilterFieldsForPrototypes(eleMgr.SupportedFields());

                  IDictionary<string, IField> fieldDict = new Dictionary<string, IField>(fields.Count);
                  for (int i = 0; i < fields.Count; i++)
                  {
                     IField field = fields[i];
                     // Only domain element fields and editable modeling fields for pipes are kept.
                     // A repeated field name would make Add throw.
                     if (field is IDomainElementField || (field is IModelingElementField && field is IEditField && ((IModelingElementField)field).SupportedModelingElementType == ModelingElementType.Pipe))
                        fieldDict.Add(field.Name, field);
                  }

                  var destFields = new FieldCollection(elementFields.Count);
                  var srcFields = new FieldCollection(elementFields.Count);
                  // destFields and srcFields are parallel lists: entry i of destFields is the
                  // element's field and entry i of srcFields is the matching prototype field.
                  // Every branch adds to both or to neither, so the pairs stay aligned.
                  foreach (IFieldDefinition fd in elementFields)
                  {
                     if (fd != null && fieldDict.ContainsKey(fd.Name))
                     {
                        var field = fieldDict[fd.Name];
                        // HMIActiveTopologyIsActive is excluded in the same way, so the prototype
                        // keeps its own value for it.
                        if ((field is IEditField) && (field.Name != "Label") && (field.Name != "HMIActiveTopologyIsActive")) // label has a special setter that tweaks trailing blanks.  Just copy the prototype's value for that field.
                        {
                           destFields.Add(fieldDict[fd.Name]);
                           if (field is IDomainElementField)
                           {
                              IDomainElementField outerField = (IDomainElementField)fieldDict[fd.Name];
                              // The prototype field is found by the field's name together with the
                              // name of its alternative type.
                              srcFields.Add(protoEleMgr.PrototypeDomainElementField(outerField.Name, outerField.AlternativeType.Name));
                           }
                           else
                           {
                              if (((IModelingElementField)field).SupportedModelingElementType == ModelingElementType.Pipe)
                                 srcFields.Add(protoEleMgr.PrototypeDomainElementField(field.Name));
                              else
                                 srcFields.Add(protoEleMgr.ModelingElementField(fd.Name));
                           }
                        }
                     }
                  }

                  // Inflow and sanitary loads are paired through their hydrograph fields, added
                  // explicitly when the element supports the matching list field.
                  if (fieldDict.ContainsKey("InflowList"))
                  {
                     destFields.Add(eleMgr.DomainElementField("InflowHydrographList", "InfiltrationAndInflow"));
                     srcFields.Add(protoEleMgr.PrototypeDomainElementField("InflowHydrographList", "InfiltrationAndInflow"));
                  }

                  if (fieldDict.ContainsKey("SanitaryLoads"))
                  {
                     destFields.Add(eleMgr.DomainElementField("SanitaryInflowHydrographCurve", "SanitaryLoading"));
                     srcFields.Add(protoEleMgr.PrototypeDomainElementField("SanitaryInflowHydrographCurve", "SanitaryLoading"));
                  }

                  var selectedNode = (PrototypeTreeNodeModel)ptm.SelectedNodeModel;
                  int destElementID = selectedNode.Id;

                  // Copies the values of the paired fields, using the source element's ID and the
                  // ID of the newly added prototype node.
                  Syrofen.Domain.FieldLibrary.CopyFieldValues(
                     this.CurrentGraphicalProject.DomainDataSet,
                     destFields, srcFields, e.ElementIdentifier.ID, destElementID);

                  this.PropertyGridControl.RefreshControls();
               }
               else
               {
                  // The prototype has been added, but now the user has canceled out of the Prototype Editor.
                  // We need to delete the prototype that was created.  This deletion is unique when the
                  // user cancels out of the CreatePrototype method, so we have to delete it manually.  If the
                  // user chooses not to create a prototype but finishes editing the prototype, then
                  // the PrototypeUserControl handles deletion.
                  ((Syrofen.Drawing.Control.Components.PrototypeControl)this.PrototypeProxy.WrappedControl).DeletePrototype();
               }

               // The input form is disposed whichever button closed it.
               form.Dispose();
            }
         }
      }

      protected override IDXFLayerSettingsLoader NewDXFLayerSettingsLoader()
      {
         return new StormSewerProductDXFLayerSettingsLoader(this.CurrentGraphicalProject);
      }

      protected override void ShowHiddenDataSetTypesInSourceMessage(DomainDataSetTypeCollection hiddenDataSetTypes)
      {
         bool isUKSubTypeOpen = false;

         // The special message is used when any hidden type is UKStormCAD, even if other types are
         // hidden alongside it.
         foreach (IDomainDataSetType type in hiddenDataSetTypes)
         {
            if (type.Name == "UKStormCAD")
               isUKSubTypeOpen = true;
         }

         if (isUKSubTypeOpen == false)
         {
            // No UKStormCAD type is hidden, so the standard hidden data set message is shown.
            base.ShowHiddenDataSetTypesInSourceMessage(hiddenDataSetTypes);
            return;
         }

         // If this is a StormSewerProduct application and all hidden data sources are from UKStormCAD then tell the user
         // that the UKStormCAD sub-schema is visible as StormSewerProduct.
         MessageBoxLibrary.ShowInfo(this.ParentFormModel.OwnerWindow, TextManager.Current["hssp.HiddenUKSubSchemaInfoPrompt"], this.FormModel.ApplicationDescription.Label);
      }

      protected override void RunBatchSplitPipeTool()
      {
         // AutoRefresh is read before the tool runs; it decides whether the drawing is refreshed
         // once everything is done.
         var adata = (GraphicalDomainGlobalUserOptions)this.ApplicationModel.UserOptions;
         var agw = adata.AutoRefresh;

         // The batch is opened only when the domain manager reports batch mode, and closed under
         // the same condition.
         var batchMode = ((IBatchDomainManager)this.LayoutController.DomainManager).BatchMode;
         if (batchMode)
            ((IBatchDomainManager)this.LayoutController.DomainManager).BeginBatch();
         try
         {
            base.RunBatchSplitPipeTool();
         }
         finally
         {
            // In the finally block, conduit descriptions are updated even if the split tool
            // throws, and before the batch ends, so the updates belong to the same batch.
            this.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetUpdateConduitDescriptionsAction(true, false, false, false).Execute();

            if (batchMode)
               ((IBatchDomainManager)this.LayoutController.DomainManager).EndBatch();
            if (agw)
               this.LayoutController.RefreshDrawing();
         }
      }
      #endregion
      #region Protected Properties

      protected override bool IsManagingRecentFiles
      {
         get
         {
            return m_boolIsManagingRecentFiles;
         }
      }

      protected override bool IsManagingRecentDocuments
      {
         get
         {
            return m_boolIsManagingRecentDocuments;
         }
      }

      /// <summary>
      /// The UI model has no menu of its own: the recent documents it keeps (as the main program has it) are listed
      /// in the framework's recent documents (what the ribbon's backstage shows) until the window hands it its list.
      /// </summary>
      protected override Syrofen.Framework.Application.IMenuItemEditor NewMenuItemEditor()
      {
         return m_boolIsManagingRecentDocuments ? new RecentDocumentsCollection(ParentFormModel.LazyGlobalUserOptions) : base.NewMenuItemEditor();
      }

      /// <summary>
      /// These casts use as, so a model of another type yields null, and the factory properties
      /// below would then fail on access.
      /// </summary>
      protected StormSewerProductApplicationModel StormSewerProductApplicationModel =>
         this.ApplicationModel as StormSewerProductApplicationModel;

      protected StormSewerProductParentFormModel StormSewerProductParentFormModel =>
         this.ParentFormModel as StormSewerProductParentFormModel;

      protected override SyrofenEditorFormModelFactory EditorFormModelFactory =>
         this.StormSewerProductParentFormModel.GraphicalEditorFormModelFactory;

      protected override SyrofenEditorModelFactory EditorModelFactory =>
         this.StormSewerProductParentFormModel.SyrofenEditorModelFactory;

      protected override Syrofen.Support.Support.HmIDCollection DomainElementTypeIds =>
         this.StormSewerProductApplicationModel.DomainElementTypeIds;

      protected override Syrofen.Support.Support.HmIDCollection ValidGraphElementTypeIDs
      {
         get
         {
            // The collection is cloned so removing outfall structures and structure inlets from
            // the result leaves DomainElementTypeIds itself untouched.
            var idcRV = (Syrofen.Support.Support.HmIDCollection)this.DomainElementTypeIds.Clone();
            idcRV.Remove((int)DomainElementType.OutfallStructure);
            idcRV.Remove((int)DomainElementType.StructureInlet);
            return idcRV;
         }
      }
      protected override bool AppCanHaveComplexDownstreamPaths
      {
         get
         {
            // The application description must derive from
            // StormSewerProductApplicationDescriptionBase, or this cast throws.
            return ((StormSewerProductApplicationDescriptionBase)this.ApplicationModel.Description).AppCanHaveComplexDownstreamPaths;
         }
      }
      #endregion
      #region Private Methods
      private void OpenIrregularSectionEditor(IDomainElementEditorModel irregularSectionEditorParentDomainEditorModel)
      {
         // Open the Editor.
         IrregularChannelEditorFormModel irregularChannelEditorFormModel = null;
         // Only conduits and cross-section nodes have an irregular section editor; each goes
         // through its own overridable model factory method.
         switch ((DomainElementType)irregularSectionEditorParentDomainEditorModel.ElementTypeID)
         {
            case DomainElementType.ConduitElementManager:
               IrregularChannelEditorUserControlModelBase irregularChannelEditorUserControlModel =
                  NewConduitIrregularSectionEditorFormModel(irregularSectionEditorParentDomainEditorModel);
               irregularChannelEditorFormModel = new IrregularChannelEditorFormModel(this.ApplicationModel, irregularChannelEditorUserControlModel);
               break;
            case DomainElementType.CrossSectionNodeElementManager:
               irregularChannelEditorUserControlModel =
                  NewCrossSectionIrregularSectionEditorFormModel(irregularSectionEditorParentDomainEditorModel);
               irregularChannelEditorFormModel = new IrregularChannelEditorFormModel(this.ApplicationModel, irregularChannelEditorUserControlModel);
               break;
            default:
               // Any other element type throws here, before any form is created.
               throw new NotImplementedException("IrregularSectionEditorType not handled for " + (DomainElementType)irregularSectionEditorParentDomainEditorModel.ElementTypeID);
         }

         IrregularChannelEditorForm irregularSectionEditor = new IrregularChannelEditorForm(irregularChannelEditorFormModel);

         // The dialog result is not checked, so the parent editor model is committed however the
         // editor was closed.
         FormLibrary.ShowDialog(irregularSectionEditor, this.ApplicationModel.UserInterface.OwnerWindow, true);
         irregularSectionEditorParentDomainEditorModel.Commit();
      }
      #region Update Inlets with Rim Elevation when Curb Opening set during a Design Run
      //This region contains the methods needed to determine which inlets need updates to the RimElevation after
      //a design run has been made, since the inlet fields have to be set after all the runs are completed.
      private Syrofen.Support.Support.HmIDCollection GetInletFieldsSetDuringDesignRunImpl()
      {
         // Collects the IDs of six Physical inlet fields in a fixed order: inlet type, curb
         // opening length, slot length, grate length, grating type and invert elevation.
         IDomainElementManager inletManager = this.CurrentGraphicalProject.DomainDataSet.DomainElementManager((int)DomainElementType.Inlet);
         IField inletTypeField = inletManager.DomainElementField("CatalogInletType_InletID", "Physical");
         IField curbOpeningLengthField = inletManager.DomainElementField("Physical_CurbOpeningLength", "Physical");
         IField slotLengthField = inletManager.DomainElementField("Physical_SlotLength", "Physical");
         IField grateLengthField = inletManager.DomainElementField("Physical_GrateLength", "Physical");
         IField gratingTypeField = inletManager.DomainElementField("Physical_GratingType", "Physical");
         IField invertElevation = inletManager.DomainElementField("Physical_InvertElevation", "Physical");

         var InletFieldsSetDuringDesignRun = new Syrofen.Support.Support.HmIDCollection();
         InletFieldsSetDuringDesignRun.Add(inletTypeField.Id);
         InletFieldsSetDuringDesignRun.Add(curbOpeningLengthField.Id);
         InletFieldsSetDuringDesignRun.Add(slotLengthField.Id);
         InletFieldsSetDuringDesignRun.Add(grateLengthField.Id);
         InletFieldsSetDuringDesignRun.Add(gratingTypeField.Id);
         InletFieldsSetDuringDesignRun.Add(invertElevation.Id);

         return InletFieldsSetDuringDesignRun;
      }
      #endregion Update Inlets with Rim Elevation when Curb Opening set during a Design Run
      #endregion Private Methods
   }
}
