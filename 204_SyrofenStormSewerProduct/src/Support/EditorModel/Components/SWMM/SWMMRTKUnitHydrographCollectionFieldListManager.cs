/*
 * Builds the editable table behind one element's monthly override list: twelve row ids with four
 * rows each. Each row binds a month and an override field, plus up to six of the short, medium or
 * long term R, T, K and depth fields. For a positive element id, the constructor fetches the
 * element's existing override collection through the data set's field manager and maps its fields
 * by name. Load then either seeds that collection with twelve new entries and writes it back, or
 * builds rows for ids 0 to 11. Fields must be mapped before rows are added, because each row
 * resolves its field names through that map. Commit writes the collection back through the same
 * field.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.StormSewerProduct.Support.EditorModel;


namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.SWMM
{
    public class SWMMRTKUnitHydrographCollectionFieldListManager : ObjectListManagerBase, ICollectionFieldListManager
    {
        #region Variables

        /// <summary>
        /// Field name to IField, filled by LoadFields from the element's override collection
        /// manager. Field(string), and so every row's field binding, reads from it. It stays empty
        /// when the element id is not positive.
        /// </summary>
        private IDictionary m_dictionaryFields = new Hashtable(20);
        /// <summary>
        /// The seven column models (Override, R, T, K, MaximumDepth, RecoveryRate, StartingDepth)
        /// that SupportedFields returns.
        /// </summary>
        private FieldCollection m_collectionFields;
        private IDomainDataSet m_domainDataSet;
        private int m_elementId;
        /// <summary>
        /// The override list field and its value for this element; both stay null unless the
        /// element id is positive.
        /// </summary>
        private IField m_fieldOverrideCollection;
        private ICollectionFieldListManager m_cflm;
        /// <summary>
        /// Eighteen default short, medium and long term fields, built on the first read of
        /// FieldsDictionary and handed to every element NewElement creates.
        /// </summary>
        private IDictionary m_fieldsDictionary;


        #endregion

        #region Constructor 

        /// <summary>
        /// Order matters here: the element's fields are mapped before InitializeFields and Load
        /// run, since Load adds rows whose field names are resolved through that map.
        /// </summary>
        public SWMMRTKUnitHydrographCollectionFieldListManager(IDomainDataSet domainDataSet, int elementId)
            : base()
        {
            m_domainDataSet = domainDataSet;
            m_elementId = elementId;

            if (ElementId > 0)
            {
                
                m_fieldOverrideCollection = domainDataSet.FieldManager.SupportElementField("MonthlyOverrideList", 251);
                // A non-null value that is not an ICollectionFieldListManager makes this cast
                // throw.
                m_cflm = (ICollectionFieldListManager)OverrideCollectionField.GetValue(ElementId);
                LoadFields(m_cflm);
            }

            InitializeFields();
            Load();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Refuses with -1 only once Count is above ValidCount (48); at exactly 48 it still defers
        /// to the base add.
        /// </summary>
        public override int Add()
        {
            if (this.Count > ValidCount)
                return -1;
            else
                return base.Add();
        }

        /// <summary>
        /// Returns null without adding when Count equals ValidCount (48), which is 12 row ids times
        /// the four arrays AddRows sends for each.
        /// </summary>
        public override object Add(object[] aarrayArgs)
        {
            if (this.Count == ValidCount)
                return null;
            else
                return base.Add(aarrayArgs);
        }

        public int Insert(int index)
        {
            return 0;
        }

        /// <summary>
        /// Writes the override collection back for this element through the same field it was read
        /// from, and always reports 0.
        /// </summary>
        public override int Commit()
        {

            ((IEditField)OverrideCollectionField).SetValue(ElementId, this.OverrideCollection);
            return 0;
        }

        #endregion

        #region Supported Field and Field Handling

        /// <summary>
        /// The constructor already builds the collection, so the null check only rebuilds it if it
        /// is missing.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if (m_collectionFields == null)
                InitializeFields();

            return m_collectionFields;
        }

        public void Clear()
        {
            this.Elements().Clear();
        }
        /// <summary>
        /// Returns null for a null name or for a name LoadFields did not map. This is how the null
        /// names in AddRows' first array yield null fields.
        /// </summary>
        public IField Field(string fieldName)
        {
            if (fieldName == null) return null;
            if (!FieldsMap.Contains(fieldName)) return null;

            return (IField)FieldsMap[fieldName];
        }

        public IFieldCollectionDataReader GetDataReader(string queryName, FieldTypeCollection fields, IDictionary parametersMap)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Validate(FilterContextCollection filterContextCollection)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region Public Properties

        public override Type ElementType
        {
            get { return typeof(SWMMRTKUnitHydrographElement); }
        }

        public IDictionary FieldsDictionary
        {
            get
            {
                if (m_fieldsDictionary == null)
                {
                    m_fieldsDictionary = new Hashtable(18);
                    Populate(m_fieldsDictionary);
                }
                return m_fieldsDictionary;
            }
        }

        public int ElementId
        {
            get { return this.m_elementId; }
        }

        #endregion

        #region Private Methods

        protected override void SetDefaultValues(int aiPosition)
        {
        }

        /// <summary>
        /// Accepts only a nine-value array. Indexes 0 and 1 are the month and override field names,
        /// and 2 to 7 are the six unitized field names, which may be null. Index 8 is the row id
        /// and must be a boxed int. Any other length yields null instead of an element.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            if (aarrayArgs.Length != 9)
                return null;

            return new SWMMRTKUnitHydrographElement(
                    Field((string)aarrayArgs[0]),
                    Field((string)aarrayArgs[1]) ,
                    (IUnitizedField)Field((string)aarrayArgs[2]),
                    (IUnitizedField)Field((string)aarrayArgs[3]),
                    (IUnitizedField)Field((string)aarrayArgs[4]),
                    (IUnitizedField)Field((string)aarrayArgs[5]),
                    (IUnitizedField)Field((string)aarrayArgs[6]),
                    (IUnitizedField)Field((string)aarrayArgs[7]),
                    (int)aarrayArgs[8],
                    this.FieldsDictionary,
                    ElementId);
        }

        /// <summary>
        /// Looks up each default field by name with the data set's field manager and stores it
        /// under that name. Hashtable.Add throws on a repeated key, so each name may appear only
        /// once in the list.
        /// </summary>
        private void Populate(IDictionary fieldsDictionary)
        {
            string[] properties = new string[]{
                "SWMMRTKUnitHydrographSet_DefaultShortTermR",
                "SWMMRTKUnitHydrographSet_DefaultShortTermT",
                "SWMMRTKUnitHydrographSet_DefaultShortTermK",
                "SWMMRTKUnitHydrographSet_DefaultShortTermMaximumDepth",
                "SWMMRTKUnitHydrographSet_DefaultShortTermRecoveryRate",
                "SWMMRTKUnitHydrographSet_DefaultShortTermStartingDepth",                
                        
                "SWMMRTKUnitHydrographSet_DefaultMediumTermR",
                "SWMMRTKUnitHydrographSet_DefaultMediumTermT",
                "SWMMRTKUnitHydrographSet_DefaultMediumTermK",
                "SWMMRTKUnitHydrographSet_DefaultMediumTermMaximumDepth",
                "SWMMRTKUnitHydrographSet_DefaultMediumTermRecoveryRate",
                "SWMMRTKUnitHydrographSet_DefaultMediumTermStartingDepth",

                "SWMMRTKUnitHydrographSet_DefaultLongTermR",
                "SWMMRTKUnitHydrographSet_DefaultLongTermT",
                "SWMMRTKUnitHydrographSet_DefaultLongTermK",
                "SWMMRTKUnitHydrographSet_DefaultLongTermMaximumDepth",
                "SWMMRTKUnitHydrographSet_DefaultLongTermRecoveryRate",
                "SWMMRTKUnitHydrographSet_DefaultLongTermStartingDepth"                      
            };

            IField field = null;
            for (int i = 0; i < properties.Length; i++)
            {
                field = this.DomainDataSet.FieldManager.SupportElementField(properties[i], 251);
                fieldsDictionary.Add(properties[i], field);
            }
        }

        /// <summary>
        /// Picks one of three setups from the element id and the state of the existing override
        /// collection. Any other combination, such as a positive id with no collection, adds no
        /// rows.
        /// </summary>
        private void Load()
        {
            // Empty existing collection: add twelve entries to it, build four rows for each index
            // its Add returns, then write the collection back through the override field.
            if (ElementId > 0 && OverrideCollection != null && OverrideCollection.Count == 0)
            {
                LoadFields(OverrideCollection);
                int loc = 0;
                //Add default values to table
                for (int i = 0; i < 12; i++)
                {
                    // loc is the index returned by the override collection's Add, and it becomes
                    // this group's row id.
                    loc = OverrideCollection.Add();
                    AddRows(loc);
                }
                ((IEditField)OverrideCollectionField).SetValue(ElementId, OverrideCollection);

            }
            else if (ElementId > 0 && OverrideCollection != null && OverrideCollection.Count > 0)
            {
                // Existing entries: build rows for ids 0 to 11 without adding to the collection or
                // writing it back.
                LoadFields(OverrideCollection);
                for (int i = 0; i < 12; i++)
                {
                    AddRows(i);
                }

            }
            else if (ElementId == 0 && OverrideCollection==null)
            {

                // Element id 0, as GetEmptyCollectionFieldListManager uses: no fields are mapped,
                // so the rows built for ids 0 to 11 carry null fields.
                for (int i = 0; i < 12; i++)
                {
                    AddRows(i);
                }
            }
        }

        /// <summary>
        /// Adds four rows for one row id: one with only the month and override fields, then one
        /// each for the short, medium and long term sets.
        /// </summary>
        private void AddRows(int rowId)
        {
            Add(new object[] {
                        "MonthlyOverrideList_Month",
                        "MonthlyOverrideList_Override",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        rowId
            });

            Add(new object[] {
                        "MonthlyOverrideList_Month",
                        "MonthlyOverrideList_Override",
                        "MonthlyOverrideList_ShortTermR",
                        "MonthlyOverrideList_ShortTermT",
                        "MonthlyOverrideList_ShortTermK",
                        "MonthlyOverrideList_ShortTermMaximumDepth",
                        "MonthlyOverrideList_ShortTermRecoveryRate",
                        "MonthlyOverrideList_ShortTermStartingDepth",
                        rowId
            });

            Add(new object[] {
                        "MonthlyOverrideList_Month",
                        "MonthlyOverrideList_Override",
                        "MonthlyOverrideList_MediumTermR",
                        "MonthlyOverrideList_MediumTermT",
                        "MonthlyOverrideList_MediumTermK",
                        "MonthlyOverrideList_MediumTermMaximumDepth",
                        "MonthlyOverrideList_MediumTermRecoveryRate",
                        "MonthlyOverrideList_MediumTermStartingDepth",
                        rowId
            });
            
            Add(new object[] {
                        "MonthlyOverrideList_Month",
                        "MonthlyOverrideList_Override",
                        "MonthlyOverrideList_LongTermR",
                        "MonthlyOverrideList_LongTermT",
                        "MonthlyOverrideList_LongTermK",
                        "MonthlyOverrideList_LongTermMaximumDepth",
                        "MonthlyOverrideList_LongTermRecoveryRate",
                        "MonthlyOverrideList_LongTermStartingDepth",
                        rowId
            });             
        }

        /// <summary>
        /// Wraps a name, value type, formatter name and unit into a DisconnectedAttributeDefinition
        /// with no choice validation. The name is passed twice, and the remaining arguments are
        /// fixed.
        /// </summary>
        private IAttributeDefinition NewAttributeDefinition(
                    string aname, Type atype, string acategory, Unit aunit)
        {
            return new DisconnectedAttributeDefinition(
                    aname,
                    atype,
                    acategory,
                    aunit,
                    ChoiceValidaterFactory.Current.None(),
                    aname,
                    String.Empty,
                    null,
                    0.0);
        }

        /// <summary>
        /// Maps twenty fields read from the given manager: month, override, and six for each of the
        /// short, medium and long terms.
        /// </summary>
        private void LoadFields(ICollectionFieldListManager cflm)
        {
            AddField(Field(cflm, "MonthlyOverrideList_Month"));
            AddField(Field(cflm, "MonthlyOverrideList_Override"));

            AddField(Field(cflm, "MonthlyOverrideList_ShortTermR"));
            AddField(Field(cflm, "MonthlyOverrideList_ShortTermT"));
            AddField(Field(cflm, "MonthlyOverrideList_ShortTermK"));
            AddField(Field(cflm, "MonthlyOverrideList_ShortTermMaximumDepth"));
            AddField(Field(cflm, "MonthlyOverrideList_ShortTermRecoveryRate"));
            AddField(Field(cflm, "MonthlyOverrideList_ShortTermStartingDepth"));
                        
            AddField(Field(cflm, "MonthlyOverrideList_MediumTermR"));
            AddField(Field(cflm, "MonthlyOverrideList_MediumTermT"));
            AddField(Field(cflm, "MonthlyOverrideList_MediumTermK"));
            AddField(Field(cflm, "MonthlyOverrideList_MediumTermMaximumDepth"));
            AddField(Field(cflm, "MonthlyOverrideList_MediumTermRecoveryRate"));
            AddField(Field(cflm, "MonthlyOverrideList_MediumTermStartingDepth"));

            AddField(Field(cflm, "MonthlyOverrideList_LongTermR"));
            AddField(Field(cflm, "MonthlyOverrideList_LongTermT"));
            AddField(Field(cflm, "MonthlyOverrideList_LongTermK"));
            AddField(Field(cflm, "MonthlyOverrideList_LongTermMaximumDepth"));
            AddField(Field(cflm, "MonthlyOverrideList_LongTermRecoveryRate"));
            AddField(Field(cflm, "MonthlyOverrideList_LongTermStartingDepth"));
        }

        private void InitializeFields()
        {
            // Builds seven column models bound to this list. R and K are unitless, T is in hours,
            // both depths are in feet, and RecoveryRate is in inches per day.
            m_collectionFields = new FieldCollection(7);

            this.FieldCollection.Add(
                new UnitizedObjectListAttributeModel(
                    NewAttributeDefinition("Override",
                    typeof(bool),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.None),
                    Unit.None),
                this,
                "Override"));

            this.FieldCollection.Add(
                new UnitizedObjectListAttributeModel(
                    NewAttributeDefinition("R",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.General_4Significant_DefaultUnit),
                    Unit.UnitlessUnit),
                this,
                "R"));

            this.FieldCollection.Add(
                new UnitizedObjectListAttributeModel(
                    NewAttributeDefinition("T",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Duration),
                    Unit.Hours),
                this,
                "T"));

            this.FieldCollection.Add(
                new UnitizedObjectListAttributeModel(
                    NewAttributeDefinition("K",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.General_4Significant_DefaultUnit),
                    Unit.UnitlessUnit),
                this,
                "K"));

            this.FieldCollection.Add(
                new UnitizedObjectListAttributeModel(
                    NewAttributeDefinition("MaximumDepth",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals2),
                    Unit.Feet),
                this,
                "MaximumDepth"));

            this.FieldCollection.Add(
                new UnitizedObjectListAttributeModel(
                    NewAttributeDefinition("RecoveryRate",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity),
                    Unit.InchesPerDay),
                this,
                "RecoveryRate"));

            this.FieldCollection.Add(
                new UnitizedObjectListAttributeModel(
                    NewAttributeDefinition("StartingDepth",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals2),
                    Unit.Feet),
                this,
                "StartingDepth"));
        }

        /// <summary>
        /// Indexer assignment replaces an existing entry, so the second LoadFields pass in Load
        /// overwrites the same names instead of throwing.
        /// </summary>
        private void AddField(IField field)
        {
            FieldsMap[field.Name] = field;
        }

        private IField Field(
                    ICollectionFieldListManager cflm,
                    string fieldName)
        {
            return cflm.Field(fieldName);
        }

        #endregion

        #region Helper Properties

        private FieldCollection FieldCollection
        {
            get { return m_collectionFields; }
        }

        private IDictionary FieldsMap
        {
            get { return m_dictionaryFields; }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        private int ValidCount
        {
            // Forty-eight rows: twelve row ids times the four rows AddRows adds for each.
            get { return 48; }
        }

        private IField OverrideCollectionField
        {
            get { return this.m_fieldOverrideCollection; }
        }

        private ICollectionFieldListManager OverrideCollection
        {
            get { return this.m_cflm; }
        }

        #endregion
    }
}
