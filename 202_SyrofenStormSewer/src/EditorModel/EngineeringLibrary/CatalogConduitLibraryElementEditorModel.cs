/*
 * Builds the editable field list for one catalog conduit element kept in an engineering library,
 * and handles the dialogs that edit its collections, notes and material.
 * InitializeFieldDefinitions registers general fields, the conduit shape, the roughness type and
 * the roughness values. It also registers the depth, flow, class-size and irregular-channel
 * tables, most of them with an Edit command bound to one of the private Edit methods. Two kinds of
 * choice list are rebuilt on every request from the element's current data. The roughness-type
 * list depends on the shape, and the bank-station lists depend on the irregular channel stations
 * and on the other bank. Commit pushes changes through the base model and then into the library.
 * SelectLibraryRoughness copies a chosen material's coefficients into the constant roughness
 * fields and commits at once.
 */
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Dialogs;
namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Windows.Forms;
    using Syrofen.Domain;
    using Syrofen.Domain.LibraryObjects;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Drawing.Control.Application;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Windows.Forms.Adapting;
    using Syrofen.Framework.Windows.Forms.Forms;
    using Syrofen.Framework.Windows.Forms.Grid.Forms;
    using Syrofen.Framework.Windows.Forms.Library;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.StormSewer.Adapting;
    using Syrofen.StormSewer.Application.EngineeringLibrary;
    using Syrofen.StormSewer.EditorModel.Collections;
    using Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary;
    using Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.CatalogConduitClasses;
    using Syrofen.StormSewer.Forms.EngineeringLibraries;
    using Syrofen.StormSewer.Library;

    //----------------------------------------------------------------------------------------------------------------

    /// <summary>
    /// Editor model for a catalog conduit element of an <see cref="Syrofen.Domain.IEngineeringLibrary"/>.
    /// </summary>
    public class CatalogConduitLibraryElementEditorModel : DomainElementEditorModelBase
    {
        /// <summary>
        /// Set once in the constructor and read only through the virtual IsReadOnly, which
        /// AllowEdit and AllowNew consult.
        /// </summary>
        private bool m_IsReadOnly;
        /// <summary>
        /// Owner of the windows used for every dialog opened here, and also passed to the irregular
        /// channel table arguments, the material picker and the notes editor.
        /// </summary>
        private IApplicationModel m_ApplicationModel;

        //------------------------------------------------------------------------------------------------------------

        public CatalogConduitLibraryElementEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm,
            DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject project, IApplicationModel appModel, bool isReadOnly)
            : base("CatalogConduit Library Reference", 3, amanager, anpm, achannel, aundomanager, project)
        {
            // Both values are stored as given; nothing here checks appModel for null, though the
            // dialog methods later dereference it.
            m_IsReadOnly = isReadOnly;
            m_ApplicationModel = appModel;
        }

        //------------------------------------------------------------------------------------------------------------

        public override int Commit()
        {
            // The base commit runs first and its return value is what the caller gets; the library
            // commit below does not change that value.
            int returnValue = base.Commit();
            
            // The library is committed only when it exists and reports itself editable, so a
            // read-only library keeps only what the base commit did.
            if(EngineeringLibrary != null && EngineeringLibrary.IsEditable)
                EngineeringLibrary.Commit();

            // Raised on every commit, even when the library was not committed, with an empty list,
            // so listeners learn that items changed but not which ones.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
            
            return returnValue;
        }

        /// <summary>
        /// Editing is refused exactly when IsReadOnly is true; because IsReadOnly is virtual, a
        /// subclass override changes this result too.
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                if (IsReadOnly == true)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Mirrors AllowEdit: new items are allowed only while IsReadOnly is false.
        /// </summary>
        public override bool AllowNew
        {
            get { return (IsReadOnly == false); }
        }

        /// <summary>
        /// Returns false whatever IsReadOnly holds, so this model never offers removal.
        /// </summary>
        public override bool AllowRemove
        {
            get
            {
                bool tempIsReadOnly = IsReadOnly;
                return false;
            }
        }

        /// <summary>
        /// The text key is Name lowercased with the invariant culture, so the lookup does not vary
        /// with the user's culture; a Name of "ABC" looks up "abc".
        /// </summary>
        public override string Label
        {
            get
            {
                return TextManager.Current[this.Name.ToLower(CultureInfo.InvariantCulture).ToString()];
            }
        }       
        
        /// <summary>
        /// Virtual so derived editors can supply their own read-only rule; the base value comes
        /// from the constructor argument.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get { return m_IsReadOnly; }
        }

        //------------------------------------------------------------------------------------------------------------

        protected override void InitializeFieldDefinitions()
        {
            // One local is reused for every field fetched below; the roughness-type choice
            // delegate captures this same variable, which matters for how that delegate reads it.
            IEditField attribute = null;

            //---------------------------------------------------------------------------------------------------------

            // General Fields
            //This field is not a Model Object Field. Create a local Field using the Reference attribute.
            IField aField = new EngineeringReferenceGuidField(new EngineeringReferenceDelegate(GetReference));
            // Not stored on the element: the value is produced through GetReference, which
            // resolves the library element by the current ElementId each time it is read; the
            // definition is then locked read-only.
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, aField, aField.Name, 0));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            //---------------------------------------------------------------------------------------------------------

            //This field is not a Model Object Field. Create a local Field using the Reference attribute.
            IField libraryField = new EngineeringLibrarySourceField(new EngineeringReferenceDelegate(GetReference));
            // Same pattern as the reference field above, with an empty-string default; it also
            // resolves through GetReference and is locked read-only.
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, libraryField, libraryField.Name, ""));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            //---------------------------------------------------------------------------------------------------------

            attribute = (IEditField)Manager.ModelingElementField("ElementID");
            // The element id is shown under the general category but can never be edited here.
            attribute.Category = "GeneralCategory";
            FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, 0));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            //---------------------------------------------------------------------------------------------------------

            attribute = (IEditField)Manager.ModelingElementField("Label");
            // The label is locked read-only in this editor, so it cannot be renamed here.
            attribute.Category = "GeneralCategory";
            FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            //---------------------------------------------------------------------------------------------------------

            attribute = (IEditField)Manager.ModelingElementField("Notes");
            // Notes stay editable in place and also get an Edit command that opens the notes
            // dialog through EditNotes.
            attribute.Category = "GeneralCategory";
            FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(EditNotes)));

            //---------------------------------------------------------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("CatalogConduit_AvailableForDesign");
            // Taken from the library's own field set rather than the modeling element manager, as
            // are all fields from here to the end.
            attribute.Category = "GeneralCategory";
            FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue));

            //---------------------------------------------------------------------------------------------------------
            // Catalog Conduit Fields
            //---------------------------------------------------------------------------------------------------------            
            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("CatalogConduitShape");
            // The roughness-type choice delegate reads this shape value by name for each element,
            // so renaming or dropping this field breaks that filter.
            attribute.Category = "CatalogConduitCategory";
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(attribute.Name, this, (IEnumeratedField)attribute));

            //---------------------------------------------------------------------------------------------------------
            
            attribute = EngineeringLibrary.EngineeringLibraryField("ClassSizeCollection") as IEditField;
            // The class-size editor receives the library and a delegate to GetElementId rather
            // than a fixed id, so it reads whichever element this model is on when it runs.
            attribute.Category = "CatalogConduitCategory";
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(attribute.Name, typeof(EngLibraryClassSizeCollectionEditorModel), this, NumericPresentationManager, attribute, new EngLibraryClassSizeCollectionArguments(Project.ProjectManager.ApplicationModel, EngineeringLibrary,new ElementIdDelegate(GetElementId))));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(EditClassSizeCollection)));

            //---------------------------------------------------------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("CatalogConduitRoughnessType");
            // The roughness-type list is not fixed; the ChoicesDelegate below rebuilds it for each
            // element every time choices are requested.
            attribute.Category = "CatalogConduitCategory";
            IChoiceFieldDefinition choiceDefinition = ChoiceFieldDefinitionFactory.New(attribute.Name, this, (IEnumeratedField)attribute);
            ((ChoiceDomainFieldDefinition)choiceDefinition).ChoicesDelegate = delegate(IFieldDefinition fd, int id)
                {
                    // The field is fetched again here because the captured attribute variable has
                    // been reassigned by every later line of InitializeFieldDefinitions by the
                    // time this runs; this assignment also overwrites that captured variable.
                    attribute = EngineeringLibrary.EngineeringLibraryField("CatalogConduitRoughnessType") as IEditField;
                    IList tempList = ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)attribute, true);
                    int[] filter;

                    IDomainFieldDefinition tempField = (IDomainFieldDefinition)FieldDefinitionNamed("CatalogConduitShape");
                    // The shape is read from the shape definition for the same element id the
                    // choices are being built for.
                    CatalogConduitShapeEnum catShape = (CatalogConduitShapeEnum)tempField.GetValue(id);

                    // An Irregular shape allows five roughness types: Constant, Flow, Depth,
                    // Irregular and BankChannel. Every other shape allows only Constant, so a
                    // Circular conduit, for example, sees a one-item list.
                    if (CatalogConduitShapeEnum.Irregular == catShape)
                    {
                        filter = new int[] { (int)CatalogConduitRoughnessTypeEnum.Constant, (int)CatalogConduitRoughnessTypeEnum.Flow, (int)CatalogConduitRoughnessTypeEnum.Depth, (int)CatalogConduitRoughnessTypeEnum.Irregular, (int)CatalogConduitRoughnessTypeEnum.BankChannel };
                    }
                    else
                    {
                        filter = new int[] { (int)CatalogConduitRoughnessTypeEnum.Constant };
                    }

                    // The full factory list is narrowed by the filter array, so the shape decides
                    // which entries the user can pick.
                    tempList = GenericFieldDefinitionFactory.FilterRoughnessList(tempList, filter);
 
                    return tempList;
                };
            // Must be added before the irregular channel collection below, which looks this
            // definition up by name while it is being built.
            FieldDefinitions.Add(choiceDefinition);

            //--------------------------------------------------- Manning's N -----------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("ConstantRoughnessType_ManningsN");
            // The four constant-roughness values follow; SelectLibraryRoughness overwrites all
            // four at once from a chosen material.
            attribute.Category = "CatalogConduitCategory";
            // Manning's n is shown with the unitless formatter; the formatter is looked up by its
            // standard name in the presentation manager.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Unitless)]));

            //--------------------------------------------------- Kutter's N -----------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("ConstantRoughnessType_KuttersN");
            attribute.Category = "CatalogConduitCategory";
            // Kutter's n is likewise shown with the unitless formatter.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Unitless)]));

            //--------------------------------------------------- Darcy-Weisbach E  -----------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("ConstantRoughnessType_DarcyWeisbachE");
            attribute.Category = "CatalogConduitCategory";
            // Unlike the other three constants, the Darcy-Weisbach value uses the diameter
            // formatter, so it is shown with a length unit.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Diameter)]));

            //--------------------------------------------------- Hazen Williams C  -----------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("ConstantRoughnessType_HazenWilliamsC");
            attribute.Category = "CatalogConduitCategory";
            // Hazen-Williams C is shown with the unitless formatter.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Unitless)]));
            //---------------------------------------------------------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("IrregularChannelType_LeftBankStation");
            // The bank stations are choice fields whose unit is the field's storage unit and whose
            // display uses the irregular-station formatter, the same formatter used to build their
            // choice lists.
            attribute.Category = "CatalogConduitCategory";
            StationUnitizedChoiceDomainFieldDefinition irregularStationChoiceDefinition = new StationUnitizedChoiceDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, UnitConversionManager.Current.UnitAt(((IUnitizedField)attribute).StorageUnitIndex), NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IrregularStationValue)]);
            // PickOnly means the user must choose from the list. Key is what is displayed (number
            // plus unit label) and Value is what is stored (number text only), matching the
            // DictionaryEntryEx entries built by the station lists.
            irregularStationChoiceDefinition.PickOnly = true;
            irregularStationChoiceDefinition.ChoiceDisplayMember = "Key";
            irregularStationChoiceDefinition.ChoiceValueMember = "Value";

            // Offers only stations to the left of the current right bank; see
            // AvailableIrregularLeftBankStations.
            irregularStationChoiceDefinition.ChoicesDelegate = new ChoicesDelegate(AvailableIrregularLeftBankStations);

            FieldDefinitions.Add(irregularStationChoiceDefinition);

            //---------------------------------------------------------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("IrregularChannelType_RightBankStation");
            attribute.Category = "CatalogConduitCategory";
            
            // The same variable is reused for the right bank; the left definition has already been
            // added, so reassigning it does not affect that one.
            irregularStationChoiceDefinition = new StationUnitizedChoiceDomainFieldDefinition(this, attribute,  attribute.Name, attribute.DefaultValue, UnitConversionManager.Current.UnitAt(((IUnitizedField)attribute).StorageUnitIndex), NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IrregularStationValue)]);
            irregularStationChoiceDefinition.PickOnly = true;
            irregularStationChoiceDefinition.ChoiceDisplayMember = "Key";
            irregularStationChoiceDefinition.ChoiceValueMember = "Value";

            // Offers only stations to the right of the current left bank; see
            // AvailableIrregularRightBankStations.
            irregularStationChoiceDefinition.ChoicesDelegate = new ChoicesDelegate(AvailableIrregularRightBankStations);
            
            FieldDefinitions.Add(irregularStationChoiceDefinition);

            //--------------------------------------------------- Left D-W Chan E -----------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("BankChannelType_LeftDarcyWeisbachE");
            attribute.Category = "CatalogConduitCategory";
            // The three bank-channel Darcy-Weisbach values use the roughness-height formatter,
            // unlike the constant Darcy-Weisbach value, which uses the diameter formatter.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RoughnessHeightUnits)]));


            //--------------------------------------------------- Right D-W Chan E -----------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("BankChannelType_RightDarcyWeisbachE");
            attribute.Category = "CatalogConduitCategory";
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RoughnessHeightUnits)]));

            //--------------------------------------------------- Channel D-W Chan E -----------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("BankChannelType_ChannelDarcyWeisbachE");
            attribute.Category = "CatalogConduitCategory";
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RoughnessHeightUnits)]));


            //--------------------------------------------------- Left H-W Chan C -----------------------------------------------------------


            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("BankChannelType_LeftHazenWilliamsC");
            attribute.Category = "CatalogConduitCategory";
            // The three bank-channel Hazen-Williams values use the CoefficientI formatter rather
            // than the unitless one used for the constant value.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CoefficientI)]));

            //--------------------------------------------------- Right H-W Chan C -----------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("BankChannelType_RightHazenWilliamsC");
            attribute.Category = "CatalogConduitCategory";
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CoefficientI)]));


            //--------------------------------------------------- Channel H-W Chan C -----------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("BankChannelType_ChannelHazenWilliamsC");
            attribute.Category = "CatalogConduitCategory";
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CoefficientI)]));



            //--------------------------------------------------- Left Kutter's N Chan E -----------------------------------------------------------


            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("BankChannelType_LeftKuttersN");
            attribute.Category = "CatalogConduitCategory";
            // The three bank-channel Kutter's values use the dedicated Kutter's roughness
            // formatter.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_Kutters)]));
            
            //--------------------------------------------------- Right Kutter's N Chan E -----------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("BankChannelType_RightKuttersN");
            attribute.Category = "CatalogConduitCategory";
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_Kutters)]));

            //--------------------------------------------------- Channel Kutter's N Chan E -----------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("BankChannelType_ChannelKuttersN");
            attribute.Category = "CatalogConduitCategory";
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_Kutters)]));


            //--------------------------------------------------- Left Manning's N Chan E -----------------------------------------------------------
            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("BankChannelType_LeftManningsN");
            attribute.Category = "CatalogConduitCategory";
            // The three bank-channel Manning's values use the dedicated Manning's roughness
            // formatter.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_Mannings)]));

            //--------------------------------------------------- Right Manning's N Chan E -----------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("BankChannelType_RightManningsN");
            attribute.Category = "CatalogConduitCategory";
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_Mannings)]));

            //--------------------------------------------------- Channel Manning's N Chan E -----------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("BankChannelType_ChannelManningsN");
            attribute.Category = "CatalogConduitCategory";
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_Mannings)]));
            //---------------------------------------------------------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("RoughnessDepthCurve");
            attribute.Category = "CatalogConduitCategory";
            // A table field whose value is edited through RoughnessDepthCurveTableEditorModel; its
            // Edit command opens the generic collection dialog.
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(attribute.Name, typeof(RoughnessDepthCurveTableEditorModel), this, NumericPresentationManager, attribute));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(EditRoughnessDepthCurveCollection)));

            //---------------------------------------------------------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("RoughnessDepthCurveCount");
            // The count field gets no category, unlike its table; its default is 0.
            FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, 0));

            //---------------------------------------------------------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("RoughnessFlowCurve");
            attribute.Category = "CatalogConduitCategory";
            // Flow curve table, set up like the depth curve, with its own Edit command.
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(attribute.Name, typeof(RoughnessFlowCurveTableEditorModel), this, NumericPresentationManager, attribute));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(EditRoughnessFlowCurveCollection)));


            //---------------------------------------------------------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("RoughnessFlowCurveCount");
            // No category is set here either, and the default is 0.
            FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, 0));

            //---------------------------------------------------------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("IrregularChannelCollection");
            attribute.Category = "CatalogConduitCategory";
            // The arguments take the roughness-type binding definition found by name right now, so
            // the roughness-type choice must already be in FieldDefinitions at this point. The
            // station lists later cast this field's value to
            // IrregularChannelLibraryTableEditorModel.
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(attribute.Name, typeof(IrregularChannelLibraryTableEditorModel), this, NumericPresentationManager, attribute, new IrregularChannelCollectionCollectionArgs(BindingFieldDefinitionNamed("CatalogConduitRoughnessType"), ApplicationModel) ));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(EditIrregularChannelCurve)));

            //---------------------------------------------------------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("IrregularChannelCollectionCount");
            // Count for the irregular channel table; no category is set and the default is 0.
            FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, 0));

            //---------------------------------------------------------------------------------------------------------

            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("OpenChannelWeightingMethod");
            attribute.Category = "CatalogConduitCategory";
            // A plain enumerated choice with no filtering delegate, unlike the roughness type.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(attribute.Name, this, (IEnumeratedField)attribute));

            //---------------------------------------------------------------------------------------------------------
            //pipe material
            attribute = (IEditField)EngineeringLibrary.EngineeringLibraryField("CatalogConduit_Material");
            attribute.Category = "CatalogConduitCategory";

            // The material text field carries a SelectRoughness command. Choosing a material
            // through it also overwrites the four constant roughness values and commits.
            FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("SelectRoughness", new SimpleCommand(SelectLibraryRoughness)));

        }

        //------------------------------------------------------------------------------------------------------------
        private void EditRoughnessFlowCurveCollection()
        {
            // All four collection editors follow one pattern: find the table definition by name,
            // wrap it in a generic collection form model, and show it modally over the application
            // window. They differ only in the field name.
            IDomainFieldDefinition field = (IDomainFieldDefinition)FieldDefinitionNamed("RoughnessFlowCurve");

            // The cast assumes the named definition is the CollectionDomainFieldDefinition added
            // in InitializeFieldDefinitions; changing its type there would break this cast.
            GenericCollectionEditorFormModel gm = new GenericCollectionEditorFormModel("GenericCollectionEditorFormModel", this, (CollectionDomainFieldDefinition)field, null);
            gm.SetHelpId("60003");
            GenericCollectionEditorForm form = new GenericCollectionEditorForm(gm, false, false);
            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow);
        }

        //------------------------------------------------------------------------------------------------------------
        private void EditRoughnessDepthCurveCollection()
        {
            // Depth curve editor; it has the same structure and help id as the flow curve editor
            // above.
            IDomainFieldDefinition field = (IDomainFieldDefinition)FieldDefinitionNamed("RoughnessDepthCurve");

            GenericCollectionEditorFormModel gm = new GenericCollectionEditorFormModel("GenericCollectionEditorFormModel", this, (CollectionDomainFieldDefinition)field, null);
            gm.SetHelpId("60003");
            GenericCollectionEditorForm form = new GenericCollectionEditorForm(gm, false, false);
            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow);
        }

        //------------------------------------------------------------------------------------------------------------
        private void EditIrregularChannelCurve()
        {
            // Irregular channel table editor; edits here change the stations that the bank-station
            // choice lists offer.
            IDomainFieldDefinition field = (IDomainFieldDefinition)FieldDefinitionNamed("IrregularChannelCollection");

            GenericCollectionEditorFormModel gm = new GenericCollectionEditorFormModel("GenericCollectionEditorFormModel", this, (CollectionDomainFieldDefinition)field, null);
            gm.SetHelpId("60003");
            GenericCollectionEditorForm form = new GenericCollectionEditorForm(gm, false, false);
            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow);
        }

        //------------------------------------------------------------------------------------------------------------
        
        private void EditClassSizeCollection()
        {
            // Class-size table editor, opened from the Edit command on ClassSizeCollection.
            IDomainFieldDefinition field = (IDomainFieldDefinition)FieldDefinitionNamed("ClassSizeCollection");

            GenericCollectionEditorFormModel gm = new GenericCollectionEditorFormModel("GenericCollectionEditorFormModel", this, (CollectionDomainFieldDefinition)field, null);
            gm.SetHelpId("60003");
            GenericCollectionEditorForm form = new GenericCollectionEditorForm(gm, false, false);
            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow);
        }

        //------------------------------------------------------------------------------------------------------------

        public Syrofen.Domain.IModelingElementManager Library
        {
            // Returns the same Manager object that EngineeringLibrary casts to
            // IEngineeringLibrary, typed here only as the modeling element manager.
            get { return this.Manager; }
        }
        private int GetElementId()
        {
            // Handed to the class-size collection arguments as a delegate, so the id is read at
            // call time rather than at field setup.
            return this.ElementId;
        }



        //------------------------------------------------------------------------------------------------------------
        private void SelectLibraryRoughness()
        {
            // Opens a material library picker. The boolean and node-type arguments are passed
            // through to the library form model as shown.
            StormSewerEngineeringLibraryEditorFormModel model = new StormSewerEngineeringLibraryEditorFormModel(ApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.EngineeringLibrary }, false);
            EngineeringLibrariesForm libraryform = new StormSewerEngineeringLibrariesForm(model, false);
            libraryform.StartPosition = FormStartPosition.CenterParent;
            // The dialog is modal, so DialogResult and the selection are read only after the user
            // closes it.
            FormLibrary.ShowDialog(libraryform, ApplicationModel.UserInterface.OwnerWindow, false);
            string fieldname = string.Empty;
            string libFieldname = string.Empty;
            // Nothing is copied unless the user pressed OK and picked an element; the form is
            // disposed on both paths.
            if (libraryform.DialogResult == DialogResult.OK)
            {
                if (libraryform.SelectedEngineeringElement != null)
                {
                    // The selected element must be an engineering reference, since every value
                    // below is read through its reference fields by material.Id.
                    IEngineeringReference material = (IEngineeringReference)libraryform.SelectedEngineeringElement;
                    IField ef;
                    IBindingFieldDefinition tempBlankField;

                    // The material's label becomes the conduit's material text.
                    IBindingFieldDefinition conduitMaterial = BindingFieldDefinitionNamed("CatalogConduit_Material");
                    ef = material.EngineeringReferenceField("Label");                    
                    conduitMaterial.Value = ef.GetValue(material.Id);

                    // Each of the four pairs maps a conduit constant-roughness field to the
                    // matching material-library coefficient. The steps are: find the binding
                    // definition, read the material field for the material id, and assign the
                    // value.
                    fieldname = "ConstantRoughnessType_ManningsN";
                    libFieldname = "MaterialLibraryManningsCoefficient";
                    tempBlankField = BindingFieldDefinitionNamed(fieldname);
                    ef = material.EngineeringReferenceField(libFieldname);
                    tempBlankField.Value = ef.GetValue(material.Id);


                    // Kutter's n is copied from the material's Kutter's coefficient.
                    fieldname = "ConstantRoughnessType_KuttersN";
                    libFieldname = "MaterialLibraryKuttersNCoefficient";
                    tempBlankField = BindingFieldDefinitionNamed(fieldname);
                    ef = material.EngineeringReferenceField(libFieldname);
                    tempBlankField.Value = ef.GetValue(material.Id);

                    // The material's roughness height becomes the Darcy-Weisbach value.
                    fieldname = "ConstantRoughnessType_DarcyWeisbachE";
                    libFieldname = "MaterialLibraryRoughnessHeight";
                    tempBlankField = BindingFieldDefinitionNamed(fieldname);
                    ef = material.EngineeringReferenceField(libFieldname);
                    tempBlankField.Value = ef.GetValue(material.Id);


                    // The Hazen-Williams C is copied last of the four.
                    fieldname = "ConstantRoughnessType_HazenWilliamsC";
                    libFieldname = "MaterialLibraryHazenWilliamsCCoefficient";
                    tempBlankField = BindingFieldDefinitionNamed(fieldname);
                    ef = material.EngineeringReferenceField(libFieldname);
                    tempBlankField.Value = ef.GetValue(material.Id);
                 
                    // Commit runs straight away, so the copied values reach the library and an
                    // ItemsModified event is raised without a separate save step.
                    Commit();
                }
            }
            // Disposed after the result has been read, whether or not anything was selected.
            libraryform.Dispose();
        }
        

        //---------------------------------------------------------------------------------------------------------------

        private IEngineeringReference GetReference()
        {
            // Looks up the element by the current ElementId each time, which is why the reference
            // and library-source fields always reflect the element being edited.
            return (IEngineeringReference)EngineeringLibrary.Element(ElementId);
        }

        //-----------------------------------------------------------------------------------------------------

        private void EditNotes()
        {

            // The form model receives this editor, so the notes dialog works on the element
            // currently loaded here.
            NotesFieldEditorFormModel formModel = new NotesFieldEditorFormModel(ApplicationModel, this);
            NotesFieldEditorForm editNotesEditor = new NotesFieldEditorForm(formModel);

            FormLibrary.ShowDialog(editNotesEditor, ApplicationModel.UserInterface.OwnerWindow);
        }

        //----------------------------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------------------------

        private void GetAvailableIrregularStationData(int elementId, out ArrayList sortedStationList, out double currentRightBankStation, out double currentLeftBankStation, out NumericFormatter stationsFormatter)
        {
            // The list stays null when the irregular channel table has no stations; both callers
            // check for null and then return an empty choice list.
            sortedStationList = null;

            // The table field's value is the table editor model, and its list manager gives access
            // to the station column across all rows.
            IrregularChannelLibraryTableEditorModel icxm = (IrregularChannelLibraryTableEditorModel)((IBindingFieldDefinition)FieldDefinitionNamed("IrregularChannelCollection")).Value;

            ICollectionFieldListManager cxm = icxm.CollectionFieldListManager;

            IUnitizedField irregularStationField = (IUnitizedField)cxm.Field("IrregularChannelCollection_Station");

            // The formatter returned here is also used by the callers to turn each station into
            // display text.
            stationsFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IrregularStationValue)];

            // The station field's working unit is set to the formatter's display unit each time
            // the data is gathered, before any station values are read.
            irregularStationField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(stationsFormatter.DisplayUnit);

            Unit storageUnit = UnitConversionManager.Current.UnitAt(irregularStationField.StorageUnitIndex);

            IBindingFieldDefinition rightBankStation = (IBindingFieldDefinition)FieldDefinitionNamed("IrregularChannelType_RightBankStation");
            IBindingFieldDefinition leftBankStation = (IBindingFieldDefinition)FieldDefinitionNamed("IrregularChannelType_LeftBankStation");

            // The raw fields behind the two bank-station definitions are used, so reads and writes
            // go straight to the element rather than through the binding.
            IEditField rightBankField = (IEditField)((DomainFieldDefinition)rightBankStation).GetAttribute();
            IEditField leftBankField = (IEditField)((DomainFieldDefinition)leftBankStation).GetAttribute();

            // The current bank stations are read as text and parsed, with the field's default
            // passed as the fallback argument; each DefaultValue must be a boxed double or the
            // unboxing cast throws.
            currentLeftBankStation = StringLibrary.ParseDoubleAny(leftBankField.GetValue(elementId).ToString(), (double)((EditFieldBase)leftBankField).DefaultValue);
            currentRightBankStation = StringLibrary.ParseDoubleAny(rightBankField.GetValue(elementId).ToString(), (double)((EditFieldBase)rightBankField).DefaultValue);

            // Only the dictionary's Count is used; the station values themselves are read by row
            // index 0 to Count-1.
            IDictionary irregularStations = irregularStationField.GetValues();

            if (irregularStations.Count > 0)
            {
                sortedStationList = new ArrayList(irregularStations.Count);
                bool foundRightBankStation = false;
                bool foundLeftBankStation = false;

                for (int i = 0; i < irregularStations.Count; i++)
                {
                    double test = irregularStationField.GetDoubleValue(i);

                    // Bank stations are matched by exact double equality; once a match is found
                    // for a bank, later rows are not tested for that bank.
                    if (foundRightBankStation == false)
                    {
                        foundRightBankStation = (test == currentRightBankStation);
                    }

                    if (foundLeftBankStation == false)
                    {
                        foundLeftBankStation = (test == currentLeftBankStation);
                    }

                    // Every station is added, whether or not it matched either bank.
                    sortedStationList.Add(test);                    
                }

                // If the stored right bank is not exactly one of the stations, it is reset to 0.0
                // and written back. For example, with stations 0, 5 and 10 and a right bank of 12,
                // the bank becomes 0.0. Building a choice list can therefore change the element.
                if (foundRightBankStation == false)
                {
                    currentRightBankStation = 0.0;
                    rightBankField.SetValue(elementId, 0.0);
                }

                // The same reset applies to the left bank; when the table has no stations, neither
                // bank is reset.
                if (foundLeftBankStation == false)
                {
                    currentLeftBankStation = 0.0;
                    leftBankField.SetValue(elementId, 0.0);
                }

                // Sorted ascending with the default comparer, so the choice lists appear in
                // station order whatever the row order in the table.
                sortedStationList.Sort();
            }
        }

        //----------------------------------------------------------------------------------------------------------------

        private IList AvailableIrregularLeftBankStations(IFieldDefinition fieldDefinition, int elementId)
        {
            IList returnList = new ArrayList();

            ArrayList sortedStationList;
            double currentRightBankStation;
            double currentLeftBankStation;
            NumericFormatter stationsFormatter;

            GetAvailableIrregularStationData(elementId, out sortedStationList, out currentRightBankStation, out currentLeftBankStation, out stationsFormatter);

            if (sortedStationList != null)
            {
                foreach (double stationValue in sortedStationList)
                {
                    // Left-bank choices are stations strictly below the current right bank, or
                    // every station when the right bank is 0.0. With stations 0, 5, 10 and 15 and
                    // a right bank of 10, the choices are 0 and 5; with a right bank of 0.0, all
                    // four are offered.
                    if (stationValue < currentRightBankStation || currentRightBankStation == 0.0)
                    {
                        string displayStationString = stationsFormatter.StringFromDoubleUnit(stationValue, stationsFormatter.DisplayUnit);
                        // The key is the formatted number plus the display unit label, and the
                        // value is the same formatted number without the label. This matches the
                        // Key display member and Value value member set on the station
                        // definitions.
                        returnList.Add(new DictionaryEntryEx(displayStationString + " " + stationsFormatter.DisplayUnit.Label, stationsFormatter.StringFromDoubleUnit(stationValue, stationsFormatter.DisplayUnit), DictionaryEntryExStringType.Key));
                    }
                }
            }

            return returnList;
        }

        //-----------------------------------------------------------------------------------------------------

        private IList AvailableIrregularRightBankStations(IFieldDefinition fieldDefinition, int elementId)
        {
            IList returnList = new ArrayList();

            ArrayList sortedStationList;
            double currentRightBankStation;
            double currentLeftBankStation;
            NumericFormatter stationsFormatter;

            GetAvailableIrregularStationData(elementId, out sortedStationList, out currentRightBankStation, out currentLeftBankStation, out stationsFormatter);

            if (sortedStationList != null)
            {
                foreach (double stationValue in sortedStationList)
                {
                    // Right-bank choices are stations strictly above the current left bank, with
                    // no special case for 0.0. With stations 0, 5 and 10 and a left bank of 0.0,
                    // the choices are 5 and 10; with a left bank of 5, only 10 is offered.
                    if (stationValue > currentLeftBankStation)
                    {
                        string displayStationString = stationsFormatter.StringFromDoubleUnit(stationValue, stationsFormatter.DisplayUnit);
                        returnList.Add(new DictionaryEntryEx(displayStationString + " " + stationsFormatter.DisplayUnit.Label, stationsFormatter.StringFromDoubleUnit(stationValue, stationsFormatter.DisplayUnit), DictionaryEntryExStringType.Key));
                    }
                }
            }
            return returnList;
        }

        //-----------------------------------------------------------------------------------------------------

        protected Syrofen.Domain.IEngineeringLibrary EngineeringLibrary
        {
            // The manager passed to the constructor must implement IEngineeringLibrary, since
            // InitializeFieldDefinitions fetches most fields through this cast.
            get { return (Syrofen.Domain.IEngineeringLibrary)Manager; }
        }

        protected Syrofen.Framework.Application.IApplicationModel ApplicationModel
        {
            // Returns the model given to the constructor, which the dialog methods use for the
            // owner window.
            get { return m_ApplicationModel; }
        }
    }
}
