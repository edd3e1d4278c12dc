/*
 * Builds the editable field definitions for storm event, cross-section, headwall and catch basin
 * fields of a storm sewer element table editor. Each factory method switches on the field name and
 * either configures a ChoiceDomainFieldDefinition or hands off to NewFieldDefinition. It then
 * attaches choice-list delegates, read-only delegates, ValueSet handlers and extra edit commands.
 * Choice and read-only delegates run per row id and read other fields of the same row (runoff
 * method, cross-section type, gutter type, gutter shape), so the offered choices follow the row's
 * current values. NewHeadwallFieldDefinition falls back to NewCrossSectionFieldDefinition for
 * names it does not list, and that method returns null when no case matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;

using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.Adapting;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Support.Actions;
using RunoffMethodEnum = Syrofen.Domain.StormSewer.RunoffMethodTypeEnum;


namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    /// <summary>
    /// Provides a base implementation of a generic domain element editor model.
    /// </summary>
    public abstract partial class GenericStormSewerDomainElementEditorModelBase : SelectableDomainElementTableEditorModelBase, INetworkSelectableTableEditorModel, IReportEditorModelEx, IReportEditorModel, INamable, IDisposable, IGlobalEditableEditorModel, IFlexTableWrapperedEditorModel
    {
        /// <summary>
        /// Creates a pick-only choice definition for a storm event ID field, plus an extra command
        /// that opens the storm event group holding the selected storm. The offered storm events
        /// depend on the element type and, for junctions, on the editor type and runoff method.
        /// </summary>
        private IFieldDefinition NewStormEventIDFieldDefinition(IField field)
        {
            // The default value passed here is 0.
            ChoiceDomainFieldDefinition stormEventFD = new ChoiceDomainFieldDefinition(this, field, field.Name, 0);
            // Choice entries are key/value pairs: the Key is shown to the user and the Value is
            // stored in the field.
            stormEventFD.ChoiceDisplayMember = "Key";
            stormEventFD.ChoiceValueMember = "Value";
            stormEventFD.PickOnly = true;
            // Evaluated per row id each time the choice list is needed, so changes to the row's
            // runoff method take effect on the next drop-down.
            stormEventFD.ChoicesDelegate = delegate(IFieldDefinition fieldDefinition, int id)
            {
                // Read-only rows skip all group lookups and reach the empty list at the end.
                if (((IDomainFieldDefinition)fieldDefinition).GetReadOnly(id) == false)
                {
                    if (this.ElementTypeID == (int) ModelingElementType.Junction)
                    {
                        // Alternative table editors offer the Design, FEMA and DesignInput groups
                        // without consulting the runoff method.
                        if (this is Syrofen.Framework.Adapting.IAlternativeTableEditorModel)
                        {
                            return StormEventLibrary.AvailableStormEvents(Manager.DomainDataSet, new StormEventGroupTypeEnum[] { StormEventGroupTypeEnum.Design, StormEventGroupTypeEnum.FEMA, StormEventGroupTypeEnum.DesignInput });
                        }

                        // Reads the row's RunoffMethodType from the Hydrologic field set; the
                        // value is cast to the runoff method enum for each comparison below.
                        IField runoffMethod = DomainElementField("RunoffMethodType", "Hydrologic");
                        // Rational runoff offers all three groups, including DesignInput.
                        if ((RunoffMethodEnum) runoffMethod.GetValue(id) == RunoffMethodEnum.Rational)
                        {
                            return StormEventLibrary.AvailableStormEvents(Manager.DomainDataSet, new StormEventGroupTypeEnum[] { StormEventGroupTypeEnum.Design, StormEventGroupTypeEnum.FEMA, StormEventGroupTypeEnum.DesignInput });
                        }
                        else if ((RunoffMethodEnum) runoffMethod.GetValue(id) == RunoffMethodEnum.NoRunoffMethod || 
                            (RunoffMethodEnum) runoffMethod.GetValue(id) == RunoffMethodEnum.FEMA ||
                            (RunoffMethodEnum) runoffMethod.GetValue(id) == RunoffMethodEnum.DesignInput)
                        {
                            // NoRunoffMethod, FEMA and DesignInput runoff offer only the Design
                            // and FEMA groups. Any other runoff method value matches no branch and
                            // falls through to the empty list.
                            return StormEventLibrary.AvailableStormEvents(Manager.DomainDataSet, new StormEventGroupTypeEnum[] { StormEventGroupTypeEnum.Design, StormEventGroupTypeEnum.FEMA });
                        }
                    }
                    else
                    {
                        // Elements that are not junctions offer Design, FEMA and DesignInput
                        // regardless of runoff method.
                        return StormEventLibrary.AvailableStormEvents(Manager.DomainDataSet, new StormEventGroupTypeEnum[] { StormEventGroupTypeEnum.Design, StormEventGroupTypeEnum.FEMA, StormEventGroupTypeEnum.DesignInput });
                    }
                }

                // Reached for read-only rows and for junctions whose runoff method matched no
                // branch above.
                return new ArrayList();
            };

            stormEventFD.ExtraEditCommands.Add(new CommandItem(TextManager.Current["editSelectSupportElement", StandardSupportElementTypeName.GetStandardSupportElementTypeName(105)], 
                new SimpleCommand(delegate()
            {
                // Reads the storm event ID of the editor's current ElementId rather than a row id
                // passed to the command.
                string stormEventId = (string) field.GetValue(ElementId);
                ISupportElementManager stormEventManager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
                // When the storm event group manager exposes no collection field, the command does
                // nothing.
                ICollectionField stormEventCollectionField = stormEventManager.SupportElementField(Syrofen.StormSewer.Support.StormEvents.PropertyName.StormEventsCollection) as ICollectionField;
                if (stormEventCollectionField != null)
                {
                    // An empty list manager is used only to obtain the storm identifier field of
                    // the collection's rows.
                    ICollectionFieldListManager colMgr = stormEventCollectionField.GetEmptyCollectionFieldListManager();
                    IField stormIdentifierField = colMgr.Field(Syrofen.StormSewer.Support.StormEvents.PropertyName.StormEventsCollection_StormIdentifier);

                    FilterContextCollection fcc = new FilterContextCollection();
                    // Restricts the cross-element query to collection rows whose storm identifier
                    // equals the current storm event ID.
                    fcc.Add(stormIdentifierField, ComparisonOperator.EqualTo, stormEventId);

                    ICrossElementFieldListManager stormCrossManager = stormEventManager.CrossElementFieldListManager(Syrofen.StormSewer.Support.StormEvents.PropertyName.StormEventsCollection, 
                        new SortContextCollection(), fcc);

                    // ElementID in the cross-element result is the storm event group that owns the
                    // matching collection row.
                    IField parentIdField = stormCrossManager.Field("ElementID");

                    // Stays -1 when row 0 has no owning group (DBNull), and -1 is still passed to
                    // the open action. Only row 0 is read, so if several groups hold the same
                    // identifier, the first returned row decides.
                    int supportId = -1;
                    if ((parentIdField.GetValue(0) as System.DBNull) == null)
                    {
                        supportId = (int) parentIdField.GetValue(0);
                    }

                    //Justification - this is a necessary dependency to a specific product module
                    ApplicationModel.GetActionFactory<Syrofen.StormSewer.Support.Actions.StormSewerActionFactory>()
                        .GetOpenStormDataAction(supportId)
                        .Execute();
                }
            }
                ))); 
            return stormEventFD;
        }

        /// <summary>
        /// Creates definitions for cross-section fields: material, catalog conduit ID, catalog
        /// conduit size, and irregular channel left and right bank stations. Any other name returns
        /// null.
        /// </summary>
        private IFieldDefinition NewCrossSectionFieldDefinition(IField field)
        {
            IFieldDefinition fd = null;
            CommandItemCollection commands = null;
            IField domField = null;
            switch (field.Name)
            {
                // The material choice list comes from HandleCrossSectionMaterialList, and
                // PhysicalCxMaterial_ValueSet runs after a value is set.
                case HydraulicStructureElementField.HydraulicStructureDefinitionType_PhysicalCx.Physical_Material:
                    fd = new ChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue);
                    ((ChoiceDomainFieldDefinition)fd).ChoiceDisplayMember = "Key";
                    ((ChoiceDomainFieldDefinition)fd).ChoiceValueMember = "Value";
                    ((ChoiceDomainFieldDefinition)fd).PickOnly = true;
                    ((ChoiceDomainFieldDefinition)fd).ChoicesDelegate = HandleCrossSectionMaterialList;
                    ((FieldDefinitionBase)fd).ValueSet += new EventHandler(PhysicalCxMaterial_ValueSet);

                    ((DomainFieldDefinition)fd).ReadOnlyDelegate = delegate(IFieldDefinition fieldDef, int id)
                    {
                        // The cross-section type definition is looked up on every call, so the
                        // read-only state follows the row's current cross-section type.
                        IDomainFieldDefinition xsecType = FieldDefinitionNamed(HydraulicStructureElementField.HydraulicStructureDefinitionType_PhysicalCx.CrossSectionType) as IDomainFieldDefinition;
                        // Material is read-only exactly when the cross-section type is Catalog.
                        return ((Syrofen.StormSewer.CrossSectionTypeEnum)xsecType.GetValue(id) == Syrofen.StormSewer.CrossSectionTypeEnum.Catalog);
                    };
                break;
                // The catalog conduit ID gets support-element reference commands, which are copied
                // onto the definition after the switch.
                case HydraulicStructureElementField.EditingCxType_CatalogCx_HydraulicStructureModeling.CatalogCrossSectionType_CatalogConduitID:
                    commands = GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(field, ApplicationModel,
                        delegate { return ElementId; }, this);
                    // The raw field is wrapped as a DomainReferenceField before the choice
                    // definition is built over the catalog conduit support element manager.
                    domField = new DomainReferenceField(field as IEditField);
                    fd = ChoiceFieldDefinitionFactory.New(domField.Name, this, domField, Project.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager), Project.Options.ElementIdentifierFormat);
                    ((ChoiceDomainFieldDefinition)fd).ChoicesDelegate = HandleFilteredCrossSectionConduitCatalogList;
                    break;
                case HydraulicStructureElementField.EditingCxType_CatalogCx_HydraulicStructureModeling.CatalogCrossSectionType_CatalogConduitSIze:
                    // Size choices come from HandleXSecSizes, read-only state from
                    // HandleXSectionSizeReadOnly, and the ordering index is copied from the field
                    // type.
                    fd = new ChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue);
                    ((ChoiceDomainFieldDefinition)fd).ChoiceDisplayMember = "Key";
                    ((ChoiceDomainFieldDefinition)fd).ChoiceValueMember = "Value";
                    ((ChoiceDomainFieldDefinition)fd).PickOnly = true;
                    ((ChoiceDomainFieldDefinition)fd).ChoicesDelegate = HandleXSecSizes;
                    ((FieldDefinitionBase)fd).ReadOnlyDelegate = HandleXSectionSizeReadOnly;
                    ((DomainFieldDefinition)fd).OrderIndex = ((IDomainField)field).FieldType.OrderIndex;
                    break;
                case HydraulicStructureElementField.EditingCxType_CatalogCx_HydraulicStructureModeling.IrregularChannelType_LeftBankStation:
                    // Bank station definitions are unitized: the unit is the field's storage unit
                    // and the formatter is taken from the field type's numeric formatter name.
                    fd = new StationUnitizedChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, UnitConversionManager.Current.UnitAt((field as IUnitizedField).StorageUnitIndex), NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]);
                    ((ChoiceDomainFieldDefinition)fd).PickOnly = true;
                    ((ChoiceDomainFieldDefinition)fd).ChoiceDisplayMember = "Key";
                    ((ChoiceDomainFieldDefinition)fd).ChoiceValueMember = "Value";
                    ((ChoiceDomainFieldDefinition)fd).ChoicesDelegate = AvailableIrregularLeftBankStations;
                    // Unlike the other cases, both bank station cases add the definition to
                    // FieldDefinitions here and also return it.
                    FieldDefinitions.Add(fd);
                    break;
                case HydraulicStructureElementField.EditingCxType_CatalogCx_HydraulicStructureModeling.IrregularChannelType_RightBankStation:
                    fd = new StationUnitizedChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, UnitConversionManager.Current.UnitAt((field as IUnitizedField).StorageUnitIndex), NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]);
                    ((ChoiceDomainFieldDefinition)fd).PickOnly = true;
                    ((ChoiceDomainFieldDefinition)fd).ChoiceDisplayMember = "Key";
                    ((ChoiceDomainFieldDefinition)fd).ChoiceValueMember = "Value";
                    ((ChoiceDomainFieldDefinition)fd).ChoicesDelegate = AvailableIrregularRightBankStations;
                    FieldDefinitions.Add(fd);
                    break;
            }
            // Only the catalog conduit ID case sets commands, so only that definition receives
            // extra edit commands.
            if (fd != null && commands != null && commands.Count > 0)
            {
                for (int commandCounter = 0; commandCounter < commands.Count; commandCounter++)
                {
                    fd.ExtraEditCommands.Add(commands[commandCounter]);
                }
            }
            return fd;
        }


        /// <summary>
        /// Creates definitions for headwall-related fields. Listed names get a culvert choice or a
        /// NewFieldDefinition result; every other name is passed to NewCrossSectionFieldDefinition.
        /// </summary>
        private IFieldDefinition NewHeadwallFieldDefinition(IField field)
        {
            IFieldDefinition fd = null; 
            switch (field.Name)
            {
                case StormSewerDomainElementField.HMIDataSetTopologyType_ReferencedCulvert.HMIDataSetTopology_ReferencedCulvert:
                    // The referenced culvert defaults to DBNull, and its pick-only choices come
                    // from GetCulvertElement.
                    fd = new ChoiceDomainFieldDefinition(this, field, field.Name, DBNull.Value);
                    ((ChoiceDomainFieldDefinition)fd).ChoiceDisplayMember = "Key";
                    ((ChoiceDomainFieldDefinition)fd).ChoiceValueMember = "Value";
                    ((ChoiceDomainFieldDefinition)fd).ChoicesDelegate = GetCulvertElement;
                    ((ChoiceDomainFieldDefinition)fd).PickOnly = true;
                    break;
                case StormSewerDomainElementField.EditingPhysical_CulvertDefinitionType.Physical_InletDescription:
                    // These cases call NewFieldDefinition with the active solver and true as the
                    // third argument.
                    fd = NewFieldDefinition(field as IDomainField, ActiveSolver, true);
                    break;
                case StormSewerDomainElementField.BoundaryElementType_BoundaryConditionType.BoundaryElementType_ElementID:
                case StormSewerDomainElementField.BoundaryElementType_BoundaryConditionType.BoundaryConditionType:
                    fd = NewFieldDefinition(field as IDomainField, ActiveSolver, true);
                    break;
                case StormSewerDomainElementField.EditingPhysical_CulvertDefinitionType.Physical_UpstreamPondID:
                    fd = NewFieldDefinition(field as IDomainField, ActiveSolver, true);
                    break;
                case StormSewerDomainElementField.HydrographDischargeBoundaryType.BoundaryCondition_RouteToCatchmentID:
                    // Same call as the cases above, with the true flag held in a named local.
                    bool refreshElements = true;
                    fd = NewFieldDefinition(field as IDomainField, ActiveSolver, refreshElements);
                    break;
                default:
                    // Returns directly, so any field that is not a headwall field is built as a
                    // cross-section field, or is null if that method has no case for it.
                    return NewCrossSectionFieldDefinition(field);                    
            }

            return fd;
        }


        /// <summary>
        /// Creates definitions for the catch basin inlet gutter type and catalog gutter ID fields;
        /// any other name returns null. The catalog gutter ID choices depend on the gutter type and
        /// gutter shape in the same row.
        /// </summary>
        private IFieldDefinition NewCatchBasinFieldDefinition(IField field)
        {
            IFieldDefinition fd = null;
            CommandItemCollection commands = null;
            switch (field.Name)
            {
                    case HydraulicStructureElementField.EditingHydraulicStructure.InletGutterType:
                                    fd = new ChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue);

                        ((ChoiceDomainFieldDefinition)fd).ChoiceDisplayMember = "Key";
                        ((ChoiceDomainFieldDefinition)fd).ChoiceValueMember = "Value";
                        ((ChoiceDomainFieldDefinition)fd).ChoicesDelegate = delegate(IFieldDefinition fieldDefinition, int id)
                        {

                            // The gutter type choices are rebuilt from the Physical enumerated
                            // field each time the list is requested.
                            return ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)DomainElementField(HydraulicStructureElementField.EditingHydraulicStructure.InletGutterType, "Physical"));
                        };

                        ((ChoiceDomainFieldDefinition)fd).PickOnly = true;
                        ((FieldDefinitionBase)fd).ValueSet += new EventHandler(HandleInletGutterType_ValueSet);

                        break;

                    case StormSewerDomainElementField.EditingStormSewer_CatchBasin.CatalogGutterType_CatalogGutterID:

                        // The gutter ID field is wrapped as a reference field, and that wrapper
                        // backs both the reference commands and the choice definition.
                        DomainReferenceField refField = new DomainReferenceField(field as IEditField);

                        commands = GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(refField, ApplicationModel,
                            delegate { return ElementId; }, this);



                        fd = new ChoiceDomainFieldDefinition(this, refField, refField.Name, refField.DefaultValue);
                        ((ChoiceDomainFieldDefinition)fd).ChoiceDisplayMember = "Key";
                        ((ChoiceDomainFieldDefinition)fd).ChoiceValueMember = "Value";
                        ((ChoiceDomainFieldDefinition)fd).ChoicesDelegate =
                            delegate(IFieldDefinition fieldDefinition, int id)
                            {
                                IField type =
                                    DomainElementField(HydraulicStructureElementField.EditingHydraulicStructure.InletGutterType,
                                                       "Physical");

                                // Gutter shape is read through its field definition, so this
                                // depends on that definition already being registered on this
                                // editor.
                                IDomainFieldDefinition shapeField = FieldDefinitionNamed(StormSewerDomainElementField.EditingStormSewer_CatchBasin.GutterShape) as IDomainFieldDefinition;


                                // A null shape becomes -1, meaning no shape is selected.
                                int gutterShapeID = shapeField.GetValue(id) != null ? (int)shapeField.GetValue(id) : -1;

                                // Only the CatalogGutter type queries the catalog; every other
                                // gutter type gets the single none entry.
                                if (((InletGutterTypeEnum)type.GetValue(id)) == InletGutterTypeEnum.CatalogGutter)
                                {
                                    ISupportElementManager manager =
                                        Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogGutter);
                            
                                    IField shapeTypeField = manager.SupportElementField("GutterShape");

                                    FilterContextCollection fcc = new FilterContextCollection();

                                    // With a shape selected, the query keeps only catalog gutters
                                    // of that shape.
                                    if (gutterShapeID >= 0) // if there is a particular shape selected in the shape combo box only show the catalog items of that shape
                                    {
                                        FilterContext shapeFilter = new FilterContext(shapeTypeField, ComparisonOperator.EqualTo, gutterShapeID);
                                        fcc.Add(shapeFilter);
                                    }
                                    else
                                    {
                                        // The active product filter is cleared temporarily so the
                                        // shape list covers every shape, and the finally block
                                        // restores it even if building the list throws.
                                        string oldActiveProductFilter = Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter;
                                        Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter = null;
                                        IList allShapesList = null;
                                        try
                                        {
                                            allShapesList = ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)EditableDomainElementField(StormSewerDomainElementField.EditingStormSewer_CatchBasin.GutterShape, "Physical"), true);
                                        }
                                        finally
                                        {
                                            Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter = oldActiveProductFilter;
                                        }

                                        // Shapes are listed again, now restricted to those
                                        // available for the active solver.
                                        IList availOrganizationShapes = ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)EditableDomainElementField(StormSewerDomainElementField.EditingStormSewer_CatchBasin.GutterShape, "Physical"), true, ActiveSolver);

                                        // Keys are shape values; Add throws if the solver list
                                        // contains the same value twice.
                                        IDictionary<int,string> availableShapesLookup = new Dictionary<int,string>(availOrganizationShapes.Count);

                                        for (int i = 0; i < availOrganizationShapes.Count; i++)
                                        {
                                            DictionaryEntryEx entry = (DictionaryEntryEx) availOrganizationShapes[i];
                                            availableShapesLookup.Add((int) entry.Value, entry.Key.ToString());
                                        }

                                        // if there is no shape selected in the shape combo, only show the catalog items of shapes that are possible depending on the active solver.
                                        for (int allShapesCounter = 0; allShapesCounter < allShapesList.Count; allShapesCounter++)
                                        {
                                            DictionaryEntryEx availShape = (DictionaryEntryEx) allShapesList[allShapesCounter];

                                            // Adds one NotEqualTo filter for each shape the solver
                                            // cannot use. For example, if all shapes are {1, 2, 3}
                                            // and the solver allows {1, 3}, the query gets shape
                                            // != 2 and returns gutters of shapes 1 and 3.
                                            if (! availableShapesLookup.ContainsKey((int) availShape.Value))
                                            {
                                                FilterContext shapeFilter = new FilterContext(shapeTypeField, ComparisonOperator.NotEqualTo, (int) availShape.Value);
                                                fcc.Add(shapeFilter);
                                            }

                                        }

                                        
                                    }

                                    // The filters in fcc are combined in one ID query against the
                                    // catalog gutter manager.
                                    HmIDCollection availableIds = manager.SelectElementIDs(new SortContextCollection(), fcc) as HmIDCollection;


                                    // An empty result falls through to the none-only list below.
                                    if (availableIds.Count > 0)
                                    {
                                        // The wrapper puts a none entry with value 0 alongside the
                                        // found IDs and keeps the query order.
                                        ModelingElementManagerWrapper wrapper = new ModelingElementManagerWrapper(
                                            availableIds, manager, true,
                                            new DictionaryEntryEx(
                                                TextManager.Current["noneWithBrackets"], 0,
                                                DictionaryEntryExStringType.Key), Project.Options.ElementIdentifierFormat);
                                        wrapper.PreserveOrder = true;

                                        return wrapper.AvailableChoices(fd, id);
                                    }
                                }

                                // Fallback list holding only the none entry with value 0, used for
                                // other gutter types and for empty catalog results.
                                IList noneChoiceList = new ArrayList();
                                noneChoiceList.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0, DictionaryEntryExStringType.Key));
                                return noneChoiceList;
                            };

                        ((ChoiceDomainFieldDefinition)fd).PickOnly = true;

                        ((FieldDefinitionBase)fd).ValueSet += new EventHandler(HandleCatalogGutterID_ValueSet);
                        break;

            } //end switch
            // Only the catalog gutter ID case sets commands, so only that definition gets the
            // support-element reference commands.
            if (fd != null && commands != null && commands.Count > 0)
            {
                for (int commandCounter = 0; commandCounter < commands.Count; commandCounter++)
                {
                    fd.ExtraEditCommands.Add(commands[commandCounter]);
                }
            }
            return fd;            
        }


    }
}
