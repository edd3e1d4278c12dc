/*
 * Builds this editor model's field definitions from a field collection.
 * InitializeStandardFieldDefinitions is the entry point. It clears the shared lookup maps, then
 * for each field it records exclusions, asks NewCustomFieldDefinition for an element-type-specific
 * definition, and falls back to generic domain-element definitions when that returns null.
 * NewCustomFieldDefinition dispatches on ElementTypeID to the per-element factories below. Those
 * factories return null for any field name they don't handle, which sends the field back to the
 * generic path. The factories configure choice lists, read-only rules and extra edit commands.
 */
using System;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Domain.StormSewer;
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms;
using System.Windows.Forms;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewerProduct.Library;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.Domain.ModelingObjects.Dynamic;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    public abstract partial class GenericStormSewerDomainElementEditorModelBase : Syrofen.Framework.Adapting.SelectableDomainElementTableEditorModelBase, Syrofen.StormSewer.EditorModel.Domain.INetworkSelectableTableEditorModel, Syrofen.Framework.Adapting.IReportEditorModelEx, Syrofen.Framework.Adapting.IReportEditorModel, Syrofen.Support.Support.INamable, System.IDisposable, Syrofen.StormSewer.EditorModel.Domain.IGlobalEditableEditorModel, Syrofen.Framework.Adapting.IFlexTableWrapperedEditorModel
    {
        #region Methods ...
        private void InitializeStandardFieldDefinitions(FieldCollection fields)
        {
            // The product filter is computed once per pass and is only handed to editable domain
            // fields, at the IDomainField branch further down.
            string restrictProductQuery = ProductFilterLibrary.GetValidProductFilter(
                (HmiProductBeta) this.ApplicationModel.Description.HmiProduct, 
                ProductFilterFormat.ActiveSolver,
                base.Manager.DomainDataSet,
                base.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID);
            
            // A filter string equal to the product's own name is dropped to null, and so is any
            // filter when this model is also an ITableEditorModel.
            if(restrictProductQuery == ((HmiProductBeta)this.ApplicationModel.Description.HmiProduct).ToString())
            {
                restrictProductQuery = null;
            }
            if(this is ITableEditorModel)
            {
                restrictProductQuery = null;
            }

            // Every lookup map is emptied so that a repeated call rebuilds exclusions and
            // definitions from scratch, and the Add calls below don't meet keys left by an earlier
            // pass.
            FieldNameToEnumValueMap.Clear();
            ExcludedFields.Clear();
            FilteredFieldMap.Clear();
            FieldDefinitionMap.Clear();
            CustomizationExclusions.Clear();
            ControllingFields.Clear();
            UncontrolledFields.Clear();
            FieldDefinitionMap.Clear();
            SubEnumFieldNameIsVisibleMap.Clear();

            for(int fieldIndex = 0; fieldIndex < fields.Count; fieldIndex++)
            {
                IFieldDefinition fieldDefinition = null;
                IField field = fields[fieldIndex];

                // Fields named here are recorded as excluded. They get no field definition and are
                // never passed to AddFieldToMap, because the check below skips them.
                switch(field.Name)
                {
                    case "ElementID":
                    case "Label":
                    case "Notes":
                    case "HMIModelingElementGISIDs":
                    case "HMIModelingElementGISIDsCount":
                    case "HMIActiveTopologyIsActive":
                    case "HMIGeometry":
                    case "HMIGeometryXCoordinate":
                    case "HMIGeometryYCoordinate":
                    case "HMIGeometryOpenNumberModified":
                    case "ExternalReferenceCountField":
                    case "HMIGeometryScaledArea":
                    case "HMITopologyStartNodeID":
                    case "HMITopologyStopNodeID":
                    case "HMITopologyDownstreamLinkID":
                    case "HMITopologyReferenceNodeLinkID":
                    case "Physical_CxMaterial":
                    case "SanitaryInflowHydrographCurve":
                    case "InflowHydrographList":
					
                    {
                        ExcludedFields.Add(field.Name, field);
                    }
                        break;
                }

                // The X and Y coordinate fields are also in the exclusion list above, so they end
                // up in both ExcludedFields and CustomizationExclusions.
                switch(field.Name)
                {
                    case "HMIGeometryXCoordinate":
                    case "HMIGeometryYCoordinate":
                    {
                        CustomizationExclusions.Add(field.Name, field);
                    }
                        break;
                }

                if(!ExcludedFields.ContainsKey(field.Name))
                {
                    // The element-type-specific factory gets the first try. The generic chain
                    // below runs only when it returns null.
                    fieldDefinition = NewCustomFieldDefinition(field);

                    if (fieldDefinition == null)
                    {
                        // For domain-element fields, the fallback is chosen by kind. An editable
                        // IDomainField gets the product filter. Any other editable field gets an
                        // editable definition without a filter. A non-editable field gets
                        // DomainElementField.
                        if (field is IDomainElementField)
                        {
                            if (field is IEditField)
                            {
                                if (field is IDomainField)
                                {
                                    fieldDefinition = NewFieldDefinition(EditableDomainElementField(field.Name, ((IDomainElementField)field).AlternativeType.Name) as IDomainField, restrictProductQuery);
                                }
                                else
                                {
                                    fieldDefinition = NewFieldDefinition(EditableDomainElementField(field.Name, ((IDomainElementField)field).AlternativeType.Name));
                                }
                            }
                            else
                            {
                                fieldDefinition = NewFieldDefinition(DomainElementField(field.Name, ((IDomainElementField)field).AlternativeType.Name));
                            }
                        }
                        else if (field is IEditField && field is IModelingElementField && ((IModelingElementField)field).SupportedModelingElementType == ModelingElementType.DomainElement)
                        {
                            fieldDefinition = NewFieldDefinition(DomainElementField(field.Name));
                        }
                    }

                    
                    if(fieldDefinition != null)
                    {
                        // A definition whose name is already mapped is removed from both
                        // FieldDefinitions and FieldDefinitionMap before re-adding. This keeps the
                        // list and the map in step with one entry per name.
                        if(FieldDefinitionMap.ContainsKey(fieldDefinition.Name))
                        {
                            FieldDefinitions.Remove(fieldDefinition);
                            FieldDefinitionMap.Remove(fieldDefinition.Name);
                        }

                        FieldDefinitions.Add(fieldDefinition);
                        FieldDefinitionMap.Add(fieldDefinition.Name, fieldDefinition);

                        // Definitions whose name ends in "Count" are kept in the list but marked
                        // excluded and get no custom state. "SectionalLinkResults_Section_Count"
                        // is the only exception. For example, a field named "PumpCount" is
                        // excluded, while "SectionalLinkResults_Section_Count" goes to
                        // ApplyCustomFieldDefinitionState.
                        if(fieldDefinition.Name != "SectionalLinkResults_Section_Count" && fieldDefinition.Name.EndsWith("Count"))
                        {
                            ExcludedFields.Add(fieldDefinition.Name, field);
                        }
                        else
                        {
                            ApplyCustomFieldDefinitionState(field, fieldDefinition);
                        }
                    }
                    else
                    {
                        // A field that no path could define is only traced. Processing continues
                        // with the next field.
                        TraceLibrary.WriteLine(HmTraceLevel.Off, this, "FieldDefinition " + field.Name + " not found.");
                    }

                    // This runs for every non-excluded field, whether or not a definition was
                    // made. The "Count" fields excluded just above are still mapped.
                    AddFieldToMap(field);
                }
            }
        }

        /// <summary>
        /// Picks the factory for this model's element type. Types without a case produce null,
        /// which lets the caller use its generic definitions.
        /// </summary>
        private IFieldDefinition NewCustomFieldDefinition(IField field)
        {
            IFieldDefinition fd = null;
            switch (this.ElementTypeID)
            {
                case (int)StormSewer.StormSewerDomainElementType.Conduit:
                    fd = NewConduitFieldDefinition(field);
                    break;
                case (int)DomainElementType.LateralLinkElementManager:
                    fd = NewLateralFieldDefinition(field);
                    break;
                case (int)DomainElementType.PumpElementManager:
                    fd = NewPumpFieldDefinition(field);
                    break;
                case (int)DomainElementType.Headwall:
                    fd = NewHeadwallFieldDefinition(field);
                    break;
                case (int)DomainElementType.CrossSectionNodeElementManager:
                    fd = NewCrossSectionFieldDefinition(field);
                    break;
                case (int)StormSewer.StormSewerDomainElementType.Gutter:
                    fd = NewGutterFieldDefinition(field);
                    break;
                case (int)DomainElementType.CatchBasinElementManager:
                    fd = NewCatchBasinFieldDefinition(field);
                    break;
                case (int)DomainElementType.PondOutletStructureElementManager:
                    fd = NewPondOutletStructureFieldDefinition(field);
                    break;
                case (int)DomainElementType.LIDElementManager:
                    fd = NewLIDFieldDefinition(field);
                    break;
                case (int)DomainElementType.PumpStationElementManager:
                    fd = NewPumpStationFieldDefinition(field);
                    break;
                case (int)DomainElementType.PressurePipeElementManager:
                    fd = NewPressurePipeFieldDefinition(field);
                    break;
                case (int)DomainElementType.CatchmentElementManager:
                    fd = NewCatchmentFieldDefinition(field);
                    break;
                case (int)DomainElementType.ScadaElementManager:
                    fd = NewScadaElementFieldDefinition(field);
                    break;
                case (int)DomainElementType.TapNodeElementManager:
                    fd = NewTapNodeElementFieldDefinition(field);
                    break;
                case (int)DomainElementType.PropertyConnectionElementManager:
                    fd = NewPropertyConnectionElementFieldDefinition(field);
                    break;
                case (int)StormSewer.StormSewerDomainElementType.Outfall:
                    fd = NewOutfallElementFieldDefinition(field);
                    break;
                default:
                    fd = null;
                    break;
            }

            // "RainfallRunoff_StormEventID" is checked after the type switch. It wins for every
            // element type and replaces whatever the type factory returned.
            switch(field.Name)
            {
                case "RainfallRunoff_StormEventID":
                    return NewStormEventIDFieldDefinition(field);
            }
            return fd;
        }


        /// <summary>
        /// Only "Physical_Material" gets a custom definition here. Every other pressure-pipe field
        /// falls through to the generic path.
        /// </summary>
        private IFieldDefinition NewPressurePipeFieldDefinition(IField field)
        {
            IFieldDefinition fd = null;
            switch(field.Name)
            {
                case "Physical_Material":
                {
                    // This is a pick-only choice list: each entry's "Key" is shown and its "Value"
                    // is stored. Entries come from HandlePressurePipeMaterialList, and
                    // PressurePipeMaterial_ValueSet reacts when a value is set.
                    fd = new ChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue);
                    ((ChoiceDomainFieldDefinition)fd).ChoiceDisplayMember = "Key";
                    ((ChoiceDomainFieldDefinition)fd).ChoiceValueMember = "Value";
                    ((ChoiceDomainFieldDefinition)fd).PickOnly = true;
                    ((ChoiceDomainFieldDefinition)fd).ChoicesDelegate = HandlePressurePipeMaterialList;
                    ((ChoiceDomainFieldDefinition)fd).ValueSet += PressurePipeMaterial_ValueSet;

                }
                    break;
            }

            return fd;
        }

        /// <summary>
        /// Customizes only "Hydrologic_OutflowNode", and only under a specific solver and runoff
        /// method. In every other case it returns null and the caller builds the usual definition.
        /// </summary>
        private IFieldDefinition NewCatchmentFieldDefinition(IField field)
        {
            IFieldDefinition fd = null;

            switch (field.Name)
            {
                case "Hydrologic_OutflowNode":
                {
                    // The solver name is compared as an exact string. Any other solver leaves the
                    // outflow node to the generic path.
                    if (ActiveSolver == "SwmmEngine")
                    {
                        // Reads the current value of the already-defined "RunoffMethodType"
                        // binding definition. Its value at the moment this definition is built
                        // decides the branch, so that definition must exist first. The cast
                        // assumes an int value.
                        int runoffMethodType = (int)(System.Int32)base.BindingFieldDefinitionNamed("RunoffMethodType").Value;
                        if ((Syrofen.Domain.StormSewer.RunoffMethodTypeEnum)runoffMethodType == Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.UserDefined)
                        {
                            // Here the active solver name is passed as the restriction, not the
                            // product filter used in the generic path.
                            fd = NewFieldDefinition(EditableDomainElementField(field.Name, ((IDomainElementField)field).AlternativeType.Name) as IDomainField, ActiveSolver);

                            // Adds a "setToGroundwater" command, which runs
                            // ApplyCatchmentToItSelf.
                            fd.ExtraEditCommands.Add(new CommandItem(TextManager.Current["setToGroundwater"], new SimpleCommand(ApplyCatchmentToItSelf)));
                        }
                    }
                }
                    break;
            }
            return fd;
        }

        /// <summary>
        /// Sets the outflow node of the current row to this element's own ID, then commits. The
        /// cast throws InvalidCastException if the bound definition is not an
        /// IPositioningFieldDefinition.
        /// </summary>
        private void ApplyCatchmentToItSelf()
        {
            IPositioningFieldDefinition hydrologicOutflowNode = (IPositioningFieldDefinition)BindingFieldDefinitionNamed("Hydrologic_OutflowNode");
            hydrologicOutflowNode.SetValueAt(this.Position, this.ElementId);
            Commit();
        }

        /// <summary>
        /// Builds SCADA definitions. The two signal fields are wrapped as references, and their
        /// extra commands are reduced to a single find command.
        /// </summary>
        private IFieldDefinition NewScadaElementFieldDefinition(IField field)
        {
            IFieldDefinition fd = null;

            CommandItemCollection extraCommands = null;

            switch(field.Name)
            {
            case "TargetAttribute":
                // This is a pick-only target attribute list with bulk value setting turned off.
                // TargetAttribute_ValueSet handles changes.
                fd = new ChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue);
                ((ChoiceDomainFieldDefinition)fd).ChoiceDisplayMember = "Key";
                ((ChoiceDomainFieldDefinition)fd).ChoiceValueMember = "Value";
                ((ChoiceDomainFieldDefinition)fd).PickOnly = true;
                ((ChoiceDomainFieldDefinition)fd).ChoicesDelegate = GetTargetAttributeChoices;
                ((DomainFieldDefinition)fd).SetSupportsSetValues(false);
                ((ChoiceDomainFieldDefinition)fd).ValueSet += TargetAttribute_ValueSet;
                break;
            case "Scada_TargetElementStorageUnit":
                fd = new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue);
                ((DomainFieldDefinition)fd).SetSupportsSetValues(false);
                break;
            case "Scada_SignalHistorical":
                  // The incoming field is replaced by a reference wrapper. The factory call and
                  // the choice definition below both use the wrapper.
                  field = new DomainReferenceField(field as IEditField);
                  extraCommands = GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(
                                    field,
                                    ApplicationModel,
                                    () => { return this.ElementId; },
                                    this);
                    fd = new ChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue);
                    ((ChoiceDomainFieldDefinition)fd).ChoiceDisplayMember = "Key";
                    ((ChoiceDomainFieldDefinition)fd).ChoiceValueMember = "Value";
                    ((ChoiceDomainFieldDefinition)fd).PickOnly = true;
                    ((ChoiceDomainFieldDefinition)fd).ChoicesDelegate = GetHistoricalSignals;
                // Both the definition's own commands and the factory-made reference commands are
                // cleared. After the copy loop, the definition holds only the "FindSignalCommand"
                // entry.
                fd.ExtraEditCommands.Clear();
                extraCommands.Clear();
                extraCommands.Add(new CommandItem(TextManager.Current["FindSignalCommand"], new SimpleCommand(FindHistoricalSignal)));
                break;
            case "Scada_SignalRealtime":
                  // Same as the historical signal case, but choices come from GetRealTimeSignals
                  // and the find command calls FindRealtimeSignal.
                  field = new DomainReferenceField(field as IEditField);
                  extraCommands = GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(
                                    field,
                                    ApplicationModel,
                                    () => { return this.ElementId; },
                                    this);
                    fd = new ChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue);
                    ((ChoiceDomainFieldDefinition)fd).ChoiceDisplayMember = "Key";
                    ((ChoiceDomainFieldDefinition)fd).ChoiceValueMember = "Value";
                    ((ChoiceDomainFieldDefinition)fd).PickOnly = true;
                    ((ChoiceDomainFieldDefinition)fd).ChoicesDelegate = GetRealTimeSignals;
                fd.ExtraEditCommands.Clear();
                extraCommands.Clear();
                extraCommands.Add(new CommandItem(TextManager.Current["FindSignalCommand"], new SimpleCommand(FindRealtimeSignal)));
                break;

            }

            // extraCommands is set only by the two signal cases. TargetAttribute and the storage
            // unit field skip this loop.
            if(extraCommands != null)
            {
                for(int i=0; i<extraCommands.Count; i++)
                {
                    fd.ExtraEditCommands.Add(extraCommands[i]);
                }
            }

            return fd;
        }

        /// <summary>
        /// The four reference-node geometry fields get editable domain-element definitions. Every
        /// other tap node field returns null.
        /// </summary>
        private IFieldDefinition NewTapNodeElementFieldDefinition(IField field)
        {
            IFieldDefinition fd = null;

            switch (field.Name)
            {
                case "HMIGeometryReferenceNodeIsFixed":
                case "HMIGeometryReferenceNodeOffsetDistance":
                case "HMIGeometryReferenceNodeDistanceFromEndPoint":
                case "HMIGeometryReferenceNodeIsRefStartPoint":
                    fd = NewFieldDefinition(EditableDomainElementField(field.Name, ((IDomainElementField)field).AlternativeType.Name));
                    break;
            }
            return fd;
        }

        /// <summary>
        /// Only the sanitary pattern ID and unit load ID get custom choice definitions. Every other
        /// property connection field returns null.
        /// </summary>
        private IFieldDefinition NewPropertyConnectionElementFieldDefinition(IField field)
        {
            IFieldDefinition fd = null;

            switch(field.Name)
            {
                case "PropertyConnectionSanitaryPatternLoadType_PatternID":
                    fd = NewPropertyConnectionSanitaryPatternIDField(field);
                    break;
                case "PropertyConnectionSanitaryUnitLoadType_UnitLoadId":
                    fd = NewPropertyConnectionSanitaryUnitLoadIDField(field);
                    break;                
            }

            return fd;
        }

        private IFieldDefinition NewOutfallElementFieldDefinition(IField field)
        {
            IFieldDefinition fd = null;
            
             switch(field.Name)
            {
                // The route-to-catchment reference is filtered by the active solver. hideType is
                // set to true for it.
                case "BoundaryCondition_RouteToCatchmentID":
                    bool hideType = true;
                    fd = NewFieldDefinition(field as IDomainField, ActiveSolver, hideType);
                    break;
             }
            
             return fd;
        }

        /// <summary>
        /// Builds a pick-only reference choice list for a property connection's unit sanitary load.
        /// Its extra edit commands come from the shared support-element reference factory.
        /// </summary>
        private IFieldDefinition NewPropertyConnectionSanitaryUnitLoadIDField(IField field)
        {
            IDomainElementManager propertyConnectionManager = base.Manager.DomainDataSet.DomainElementManager((int)DomainElementType.PropertyConnectionElementManager);

            // The field is wrapped as a reference, and the definition, its commands and the
            // choices all refer to the wrapper.
            IField editField = new DomainReferenceField(field as IEditField);

            ChoiceDomainFieldDefinition fd = new ChoiceDomainFieldDefinition(
                this,
                editField,
                editField.Name,
                (editField as IEditField).DefaultValue);

            fd.ExtraEditCommands = GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(
                                    editField,
                                    ApplicationModel,
                                    () => { return this.ElementId; },
                                    this);

            fd.ChoiceDisplayMember = "Key";
            fd.ChoiceValueMember = "Value";
            fd.PickOnly = true;
            // Choices are rebuilt on each request. All unit sanitary load elements are selected
            // with empty sort and filter collections. A leading "none" entry stores 0, so the
            // field can be cleared to no load.
            fd.ChoicesDelegate =
                    delegate(IFieldDefinition fieldDefinition, int id)
                    {
                        ISupportElementManager manager =
                            base.Manager.DomainDataSet.SupportElementManager((int)SupportElementType.UnitSanitaryLoadElementManager);
                        HmIDCollection modelingElementIDs =
                            (HmIDCollection)manager.SelectElementIDs(new SortContextCollection(), new FilterContextCollection());
                        ModelingElementManagerWrapper wrapper
                            = new ModelingElementManagerWrapper(
                                modelingElementIDs,
                                manager,
                                true,
                                new DictionaryEntryEx(TextManager.Current["none"], 0, DictionaryEntryExStringType.Key),
                                base.Project.Options.ElementIdentifierFormat);

                        return wrapper.AvailableChoices(fd, id);
                    };

            return fd;
        }

        /// <summary>
        /// Same pattern as the unit load list, but the choices are limited to patterns whose
        /// category is Fixed.
        /// </summary>
        private IFieldDefinition NewPropertyConnectionSanitaryPatternIDField(IField field)
        {
            IDomainElementManager propertyConnectionManager = base.Manager.DomainDataSet.DomainElementManager((int)DomainElementType.PropertyConnectionElementManager);

            IField editField = new DomainReferenceField(field as IEditField);

            ChoiceDomainFieldDefinition fd = new ChoiceDomainFieldDefinition(
                this,
                editField,
                editField.Name,
                (editField as IEditField).DefaultValue);

            fd.ExtraEditCommands = GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(
                                    editField,
                                    ApplicationModel,
                                    () => { return this.ElementId; },
                                    this);

            fd.ChoiceDisplayMember = "Key";
            fd.ChoiceValueMember = "Value";
            fd.PickOnly = true;
            fd.ChoicesDelegate =
                    delegate(IFieldDefinition fieldDefinition, int id)
                    {
                        ISupportElementManager manager =
                            base.Manager.DomainDataSet.SupportElementManager((int)SupportElementType.PatternElementManager);
                        
                        IField categoryField = manager.SupportElementField("PatternCategory");

                        FilterContextCollection filters = new FilterContextCollection();
                        // The filter keeps only patterns whose "PatternCategory" equals the Fixed
                        // enum value. Patterns of other categories are not offered.
                        FilterContext categoryFilter = new FilterContext(categoryField, ComparisonOperator.EqualTo, (int)Syrofen.Domain.LibraryObjects.PatternCategoryEnum.Fixed);
                        filters.Add(categoryFilter);

                        HmIDCollection modelingElementIDs =
                            (HmIDCollection)manager.SelectElementIDs(new SortContextCollection(), filters);
                        // The leading entry is labelled "fixed" and stores 0. It sits alongside
                        // the filtered pattern IDs.
                        ModelingElementManagerWrapper wrapper
                            = new ModelingElementManagerWrapper(
                                modelingElementIDs,
                                manager,
                                true,
                                new DictionaryEntryEx(TextManager.Current["fixed"], 0, DictionaryEntryExStringType.Key),
                                base.Project.Options.ElementIdentifierFormat);

                        return wrapper.AvailableChoices(fd, id);
                    };

            return fd;
        }

        /// <summary>
        /// Decides from the LID's linked control type whether it has an underdrain. An LID with no
        /// valid linked control counts as having one.
        /// </summary>
        private bool LIDHasUnderdrain(int lidDomainElementID)
        {
            IDomainFieldDefinition lidControlIdField = FieldDefinitionNamed("Hydrologic_LIDControlID") as IDomainFieldDefinition;
            int lidControlDomainElementID = 0;

            object fieldValue = lidControlIdField.GetValue(lidDomainElementID);
            
            // The value is used only when it is a boxed int naming an existing element. Null,
            // other types and IDs that don't exist leave the control ID at 0.
            if(fieldValue != null && fieldValue is int && DomainElementManager.DomainDataSet.Exists((int)fieldValue))
            {
                lidControlDomainElementID = (int)fieldValue;
            }

            // When no control is resolved, this block is skipped and the method returns true. For
            // example, a LID whose control ID is 0 is treated as having an underdrain.
            if(lidControlDomainElementID > 0)
            {
                IField typeField = DomainElementManager.DomainDataSet.SupportElementManager((int)SupportElementType.LIDControl).SupportElementField(
                    "LIDControlType");

                // The control type is read from the LIDControl support manager's "LIDControlType"
                // field for the resolved control ID.
                int lidControlType = (int)typeField.GetValue(lidControlDomainElementID);

                // The five listed types return true. RooftopDisconnection, GreenRoof and any
                // unlisted type return false.
                switch((Syrofen.Domain.LibraryObjects.LIDControlType)lidControlType)
                {
                    // has underdrain
                    case Syrofen.Domain.LibraryObjects.LIDControlType.VegetativeSwale:
                    case Syrofen.Domain.LibraryObjects.LIDControlType.InfiltrationTrench:
                    case Syrofen.Domain.LibraryObjects.LIDControlType.RainGarden:
                    case Syrofen.Domain.LibraryObjects.LIDControlType.PorousPavement:
                    case Syrofen.Domain.LibraryObjects.LIDControlType.RainBarrel:
                        return true;

                    // does not have underdrain
                    case Syrofen.Domain.LibraryObjects.LIDControlType.RooftopDisconnection:
                    case Syrofen.Domain.LibraryObjects.LIDControlType.GreenRoof:
                    default:
                        return false;
                }

            }

            return true;
        }

        private IFieldDefinition NewLIDFieldDefinition(IField field)
        {
            IFieldDefinition fd = null;

            switch(field.Name)
            {
                // The parent catchment gets one extra command, which edits the reference through
                // SelectElement. The label is built from the field's own label.
                case "LID_ParentCatchment":
                    CommandItemCollection commands = new CommandItemCollection();
                    ICommandItem selectDomainElement = new CommandItem(TextManager.Current["selectDomainElement", field.Label],
                        new EditComponentCommand(field as IReferenceField, SelectElement));
                    commands.Add(selectDomainElement);
                    fd = GenericFieldDefinitionFactory.NewDomainFieldDefinition(this, this.NumericPresentationManager, Project, field as IDomainField, commands);
                    
                    break;
                    
                case "Hydrologic_LIDUnderdrainOutflowElementID":
                    bool hideType = true;
                    // The underdrain outflow reference is filtered by the active solver, with
                    // hideType set to true.
                    fd = NewFieldDefinition(field as IDomainField, ActiveSolver, hideType);
                    ((DomainFieldDefinition)fd).ReadOnlyDelegate =
                        delegate(IFieldDefinition fieldDef, int id)
                        {
                            // This is evaluated per element ID. The field is read-only when the
                            // LID has no underdrain. For example, a LID linked to a GreenRoof
                            // control gets false from LIDHasUnderdrain, so the field is read-only.
                            return !LIDHasUnderdrain(id);
                        };

                    break;
                    
            }

            return fd;
        }

        /// <summary>
        /// Only the pump ID collection gets a custom definition. Every other pump station field
        /// returns null.
        /// </summary>
        private IFieldDefinition NewPumpStationFieldDefinition(IField field)
        {
            switch(field.Name)
            {
                case "PumpStationPumpIDs":
                    return NewPumpStationPumpIDsCollectionFieldDefinition(field);
            }
            return null;
        }

        private IFieldDefinition NewPondOutletStructureFieldDefinition(IField field)
        {
            IFieldDefinition fd = null;
            switch(field.Name)
            {
                case "PondCompositeOutletType_CompositeOutletStrucuteID":
                    // The composite outlet definition is built by an action from the
                    // StormSewerProductActionFactory. The action is given this model and a
                    // reference wrapper of the field, and its Execute result becomes the
                    // definition.
                    fd = Project.ProjectManager.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().
                    GetOutletStructureFieldDefinitionAction(this, new DomainReferenceField(field as IEditField)).Execute();
                    break;
                case "Physical_UpstreamPondID":
                    // The upstream pond reference is filtered by the active solver, with hideType
                    // set to true.
                    fd = NewFieldDefinition(field as IDomainField, ActiveSolver, true);
                    break;
            }

            return fd;
        }
        #endregion
    }
}
