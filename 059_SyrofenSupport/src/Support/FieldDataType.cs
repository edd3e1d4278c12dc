namespace Syrofen.Support.Support
   {
   /// <remarks>
   /// LongText: TEXT(4096)
   /// </remarks>
   public enum FieldDataType
      {
      /// <summary>
      /// Explicit values start at 1, so zero is not a valid data type; keep the values stable.
      /// </summary>
      Integer = 1,
      Real    = 2,
      Text    = 3,
      LongText = 4,
      DateTime = 5,
      Boolean = 6,
      LongBinary = 7,
      Referenced = 8,
      Collection = 9,
      Enumerated = 10,

      // Types the editors tell apart from the stored ones above.
      NullableInteger = 11,
      DBNull = 12,
      Password = 13,
      FlexUnits = 14,
      Surrogate = 15,
      BinaryImageFilename = 16,
      View = 17,
      Custom = 18,


      // A type no stored field has.
      URL = 19,

      // Geometry, any other object, and more names for the types above.
      Geometry = 20, ObjectReference = 21,

      // A GUID field and a second kind of enumeration, each a type of its own.
      Guid = 22, EnumerationType2 = 23,

      // A calculation options id, and the plain double and int-keyed choice that DomainMultipleElementsEditorModelBase tells apart from unitized doubles and enumerated fields; no stored field has these.
      CalculationOptions = 24, TypeDouble = 25, TypeEnum = 26, IntReference = 27, DoubleReference = 28,

      // A collection of element id references, a type of its own; and more names for the types above.
      ObjectIDReferenceCollection = 29,
      // Other names the mapping part (173) uses.
      DataField = 60,
      // Names the report sections (155) use: aliases, and the types that share a switch with Real or with another alias.
      UnitizedDouble = 30, MultiValueUnitizedDouble = 31, Matrix = 32, DoublePair = 33, Clusterboxed = 34,
      // Other names the mapping part's Support folder (173) uses; the numbered ones are types of their own that its switches tell apart.
      DomainDataSet = 70, Percentage = 71, SelectedItem = 72, Elevation = 73, Frequency = 74, StringCollection = 75, TrueFalse = 76, GenericInteger = 77,
      RichString = 78, PowerUnitizedEnumerated = 79, MutableChoice = 80, TimeOfDay = 81, PowerUnitizedDouble = 82,
      // An enumerated list shown through its labels, a type of its own that the change log's sort (147) tells apart; no change-log column has it.
      EnumMappedList = 85,
      // A type of its own that the user-data-extension editor's formula field list (214) offers beside Double.
      Name = 83, SizedEnumeratedValue = 84,
      // Fields whose values are arrays of integers or of doubles (the scenario comparison's (191) collection tables, 202's outlet curves).
      IntArray = 86, DoubleArray = 87,
      ElementID = 88,
      ElementIdentifierLabel = 89,
      Measurement = 90,
      // A file path, a text type of its own that the SCADA data source form (190) compares as text.
      FilePath = 91,
      // A type the model builder (177) passes values of through unchanged.
      Unknown = 92,
      // Field kinds the model builder's field mapping page (179) offers as internal keys or skips.
      AutoNumber = 93,
      UserData = 94,
      Reserved = 95,
      ModelingElementMappingValue = 96,
      CalculatedValue = 97,
      // The FlexTable column the i-model publisher (128) lists its tables in.
      FlexTableType = 98,
      // Field kinds the logical-control editors (217) build definitions for, which no schema here gives a field:
      // quantities with units and references to choices.
      Quantity = 355, ChoiceReference = 356,
      // The result kind of a user-data-extension field that the InRoads drainage export (163) leaves out of its plain values.
      Result = 16301,
      // A label field (an element's label text), which the critical storm summary's sort (204) shows by its smart label as it does text.
      Label = 99,
      // The type the storm-sewer extreme flow setup collection field (202's EffSetupCollectionField), which wraps a stored collection field, reports.
      AnyType = 20201,
      // Support element references, which 202's field definition factory tells apart from plain references.
      SupportReference,
      // A composite field (a field made of other fields) and a localized text field, which 204's element editors tell apart.
      Composite = 204001, LocalizedString = 204002
      };

   }
