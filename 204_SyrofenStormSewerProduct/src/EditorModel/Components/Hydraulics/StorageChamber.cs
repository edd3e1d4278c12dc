/*
 * Builds the editor models that present storage chamber elements (element type 124) in a list view
 * and in a property grid. The list view model registers a field definition for every chamber
 * attribute. These include unit-formatted numbers, plain values, a choice and an enum projection
 * of the chamber type, and two curve collections that each carry an extra edit command opening a
 * modal table editor. The same model defines the list columns, labels new elements and assembles a
 * report whose sections depend on the current element's chamber type and section-length flag. The
 * property grid subclass reuses those definitions but returns only the subset that applies to the
 * current chamber type. Every report and filter lookup is by field name, so those names must match
 * the ones registered in InitializeFieldDefinitions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics
{
    /// <summary>
    /// Summary description for StorageChamberListViewEditorModel.
    /// </summary>
    public class StorageChamberListViewEditorModel : StormSewerProductComponentElementEditorModelBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StorageChamberListViewEditorModel"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <param name="npm">The NPM.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="undomanager">The undomanager.</param>
        /// <param name="aapplicationmodel">The aapplicationmodel.</param>
        /// <param name="project">The project.</param>
        public StorageChamberListViewEditorModel(
            IModelingElementManager manager, Syrofen.Framework.Manager.NumericPresentationManager npm, SupportElementEventChannel channel,
            UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
            : base("StorageChamberListViewEditorModel", 124, manager, npm, channel, undomanager, aapplicationmodel, project)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StorageChamberListViewEditorModel"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="manager">The manager.</param>
        /// <param name="npm">The NPM.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="undomanager">The undomanager.</param>
        /// <param name="aapplicationmodel">The aapplicationmodel.</param>
        /// <param name="project">The project.</param>
        public StorageChamberListViewEditorModel(
            int id, IModelingElementManager manager, Syrofen.Framework.Manager.NumericPresentationManager npm, SupportElementEventChannel channel,
            UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
            : base("StorageChamberListViewEditorModel", 124, manager, npm, channel, undomanager, aapplicationmodel, project)
        {
            // support for Component Grid. We need to temporarily force a context.
            ElementIds.Clear();
            // Replaces the ids set up by the base constructor with only the given id, so this
            // model works on that single element. The Component Grid uses it this way without a
            // wider selection context.
            ElementIds.Add(id);
            // Runs after the id list is reset, so it sees only the one forced id rather than
            // whatever the base constructor left behind.
            InitializePosition();
        }
        #endregion Constructors 

        #region Methods

        /// <summary>
        /// Applies the sort filter.
        /// </summary>
        public override void ApplySortFilter()
        {
            // ElementIds is then overwritten with the id list reported by the manager, so that
            // list is what the sort and filter run over. SelectedIds is cleared before the base
            // call, so a selection from an earlier pass does not carry into the new ordering.
            InitializeElementIds();

            ElementIds = Manager.ElementIDs();

            SelectedIds = null;
            base.ApplySortFilter();
        }

        /// <summary>
        /// Initializes the column definitions for the collection columns in the ListView
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            // Two columns: the label at width 20 and the chamber type at width 10. The second
            // column uses the definition named StorageChamberTypeEnum, which exists only because
            // InitializeFieldDefinitions registers the enum projection under that name.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StorageChamberTypeEnum"), 10));
        }

        /// <summary>
        /// Initializes the new element.
        /// </summary>
        /// <param name="id">The id.</param>
        protected override void InitializeNewElement(int id)
        {
            // The label is derived from the localized display name of this model's element type,
            // with the manager passed in alongside it.
            string label = UntitledNameLibrary.NewElementLabel
                (TextManager.Current[StandardSupportElementTypeName
                                         .GetStandardSupportElementTypeName(ElementTypeID)],
                 Manager);

            // The Label field must implement IEditField. Otherwise the as cast yields null and the
            // SetValue call below throws a NullReferenceException.
            IEditField labelField =
                Manager.ModelingElementField("Label") as IEditField;

            labelField.SetValue(id, label);
        }

        /// <summary>
        /// Initializes the field ID to field map.
        /// </summary>
        public override System.Collections.IDictionary FieldIDToFieldMap
        {
            get
            {
                // The dictionary returned by the base is modified in place rather than copied, so
                // the added entry is visible to anyone holding that same map.
                System.Collections.IDictionary fieldIDToFieldMap = base.FieldIDToFieldMap;
                // Maps the enum projection's id to the underlying StorageChamberType support
                // field, so a value addressed as StorageChamberTypeEnum resolves to the same
                // stored field as the choice definition. The Contains check adds the entry only
                // when it is missing and leaves an existing mapping untouched.
                if (!fieldIDToFieldMap.Contains("StorageChamberTypeEnum"))
                {
                    fieldIDToFieldMap["StorageChamberTypeEnum"] = SupportElementField("StorageChamberType");
                }
                return fieldIDToFieldMap;
            }
        }

        /// <summary>
        /// Initializes the field definitions.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // The base definitions are added first. The chamber-specific definitions below are
            // appended after them, so index-based access such as FieldDefinitions.Count - 1 refers
            // to entries added in this method.
            base.InitializeFieldDefinitions();
            // Reused below for each support field that needs more than a one-line helper call.
            IField supportElementField = null;

           
            // Numeric attributes go through AddUnitizedFieldDefinition, which attaches a numeric
            // formatter chosen by each field's type. Pipe, circular and arch dimensions are all
            // registered regardless of chamber type; the filter and report later pick which of
            // them are shown.
            AddUnitizedFieldDefinition("StorageChamber_EffectiveLength");
            AddUnitizedFieldDefinition("StorageChamber_StorageMultiplier");
            AddUnitizedFieldDefinition("StorageChamber_DefaultSpacing");
            
            AddUnitizedFieldDefinition("PipeStorage_Thickness");
            AddUnitizedFieldDefinition("PipeStorage_Rise");
            AddUnitizedFieldDefinition("PipeStorage_Span");
            
            AddUnitizedFieldDefinition("CircularPipeStorageType_Diameter");
            
            AddUnitizedFieldDefinition("ArchPipeStorageType_FullArea");
            AddUnitizedFieldDefinition("ArchPipeStorageType_BottomRadius");
            AddUnitizedFieldDefinition("ArchPipeStorageType_CornerRadius");
            AddUnitizedFieldDefinition("ArchPipeStorageType_BottomDistance");
            AddUnitizedFieldDefinition("ArchPipeStorageType_TopRadius");
            
            // Text and flag attributes are registered without a numeric formatter.
            AddFieldDefinition("StorageChamber_Manufacturer");
            AddFieldDefinition("StorageChamber_Website");

            AddFieldDefinition("StorageChamber_SectionLengthVaries");
            AddUnitizedFieldDefinition("StorageChamber_StartSectionLength");
            AddUnitizedFieldDefinition("StorageChamber_EndSectionLength");

            // The curve point counts are registered as plain values, not unitized ones.
            AddFieldDefinition("DepthVolumePerLengthCurveCount");
            AddFieldDefinition("LevelWidthCurveCount");

            // The chamber type is registered twice. The first is a choice definition under the
            // field's own name, which BindingFieldDefinitionNamed("StorageChamberType") later
            // reads. The second is an enum definition under the name plus "Enum", typed as
            // StorageChamberTypeEnum, which the list column and FieldIDToFieldMap refer to.
            supportElementField = SupportElementField("StorageChamberType");
            FieldDefinitions.Add(
                ChoiceFieldDefinitionFactory.New(
                    supportElementField.Name,
                    this,
                    (IEnumeratedField)supportElementField));
            FieldDefinitions.Add(
                new Syrofen.Framework.Adapting.EnumeratedChoiceDomainFieldDefinition(
                    this,
                    supportElementField,
                    supportElementField.Name + "Enum",
                    ((IEditField)supportElementField).DefaultValue, typeof(Syrofen.StormSewer.StorageChamberTypeEnum), supportElementField.Name));


            // The level-width curve is a collection definition whose rows are edited through
            // StorageComponentLevelWidthTableEditorModel. The following statement reaches it as
            // the last entry of FieldDefinitions, so nothing may be added between these two
            // statements, or the edit command would attach to the wrong definition.
            supportElementField = SupportElementField("LevelWidthCurve");
            FieldDefinitions.Add(
                 new Syrofen.Framework.Adapting.CollectionDomainFieldDefinition(
                     supportElementField.Name,
                     typeof(Syrofen.StormSewerProduct.EditorModel.Collections.Components.Hydraulics.StorageComponentLevelWidthTableEditorModel),
                     this, this.NumericPresentationManager,
                     supportElementField,
                     supportElementField.Name,
                     ((IEditField)supportElementField).DefaultValue));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
                new CommandItem(
                    TextManager.Current["edit"],
                    new SimpleCommand(EditDepthWidthCurve)));

            // Same pattern as the level-width curve, using the depth versus volume-per-length
            // table model. Its extra edit command opens EditVolumePerLengthCurve.
            supportElementField = SupportElementField("DepthVolumePerLengthCurve");
            FieldDefinitions.Add(
                new Syrofen.Framework.Adapting.CollectionDomainFieldDefinition(
                    supportElementField.Name,
                    typeof(Syrofen.StormSewerProduct.EditorModel.Collections.Components.Hydraulics.StorageComponentDepthVolumePerLengthEditorModel),
                    this, this.NumericPresentationManager,
                    supportElementField,
                    supportElementField.Name,
                    ((IEditField)supportElementField).DefaultValue));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
                new CommandItem(
                    TextManager.Current["edit"],
                    new SimpleCommand(EditVolumePerLengthCurve)));

            // Used only by the volume-per-length chamber type in both the report and the property
            // grid filter.
            AddUnitizedFieldDefinition("VolumePerLengthStorageType_MaximumWidth");
        }

        /// <summary>
        /// Determines whether [supports cross section graph].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [supports cross section graph]; otherwise, <c>false</c>.
        /// </returns>
        public bool SupportsCrossSectionGraph()
        {
            // Position -1 means there is no current element, and then the method returns true
            // without reading any field. Otherwise it returns false only for
            // VolumePerLengthStorageType. For example, a current element of type
            // BoxPipeStorageType gives true, and one of type VolumePerLengthStorageType gives
            // false.
            if (Position > -1)
            {
                IBindingFieldDefinition field = BindingFieldDefinitionNamed("StorageChamberType");
                // The cast requires the choice definition's value to be a StorageChamberTypeEnum,
                // or a value convertible to it by unboxing.
                Syrofen.StormSewer.StorageChamberTypeEnum storageChamberType = (Syrofen.StormSewer.StorageChamberTypeEnum)field.Value;

                return storageChamberType != Syrofen.StormSewer.StorageChamberTypeEnum.VolumePerLengthStorageType;
            }
            return true;
        }

        /// <summary>
        /// Initializes the report.
        /// </summary>
        /// <param name="elementId">The element id.</param>
        /// <returns></returns>
        public override IReportGenerator NewReportGenerator(int elementId)
        {
            // The title is the localized ReportTitle text formatted with the localized name of
            // element type 124 and the current ElementLabel. The report is created for the given
            // elementId.
            IReportGenerator report =
                new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(
                    Name,
                    TextManager.Current["ReportTitle", TextManager.Current
                                                               [StandardSupportElementTypeName
                                                                    .GetStandardSupportElementTypeName(124), new string[0]],
                                      ElementLabel],
                    0, elementId);

            // The first section always lists the element's id, label and notes.
            IReportSection details = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"], report);
            details.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
            details.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
            details.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));
            report.ReportSections.Add(details);

            // The general section's caption is the category of the manufacturer field, so it
            // follows whatever category that field definition carries.
            IReportSection general = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection(Name, FieldDefinitionNamed("StorageChamber_Manufacturer").Category, report);
            general.FieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_EffectiveLength"));
            
            IBindingFieldDefinition sectionLengthVariesField = BindingFieldDefinitionNamed("StorageChamber_SectionLengthVaries");
            general.FieldDefinitions.Add(sectionLengthVariesField);

            // The cast requires the flag's value to be a bool. Start and end section lengths are
            // listed only when the flag is true; when it is false, only the effective length and
            // the flag itself appear.
            if ((bool)sectionLengthVariesField.Value)
            {
                general.FieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_StartSectionLength"));
                general.FieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_EndSectionLength"));
            }

            general.FieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_Manufacturer"));
            general.FieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_DefaultSpacing"));
            report.ReportSections.Add(general);

            // The caption comes from the chamber type field's category. The type field itself is
            // always listed first in this section.
            IReportSection hydraulics = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection(Name, FieldDefinitionNamed("StorageChamberType").Category, report);
            IBindingFieldDefinition storageChamberType = BindingFieldDefinitionNamed("StorageChamberType");
            hydraulics.FieldDefinitions.Add(storageChamberType);

            // Adds the dimensions that apply to the current chamber type. For example,
            // BoxPipeStorageType lists multiplier, thickness, rise and span, while
            // VolumePerLengthStorageType lists only maximum width. Here LevelWidthStorageType
            // lists multiplier and thickness, whereas the property grid filter shows multiplier
            // and the curve. A type not named in a case adds nothing beyond the type field.
            switch ((Syrofen.StormSewer.StorageChamberTypeEnum)storageChamberType.Value)
            {
                case Syrofen.StormSewer.StorageChamberTypeEnum.CircularPipeStorageType:
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_StorageMultiplier"));
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Thickness"));
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("CircularPipeStorageType_Diameter"));
                    break;
                case Syrofen.StormSewer.StorageChamberTypeEnum.BoxPipeStorageType:
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_StorageMultiplier"));
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Thickness"));
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Rise"));
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Span"));
                    break;
                case Syrofen.StormSewer.StorageChamberTypeEnum.LevelWidthStorageType:
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_StorageMultiplier"));
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Thickness"));
                    break;
                case Syrofen.StormSewer.StorageChamberTypeEnum.PipeArchStorageType:
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_StorageMultiplier"));
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Rise"));
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Span"));
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("ArchPipeStorageType_FullArea"));
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("ArchPipeStorageType_BottomRadius"));
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("ArchPipeStorageType_CornerRadius"));
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("ArchPipeStorageType_BottomDistance"));
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("ArchPipeStorageType_TopRadius"));
                    break;
                case Syrofen.StormSewer.StorageChamberTypeEnum.VolumePerLengthStorageType:
                    hydraulics.FieldDefinitions.Add(FieldDefinitionNamed("VolumePerLengthStorageType_MaximumWidth"));
                    break;
            }

            // Only the two curve-based types get a table section, built from the matching
            // collection definition. That definition must implement ICollectionFieldDefinition for
            // the cast to succeed.
            switch ((Syrofen.StormSewer.StorageChamberTypeEnum)storageChamberType.Value)
            {
                case Syrofen.StormSewer.StorageChamberTypeEnum.LevelWidthStorageType:
                    IReportSection levelWidth =
                        new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(
                            "LevelWidthCurve", TextManager.Current["LevelWidthCurve"],
                            report,
                            (ICollectionFieldDefinition)FieldDefinitionNamed("LevelWidthCurve"));
                    ((ITableReportSection)levelWidth).DisplayGroupHeader = true;
                    ((ITableReportSection)levelWidth).UseBorders = true;
                    ((ITableReportSection)levelWidth).UseColumnWidthInCharacters = true;
                    // Group header, borders, character-based column widths and wrapping are all
                    // enabled so the curve prints as a bordered table under its own heading.
                    levelWidth.UseGroupHeader = true;
                    ((ITableReportSection)levelWidth).WrapTable = true;
                    report.ReportSections.Add(levelWidth);
                    break;
                case Syrofen.StormSewer.StorageChamberTypeEnum.VolumePerLengthStorageType:
                    IReportSection depthWidth =
                        new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(
                            "DepthVolumePerLengthCurve",
                            TextManager.Current["DepthVolumePerLengthCurve"],
                            report,
                            (ICollectionFieldDefinition)FieldDefinitionNamed("DepthVolumePerLengthCurve"));
                    ((ITableReportSection)depthWidth).DisplayGroupHeader = true;
                    ((ITableReportSection)depthWidth).UseBorders = true;
                    ((ITableReportSection)depthWidth).UseColumnWidthInCharacters = true;
                    // Same table settings as the level-width curve section.
                    depthWidth.UseGroupHeader = true;
                    ((ITableReportSection)depthWidth).WrapTable = true;
                    report.ReportSections.Add(depthWidth);
                    break;
            }

            // The hydraulics section is added only after the curve switch, so any curve table
            // comes before the hydraulics section in ReportSections.
            report.ReportSections.Add(hydraulics);

            // The last section tabulates SynchronizationDetails under the library status heading,
            // with a group header and character-based column widths but without borders.
            IReportSection synchronized = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(
                "LibraryStatusSection", TextManager.Current["LibraryStatusSection"],
                report, SynchronizationDetails);
            ((ITableReportSection)synchronized).DisplayGroupHeader = true;
            ((ITableReportSection)synchronized).UseColumnWidthInCharacters = true;
            report.ReportSections.Add(synchronized);

            // The section order is: details, general, optional curve table, hydraulics, library
            // status.
            return report;
        }

        /// <summary>
        /// Edits the depth width curve.
        /// </summary>
        private void EditDepthWidthCurve()
        {
            // Despite the method name, this edits the LevelWidthCurve collection. The cast
            // requires that definition to be a CollectionDomainFieldDefinition.
            Syrofen.Framework.Adapting.CollectionDomainFieldDefinition field =
                (Syrofen.Framework.Adapting.CollectionDomainFieldDefinition)
                FieldDefinitionNamed("LevelWidthCurve");

            // The same definition is passed in two argument positions, along with the identifier
            // "60050" and this model as the owner.
            Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel model =
                new Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel(
                    "GenericCollectionEditorFormModel",
                    this,
                    field,
                    "60050", field);

            Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm form =
                new Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm(model, false, false);

            // Opens the editor modally over the application's owner window, so the curve edit
            // finishes before control returns to the command that invoked it.
            Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(form,
                                                                           ApplicationModel
                                                                               .UserInterface
                                                                               .OwnerWindow,
                                                                           true);
        }

        /// <summary>
        /// Opens the modal table editor for the DepthVolumePerLengthCurve collection. It is wired
        /// up as the extra edit command of that definition and mirrors EditDepthWidthCurve, except
        /// that it passes the identifier "60051".
        /// </summary>
        private void EditVolumePerLengthCurve()
        {
            Syrofen.Framework.Adapting.CollectionDomainFieldDefinition field =
                (Syrofen.Framework.Adapting.CollectionDomainFieldDefinition)
                FieldDefinitionNamed("DepthVolumePerLengthCurve");

            Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel model =
                new Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel(
                    "GenericCollectionEditorFormModel",
                    this,
                    field,
                    "60051", field);

            Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm form =
                new Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm(model, false, false);

            Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(form,
                                                                           ApplicationModel.UserInterface.
                                                                               OwnerWindow, true);
        }

        /// <summary>
        /// Adds the unitized field definition.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        private void AddUnitizedFieldDefinition(string fieldName)
        {
            // The support field must implement both IEditField and IDomainField, or the casts
            // throw InvalidCastException. The formatter is looked up in NumericPresentationManager
            // by the field type's NumericFormatterName. The definition takes the support field's
            // own name, which is what FieldDefinitionNamed later matches.
            IField supportElementField = SupportElementField(fieldName);
            FieldDefinitions.Add(
                new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(
                    this, supportElementField,
                    supportElementField.Name,
                    ((IEditField)supportElementField).DefaultValue,
                    NumericPresentationManager[((IDomainField)supportElementField).FieldType.NumericFormatterName]));
        }

        /// <summary>
        /// Adds the field definition.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        private void AddFieldDefinition(string fieldName)
        {
            // Same as AddUnitizedFieldDefinition but without a numeric formatter. The support
            // field still must implement IEditField to supply its default value.
            IField supportElementField = SupportElementField(fieldName);
            FieldDefinitions.Add(
                new Syrofen.Framework.Adapting.DomainFieldDefinition(
                    this, supportElementField,
                    supportElementField.Name,
                    ((IEditField)supportElementField).DefaultValue));
        }
        #endregion Methods
    }

    /// <summary>
    /// Summary description for StorageChamberPropertyGridEditorModel.
    /// </summary>
    [TypeConverter(typeof (Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
    [DefaultProperty("Label")]
    public class StorageChamberPropertyGridEditorModel : StorageChamberListViewEditorModel,
                                                         Syrofen.Framework.Adapting.IPropertyGridEditorModel
    {
        /// <summary>
        /// Only the constructor without an element id is offered here, so property grid instances
        /// start from the base element context rather than a forced single id.
        /// </summary>
        public StorageChamberPropertyGridEditorModel(
            IModelingElementManager manager, Syrofen.Framework.Manager.NumericPresentationManager npm, SupportElementEventChannel channel,
            UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
            : base(manager, npm, channel, undomanager, aapplicationmodel, project)
        {
        }

        /// <summary>
        /// Filtereds the field definitions.
        /// </summary>
        /// <returns></returns>
        public System.Collections.IList FilteredFieldDefinitions()
        {
            // Builds a new list on each call. The capacity is only a size hint taken from the full
            // definition count; the result is usually much smaller.
            System.Collections.IList filteredFieldDefinitions
                = new System.Collections.ArrayList(FieldDefinitions.Count);

            // The current chamber type decides which dimension and curve fields appear. Neither
            // the type field itself nor the manufacturer is in the returned list.
            IBindingFieldDefinition field = BindingFieldDefinitionNamed("StorageChamberType");
            // For example, CircularPipeStorageType adds multiplier, thickness and diameter, and
            // LevelWidthStorageType adds multiplier and the level-width curve. A type not named in
            // a case adds nothing here, leaving only the common fields below.
            switch ((Syrofen.StormSewer.StorageChamberTypeEnum)field.Value)
            {
                case Syrofen.StormSewer.StorageChamberTypeEnum.CircularPipeStorageType:
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_StorageMultiplier"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Thickness"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("CircularPipeStorageType_Diameter"));
                    break;
                case Syrofen.StormSewer.StorageChamberTypeEnum.BoxPipeStorageType:
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_StorageMultiplier"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Thickness"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Rise"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Span"));
                    break;
                case Syrofen.StormSewer.StorageChamberTypeEnum.LevelWidthStorageType:
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_StorageMultiplier"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("LevelWidthCurve"));
                    break;
                case Syrofen.StormSewer.StorageChamberTypeEnum.PipeArchStorageType:
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_StorageMultiplier"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Rise"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Span"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("ArchPipeStorageType_FullArea"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("ArchPipeStorageType_BottomRadius"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("ArchPipeStorageType_CornerRadius"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("ArchPipeStorageType_BottomDistance"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("ArchPipeStorageType_TopRadius"));
                    break;
                case Syrofen.StormSewer.StorageChamberTypeEnum.VolumePerLengthStorageType:
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("VolumePerLengthStorageType_MaximumWidth"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("DepthVolumePerLengthCurve"));
                    break;
            }

            // These common fields follow the type-specific ones for every chamber type.
            filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_EffectiveLength"));
            IBindingFieldDefinition sectionLengthVariesField = BindingFieldDefinitionNamed("StorageChamber_SectionLengthVaries");
            filteredFieldDefinitions.Add(sectionLengthVariesField);

            // The flag's value must be a bool for the cast. With CircularPipeStorageType and the
            // flag false, the list holds 6 entries: multiplier, thickness, diameter, effective
            // length, flag and default spacing. With the flag true it holds 8, because start and
            // end section lengths are inserted before default spacing.
            if ((bool)sectionLengthVariesField.Value)
            {
                filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_StartSectionLength"));
                filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_EndSectionLength"));
            }

            // Default spacing always ends the list, whatever the type and flag.
            filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_DefaultSpacing"));

            return filteredFieldDefinitions;
        }
    }
}
