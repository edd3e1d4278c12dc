/*
 * Presents three fixed rows of default unit hydrograph parameters, one each for the short, medium
 * and long terms, as an editable list of six columns. The constructor first looks up eighteen
 * support fields from the domain data set into a name-keyed dictionary, and then Load adds the
 * three rows by name. NewElement turns each row's six names back into field objects and wraps them
 * with the element id delegate. SupportedFields describes the six columns once and caches them.
 * Both Add overloads refuse rows once the count has reached three, so the list holds only the rows
 * that Load built.
 */
namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.SWMM
{
    using System;
    using System.Collections;
    using Syrofen.Domain;
    using Syrofen.Domain.DataObjects;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    /// <summary>
    /// Summary description for SWMMRTKUnitHydrographDefaultTableElementManager.
    /// </summary>
    internal class SWMMRTKUnitHydrographDefaultTableElementManager : ObjectListManagerBase
    {
        #region Fields
        /// <summary>
        /// Built lazily by SupportedFields; it stays null until the column list is first requested.
        /// </summary>
        private FieldCollection  m_collectionFields;
        /// <summary>
        /// Maps each field name to its unitized field; the initial capacity of 18 matches the six
        /// parameters for each of the three terms registered by InitializeFields.
        /// </summary>
        private IDictionary      m_dictionaryFields = new Hashtable(18);
        private IDomainDataSet   m_domainDataSet;
        private ElementIdDelegate m_delegateElementId;
        #endregion

        /// <summary>
        /// Both the data set and the delegate must be stored before InitializeFields and Load run,
        /// because those steps read them through the private properties.
        /// </summary>
        public SWMMRTKUnitHydrographDefaultTableElementManager(IDomainDataSet domainDataSet, ElementIdDelegate elementId) {
            m_domainDataSet = domainDataSet;
            m_delegateElementId = elementId;
            // InitializeFields must come before Load: the rows that Load adds name their fields by
            // string, and NewElement resolves those names through Fields, where a missing key
            // yields null.
            InitializeFields();
            Load();
        }

        #region Methods - private

        /// <summary>
        /// Registers each of the eighteen fields under its own name; the cast in UnitizedField
        /// throws if the field manager returns a field that is not unitized.
        /// </summary>
        private void InitializeFields() {
            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultShortTermR"));
            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultShortTermT"));
            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultShortTermK"));
            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultShortTermMaximumDepth"));
            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultShortTermRecoveryRate"));
            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultShortTermStartingDepth"));

            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultMediumTermR"));
            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultMediumTermT"));
            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultMediumTermK"));
            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultMediumTermMaximumDepth"));
            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultMediumTermRecoveryRate"));
            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultMediumTermStartingDepth"));

            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultLongTermR"));
            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultLongTermT"));
            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultLongTermK"));
            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultLongTermMaximumDepth"));
            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultLongTermRecoveryRate"));
            this.AddField(this.UnitizedField("SWMMRTKUnitHydrographSet_DefaultLongTermStartingDepth"));
        }

        /// <summary>
        /// Adds the rows in short, medium, long order, so that this is their position order in the
        /// list. Each array places its names in the order R, T, K, maximum depth, recovery rate and
        /// starting depth, and NewElement passes them on in that same order.
        /// </summary>
        private void Load() {
            object[] arrayArguments;

            arrayArguments = new object[6];
            arrayArguments[0] = "SWMMRTKUnitHydrographSet_DefaultShortTermR";
            arrayArguments[1] = "SWMMRTKUnitHydrographSet_DefaultShortTermT";
            arrayArguments[2] = "SWMMRTKUnitHydrographSet_DefaultShortTermK";
            arrayArguments[3] = "SWMMRTKUnitHydrographSet_DefaultShortTermMaximumDepth";
            arrayArguments[4] = "SWMMRTKUnitHydrographSet_DefaultShortTermRecoveryRate";
            arrayArguments[5] = "SWMMRTKUnitHydrographSet_DefaultShortTermStartingDepth";

            Add(arrayArguments);
            
            arrayArguments = new object[6];
            arrayArguments[0] = "SWMMRTKUnitHydrographSet_DefaultMediumTermR";
            arrayArguments[1] = "SWMMRTKUnitHydrographSet_DefaultMediumTermT";
            arrayArguments[2] = "SWMMRTKUnitHydrographSet_DefaultMediumTermK";
            arrayArguments[3] = "SWMMRTKUnitHydrographSet_DefaultMediumTermMaximumDepth";
            arrayArguments[4] = "SWMMRTKUnitHydrographSet_DefaultMediumTermRecoveryRate";
            arrayArguments[5] = "SWMMRTKUnitHydrographSet_DefaultMediumTermStartingDepth";

            Add(arrayArguments);

            arrayArguments = new object[6];
            arrayArguments[0] = "SWMMRTKUnitHydrographSet_DefaultLongTermR";
            arrayArguments[1] = "SWMMRTKUnitHydrographSet_DefaultLongTermT";
            arrayArguments[2] = "SWMMRTKUnitHydrographSet_DefaultLongTermK";
            arrayArguments[3] = "SWMMRTKUnitHydrographSet_DefaultLongTermMaximumDepth";
            arrayArguments[4] = "SWMMRTKUnitHydrographSet_DefaultLongTermRecoveryRate";
            arrayArguments[5] = "SWMMRTKUnitHydrographSet_DefaultLongTermStartingDepth";
            
            Add(arrayArguments);
        }

        /// <summary>
        /// Starting depth column, a double shown in feet with the hydraulics decimal format and a
        /// default of zero.
        /// </summary>
        private IAttributeDefinition NewDoAttributeDefinition() {
            return new DisconnectedAttributeDefinition(
                "StartingDepth",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal),
                Unit.Feet,
                ChoiceValidaterFactory.Current.None(),
                "StartingDepth",
                string.Empty,
                null,
                (double)0);
        }

        /// <summary>
        /// Recovery rate column, in inches per day with six-digit decimal precision.
        /// </summary>
        private IAttributeDefinition NewDrecAttributeDefinition() {
            return new DisconnectedAttributeDefinition(
                "RecoveryRate",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal6DigitsPrecision),
                Unit.InchesPerDay,
                ChoiceValidaterFactory.Current.None(),
                "RecoveryRate",
                string.Empty,
                null,
                (double)0);
        }

        /// <summary>
        /// Maximum depth column, in feet with the hydraulics decimal format.
        /// </summary>
        private IAttributeDefinition NewDmaxAttributeDefinition() {
            return new DisconnectedAttributeDefinition(
                "MaximumDepth",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal),
                Unit.Feet,
                ChoiceValidaterFactory.Current.None(),
                "MaximumDepth",
                string.Empty,
                null,
                (double)0);
        }

        /// <summary>
        /// K is unitless, so no conversion applies when it is shown.
        /// </summary>
        private IAttributeDefinition NewKAttributeDefinition() {
            return new DisconnectedAttributeDefinition(
                "K",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal),
                Unit.UnitlessUnit,
                ChoiceValidaterFactory.Current.None(),
                "K",
                string.Empty,
                null,
                (double)0);
        }

        /// <summary>
        /// R is unitless and uses the same hydraulics decimal format as K.
        /// </summary>
        private IAttributeDefinition NewRAttributeDefinition() {
            return new DisconnectedAttributeDefinition(
                "R",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal),
                Unit.UnitlessUnit,
                ChoiceValidaterFactory.Current.None(),
                "R",
                string.Empty,
                null,
                (double)0);
        }

        /// <summary>
        /// T is measured in hours and uses the elapsed-time formatter instead of a plain decimal
        /// one.
        /// </summary>
        private IAttributeDefinition NewTAttributeDefinition() {
            return new DisconnectedAttributeDefinition(
                "T",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Hydrological_ElapsedTime),
                Unit.Hours,
                ChoiceValidaterFactory.Current.None(),
                "T",
                string.Empty,
                null,
                (double)0);
        }

        #endregion

        #region Methods - protected

        /// <summary>
        /// Looks up the field by name and stores it without casting it to a unitized field.
        /// </summary>
        private void AddField(string fieldName) {
            Fields[fieldName] = DomainDataSet.FieldManager.SupportElementField(
                fieldName,
                251);
        }

        private void AddField(IUnitizedField field) {
            Fields[field.Name] = field;
        }

        /// <summary>
        /// The cast throws InvalidCastException when the field manager returns a field that is not
        /// unitized.
        /// </summary>
        private IUnitizedField UnitizedField(string fieldName) {
            return (IUnitizedField) DomainDataSet.FieldManager.SupportElementField(
                fieldName,
                251);
        }

        private IField Field(string fieldName) {
            return DomainDataSet.FieldManager.SupportElementField(
                fieldName,
                251);
        }

        /// <summary>
        /// Empty override, so rows added here get no default values from this class.
        /// </summary>
        protected override void SetDefaultValues(int aiPosition) {
        }

        /// <summary>
        /// Any argument array that does not hold exactly six entries yields null instead of an
        /// element. Each name is looked up in Fields, so a name that InitializeFields did not
        /// register gives a null field.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs) {
            if(aarrayArgs.Length != 6) {
                return null;
            }
            return new SWMMRTKUnitHydrographDefaultTableElement(
                (IUnitizedField) Fields[(string) aarrayArgs.GetValue(0)],
                (IUnitizedField) Fields[(string) aarrayArgs.GetValue(1)],
                (IUnitizedField) Fields[(string) aarrayArgs.GetValue(2)],
                (IUnitizedField) Fields[(string) aarrayArgs.GetValue(3)],
                (IUnitizedField) Fields[(string) aarrayArgs.GetValue(4)],
                (IUnitizedField) Fields[(string) aarrayArgs.GetValue(5)],
                ElementIdDelegate);
        }

        /// <summary>
        /// The parameterless add is blocked once the count reaches three, the same limit as the
        /// add with arguments.
        /// </summary>
        public override int Add() {
            // With ValidCount at 3 and Load having added three rows, this returns -1 for every
            // call made after construction.
            if (base.Count >= ValidCount) {
                return -1;
            }
            return base.Add ();
        }

        public override object Add(object[] aarrayArgs) {
            // Returns null once the count equals three. The three calls made by Load happen at
            // counts 0, 1 and 2, so all of them go through.
            if (base.Count == ValidCount) {
                return null;
            }
            return base.Add (aarrayArgs);
        }
        #endregion

        #region Properties - public

        /// <summary>
        /// Builds the six column models on the first call and returns the cached collection on
        /// later calls. The third argument names the element member that each column binds to, in
        /// the order R, T, K, MaximumDepth, RecoveryRate, StartingDepth.
        /// </summary>
        public override Syrofen.Support.Support.FieldCollection SupportedFields() {
            if (null == m_collectionFields) {
                // The assignment has to come first, because the Add calls below reach the
                // collection through the FieldCollection property, which reads this field.
                m_collectionFields = new Syrofen.Support.Support.FieldCollection();
                
                FieldCollection.Add(new ObjectListAttributeModel(
                    NewRAttributeDefinition(),
                    this,
                    "R"));

                FieldCollection.Add(new ObjectListAttributeModel(
                    NewTAttributeDefinition(),
                    this,
                    "T"));

                FieldCollection.Add(new ObjectListAttributeModel(
                    NewKAttributeDefinition(),
                    this,
                    "K"));

                FieldCollection.Add(new ObjectListAttributeModel(
                    NewDmaxAttributeDefinition(),
                    this,
                    "MaximumDepth"));

                FieldCollection.Add(new ObjectListAttributeModel(
                    NewDrecAttributeDefinition(),
                    this,
                    "RecoveryRate"));

                FieldCollection.Add(new ObjectListAttributeModel(
                    NewDoAttributeDefinition(),
                    this,
                    "StartingDepth"));
            }
            return m_collectionFields;
        }
        #endregion

        public override Type ElementType {
            get {
                return typeof(SWMMRTKUnitHydrographDefaultTableElement);
            }
        }

        private IDictionary Fields {
          get { return m_dictionaryFields; }
        }
        
        private IDomainDataSet DomainDataSet
        {
          get { return m_domainDataSet; }
        }

        private ElementIdDelegate ElementIdDelegate
        {
          get { return m_delegateElementId; }
        }

        private FieldCollection FieldCollection
        {
          get { return m_collectionFields; }
        }

        /// <summary>
        /// The fixed row limit: one row each for the short, medium and long terms.
        /// </summary>
        private int ValidCount {
            get { return 3; }
        }
    }
}
