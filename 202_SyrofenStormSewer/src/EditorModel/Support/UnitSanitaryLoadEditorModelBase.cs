/*
 * Provides editor models for unit sanitary loads. The abstract base adds a unit load, a load type
 * stored both as a plain choice and as an enumeration, and the parameters of area, count,
 * discharge and population based loads. It names new elements, imports them from a library
 * reference and builds an input report whose parameter section depends on the element's stored
 * load type. The list-view subclass starts at the given element's position. It shows the label and
 * the enumerated type as columns, relying on the UnitSanitaryLoadTypeEnum definition the base
 * creates.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.StormSewer.Library;
using UnitLibrary = Syrofen.StormSewer.Library.UnitLibrary;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Drawing.Control.EditorModel.Domain;

namespace Syrofen.StormSewer.EditorModel.Support
{
    #region Classes

    public abstract class UnitSanitaryLoadEditorModelBase : GraphicalSupportElementEditorModelBase, IReportEditorModelEx
    {
        #region Constructors

        /// <summary>
        /// Fixes the model name "UnitSanitaryLoad" and the unit sanitary load element manager type;
        /// the other arguments pass to the base unchanged.
        /// </summary>
        public UnitSanitaryLoadEditorModelBase(IModelingElementManager manager,
                                               Syrofen.Framework.Manager.NumericPresentationManager npm,
                                               SupportElementEventChannel channel,
                                               UndoManager undomanager,
                                               IApplicationModel aapplicationmodel)
            : base("UnitSanitaryLoad",
                   (int)SupportElementType.UnitSanitaryLoadElementManager,
                   manager,
                   npm,
                   channel,
                   undomanager,
                   aapplicationmodel)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Raises the change event only; no element data is read or written.
        /// </summary>
        public void FullRefresh()
        {
            // An empty position list with the ItemsReset change type tells listeners to reload
            // everything rather than specific rows.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// Imports the element from the library and notifies all decendants
        /// overriding this method of the event.
        /// </summary>
        /// <param name="aengineeringreference">The <see cref="IEngineeringReference"/>
        /// to use during the import.</param>
        public override void ImportFromLibrary(IEngineeringReference aengineeringreference)
        {
            // IsSynchronizing is true from row creation until the change notification has been
            // sent; if SynchronizeFrom throws, it stays true.
            IsSynchronizing = true;

            // The new row's position gives the element ID, and the domain element is then filled
            // from the library reference.
            int position = AddNew();
            int id = ElementIdAt(position);
            ISupportElement newelement = (ISupportElement)Manager.Element(id);
            newelement.SynchronizeFrom(aengineeringreference);

            // EndEdit commits the new row with the copied values before BeginEdit reopens editing.
            EndEdit();
            BeginEdit();

            // Only the new row's position is reported, as a modification rather than a reset.
            IList affectedpositions = new ArrayList(1);
            affectedpositions.Add(position);
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, affectedpositions));
            IsSynchronizing = false;

            // A batch import leaves the position unchanged. Otherwise the position goes to -1 and
            // then to the new row, so the second assignment changes it from a different value even
            // when the new row was already current.
            if (!IsBatchImport)
            {
                this.Position = -1; 
                this.Position = position; 
            }
        }

        /// <summary>
        /// Creates an instance of <see cref="IReportGenerator"/> that may be
        /// used to produce a comprehensive report about this element.
        /// </summary>
        /// <param name="elementId">
        /// The external ID of the element to report on.
        /// </param>
        public override IReportGenerator NewReportGenerator(int elementId)
        {
            // The title combines the localized ReportTitle text with the localized element type
            // name and the element label.
            IReportGenerator generator = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(this.Name, TextManager.Current["ReportTitle", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(this.ElementTypeID)], ElementLabel], (int)Syrofen.Framework.Support.Report.ReportType.Input, elementId);

            IReportSection elementDetailsSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection(
                    "ElementDetailsSection",
                    TextManager.Current["ElementDetailsSection"],
                    generator);
            // ElementID, Label and Notes are looked up by name here but are not added in this
            // class's InitializeFieldDefinitions.
            elementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
            elementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
            elementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));

            generator.ReportSections.Add(elementDetailsSection);

            // The parameter section uses the model name as its key and the localized model name as
            // its title.
            IReportSection parameterSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection(
                    this.Name,
                    TextManager.Current[this.Name],
                    generator);

            // The type definition is listed first, and its stored value for this element then
            // selects the fields that apply to that kind of load.
            IDomainFieldDefinition typeField = (IDomainFieldDefinition)FieldDefinitionNamed("UnitSanitaryLoadType");
            parameterSection.FieldDefinitions.Add(typeField);
            // Example: an area-based load gets five fields (type, area unit, unit load, area
            // population equivalent, area report population equivalent), and a population-based
            // load gets three. A value matching no case leaves only the type field.
            switch ((UnitSanitaryLoadTypeEnum)typeField.GetValue(elementId))
            {
                case UnitSanitaryLoadTypeEnum.AreaBasedType:
                    parameterSection.FieldDefinitions.Add(FieldDefinitionNamed("AreaBasedType_AreaUnit"));
                    parameterSection.FieldDefinitions.Add(FieldDefinitionNamed("UnitSanitaryLoad_UnitLoad"));
                    parameterSection.FieldDefinitions.Add(FieldDefinitionNamed("AreaBasedType_AreaPopulationEquivalent"));
                    parameterSection.FieldDefinitions.Add(FieldDefinitionNamed("AreaBasedType_AreaReportPopEquivalent"));
                    break;
                case UnitSanitaryLoadTypeEnum.CountBasedType:
                    parameterSection.FieldDefinitions.Add(FieldDefinitionNamed("CountBasedType_CountLoadUnit"));
                    parameterSection.FieldDefinitions.Add(FieldDefinitionNamed("UnitSanitaryLoad_UnitLoad"));
                    parameterSection.FieldDefinitions.Add(FieldDefinitionNamed("CountBasedType_CountPopEquivalent"));
                    parameterSection.FieldDefinitions.Add(FieldDefinitionNamed("CountBasedType_CountReportAdjustedEquivalent"));
                    break;
                case UnitSanitaryLoadTypeEnum.DischargeBasedType:
                    // Discharge-based loads list no separate unit field before the unit load.
                    parameterSection.FieldDefinitions.Add(FieldDefinitionNamed("UnitSanitaryLoad_UnitLoad"));
                    parameterSection.FieldDefinitions.Add(FieldDefinitionNamed("DischargeBasedType_DischargePopEquivalent"));
                    parameterSection.FieldDefinitions.Add(FieldDefinitionNamed("DischargeBasedType_DischargeReportAdjustedPopulation"));
                    break;
                case UnitSanitaryLoadTypeEnum.PopulationBasedType:
                    parameterSection.FieldDefinitions.Add(FieldDefinitionNamed("PopulationBasedType_PopSanitaryUnitLoadUnit"));
                    parameterSection.FieldDefinitions.Add(FieldDefinitionNamed("UnitSanitaryLoad_UnitLoad"));
                    break;
            }
            
            generator.ReportSections.Add(parameterSection);

            // Library status is printed as a table built from SynchronizationDetails.
            IReportSection libraryUpdatesSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(
                    "LibraryStatusSection",
                    TextManager.Current["LibraryStatusSection"],
                    generator,
                    this.SynchronizationDetails);

            ((ITableReportSection)libraryUpdatesSection).DisplayGroupHeader = true;
            ((ITableReportSection)libraryUpdatesSection).UseColumnWidthInCharacters = true;
            generator.ReportSections.Add(libraryUpdatesSection);

            return generator;
        }

        public override ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            // Results sections are not supported for this element; every call throws.
            throw new InvalidOperationException("No need to use this method in this context.");
        }

        #endregion

        #region Properties

        /// <summary>
        /// When true, ImportFromLibrary does not move the position to each new element.
        /// </summary>
        public bool IsBatchImport
        {
            get
            {
                return this.m_boolIsBatchImport;
            }
            set
            {
                this.m_boolIsBatchImport = value;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Provides the list of the field definitions used by this editor model.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // The base definitions are added first, then the ones below in order.
            base.InitializeFieldDefinitions();

            IField field = null;

            // UnitSanitaryLoad_UnitLoad
            field = this.SupportElementField("UnitSanitaryLoad_UnitLoad");
            // Unitized numbers use the formatter named by the field type, taken from the numeric
            // presentation manager.
            this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(
                this,
                field,
                field.Name,
                ((IEditField)field).DefaultValue,
                this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            // UnitSanitaryLoadType
            field = this.SupportElementField("UnitSanitaryLoadType");
            // The same field gets two definitions. One is a choice under its own name, which the
            // report reads and casts to UnitSanitaryLoadTypeEnum. The other is an enumerated
            // choice named UnitSanitaryLoadTypeEnum, which the list view shows as a column.
            this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, (IEnumeratedField)field));

            this.FieldDefinitions.Add(new EnumeratedChoiceDomainFieldDefinition(
                this,
                field,
                field.Name + "Enum",
                ((IEditField)field).DefaultValue,
                typeof(UnitSanitaryLoadTypeEnum),
                field.Name));

            // AreaBasedType_AreaUnit
            field = this.SupportElementField("AreaBasedType_AreaUnit");
            // The area unit is a pick-only list; each entry's Key is displayed and its Value
            // stored. Choices come from GetAreaUnitList, which ignores the position, so the same
            // list is offered for every row and when there is no position.
            this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(
                this,
                field,
                field.Name,
                ((IEditField)field).DefaultValue));
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = GetAreaUnitList;

            // AreaBasedType_AreaPopulationEquivalent
            field = this.SupportElementField("AreaBasedType_AreaPopulationEquivalent");
            // Population equivalents are unitized, while the report equivalents that follow are
            // plain definitions without a formatter.
            this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(
                this,
                field,
                field.Name,
                ((IEditField)field).DefaultValue,
                this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            // AreaBasedType_AreaReportPopEquivalent
            field = this.SupportElementField("AreaBasedType_AreaReportPopEquivalent");
            this.FieldDefinitions.Add(new DomainFieldDefinition(
                this,
                field,
                field.Name,
                ((IEditField)field).DefaultValue));

            // CountBasedType_CountLoadUnit
            field = this.SupportElementField("CountBasedType_CountLoadUnit");
            // The count load unit is a plain definition, not a choice list like the area and
            // population units.
            this.FieldDefinitions.Add(new DomainFieldDefinition(
                this,
                field,
                field.Name,
                ((IEditField)field).DefaultValue));

            // CountBasedType_CountPopEquivalent
            field = this.SupportElementField("CountBasedType_CountPopEquivalent");
            this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(
                this,
                field,
                field.Name,
                ((IEditField)field).DefaultValue,
                this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            // CountBasedType_CountReportAdjustedEquivalent
            field = this.SupportElementField("CountBasedType_CountReportAdjustedEquivalent");
            this.FieldDefinitions.Add(new DomainFieldDefinition(
                this,
                field,
                field.Name,
                ((IEditField)field).DefaultValue));

            // DischargeBasedType_DischargePopEquivalent
            field = this.SupportElementField("DischargeBasedType_DischargePopEquivalent");
            this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(
                this,
                field,
                field.Name,
                ((IEditField)field).DefaultValue,
                this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            // DischargeBasedType_DischargeReportAdjustedPopulation
            field = this.AttributeNamed("DischargeBasedType_DischargeReportAdjustedPopulation");
            this.FieldDefinitions.Add(new DomainFieldDefinition(
                this,
                field,
                field.Name,
                ((IEditField)field).DefaultValue));

            // PopulationBasedType_PopSanitaryUnitLoadUnit
            field = this.SupportElementField("PopulationBasedType_PopSanitaryUnitLoadUnit");
            // Same pick-only Key/Value setup as the area unit, with choices from
            // GetPopulationUnitList.
            this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(
                this,
                field,
                field.Name,
                ((IEditField)field).DefaultValue));
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = GetPopulationUnitList;
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
        }

        /// <summary>
        /// Each new element gets a generated label built from the localized "UnitSanitaryLoad" text
        /// and the element manager.
        /// </summary>
        protected override void InitializeNewElement(int id)
        {   
            IEditField labelfld = this.EditableModelingElementField("Label");
            labelfld.SetValue(id, UntitledNameLibrary.NewElementLabel(TextManager.Current["UnitSanitaryLoad"], Manager));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Both arguments are ignored; the sorted units of the area dimension are converted by
        /// UnitLibrary into the entries whose Key and Value the choice definition reads.
        /// </summary>
        private IList GetAreaUnitList(IFieldDefinition afd, int aintPosition)
        {
            return UnitLibrary.DimensionListToDictionary(Dimension.Area.AvailableUnitsSorted);
        }

        /// <summary>
        /// Same as GetAreaUnitList, for the population dimension.
        /// </summary>
        private IList GetPopulationUnitList(IFieldDefinition afd, int aintPosition)
        {
            return UnitLibrary.DimensionListToDictionary(Dimension.Population.AvailableUnitsSorted);
        }

        #endregion

        #region Fields

        /// <summary>
        /// False by default, so single imports move the position.
        /// </summary>
        private bool m_boolIsBatchImport;

        #endregion
    }

    public class UnitSanitaryLoadListViewEditorModel : UnitSanitaryLoadEditorModelBase
    {
        #region Constructors

        /// <summary>
        /// The position starts at the row of the element with the given ID.
        /// </summary>
        public UnitSanitaryLoadListViewEditorModel(int id, IModelingElementManager manager, Syrofen.Framework.Manager.NumericPresentationManager npm,
            SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel)
            : base(manager, npm, channel, undomanager, aapplicationmodel)
        {
            this.Position = InitializePositionFromID(id);
        }

        #endregion

        #region Overrides of BaseEditorModelBase

        /// <summary>
        /// Both names must match definitions the base creates; each column gets the width argument
        /// 17.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 17));
            this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("UnitSanitaryLoadTypeEnum"), 17));
        }
        #endregion
    }
    #endregion
}
