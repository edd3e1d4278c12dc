/*
 * Provides the edit commands and choice-list builders behind the field definitions of a generic
 * storm sewer element editor, each acting on the element at ElementId of type ElementTypeID.
 * Choice builders take a field definition and an element id and return an IList of
 * DictionaryEntryEx label/value pairs. Edit commands open dialogs through FormLibrary, start
 * drawing picks, or hand requests to ParentFormUIModel, and geometry changes are recorded as
 * undoable actions on UndoManager. Vertex editors commit pending edits before their dialog opens
 * and cancel and restart the edit session when it is dismissed. Several commands dereference
 * ParentFormUIModel without a null check, so they need a parent form.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    #region Imports

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;

    using Syrofen.Calculations.HydrologyAndHydraulics;
    using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
    using Syrofen.Calculations.Support;
    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Drawing.Control.Application;
    using Syrofen.Drawing.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.EditorModel;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Windows.Forms.Forms;
    using Syrofen.Framework.Windows.Forms.Grid.Forms;
    using Syrofen.Framework.Windows.Forms.Library;
    using Syrofen.Mapping;
    using Syrofen.Mapping.Forms;
    using Syrofen.Mapping.Support;
    using Syrofen.StormSewer.EditorModel.Domain;
    using Syrofen.StormSewer.Library;
    using Syrofen.StormSewer.Support;
    using Syrofen.StormSewerProduct.Library;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Support.User;
    using Syrofen.Framework.Windows.Forms.Components;
    using Syrofen.Water.Forms.Application;

    #endregion

    public abstract partial class GenericStormSewerDomainElementEditorModelBase : SelectableDomainElementTableEditorModelBase, INetworkSelectableTableEditorModel
    {
        #region Methods

        /// <summary>
        /// Builds the right bank station choices from the station column of this element's
        /// irregular channel collection, offering only stations above the current left bank
        /// station. It also writes 0 to either bank station that no longer matches any row.
        /// Example: stations 0, 10, 20, 30 with left bank 10 give choices 20 and 30. A left bank of
        /// 15 matches no row, so it is reset to 0 and the choices become 10, 20 and 30.
        /// </summary>
        private IList AvailableIrregularRightBankStations(IFieldDefinition fieldDefinition, int elementId)
        {
            System.Collections.IList arl = new ArrayList();
            // The collection field's value is the nested table editor model holding this element's
            // channel rows; its list manager gives access to the station column.
            SelectableCollectionElementTableEditorModelBase listm = (SelectableCollectionElementTableEditorModelBase)((IDomainFieldDefinition)FieldDefinitionNamed("IrregularChannelCollection")).GetValue(elementId);
            ICollectionFieldListManager cflm = listm.CollectionFieldListManager;
            IUnitizedField stField = (IUnitizedField)cflm.Field("IrregularChannelCollection_Station");
            NumericFormatter nf = NumericPresentationManager[((IDomainField)stField).FieldType.NumericFormatterName];
            Unit storageUnit = UnitConversionManager.Current.UnitAt(stField.StorageUnitIndex);

            IDomainFieldDefinition rb = (IDomainFieldDefinition)FieldDefinitionNamed("IrregularChannelType_RightBankStation");
            IDomainFieldDefinition lb = (IDomainFieldDefinition)FieldDefinitionNamed("IrregularChannelType_LeftBankStation");

            // Get the current left bank station to eliminate
            double lbstationd = nf.DoubleUnitFromString(nf.DisplayUnit, lb.GetValue(elementId).ToString());

            // Get the current right bank station to eliminate 
            double rbstationd = nf.DoubleUnitFromString(nf.DisplayUnit, ((IDomainFieldDefinition)fieldDefinition).GetValue(elementId).ToString());

            // The working unit is set to the display unit so the station values read below are in
            // the same unit the bank stations were parsed in.
            stField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(nf.DisplayUnit);
            // The dictionary is used only for its row count; each row's station is then read by
            // index.
            IDictionary hm = stField.GetValues();


            // With no rows the result is an empty list, and neither bank station is changed.
            if (hm.Count > 0)
            {
                ArrayList alist = new ArrayList(hm.Count);
                bool rbvin = false;
                bool lbvin = false;
                for (int i = 0; i < hm.Count; i++)
                {
                    // Formatting and reparsing rounds each station to display precision, the same
                    // path the bank stations took, so exact equality compares like with like. For
                    // example, if the formatter shows two decimals, 12.3456 becomes "12.35" and
                    // then 12.35.
                    double value = (double)stField.GetValue(i);
                    string vals = nf.StringFromDoubleUnit(value, nf.DisplayUnit);
                    value = nf.DoubleUnitFromString(nf.DisplayUnit, vals);
                    // Each flag stays true once a matching row is found, so later rows cannot
                    // clear it.
                    if (!rbvin)
                    {
                        rbvin = (value == rbstationd);
                    }
                    if (!lbvin)
                    {
                        lbvin = (value == lbstationd);
                    }
                    alist.Add(value);
                }

                // If the original right bank value is no longer present, clear it and save a zero
                if (!rbvin)
                {
                    rbstationd = 0;
                    // The zero is written to the element, not just to the local value.
                    rb.SetValue(elementId, 0.0);
                }

                // If the original left bank value is no longer present, clear it and save a zero
                if (!lbvin)
                {
                    // Resetting the local left bank value to 0 also widens the filter below to
                    // every positive station.
                    lbstationd = 0;
                    lb.SetValue(elementId, 0.0);
                }


                // The list holds boxed doubles, so the default sort orders the choices by
                // ascending station.
                alist.Sort();
                foreach (double v in alist)
                {
                    // The comparison is strict, so the left bank station itself, and with a reset
                    // left bank any zero or negative station, is never offered.
                    if (v > lbstationd)
                    {
                        string str = nf.StringFromDoubleUnit(v, nf.DisplayUnit);
                        // The display label carries the unit label, while the stored value is the
                        // formatted number alone.
                        arl.Add(new DictionaryEntryEx(str + " " + nf.DisplayUnit.Label, str));
                    }
                }
            }
            return arl;
        }

        /// <summary>
        /// Opens a modal collection editor on the GIS IDs collection field, bound to this element's
        /// id and type.
        /// </summary>
        protected void EditGISIDs()
        {
            GenericCollectionEditorFormModel model =
                new GenericCollectionEditorFormModel("HMIModelingElementGISIDs", this, FieldDefinitionNamed("HMIModelingElementGISIDs") as CollectionDomainFieldDefinition, null);

            model.DomainElementId = ElementId;
            model.DomainElementTypeId = ElementTypeID;
            model.SetHelpId("9107");
            Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm form = new Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm(model, false, false);
            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow);
        }

        /// <summary>
        /// Opens the modal notes editor on this editor model.
        /// </summary>
        private void EditNotes()
        {
            Syrofen.Framework.Dialogs.NotesFieldEditorFormModel formModel = new Syrofen.Framework.Dialogs.NotesFieldEditorFormModel(ApplicationModel, this);
            NotesFieldEditorForm form = new NotesFieldEditorForm(formModel);
            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow);
        }

        /// <summary>
        /// Builds a synthetic field that shows the external reference count for the element and is
        /// placed in the same category as the Notes field. Its extra command opens the external
        /// references dialog, and it is explicitly made writable after construction.
        /// </summary>
        protected IFieldDefinition NewExternalReferenceFieldDefinition(DomainElementEditorModelBase editormodel)
        {
            IField ogmntd = ModelingElementField("Notes");
            IDomainDataSet dds = Manager.DomainDataSet;
            IField ercfld = new ExternalReferenceCountField("ExternalReferenceCountField", ogmntd.Category, TextManager.Current["externalReferences"]
                , TextManager.Current["externalReferencesNotes"], dds);

            IFieldDefinition retVal = new DomainFieldDefinition(editormodel, ercfld, ercfld.Name,
                string.Empty);
            retVal.ExtraEditCommands.Add(new CommandItem("EditHyperlinks", new SimpleCommand(new CommandDelegate(EditExternalReference))));
            ((FieldDefinitionBase)retVal).ReadOnly = false;
            return retVal;
        }

        /// <summary>
        /// Opens the modal external references dialog for this element; the drawing feature manager
        /// comes from ParentFormUIModel, which must be set.
        /// </summary>
        private void EditExternalReference()
        {
            ExternalReferencesFormModel formModel = new ExternalReferencesFormModel(ApplicationModel, ElementTypeID, base.ElementId, (IMessageHandler)ApplicationModel);
            ExternalReferencesForm form = new ExternalReferencesForm(formModel, ParentFormUIModel.LayoutController.FeatureManager);
            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow);
        }

        //*****************************************************************************
        //	NewXCoordinateField()
        //
        //	Description:
        //		Creates the instance of the IDomainField for the X coordinate
        //
        //	Returns:
        //		The IDomainField to use.
        //*****************************************************************************
        private IFieldDefinition NewXCoordinateFieldDefinition()
        {
            // X and Y definitions wrap the same point geometry field; the definition class picks
            // the coordinate, with 0.0 as default and the "coordinate" formatter.
            IField xfd = DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            IFieldDefinition xfld = new DomainXGeometryFieldDefinition(this, xfd, "XCoordinate", 0.0, NumericPresentationManager["coordinate"]);
            return xfld;
        }

        private IFieldDefinition NewYCoordinateFieldDefinition()
        {
            IField yfd = DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            IFieldDefinition yfld = new DomainYGeometryFieldDefinition(this, yfd, "YCoordinate", 0.0, NumericPresentationManager["coordinate"]);
            return yfld;
        }

        /// <summary>
        /// Records a node move as an undoable geometry action and runs it through UndoManager. The
        /// element id and new point come from the event arguments, not from ElementId.
        /// </summary>
        private void CoordinateFieldDefinition_GeometryUpdated(object sender, GeometryUpdatedEventArgs e)
        {
            StormSewerUndoableNodeGeometryModifyAction undoAction = new StormSewerUndoableNodeGeometryModifyAction(
                (IGeometryPointField)DomainElementField("HMIGeometry", "HmiDataSetGeometry")
                , ElementTypeID
                , e.ID
                , e.Point
                , DomainElementEventChannel
                , Project
                , Manager.DomainDataSet);
            undoAction.DoAction(UndoManager);
        }

        /// <summary>
        /// Opens the modal polygon vertex editor for this element's geometry collection and records
        /// an undoable geometry change when the dialog is accepted with modifications.
        /// </summary>
        private void EditPolygonVertices()
        {
            CollectionDomainFieldDefinition gmtry = (CollectionDomainFieldDefinition)FieldDefinitionNamed("HMIGeometry");
            PolygonGeometryTableEditorModel editm = (PolygonGeometryTableEditorModel)gmtry.Value;

            Syrofen.Drawing.Control.Forms.GeometryPolygonPointCollectionEditorForm vceForm = new Syrofen.Drawing.Control.Forms.GeometryPolygonPointCollectionEditorForm(NewCollectionFormModelElementInfo(gmtry, gmtry, "35101", this, ApplicationModel, ElementId, ElementTypeID));
            // Commit runs after the form is built and before it is shown, so pending edits in this
            // editor are stored before the vertices are edited.
            Commit();

            if (DialogResult.OK == FormLibrary.ShowDialog(vceForm, ApplicationModel.UserInterface.OwnerWindow, false))
            {
                // An undo action is added only when the edit status shows a change, so pressing OK
                // without edits records nothing.
                if (IsEditStatusModified())
                {
                    UndoablePolygonGeometryModifyAction undoAction =
                        new UndoablePolygonGeometryModifyAction(this, ElementId, Manager, DomainElementEventChannel, Project);

                    undoAction.DoAction(UndoManager);
                }
            }
            else
            {
                // On any result other than OK, the session's edits are discarded and a new edit
                // session is begun so the editor stays editable.
                CancelEdit();
                BeginEdit();
            }
            // The form is disposed here after either branch.
            vceForm.Dispose();
        }

        /// <summary>
        /// Follows the same commit, show, record or cancel sequence as the polygon editor, using
        /// the polyline form, help id and undo action.
        /// </summary>
        private void EditPolylineVertices()
        {
            CollectionDomainFieldDefinition gmtry = (CollectionDomainFieldDefinition)FieldDefinitionNamed("HMIGeometry");
            PolylineGeometryTableEditorModel editm = (PolylineGeometryTableEditorModel)gmtry.Value;

            Syrofen.Drawing.Control.Forms.GeometryPolylinePointCollectionEditorForm vceForm = new Syrofen.Drawing.Control.Forms.GeometryPolylinePointCollectionEditorForm(NewCollectionFormModelElementInfo(gmtry, gmtry, "35028", this, ApplicationModel, ElementId, ElementTypeID));
            Commit();

            if (DialogResult.OK == FormLibrary.ShowDialog(vceForm, ApplicationModel.UserInterface.OwnerWindow, false))
            {
                if (IsEditStatusModified())
                {
                    UndoablePolylineGeometryModifyAction undoAction =
                        new UndoablePolylineGeometryModifyAction(this, ElementId, Manager, DomainElementEventChannel, Project);

                    undoAction.DoAction(UndoManager);
                }
            }
            else
            {
                CancelEdit();
                BeginEdit();
            }
            vceForm.Dispose();
        }

        /// <summary>
        /// Opens a modeless viewer for the element's calculation messages. It warns and stops
        /// instead when the element reports messages that have not been loaded into the collection.
        /// </summary>
        private void ViewElementMessages()
        {
            CollectionDomainFieldDefinition field = (CollectionDomainFieldDefinition)FieldDefinitionNamed("ElementMessages");
            CollectionElementTableEditorModelBase editm = (CollectionElementTableEditorModelBase)field.Value;

            IPositioningFieldDefinition fld = (IPositioningFieldDefinition)FieldDefinitionNamed(HasCalculationMessagesNowFieldName);

            // The collection being empty while the "has messages now" field is true at Position
            // means the messages exist but are not loaded; a missing field skips this check.
            if (fld != null && (bool)fld.GetValueAt(Position) && (editm.Count == 0))
            {
                MessageBoxLibrary.ShowWarning(TextManager.Current["HasMessagesButNotLoaded"], ApplicationModel.Description.Label);
                return;
            }

            // The message collection's list manager is cast to serve as the notification source;
            // the cast fails if it does not implement that interface.
            IUserNotificationManager un = (IUserNotificationManager)editm.CollectionFieldListManager;

            StandardUserNotificationUserControlModel openModel = new StandardUserNotificationUserControlModel((IDomainApplicationModel)ApplicationModel, un,
                ParentFormUIModel.LayoutController.FeatureManager);

            UserNotificationDetailEditorFormModel detailModel = new UserNotificationDetailEditorFormModel(openModel, un, new ProcessUserNotificationsDelegate(HandleUNProcessing));

            detailModel.ZoomToDelegate = new ZoomToElementHandler(HandleZoomToElement);

            UserNotificationDetailEditorForm form = new UserNotificationDetailEditorForm(detailModel);
            // Show rather than ShowDialog keeps the viewer modeless alongside the editor.
            FormLibrary.Show(form, ApplicationModel.UserInterface.OwnerWindow);
        }

        /// <summary>
        /// Centers the drawing on the given element at the current zoom, looking up its type from
        /// the id; it does nothing without a parent form.
        /// </summary>
        private void HandleZoomToElement(int id)
        {
            if (ParentFormUIModel != null)
            {
                ParentFormUIModel.LayoutController.FeatureManager.CenterOn(Project, Manager.DomainDataSet.DomainElementTypeID(id), id, ParentFormUIModel.LayoutController.FeatureManager.GetCurrentZoom());
            }
        }

        /// <summary>
        /// The message viewer's processing callback returns a new empty list for every input.
        /// </summary>
        private IList HandleUNProcessing(int aintElementId, int aintScenarioId, int aintTimeStepIndex, INumericalEngine aengine, string messageKey)
        {
            return new ArrayList();
        }

        /// <summary>
        /// Groups the selected ids by subnetwork outfall id. Each key is an outfall id and each
        /// value holds the selected elements whose result equals it. Example: selected 5, 6 and 7
        /// with outfall results 100, 100 and 200 give {100: [5, 6], 200: [7]}.
        /// </summary>
        private IDictionary CreateOutfallIDMap(HmIDCollection selectedIds)
        {
            int[] subnetIDs = UniqueSubnetworkOutfallIDs(selectedIds);
            IDictionary outfallIDMap = new Hashtable(subnetIDs.Length);

            IField subnetworkOutfallIDField = ResultField("GVFSubnetworkResults_SubnetworkOutfallID", "GVFSubnetworkResults");

            for (int i = 0; i < subnetIDs.Length; i++)
            {
                int subnetID = subnetIDs[i];
                FilterContextCollection fcc = new FilterContextCollection();
                // The filter matches this outfall id and is limited to the selected ids, so each
                // group is a subset of the selection.
                fcc.Add(subnetworkOutfallIDField, ComparisonOperator.EqualTo,
                    subnetID);
                fcc.IdsToFilter = selectedIds;
                HmIDCollection ids = (HmIDCollection)((ISelectableManager)Manager).SelectElementIDs(new SortContextCollection(), fcc);
                // The matching ids are copied into a new collection that the map holds.
                HmIDCollection cids = new HmIDCollection(ids.Count);
                for (int j = 0; j < ids.Count; j++)
                {
                    cids.Add(ids[j]);
                }
                outfallIDMap[subnetID] = cids;
            }
            // The caller's selectedIds collection is disposed here, so the caller must not use it
            // after this call.
            DisposeLibrary.SafeDispose(ref selectedIds);

            return outfallIDMap;
        }

        /// <summary>
        /// Reads the subnetwork outfall result for each id and returns each distinct value once, in
        /// the order the result dictionary enumerates them.
        /// </summary>
        protected int[] UniqueSubnetworkOutfallIDs(HmIDCollection ids)
        {
            IDomainField subnetworkOutfallIDField = (IDomainField)ResultField(SubnetworkOutfallIDName, SubnetworkOutfallIDRecordName);
            IHmIDToObjectDictionary subnetIDMap = (IHmIDToObjectDictionary)subnetworkOutfallIDField.GetValues(ids);
            ArrayList subnetIDList = new ArrayList(subnetIDMap.Count);

            foreach (DictionaryEntry subnetIDEntry in subnetIDMap)
            {
                int subnetID = 0;
                // Any value that is not an int, such as a missing result, is counted as 0, so 0
                // can appear among the returned ids.
                if (subnetIDEntry.Value is int)
                {
                    subnetID = (int)subnetIDEntry.Value;
                }
                if (!subnetIDList.Contains(subnetID))
                {
                    subnetIDList.Add(subnetID);
                }
            }

            return (int[])subnetIDList.ToArray(typeof(int));
        }

        /// <summary>
        /// With a parent form, opens the controls view filtered to this element. Without one, it
        /// throws only for a property grid editor whose manager is not a prototype manager, and
        /// otherwise does nothing.
        /// </summary>
        private void EditControls()
        {
            if (ParentFormUIModel != null)
            {
                ((WaterParentFormUIModelBase)ParentFormUIModel).OpenAndFilterControls(Project, ElementTypeID, ElementId);
            }
            else
            {
                if (ParentFormUIModel == null && this is IPropertyGridEditorModel )
                {
                    if (!(Manager is IPrototypeDomainElementManager))
                    {
                        throw new ApplicationException("The ParentFormUIModel is null but the EditorModel requires it to be non-null to edit controls.");
                    }
                }
            }
        }

        /// <summary>
        /// arg is the component field; the id returned by the component editor is ignored here.
        /// </summary>
        private void EditComponentElement(object arg)
        {
            GenericFieldDefinitionFactory.EditComponentElement(ApplicationModel, this, (IDomainField)arg, ElementId);
        }

        /// <summary>
        /// Opens the component editor for the field in arg, stores the returned id on this element
        /// and commits immediately. A negative return is stored as 0.
        /// </summary>
        private void SelectComponentElement(object arg)
        {
            int id = GenericFieldDefinitionFactory.EditComponentElement(ApplicationModel, this, (IDomainField)arg, ElementId);
            if (id < 0)
            {
                id = 0;
            }
            IDomainFieldDefinition fd = (IDomainFieldDefinition)FieldDefinitionNamed((arg as IField).Name);
            fd.SetValue(ElementId, id);
            Commit();
        }

        /// <summary>
        /// Starts a single pick in the drawing for the field passed in arg, limited to the element
        /// types its field type lists. Nothing happens when no types are listed. The assistance
        /// form is shown modeless before the pick begins.
        /// </summary>
        private void SelectElement(object arg)
        {
            IDomainField fld = arg as IDomainField;

            if (arg != null)
            {
                IList<IElementType> elementTypeIDs = ((IFieldTypeUI)fld.FieldType).GetAssociatedElementTypes();
                int[] ets = new int[elementTypeIDs.Count];
                for (int i = 0; i < elementTypeIDs.Count; i++)
                {
                    ets[i] = elementTypeIDs[i].Id;
                }
                if (ets.Length > 0)
                {
                    SelectionSinglePick singlePick = new SelectionSinglePick(Manager.DomainDataSet, this, ((IField)arg).Name, ets);
                    Form form = new SelectFromDrawingAssistanceForm(singlePick, ParentFormUIModel.LayoutController.FeatureManager);
                    form.Show();
                    // Non-desktop platforms use the generic pick call with a prompt label; the
                    // desktop feature manager is cast to its stand-alone type for an element pick.
                    if (ParentFormUIModel.LayoutController.FeatureManager.PlatformType != PlatformType.Desktop)
                    {
                        ParentFormUIModel.LayoutController.FeatureManager.DoSinglePick(singlePick, false, TextManager.Current["SinglePickSelectionLabel"]);
                    }
                    else
                    {
                        ((StandAloneFeatureManagerBase)ParentFormUIModel.LayoutController.FeatureManager).DoSingleElementPick(singlePick);
                    }
                }
            }
        }

        /// <summary>
        /// Reverses the link's start and stop nodes through the domain manager. Nothing happens
        /// when either node id is missing or not an int, because it is then read as 0.
        /// </summary>
        private void HandleReverseNodes()
        {
            IField sfd = DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
            IField efd = DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

            object svalue = sfd.GetValue(ElementId);
            object evalue = efd.GetValue(ElementId);

            int snode = (svalue is int) ? (int)svalue : 0;
            int enode = (evalue is int) ? (int)evalue : 0;
            if ((snode == 0) || (enode == 0))
            {
                return;
            }

            int sntype = Manager.DomainDataSet.DomainElementTypeID(snode);
            int entype = Manager.DomainDataSet.DomainElementTypeID(enode);
            // Both nodes and the link are passed as type-and-id identifiers, each node's type
            // looked up from its id.
            ElementIdentifier subID = new ElementIdentifier(sntype, snode);
            ElementIdentifier subID_1 = new ElementIdentifier(entype, enode);
            ElementIdentifier id = new ElementIdentifier(ElementTypeID, ElementId);
            ParentFormUIModel.LayoutController.DomainManager.ReverseStartStopNodes(id, subID, subID_1, (ILabeledElementDomainProject)Project);
        }

        /// <summary>
        /// Offers every link connected to node id, incoming first and then outgoing, as choices
        /// through the pipe element manager. It also relabels the first extra command of the
        /// downstream link field: more than two links gives the select-downstream label, otherwise
        /// the reverse label. A node with one incoming and one outgoing pipe therefore gets the
        /// reverse label.
        /// </summary>
        private IList GetPipeElement(IFieldDefinition afd, int id)
        {
            IDomainDataSetSearch search = (IDomainDataSetSearch)Project.DomainDataSet;
            HmIDCollection inPipes = search.GetIncomingLinkIDsToNode(id);
            HmIDCollection outpipes = search.GetOutcomingLinkIDsFromNode(id);
            HmIDCollection allpipes = new HmIDCollection(inPipes.Count + outpipes.Count);
            allpipes.AddRange(inPipes);
            allpipes.AddRange(outpipes);
            ModelingElementManagerWrapper mgr = new ModelingElementManagerWrapper(allpipes, Project.DomainDataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager), true, null, Project.Options.ElementIdentifierFormat);
            IFieldDefinition dgfd = FieldDefinitionNamed("HMITopologyDownstreamLinkID");
            if (allpipes.Count > 2)
            {
                // The field's ExtraEditCommands must hold at least one command, or indexing
                // throws.
                dgfd.ExtraEditCommands[0].Label = TextManager.Current["IdahoDirectedNode_SelectDownstreamLink"];
            }
            else
            {
                dgfd.ExtraEditCommands[0].Label = TextManager.Current["IdahoDirectedNode_Reverse"];
            }
            return mgr.AvailableChoices(afd, id);
        }

        /// <summary>
        /// Returns a "none" entry with a DBNull value. A second entry, labeled through the conduit
        /// manager's display label with the element's Label text, follows only when the reference
        /// field holds a value.
        /// </summary>
        private IList GetReferenceList(IFieldDefinition afd, int id)
        {
            IList arl = new ArrayList(1);
            IField pfd = DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
            arl.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], System.DBNull.Value));
            if ((pfd.GetValue(id) != System.DBNull.Value) && (pfd.GetValue(id) != null))
            {
                IField lfd = Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Pipe, 3);

                ModelingElementManagerWrapper mgr = new ModelingElementManagerWrapper(Manager.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager), true, null, Project.Options.ElementIdentifierFormat);
                // The stored reference is cast to int and used both as the lookup id and as the
                // choice value.
                arl.Add(new DictionaryEntryEx(mgr.DisplayLabel((int)pfd.GetValue(id), (string)lfd.GetValue((int)pfd.GetValue(id))), (int)pfd.GetValue(id)));
            }
            return arl;
        }

        /// <summary>
        /// Starts a drawing pick for the reference node or link field, restricted to element types
        /// 3 and 4, using the same platform-dependent pick flow as SelectElement.
        /// </summary>
        private void SelectReferenceElement()
        {
            IDomainField refield = (IDomainField)EditableDomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
            int[] elstypes = { 3, 4 };
            if (elstypes.Length > 0)
            {
                SelectionSinglePick refsinglePick = new SelectionSinglePick(Manager.DomainDataSet, this, refield.Name, elstypes);
                Form refform = new SelectFromDrawingAssistanceForm(refsinglePick, ParentFormUIModel.LayoutController.FeatureManager);
                refform.Show();
                if (ParentFormUIModel.LayoutController.FeatureManager.PlatformType != PlatformType.Desktop)
                {
                    ParentFormUIModel.LayoutController.FeatureManager.DoSinglePick(refsinglePick, false, TextManager.Current["SinglePickSelectionLabel"]);
                }
                else
                {
                    ((StandAloneFeatureManagerBase)ParentFormUIModel.LayoutController.FeatureManager).DoSingleElementPick(refsinglePick);
                }
            }

        }

        /// <summary>
        /// Like GetPipeElement, but it keeps only connected links whose element type equals the
        /// conduit manager's id, incoming before outgoing, and changes no command labels.
        /// </summary>
        private IList GetCulvertElement(IFieldDefinition afd, int id)
        {
            IDomainDataSetSearch search = (IDomainDataSetSearch)Project.DomainDataSet;
            HmIDCollection inPipes = search.GetIncomingLinkIDsToNode(id);
            HmIDCollection outpipes = search.GetOutcomingLinkIDsFromNode(id);
            HmIDCollection allpipes = new HmIDCollection(inPipes.Count + outpipes.Count);

            for (int i = 0; i < inPipes.Count; i++)
            {
                if (Project.DomainDataSet.DomainElementTypeID(inPipes[i]) == (int)DomainElementType.ConduitElementManager)
                {
                    allpipes.Add(inPipes[i]);
                }
            }

            for (int i = 0; i < outpipes.Count; i++)
            {
                if (Project.DomainDataSet.DomainElementTypeID(outpipes[i]) == (int)DomainElementType.ConduitElementManager)
                {
                    allpipes.Add(outpipes[i]);
                }
            }


            ModelingElementManagerWrapper mgr = new ModelingElementManagerWrapper(allpipes, Project.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager)
, true, null, Project.Options.ElementIdentifierFormat);
            return mgr.AvailableChoices(afd, id);
        }

        /// <summary>
        /// Forwards a change-downstream-link request with this element's id and type to the parent
        /// form, and does nothing without one.
        /// </summary>
        protected virtual void SelectDownstreamLink()
        {
            if (ParentFormUIModel != null)
            {
                ParentFormUIModel.ExecuteCommand(CommandType.ChangeDownstreamLink, new Syrofen.Water.Forms.Support.ChangeDownstreamLinkRequestedEventArgs(ElementId, ElementTypeID));
            }
        }

        #endregion

        /// <summary>
        /// Builds the gutter shape choices from the GutterShape field for the active solver. Only
        /// the OneTimeSetting gutter type gets a leading "none" entry with value -1, so that type
        /// can be left without a shape.
        /// </summary>
        private IList HandleGutterShapeList(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition gltfd = FieldDefinitionNamed("GutterLinkGutterType") as IDomainFieldDefinition;
            GutterLinkGutterType glt = (GutterLinkGutterType)gltfd.GetValue(id);

            if (glt == GutterLinkGutterType.OneTimeSetting)
            {
                IList arl = ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)EditableDomainElementField("GutterShape", "Physical"), true, ActiveSolver);
                arl.Insert(0, new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], -1));
                return arl;
            }
            else
            {
                return ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)EditableDomainElementField("GutterShape", "Physical"), true, ActiveSolver);
            }
        }
    }
}
