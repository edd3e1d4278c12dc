/*
 * Dual-row table editor listing an element's inflows, where each row is either a fixed load or a
 * hydrograph load as given by its read-only InflowType value. Only the InflowType column is shown
 * in the grid. The per-row detail comes from FieldDefinitionsForRow and ReportSectionForRow, which
 * switch on that value to pick either the fixed-load flow field or the nested hydrograph list
 * definition. The model also implements IInflowListCollectionTableEditorModel, so the hydrograph
 * definition can resolve parent element IDs and hydrograph indexes through it. Its
 * IListViewEditorModel members answer with fixed values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using System.Globalization;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class InflowListCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase, IListViewEditorModel, IInflowListCollectionTableEditorModel
    {
        #region Constructors

        /// <summary>
        /// The two fields are assigned before the explicit Initialize calls because both methods
        /// return early while InflowListCollectionField is null. Any call that runs before this
        /// body, such as one from the base constructor, sees null and adds nothing.
        /// </summary>
        public InflowListCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, IInflowListCollectionField inflowListCollectionField, IDomainElementEditorModel parentEditorModel)
            : base(aicflm, stringName, anpm)
        {
            m_parentEditorModel = parentEditorModel;
            m_inflowListCollectionField = inflowListCollectionField;
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }

        #endregion

        #region "  IInflowListCollectionTableEditorModel Implementations  "

        /// <summary>
        /// -1 means no position, and the hydrograph definition then calls DomainElementID() without
        /// an argument.
        /// </summary>
        private int m_intParentPosition = -1;

        /// <summary>
        /// Element ID of the owning element editor model, used when ParentPosition is -1.
        /// </summary>
        public int DomainElementID()
        {
            return ParentEditorModel.ElementId;
        }

        /// <summary>
        /// Element ID at a given position in the owning element editor model, used when
        /// ParentPosition is not -1.
        /// </summary>
        public int DomainElementID(int position)
        {
            return ParentEditorModel.ElementIdAt(position);
        }

        /// <summary>
        /// Reads the HydrographLoadType_HydrographIndex value at the row and casts it to int. The
        /// hydrograph definition pairs this index with the parent ID to find that row's hydrograph.
        /// </summary>
        public int ItemIDAt(int position)
        {
            IField ideffieldInflowIndex = CollectionFieldListManager.Field("HydrographLoadType_HydrographIndex");
            return (int)ideffieldInflowIndex.GetValue(position);
        }
        #endregion

        #region _Public Methods" (IListViewEditorModel ImplementationS)

        /// <summary>
        /// Builds one row's report section from its InflowType. A fixed-load row gets a section
        /// holding only the flow field. A hydrograph row gets a collection section over the nested
        /// hydrograph table. Any other type yields a NullReportSection rather than null.
        /// </summary>
        public override IReportSection ReportSectionForRow(IReportGenerator reportGenerator, int row)
        {
            IPositioningFieldDefinition ipositioningfielddefinitionInflowType = (IPositioningFieldDefinition)FieldDefinitionNamed("InflowType");
            IReportSection reportSection = null;

            InflowTypeEnum inflowType = (InflowTypeEnum)ipositioningfielddefinitionInflowType.GetValueAt(row);
            switch (inflowType)
            {
                case InflowTypeEnum.FixedLoadType:
                    reportSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection("FixedLoadType_FixedLoad", TextManager.Current["FixedLoadType_FixedLoad"], reportGenerator);
                    reportSection.FieldDefinitions.Add(this.FieldDefinitionNamed("FixedLoadType_FixedLoad"));
                    reportSection.UsePosition = true;
                    reportSection.SupportsRegeneration = true;
                    break;
                case InflowTypeEnum.HydrographLoadType:
                    InflowHydrographListCollectionFieldDefinition inflowHydFieldDefinition = (InflowHydrographListCollectionFieldDefinition)FieldDefinitionNamed("InflowHydrographList");
                    // Set before the section is created, so the definition's reads resolve the
                    // parent through this model's ParentPosition.
                    inflowHydFieldDefinition.ParentPosition = ParentPosition;
                    reportSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection("InflowHydrographList", TextManager.Current["InflowHydrographList"], reportGenerator, inflowHydFieldDefinition);
                    reportSection.AddPageBreak = false;
                    ((ITableReportSection)reportSection).DisplayGroupHeader = true;
                    ((ITableReportSection)reportSection).UseBorders = true;
                    ((ITableReportSection)reportSection).UseColumnWidthInCharacters = true;
                    reportSection.UseGroupHeader = true;
                    ((ITableReportSection)reportSection).WrapTable = false;
                    reportSection.UsePosition = true;
                    reportSection.SupportsRegeneration = true;
                    break;
            }

            if (reportSection == null)
            {
                return new Syrofen.Framework.Support.NullReportSection();
            }
            else
            {
                return reportSection;
            }
        }

        /// <summary>
        /// Returns the single detail field for the row's type. When the type matches neither case,
        /// it returns null rather than an empty list.
        /// </summary>
        override public IList FieldDefinitionsForRow(int aintRow)
        {
            IList ilistReturn = new ArrayList(6);

            IPositioningFieldDefinition ipositioningfielddefinitionInflowType = (IPositioningFieldDefinition)FieldDefinitionNamed("InflowType");

            switch ((InflowTypeEnum)ipositioningfielddefinitionInflowType.GetValueAt(aintRow))
            {
                case InflowTypeEnum.FixedLoadType:
                    ilistReturn.Add(FieldDefinitionNamed("FixedLoadType_FixedLoad"));
                    break;
                case InflowTypeEnum.HydrographLoadType:
                    ilistReturn.Add(FieldDefinitionNamed("InflowHydrographList"));
                    break;
            }

            if (ilistReturn.Count == 0)
            {
                return null;
            }
            else
            {
                return ilistReturn;
            }
        }

        /// <summary>
        /// Example: a HydrographLoadType row looks up the text key "inflowtype_hydrographloadtype".
        /// A negative index returns an empty string without reading the field.
        /// </summary>
        override public string GetRowLabelAt(int aintIndex)
        {
            if (aintIndex > -1)
            {
                //Labeling Inflow Collection item according to InflowType value, i.e 'Hydrographload' or 'Fixedload'
                IPositioningFieldDefinition ipositioningfielddefinitionInflowType = (IPositioningFieldDefinition)FieldDefinitionNamed("InflowType");
                InflowTypeEnum inflowType = (InflowTypeEnum)ipositioningfielddefinitionInflowType.GetValueAt(aintIndex);
                return TextManager.Current["inflowtype_" + inflowType.ToString().ToLower(CultureInfo.InvariantCulture)];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// This and the following IListViewEditorModel members return fixed values: no checkboxes,
        /// image index 0 and no row label editing. The setters report false.
        /// </summary>
        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return false;
        }

        public bool SupportsRowLabelEditing
        {
            get { return false; }
        }

        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        public bool SupportsCheckBoxes
        {
            get { return false; }
        }

        #endregion

        #region "ITableEditorModel Overrides"

        override public CollectionType CollectionType
        {
            get { return CollectionType.DualRow; }
        }

        /// <summary>
        /// Rows cannot be added through this table.
        /// </summary>
        override public bool AllowNew
        {
            get { return false; }
        }

        #endregion

        #region " Public Properties "

        public int ParentPosition
        {
            get { return this.m_intParentPosition; }
            set { this.m_intParentPosition = value; }
        }

        #endregion
        #region "Protected Methods"

        /// <summary>
        /// InflowType is read-only so a row's type cannot be changed in the grid. The field
        /// returned for IDs (-1, -1) only supplies the hydrograph definition's name and attribute.
        /// The real hydrograph is fetched per row inside that definition. Nothing is added when no
        /// inflow list field was supplied.
        /// </summary>
        override protected void InitializeFieldDefinitions()
        {
            if (InflowListCollectionField == null)
            {
                return;
            }

            FieldDefinitionBase localFieldDefinition = (FieldDefinitionBase)AddNewDomainFieldDefinition("InflowType", StormSewerCollectionElementTableEditorModelBase.FieldDefinitionType.ChoiceDomainFieldDefinition, typeof(InflowTypeEnum));
            localFieldDefinition.ReadOnly = true;

            AddNewDomainFieldDefinition("FixedLoadType_FixedLoad", StormSewerCollectionElementTableEditorModelBase.FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]);

            IField locihtempfield = InflowListCollectionField.GetHydrographFieldFor(-1, -1);
            FieldDefinitions.Add(new InflowHydrographListCollectionFieldDefinition(locihtempfield.Name, typeof(InflowHydrographListCollectionTableEditorModel), this, NumericPresentationManager, locihtempfield, locihtempfield.Name, InflowListCollectionField));
        }

        /// <summary>
        /// Only InflowType gets a column, 30 wide. The detail fields appear through
        /// FieldDefinitionsForRow.
        /// </summary>
        override protected void InitializeColumnDefinitions()
        {
            if (InflowListCollectionField == null)
            {
                return;
            }

            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("InflowType"), 30));

        }

        private System.Collections.IList GetDryLoadTypes()
        {
            ArrayList arrayLoadTypeList = new System.Collections.ArrayList();
            string[] stringLoadNames = Enum.GetNames(typeof(InflowTypeEnum));
            Array arrayLoadNameValues = System.Enum.GetValues(typeof(InflowTypeEnum));

            for (int i = 0; i < stringLoadNames.Length; ++i)
            {
                StringBuilder sbBuilder = new StringBuilder();
                sbBuilder.Append("DryLoadTypeEnum");
                sbBuilder.Append("_");
                sbBuilder.Append(stringLoadNames[i]);

                string stringLoadType = TextManager.Current[sbBuilder.ToString().ToLower(CultureInfo.InvariantCulture)];

                arrayLoadTypeList.Add(NewFactoryChoiceListElement(stringLoadType, (int)arrayLoadNameValues.GetValue(i)));
            }

            return arrayLoadTypeList;
        }

        private object NewFactoryChoiceListElement(object aoKey, object aoValue)
        {
            return (new DictionaryEntryEx(aoKey, aoValue, DictionaryEntryExStringType.DisplayString));
        }

        private void EditDryLoad()
        {

        }
        #endregion

        #region _Private Variable Declarations_
        /// <summary>
        /// Both fields are set only in the constructor.
        /// </summary>
        private IInflowListCollectionField m_inflowListCollectionField;
        private IDomainElementEditorModel m_parentEditorModel;

        #endregion _Private Variable Declarations_

        #region _Private Properties_
        private IInflowListCollectionField InflowListCollectionField
        {
            get
            {
                return this.m_inflowListCollectionField;
            }
        }

        private IDomainElementEditorModel ParentEditorModel
        {
            get
            {
                return this.m_parentEditorModel;
            }
        }

        #endregion
    }
}
