/*
 * Builds the field definitions that a storm sewer element editor shows, and copies catalog inlet
 * defaults when a catalog inlet is chosen. Each Initialize method appends a definition to
 * FieldDefinitions and at once registers that same object in FieldDefinitionMap under its name,
 * which is how FieldDefinitionNamed finds it later; any new definition needs both steps. The
 * NewFieldDefinition overloads all end in GenericFieldDefinitionFactory, adding edit commands for
 * referenced fields or for fields whose type declares an action. SetInletCatalog_ValueSet writes
 * onto the edited element and then commits, with m_boolIsCommitting guarding against re-entry.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;

using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;

using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Application;

using Syrofen.Drawing.Domain;

using Syrofen.Calculations.Dynamic;

using Syrofen.StormSewer;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.EditorModel.Domain;
using SupportInletTypeEnum = Syrofen.Domain.LibraryObjects.InletType;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    public abstract partial class GenericStormSewerDomainElementEditorModelBase : SelectableDomainElementTableEditorModelBase, INetworkSelectableTableEditorModel
    {
        #region Methods

        /// <summary>
        /// Handler for a change of the catalog inlet. It reads the chosen catalog inlet ID for
        /// ElementId and, when that ID names an existing element, copies structure size and
        /// type-specific defaults from that support element onto the edited element's Physical
        /// fields.
        /// </summary>
        protected virtual void SetInletCatalog_ValueSet(object sender, EventArgs e)
        {
            DomainFieldDefinition SapCatalogInletID = FieldDefinitionNamed("CatalogInletType_InletID") as DomainFieldDefinition;
            // The stored value is cast to int. An ID of 0 or less means no catalog inlet is
            // chosen.
            int ID = (int)SapCatalogInletID.GetValue(ElementId);

            // Both checks must pass. An unset ID or one no longer in the data set leaves the
            // element unchanged and also skips the commit below.
            if (ID > 0 && Project.DomainDataSet.Exists(ID))
            {
                // The Default* and Inlet_* fields are catalog support element fields, read by the
                // catalog ID. The other fields belong to the edited element and are written by
                // ElementId.
                IField Type = Project.DomainDataSet.FieldManager.SupportElementField("InletType", "Inlet");
                IUnitizedField DefaultCurbLength = Project.DomainDataSet.FieldManager.SupportElementField("InletType_DefaultCurbOpeningLength", "Inlet") as IUnitizedField;
                IUnitizedField CurbLength = DomainElementField("Physical_CurbOpeningLength", "Physical") as IUnitizedField;
                IUnitizedField DefaultGrateLength = Project.DomainDataSet.FieldManager.SupportElementField("InletType_DefaultGrateLength", "Inlet") as IUnitizedField;
                IUnitizedField GrateLength = DomainElementField("Physical_GrateLength", "Physical") as IUnitizedField;
                IUnitizedField DefaultSlotLength = Project.DomainDataSet.FieldManager.SupportElementField("SlotType_DefaultSlotLength", "Inlet") as IUnitizedField;
                IUnitizedField SlotLength = DomainElementField("Physical_SlotLength", "Physical") as IUnitizedField;
                IField DefaultGratingType = Project.DomainDataSet.FieldManager.SupportElementField("CatchBasinGratingType", "Inlet");
                IField GratingType = DomainElementField("Physical_GratingType", "Physical");

                // Box structure length and width are copied for every inlet type, before the
                // switch. The switch then adds only the lengths or grating type that the inlet
                // type uses.
                IUnitizedField inletLength = Project.DomainDataSet.FieldManager.SupportElementField( "Inlet_StructureLength", "Inlet" ) as IUnitizedField;
                IUnitizedField structureLength = DomainElementField( "BoxStructureType_Length", "Physical" ) as IUnitizedField;


                IUnitizedField inletWidth = Project.DomainDataSet.FieldManager.SupportElementField( "Inlet_StructureWidth", "Inlet" ) as IUnitizedField;
                IUnitizedField structureWidth = DomainElementField( "BoxStructureType_Width", "Physical" ) as IUnitizedField;

                ((IEditField)structureLength).SetValue( ElementId, inletLength.GetDoubleValue( ID ) );
                ((IEditField)structureWidth).SetValue( ElementId, inletWidth.GetDoubleValue( ID ) );
                // The catalog's InletType picks the defaults to copy. A type with no case here
                // gets only the structure size.
                switch ((SupportInletTypeEnum)Type.GetValue(ID))
                {
                    // A single slotted curb inlet uses both a curb opening length and a grate
                    // length, so it copies both.
                    case SupportInletTypeEnum.SingleSlottedCurb:
                        // The target's working unit is matched to the default's before copying, so
                        // the number GetDoubleValue returns is written back in the same unit it
                        // was read in.
                        CurbLength.WorkingUnitIndex = DefaultCurbLength.WorkingUnitIndex;
                        ((IEditField)CurbLength).SetValue(ElementId, DefaultCurbLength.GetDoubleValue(ID));
                        GrateLength.WorkingUnitIndex = DefaultGrateLength.WorkingUnitIndex;
                        ((IEditField)GrateLength).SetValue(ElementId, DefaultGrateLength.GetDoubleValue(ID));
                        break;
                    // Multiple slotted curb and custom inlets copy only the curb opening length.
                    case SupportInletTypeEnum.MultipleSlottedCurb:
                    case SupportInletTypeEnum.Custom:
                        CurbLength.WorkingUnitIndex = DefaultCurbLength.WorkingUnitIndex;
                        ((IEditField)CurbLength).SetValue(ElementId, DefaultCurbLength.GetDoubleValue(ID));
                        break;
                    // Bar and curve grates copy only the grate length.
                    case SupportInletTypeEnum.BarGrate:
                    case SupportInletTypeEnum.CurveGrate:
                        GrateLength.WorkingUnitIndex = DefaultGrateLength.WorkingUnitIndex;
                        ((IEditField)GrateLength).SetValue(ElementId, DefaultGrateLength.GetDoubleValue(ID));
                        break;
                    // Slot inlets copy only the slot length, from the catalog's slot type default.
                    case SupportInletTypeEnum.Slot:
                        SlotLength.WorkingUnitIndex = DefaultSlotLength.WorkingUnitIndex;
                        ((IEditField)SlotLength).SetValue(ElementId, DefaultSlotLength.GetDoubleValue(ID));
                        break;
                    // Square bar grates copy the catch basin grating type as a plain int, so no
                    // working unit is involved.
                    case SupportInletTypeEnum.SquareBarGrate:
                        ((IEditField)GratingType).SetValue(ElementId, (int)DefaultGratingType.GetValue(ID));
                        break;
                }

                // actually set the value on the element being edited.  otherwise, it actually won't take!
                if (this is ITableEditorModel && !m_boolIsCommitting)
                {
                    // The flag is set before Commit, so a nested run of this handler raised during
                    // the commit skips committing instead of recursing. The finally block clears
                    // the flag even if Commit throws.
                    m_boolIsCommitting = true;
                    try
                    {
                        Commit();
                    }
                    finally
                    {
                        m_boolIsCommitting = false;
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a field belongs under the active solver. Alternative table editors
        /// accept every field. Otherwise the field is wrapped in a one-item collection, and it
        /// passes only if filtering by ActiveSolver leaves exactly one item.
        /// </summary>
        private bool ApplyActiveSolver(IDomainField domainField)
        {
            bool returnResult = false;

            if (this is IAlternativeTableEditorModel)
            {
                returnResult = true;
            }
            else
            {
                FieldCollection fieldCollection = new FieldCollection();
                fieldCollection.Add(domainField);

                returnResult = 1 == FieldLibrary.FilterFieldsByNumericalEngineType(fieldCollection, ActiveSolver).Count;
            }

            return returnResult;
        }

        /// <summary>
        /// Linear search for the entry whose int Value equals value. Each item must be a
        /// DictionaryEntryEx with an int Value, or the casts throw. With no match it returns a new
        /// "none" entry with value 0, so callers always get an entry and never null.
        /// </summary>
        private DictionaryEntryEx GetEntry(IList items, int value)
        {
            for (int i = 0; i < items.Count; i++)
            {
                DictionaryEntryEx entry = (DictionaryEntryEx)items[i];
                if ((int)entry.Value == value)
                    return entry;
            }
            return new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0, DictionaryEntryExStringType.Key);
        }

        /// <summary>
        /// Sorts a standard-type domain field into ControllingFields when it is Integer or
        /// Enumerated, otherwise into UncontrolledFields. Non-domain fields and non-standard types
        /// are ignored. ExcludedFields is checked only on the uncontrolled branch, so an excluded
        /// integer or enumerated field still becomes controlling.
        /// </summary>
        private void AddFieldToMap(IField field)
        {
            if (field as IDomainField != null)
            {
                IDomainField domainField = (IDomainField)field;

                if (domainField.FieldType.IsStandardType)
                {
                    if (field.FieldDataType == FieldDataType.Integer || field.FieldDataType == FieldDataType.Enumerated)
                    {
                        ControllingFields.Add(field);
                    }
                    else if (! ExcludedFields.ContainsKey(field.Name))
                    {
                        UncontrolledFields.Add(field);
                    }
                }
            }
        }

        private void InitializeIDField()
        {
            // The ID definition is mapped by the name read back from the last list item, which is
            // the one just added.
            FieldDefinitions.Add(FieldDefinitionFactory.NewIdFieldDefinition(this, Manager));
            FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);
        }

        private void InitializeLabelField()
        {
            // Label is a modeling element field, and its own default value becomes the
            // definition's default.
            IEditField labelField = Manager.ModelingElementField("Label") as IEditField;

            FieldDefinitions.Add(new DomainFieldDefinition(
                this,
                labelField,
                labelField.Name,
                labelField.DefaultValue));
            FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);
        }

        private void InitializeNotesField()
        {
            IEditField notesField = Manager.ModelingElementField("Notes") as IEditField;

            FieldDefinitions.Add(new DomainFieldDefinition(
                this,
                notesField,
                notesField.Name,
                notesField.DefaultValue));
            FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);

            // The lookup returns the definition just mapped, so the Edit Notes command lands on
            // the same object held in FieldDefinitions.
            IFieldDefinition notesFieldDef = FieldDefinitionNamed("Notes");
            
            if (notesFieldDef != null)
            {
                notesFieldDef.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditNotes"], new SimpleCommand(EditNotes)));
            }
        }

        private void InitializeGISIDCollection()
        {
            IEditField gisIDCollectionField = Manager.ModelingElementField("HMIModelingElementGISIDs") as IEditField;
            // GIS IDs are edited as a collection through GISIDCollectionTableEditorModel. Its
            // extra command shows the EditNotes text but runs EditGISIDs.
            CollectionDomainFieldDefinition cdfdGISIDs = new CollectionDomainFieldDefinition(
                gisIDCollectionField.Name,
                typeof(GISIDCollectionTableEditorModel),
                this,
                this.NumericPresentationManager,
                gisIDCollectionField,
                gisIDCollectionField.Name,
                new CollectionEventArgs(ApplicationModel));
            cdfdGISIDs.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditNotes"], new SimpleCommand(EditGISIDs)));
            FieldDefinitions.Add(cdfdGISIDs);
            FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);
            // The GIS ID count is registered as its own definition next to the collection, with a
            // default of 0.
            IField gisIDsCountField = Manager.ModelingElementField("HMIModelingElementGISIDsCount");

            FieldDefinitions.Add(new DomainFieldDefinition(
                this,
                gisIDsCountField,
                gisIDsCountField.Name,
                0));
            FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);
        }

        /// <summary>
        /// These overloads pass null for ActiveSolver and false for showNoneChoice. An IField goes
        /// straight to the factory with no commands. An IDomainField goes through the overload that
        /// builds commands.
        /// </summary>
        private IFieldDefinition NewFieldDefinition(IField field)
        {
            return NewFieldDefinition(field, null);
        }

        private IFieldDefinition NewFieldDefinition(IField field, string ActiveSolver)
        {
            return GenericFieldDefinitionFactory.NewDomainFieldDefinition(this, NumericPresentationManager, Project, field, ActiveSolver);
        }

        private IFieldDefinition NewFieldDefinition(IDomainField field)
        {
            return NewFieldDefinition(field, null);
        }

        private IFieldDefinition NewFieldDefinition(IDomainField field, string ActiveSolver)
        {
            return NewFieldDefinition(field, ActiveSolver, false);
        }

        /// <summary>
        /// Builds the command list before creating the definition. A referenced field gets
        /// support-element commands when it points at a support element type, or a select-element
        /// command when it points at a domain element type. Any other field gets support-element
        /// commands only when its type's action arguments say HasActionDefined is true. Otherwise
        /// the list stays empty.
        /// </summary>
        private IFieldDefinition NewFieldDefinition(IDomainField field, string ActiveSolver, bool showNoneChoice)
        {
            CommandItemCollection commands = new CommandItemCollection();

            if (field.FieldDataType == FieldDataType.Referenced)
            {
                IReferenceField referenceField = (IReferenceField)field;
                IElementType elementType = field.FieldType.GetReferenceElementType();
                if (elementType is ISupportElementType)
                {
                    commands = GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(
                        field,
                        ApplicationModel,
                        delegate()
                        {
                            // ElementId is read each time the delegate is called, so the commands
                            // act on the element current at that moment, not the one current when
                            // the definition was built.
                            return ElementId;
                        },
                        this);
                }
                else if (elementType is IDomainElementType)
                {
                    // generic command for domain references.
                    ICommandItem item = new CommandItem(TextManager.Current["selectDomainElement", field.Label], new EditComponentCommand(field as IReferenceField, SelectElement));
                    commands.Add(item);
                }
            }
            else
            {
                string type, separator;
                IDictionary<string, string> arguments;
                // Only the arguments dictionary is used here. The type and separator outputs are
                // ignored.
                field.FieldType.GetAssociatedAction(out type, out separator, out arguments);
                if (arguments != null)
                {
                    if (arguments.ContainsKey("HasActionDefined"))
                    {
                        bool hasActionDefined = false;
                        // A value that bool.Parse rejects is swallowed and left as false, so no
                        // commands are added for it.
                        try
                        {
                            hasActionDefined = bool.Parse(arguments["HasActionDefined"]);
                        }
                        catch { }

                        if (hasActionDefined)
                        {
                            commands = GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(
                                field,
                                ApplicationModel,
                                delegate()
                                {
                                    return ElementId;
                                },
                                this);
                        }
                    }
                }
            }
            // Referenced fields of another element type, and fields without a defined action,
            // reach here with the empty command list.
            return GenericFieldDefinitionFactory.NewDomainFieldDefinition(this, NumericPresentationManager, Project, field, commands, ActiveSolver, showNoneChoice);
        }

        private void InitializeTopologyFields()
        {
            // Without a DomainElementManager no topology fields are added.
            if (DomainElementManager != null)
            {
                // The element type's shape chooses the fields. Polylines get a reverse command
                // plus start and stop node labels. Points get a downstream link choice. Reference
                // nodes get a reference link choice. Other shapes get nothing.
                IDomainElementType elementType = Manager.DomainDataSet.DomainDataSetType().DomainElementType(ElementTypeID);

                if (elementType.DomainElementShapeType() == DomainElementShapeType.Polyline)
                {
                    IEditField field = null;

                    // inserted reversal
                    FieldDefinitions.Add(NewReverseCommandFieldDefinition());
                    FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);

                    field = EditableDomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
                    // The same definition type serves both ends: true is passed for the start node
                    // and false for the stop node.
                    FieldDefinitions.Add(new StartStopNodeLabelFieldDefinition(this, field, field.Name, field.DefaultValue, Manager, true, Project));
                    FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);

                    field = EditableDomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
                    FieldDefinitions.Add(new StartStopNodeLabelFieldDefinition(this, field, field.Name, field.DefaultValue, Manager, false, Project));
                    FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);
                }
                else if (elementType.DomainElementShapeType() == DomainElementShapeType.Point)
                {
                    // node is automatically upstream in storm sewer work.
                    IEditField field = EditableDomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology");
                    // The label is set to a text key rather than display text.
                    field.Label = "domainTopologyDownstreamLinkIDLabel";
                    // A DBNull default means no downstream link is chosen. The choices from
                    // GetPipeElement are shown by Key and stored by Value.
                    FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, System.DBNull.Value));
                    // A storm model's pump is a point node (137, 139), which holds no HMITopologyDownstreamLinkID:
                    // its downstream link is the link it starts.
                    if (ElementTypeID == (int)DomainElementType.PumpElementManager)
                        (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).GetValueDelegate = (fd, id) =>
                            { HmIDCollection links = ((IDomainDataSetSearch)Project.DomainDataSet).GetOutcomingLinkIDsFromNode(id); return links.Count > 0 ? links[0] : System.DBNull.Value; };
                    (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
                    (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
                    (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = GetPipeElement;
                    ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["domainTopologyDownstreamLinkIDLabel"], new SimpleCommand(SelectDownstreamLink)));
                    FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);
                }
                else if (elementType.DomainElementShapeType() == DomainElementShapeType.ReferenceNode)
                {
                    // Works like the point case, but the choices come from GetReferenceList and
                    // the extra command selects the referenced element.
                    IEditField field = EditableDomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
                    field.Label = "domainTopologyReferenceNodeLinkIDLabel";
                    FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, System.DBNull.Value));
                    (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
                    (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
                    (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = GetReferenceList;
                    ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["SelectElement"], new SimpleCommand(SelectReferenceElement)));
                    FieldDefinitionMap.Add(((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]);
                }
            }
        }

        /// <summary>
        /// Wraps a NodeReversalField in a command definition whose ReverseNodes command runs
        /// HandleReverseNodes. The polyline branch adds this definition before the start and stop
        /// node fields.
        /// </summary>
        private ICommandFieldDefinition NewReverseCommandFieldDefinition()
        {
            Syrofen.Framework.Manager.NodeReversalField field = new Syrofen.Framework.Manager.NodeReversalField();
            return new CommandFieldDefinition(
                this,
                field,
                field.Name,
                new CommandItem("ReverseNodes", new SimpleCommand(HandleReverseNodes)));
        }

        #endregion Methods 
    }
}
