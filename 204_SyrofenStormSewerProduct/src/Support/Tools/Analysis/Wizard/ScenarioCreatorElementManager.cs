/*
 * Builds and serves the column definitions for the list of ScenarioCreatorElement rows. The
 * constructor runs InitializeFields once, which builds eleven fields, one for each element
 * property from ReturnPeriod to ClimateChange. Each field is stored twice, in the ordered Fields
 * collection and in FieldMap keyed by the field's Name. SupportedFields hands out the ordered set
 * and Field looks one up by name. Row creation goes through the base class, which gets
 * ScenarioCreatorElement from ElementType and new rows from NewElement.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewerProduct.Adapting.Tools.Analysis.Wizard;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard
{
    /// <summary>
    /// The field set belongs to each manager instance. Fields and FieldMap are instance properties,
    /// so two managers build separate, equal sets.
    /// </summary>
    public class ScenarioCreatorElementManager : SelectableObjectListManagerBase
    {
        #region Constructors
        /// <summary>
        /// Fields must exist before SupportedFields or Field is called. Both read the properties
        /// that InitializeFields fills, and nothing else assigns them.
        /// </summary>
        public ScenarioCreatorElementManager()
        {
            InitializeFields();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the same collection instance that InitializeFields filled, not a copy, in the
        /// order the fields were added: ReturnPeriod, ReturnPeriodIndex, Depth, Duration,
        /// DurationIndex, FixedTimeCurveDuration, ProfileLibrary, Profile, Parent,
        /// AddClimateChange, ClimateChange.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            return Fields;
        }

        /// <summary>
        /// Uses the IDictionary indexer, so a name that was never added raises KeyNotFoundException
        /// instead of returning null. Valid names are the Name values of the eleven fields built in
        /// InitializeFields.
        /// </summary>
        public IField Field(string name)
        {
            return FieldMap[ name ];
        }

        /// <summary>
        /// Returns the base class's element IDs unchanged and adds no filtering of its own.
        /// </summary>
        public HmIDCollection GetFilteredIDs()
        {
            return GetElementIDs();
        }
        #endregion


        #region Protected Members
        /// <summary>
        /// Tells the base list manager which element type its rows hold. It matches the type that
        /// NewElement returns.
        /// </summary>
        public override Type ElementType
        {
            get { return typeof(ScenarioCreatorElement); }
        }


        /// <summary>
        /// Ignores the argument array, so every new row starts with the ScenarioCreatorElement
        /// constructor defaults: empty-GUID identifiers, NaN fixed time curve duration and -1
        /// indices.
        /// </summary>
        protected override object NewElement( object[] aarrayArgs )
        {
            return new ScenarioCreatorElement();
        }

        /// <summary>
        /// Left empty, so a row inserted at any position keeps only its constructor defaults.
        /// </summary>
        protected override void SetDefaultValues( int aiPosition )
        {
        }
        #endregion
        #region Private Methods

        #region Initializing
        #region Initialize Fields
        /// <summary>
        /// The null check makes a repeat call a no-op, so fields are never added twice. Adding
        /// twice would also make FieldMap.Add throw, because the IDictionary Add contract rejects a
        /// key that already exists.
        /// </summary>
        private void InitializeFields()
        {
            if ( Fields == null )
            {
                // The 7 is only a starting size given to both containers. Eleven fields are added
                // afterwards.
                Fields = new FieldCollection( 7 );

                FieldMap = DictionaryLibrary.NewDictionary< string, IField >( 7 );

                // Both locals are reused for every field. Each block builds a definition and wraps
                // it in a model, and the model is then added to Fields and FieldMap before the
                // next block overwrites them.
                IAttributeDefinition attributeDefinition;
                IField               advancedDataField;

                // Each definition takes, in order: the attribute name, the CLR type, a numeric
                // formatter name, a unit, a choice validator, a label key, two empty strings and a
                // default value. Numeric measured fields pass a formatter and a unit, and index
                // and text fields pass String.Empty and Unit.None.
                attributeDefinition = new DisconnectedAttributeDefinition("ReturnPeriod",
                                                                                  typeof(Double),
                                                                                  NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ReturnPeriodNumericFormatter),
                                                                                  Unit.Years,
                                                                                  ChoiceValidaterFactory.Current.None(),
                                                                                  "ScenarioCreator_ReturnPeriod",
                                                                                  String.Empty,
                                                                                  String.Empty,
                                                                                  0.0 );

                // Double fields that carry a unit use the unitized list model and take no
                // FieldDataType. The third argument matches the ScenarioCreatorElement property of
                // the same name.
                advancedDataField = new SelectableUnitizedObjectListAttributeModel(attributeDefinition, this, "ReturnPeriod");

                // Adding to both containers in the same step keeps the ordered list and the name
                // lookup holding the same set of fields.
                Fields.Add( advancedDataField );
                FieldMap.Add( advancedDataField.Name, advancedDataField );



                // The index field uses the same label key as ReturnPeriod. Its default here is 0,
                // while a new ScenarioCreatorElement starts ReturnPeriodIndex at -1.
                attributeDefinition = new DisconnectedAttributeDefinition("ReturnPeriodIndex",
                                                                                  typeof(int),
                                                                                  String.Empty,
                                                                                  Unit.None,
                                                                                  ChoiceValidaterFactory.Current.None(),
                                                                                  "ScenarioCreator_ReturnPeriod",
                                                                                  String.Empty,
                                                                                  String.Empty,
                                                                                  0);

                // Fields without a unit use the plain list model with an explicit FieldDataType,
                // here Integer for an int property.
                advancedDataField = new SelectableObjectListAttributeModel(attributeDefinition, this, "ReturnPeriodIndex", FieldDataType.Integer);

                Fields.Add( advancedDataField );
                FieldMap.Add( advancedDataField.Name, advancedDataField );


                // Depth is a double measured in inches and uses the length formatter.
                attributeDefinition = new DisconnectedAttributeDefinition("Depth",
                                                                                  typeof(Double),
                                                                                  NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
                                                                                  Unit.Inches,
                                                                                  ChoiceValidaterFactory.Current.None(),
                                                                                  "ScenarioCreator_Depth",
                                                                                  String.Empty,
                                                                                  String.Empty,
                                                                                  0.0 );

                advancedDataField = new SelectableUnitizedObjectListAttributeModel(attributeDefinition, this, "Depth");

                Fields.Add( advancedDataField );
                FieldMap.Add( advancedDataField.Name, advancedDataField );


                // Duration is a double measured in minutes and uses the time formatter.
                attributeDefinition = new DisconnectedAttributeDefinition("Duration",
                                                                                  typeof(Double),
                                                                                  NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time),
                                                                                  Unit.Minutes,
                                                                                  ChoiceValidaterFactory.Current.None(),
                                                                                  "ScenarioCreator_Duration",
                                                                                  String.Empty,
                                                                                  String.Empty,
                                                                                  0.0 );

                advancedDataField = new SelectableUnitizedObjectListAttributeModel(attributeDefinition, this, "Duration");

                Fields.Add( advancedDataField );
                FieldMap.Add( advancedDataField.Name, advancedDataField );



                // Uses the same label key as Duration, with type int and no formatter or unit, in
                // the same way as ReturnPeriodIndex.
                attributeDefinition = new DisconnectedAttributeDefinition("DurationIndex",
                                                                                  typeof(int),
                                                                                  String.Empty,
                                                                                  Unit.None,
                                                                                  ChoiceValidaterFactory.Current.None(),
                                                                                  "ScenarioCreator_Duration",
                                                                                  String.Empty,
                                                                                  String.Empty,
                                                                                  0);

                advancedDataField = new SelectableObjectListAttributeModel(attributeDefinition, this, "DurationIndex", FieldDataType.Integer);

                Fields.Add( advancedDataField );
                FieldMap.Add( advancedDataField.Name, advancedDataField );

                //Defines the value of the starting duration. *Not* the duration of the fixed time curve.
                attributeDefinition = new DisconnectedAttributeDefinition("FixedTimeCurveDuration",
                                                                                  typeof(Double),
                                                                                  NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time),
                                                                                  Unit.Minutes,
                                                                                  ChoiceValidaterFactory.Current.None(),
                                                                                  "ScenarioCreator_FixedTimeCurveDuration",
                                                                                  String.Empty,
                                                                                  String.Empty,
                                                                                  Double.NaN);

                // Its NaN default matches the NaN that the element constructor assigns, so an
                // unset row and the field default agree.
                advancedDataField = new SelectableUnitizedObjectListAttributeModel(attributeDefinition, this, "FixedTimeCurveDuration");

                Fields.Add( advancedDataField );
                FieldMap.Add( advancedDataField.Name, advancedDataField );



                // The text fields for the profile library and the profile take their validator
                // from FromChoiceDelegate with a null delegate, while every other field uses None.
                // Their empty-GUID default matches what the element setter stores in place of
                // null.
                attributeDefinition = new DisconnectedAttributeDefinition("ProfileLibrary",
                                                                                  typeof(String),
                                                                                  String.Empty,
                                                                                  Unit.None,
                                                                                  ChoiceValidaterFactory.Current.FromChoiceDelegate(null),
                                                                                  "ScenarioCreator_ProfileLibrary",
                                                                                  String.Empty,
                                                                                  String.Empty,
                                                                                  Guid.Empty.ToString());

                advancedDataField = new SelectableObjectListAttributeModel(attributeDefinition, this, "ProfileLibrary", FieldDataType.Text);

                Fields.Add( advancedDataField );
                FieldMap.Add( advancedDataField.Name, advancedDataField );



                // Built in the same way as ProfileLibrary, with its own label key and the same
                // empty-GUID default.
                attributeDefinition = new DisconnectedAttributeDefinition("Profile",
                                                                                  typeof(String),
                                                                                  String.Empty,
                                                                                  Unit.None,
                                                                                  ChoiceValidaterFactory.Current.FromChoiceDelegate(null),
                                                                                  "ScenarioCreator_Profile",
                                                                                  String.Empty,
                                                                                  String.Empty,
                                                                                  Guid.Empty.ToString());

                advancedDataField = new SelectableObjectListAttributeModel(attributeDefinition, this, "Profile", FieldDataType.Text);

                Fields.Add( advancedDataField );
                FieldMap.Add( advancedDataField.Name, advancedDataField );


                // Parent uses the plain label key "Parent" rather than a ScenarioCreator_ key. Its
                // empty-GUID default matches the element constructor.
                attributeDefinition = new DisconnectedAttributeDefinition("Parent",
                                                                                  typeof (String),
                                                                                  String.Empty,
                                                                                  Unit.None,
                                                                                  ChoiceValidaterFactory.Current.None(),
                                                                                  "Parent",
                                                                                  String.Empty,
                                                                                  String.Empty,
                                                                                  Guid.Empty.ToString());

                advancedDataField = new SelectableObjectListAttributeModel(attributeDefinition, this, "Parent", FieldDataType.Text);

                Fields.Add(advancedDataField);
                FieldMap.Add(advancedDataField.Name, advancedDataField);


                // Boolean flag with a false default. On the element, this flag is also switched by
                // the ClimateChange setter.
                attributeDefinition = new DisconnectedAttributeDefinition("AddClimateChange",
                                                                    typeof (bool),
                                                                    String.Empty,
                                                                    Unit.None,
                                                                    ChoiceValidaterFactory.Current.None(),
                                                                    "ScenarioCreator_AddClimateChange",
                                                                    String.Empty,
                                                                    String.Empty,
                                                                    false);

                // Boolean is the FieldDataType here, to match the bool property it is bound to.
                advancedDataField = new SelectableObjectListAttributeModel(attributeDefinition,
                                                                            this,
                                                                            "AddClimateChange",
                                                                            FieldDataType.Boolean);

                Fields.Add(advancedDataField);
                FieldMap.Add(advancedDataField.Name, advancedDataField);

                //What is the total climate change for this storm event?
                attributeDefinition = new DisconnectedAttributeDefinition("ClimateChange",
                                                                            typeof(Double),
                                                                            NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent),
                                                                            Unit.PercentPercent,
                                                                            ChoiceValidaterFactory.Current.None(),
                                                                            "ScenarioCreator_ClimateChange",
                                                                            String.Empty,
                                                                            String.Empty,
                                                                            0.0);

                // Last of the eleven fields. It is a unitized double with a percent formatter and
                // a 0.0 default, the value at which the element treats climate change as off.
                advancedDataField = new SelectableUnitizedObjectListAttributeModel(attributeDefinition, this, "ClimateChange");

                Fields.Add(advancedDataField);
                FieldMap.Add(advancedDataField.Name, advancedDataField);
            }
        }
        #endregion
        #endregion
        #endregion
        #region Private Properties
        /// <summary>
        /// Null until the constructor runs InitializeFields. The InitializeFields guard relies on
        /// this to build the fields only once.
        /// </summary>
        private FieldCollection Fields
        {
            get;
            set;
        }

        /// <summary>
        /// Keys are the Name of each field model. The IDictionary Add contract throws on a second
        /// entry with the same name.
        /// </summary>
        private IDictionary< string, IField > FieldMap
        {
            get;
            set;
        }
        #endregion
    }
}
