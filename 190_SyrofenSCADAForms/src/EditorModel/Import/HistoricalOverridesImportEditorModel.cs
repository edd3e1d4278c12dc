/*
 * Builds the editable settings of a batch import of historical override data as six disconnected
 * attributes bound to one HistoricalOverridesImportElement. The constructor runs
 * InitializeFieldDefinitions, which pairs each private New...AttributeDefinition factory with the
 * element through an ObjectAttributeModel and registers the resulting field definition. Start and
 * end are each split into separate date and time attributes, both typed DateTime. The read-only
 * properties at the end reach the data set, project and project options by casting Element and
 * chaining through it.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.SCADA.Forms.Manager.Import;

namespace Syrofen.SCADA.Forms.EditorModel.Import
{
   /// <summary>
   /// Editor model for batch importing historical Overrides data.
   /// </summary>
   public class HistoricalOverridesImportEditorModel : SingleElementEditorModelBase
   {
      #region Constructors

      /// <summary>
      /// Initializes a new instance of the HistoricalOverridesImportEditorModel.
      /// </summary>
      /// <param name="anpm">The NumericPresentationManager</param>
      /// <param name="element">The HistoricalOverridesImportElement.</param>
      public HistoricalOverridesImportEditorModel(NumericPresentationManager anpm, HistoricalOverridesImportElement element)
         : base("HistoricalOverridesImportEditorModel", anpm, element)
      {
         // Field definitions are created here, so they exist as soon as construction finishes and
         // are bound to the element passed in.
         InitializeFieldDefinitions();
      }

      #endregion
      #region Nested Types

      /// <summary>
      /// Each constant is used both as the attribute definition name and as the
      /// ObjectAttributeModel field name, so one string links the two.
      /// </summary>
      public const string HISTORICAL_END_DATE = "HistoricalEndDate";
      public const string HISTORICAL_END_TIME = "HistoricalEndTime";
      public const string HISTORICAL_START_DATE = "HistoricalStartDate";
      public const string HISTORICAL_START_TIME = "HistoricalStartTime";
      public const string RELATIVE_CHANGE_TOLERANCE = "RelativeChangeTolerance";
      public const string USE_QUESTIONABLE_VALUES = "UseQuestionableValues";
      public const string IGNORE_INACTIVE_ELEMENTS = "IgnoreInactiveElements";

      #endregion
      #region Methods

      /// <summary>
      /// Defines the list of fields for this editor model.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {
         // One variable is reused for every attribute; each field is added to FieldDefinitions
         // before the variable is replaced.
         IField field = null;

         //Historical Start Time
         field = new ObjectAttributeModel(this.NewHistoricalStartTimeAttributeDefinition(), base.Element, HISTORICAL_START_TIME);
         // Fields are registered in a fixed order: start time, start date, end time, end date,
         // tolerance, then questionable values.
         this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

         //Historical Start Date
         field = new ObjectAttributeModel(this.NewHistoricalStartDateAttributeDefinition(), base.Element, HISTORICAL_START_DATE);
         // The date half of the start moment is a separate field from the time half above, even
         // though both are DateTime.
         this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

         //Historical End Time
         field = new ObjectAttributeModel(this.NewHistoricalEndTimeAttributeDefinition(), base.Element, HISTORICAL_END_TIME);
         this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

         //Historical End Date
         field = new ObjectAttributeModel(this.NewHistoricalEndDateAttributeDefinition(), base.Element, HISTORICAL_END_DATE);
         // End date comes after end time, mirroring the time-then-date order used for the start.
         this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

         //Relative Change Tolerance
         field = new ObjectAttributeModel(this.NewRelativeChangeToleranceAttributeDefinition(), base.Element, RELATIVE_CHANGE_TOLERANCE);
         // Relative change tolerance is the only numeric field in this model.
         this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

         //Use Questionable Values
         field = new ObjectAttributeModel(this.NewUseQuestionableValuesAttributeDefinition(), base.Element, USE_QUESTIONABLE_VALUES);
         // This is the last field added, so FieldDefinitions holds six entries after construction.
         this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
      }

      /// <summary>
      /// Every factory below builds a new DisconnectedAttributeDefinition on each call, so no
      /// definition object is shared between fields.
      /// </summary>
      private IAttributeDefinition NewHistoricalEndDateAttributeDefinition()
      {
         // The arguments are name, value type, formatter name, unit, choice validator, an empty
         // string, category text, null, and the default value; dates use no formatter, Unit.None
         // and DateTime.MinValue as the default.
         return new DisconnectedAttributeDefinition(HISTORICAL_END_DATE
            , typeof(DateTime), string.Empty, Unit.None
            , ChoiceValidaterFactory.Current.None(), string.Empty
            , TextManager.Current["domainStandardFieldsCategory"]
            , null, DateTime.MinValue);
      }

      private IAttributeDefinition NewHistoricalStartTimeAttributeDefinition()
      {
         // This has the same shape as the end-date definition; only the name differs.
         return new DisconnectedAttributeDefinition(HISTORICAL_START_TIME
            , typeof(DateTime), string.Empty, Unit.None
            , ChoiceValidaterFactory.Current.None(), string.Empty
            , TextManager.Current["domainStandardFieldsCategory"]
            , null, DateTime.MinValue);
      }

      private IAttributeDefinition NewHistoricalStartDateAttributeDefinition()
      {
         // The default DateTime.MinValue is shared by all four date and time attributes.
         return new DisconnectedAttributeDefinition(HISTORICAL_START_DATE
            , typeof(DateTime), string.Empty, Unit.None
            , ChoiceValidaterFactory.Current.None(), string.Empty
            , TextManager.Current["domainStandardFieldsCategory"]
            , null, DateTime.MinValue);
      }

      private IAttributeDefinition NewHistoricalEndTimeAttributeDefinition()
      {
         // The category text comes from TextManager.Current on each call, so it reflects the text
         // source active when the field is built.
         return new DisconnectedAttributeDefinition(HISTORICAL_END_TIME
            , typeof(DateTime), string.Empty, Unit.None
            , ChoiceValidaterFactory.Current.None(), string.Empty
            , TextManager.Current["domainStandardFieldsCategory"]
            , null, DateTime.MinValue);
      }

      private IAttributeDefinition NewRelativeChangeToleranceAttributeDefinition()
      {
         // This attribute is a double shown through the UnitlessPercent formatter with
         // Unit.UnitlessPercent, and it defaults to 0.
         return new DisconnectedAttributeDefinition(RELATIVE_CHANGE_TOLERANCE
            , typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitlessPercent), Unit.UnitlessPercent
            , ChoiceValidaterFactory.Current.None(), string.Empty
            , TextManager.Current["domainStandardFieldsCategory"]
            , null, 0);
      }

      private IAttributeDefinition NewUseQuestionableValuesAttributeDefinition()
      {
         // This is a bool that defaults to false and passes the text key
         // "ScadaDataSource_IncludeQuestionableValues" in the third argument, where the date
         // fields pass an empty string.
         return new DisconnectedAttributeDefinition(USE_QUESTIONABLE_VALUES
            , typeof(bool), "ScadaDataSource_IncludeQuestionableValues", Unit.None
            , ChoiceValidaterFactory.Current.None(), string.Empty
            , TextManager.Current["domainStandardFieldsCategory"]
            , null, false);
      }

      private IAttributeDefinition NewIgnoreActiveElementsAttributeDefinition()
      {
         return new DisconnectedAttributeDefinition(IGNORE_INACTIVE_ELEMENTS
            , typeof(bool), string.Empty, Unit.None
            , ChoiceValidaterFactory.Current.None(), string.Empty
            , TextManager.Current["domainStandardFieldsCategory"]
            , null, false);
      }
      #endregion
      #region Properties

      /// <summary>
      /// Gets the HistoricalOverridesImportElement.
      /// </summary>
      public HistoricalOverridesImportElement HistoricalOverridesImportElement
      {
         // This cast throws InvalidCastException if Element is not a
         // HistoricalOverridesImportElement.
         get { return (HistoricalOverridesImportElement)this.Element; }
      }

      /// <summary>
      /// Gets the domain data set.
      /// </summary>
      protected IDomainDataSet DomainDataSet
      {
         // Each read goes back through the cast element, so it always returns that element's
         // current data set.
         get { return HistoricalOverridesImportElement.DomainDataSet; }
      }

      /// <summary>
      /// Gets the domain project.
      /// </summary>
      protected IDomainProject DomainProject
      {
         get { return HistoricalOverridesImportElement.DomainProject; }
      }

      /// <summary>
      /// Gets the project options.
      /// </summary>
      protected IProjectOptions ProjectOptions
      {
         // This chains through DomainProject, so a null project gives a NullReferenceException
         // here.
         get { return DomainProject.Options; }
      }

      /// <summary>
      /// Gets the list of element properties for this editor model.
      /// </summary>
      protected override string[] ElementProperties
      {
         get
         {
            // A new array is returned on each read, holding seven attribute names, one more than
            // the six fields created above.
            return new string[] {                 
                  HISTORICAL_END_DATE, HISTORICAL_END_TIME, 
                  HISTORICAL_START_DATE, HISTORICAL_START_TIME, 
                  RELATIVE_CHANGE_TOLERANCE, 
                  USE_QUESTIONABLE_VALUES,
                  IGNORE_INACTIVE_ELEMENTS
            };
         }
      }

      #endregion
   }
}
