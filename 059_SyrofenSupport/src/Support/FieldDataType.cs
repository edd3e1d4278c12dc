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
      NullableInt = 11,
      DBNull = 12,
      Password = 13,
      FlexUnits = 14,
      Surrogate = 15,
      BinaryImageFilename = 16,
      View = 17,
      Custom = 18,

      // Other names the callers use for the types above.
      Int = Integer, Int32 = Integer, INTEGER = Integer, IntType = Integer, TypeInteger = Integer, Byte = Integer,
      Double = Real, Float = Real, Unitized = Real, UNITIZED = Real, TypeUnitizedDouble = Real,
      String = Text, STRING = Text, StringType = Text, TypeString = Text, SmallString = Text, PlainText = Text, TextFixed = Text,
      MultilineString = LongText, MEMO = LongText, memo = LongText, LargeString = LongText,
      TypeDate = DateTime,
      Bool = Boolean, TypeBoolean = Boolean,
      Blob = LongBinary, LargeBlob = LongBinary,
      ReferencedElementID = Referenced, ID = Referenced,
      TypeList = Collection,
      TimeType = DateTime, Binary = LongBinary, BooleanType = Boolean, kBoolean = Boolean, EnumerationType = Enumerated, Enumeration = Enumerated,
      Enum = Enumerated, TypeEnumString = Enumerated, HmEnumeration = Enumerated, Choice = Enumerated, CHOICE = Enumerated,

      // A type no stored field has.
      URL = 19,

      // Geometry, any other object, and more names for the types above.
      Geometry = 20, OBJECT = 21,
      DOUBLE = Real, DoubleType = Real, INT = Integer, DATE = DateTime, ENUM = Enumerated, LinkResultsSummaryCollection = Collection, Character = Text,
      BOOLEAN = Boolean, TEXT = Text, LongString = LongText, Decimal = Real,

      // A GUID field and a second kind of enumeration, each a type of its own.
      Guid = 22, EnumerationType2 = 23,
      // Other names the water model's field manager (138) uses: the second kind of enumeration, and a
      // list of element references.
      EnumeratedCustom = EnumerationType2, Element = ObjectIDReferenceCollection,

      // A calculation options id, and the plain double and int-keyed choice that DomainMultipleElementsEditorModelBase tells apart from unitized doubles and enumerated fields; no stored field has these.
      CalculationOptions = 24, TypeDouble = 25, TypeEnum = 26, Long = LongText, GenericPoint = Geometry, Reference = Referenced, CollectionDomain = Collection, Date = DateTime, List = Enumerated, IntReference = 27, DoubleReference = 28,

      // A collection of element id references, a type of its own; and more names for the types above.
      ObjectIDReferenceCollection = 29, ObjectIDReference = Referenced, ObjectReference = OBJECT, Domain = Referenced, Standard = Real, Numeric = Real, Time = DateTime,
      AliasSingle = Real, CollectionField = Collection, // the storm-sewer field manager's (139) names
      // Other names the mapping part (173) uses.
      Single = Real, DataField = 60, EnumerationString = Enumerated, NonLocalizedString = Text, ReferenceEnumeration = Referenced, Object = Referenced, GraphicMapElementIDCollection = Collection, Feature = Geometry,
      // Names the report sections (155) use: aliases, and the types that share a switch with Real or with another alias.
      Memo = LongText, StringMultiLine = LongText, Logical = Boolean, Selection = Enumerated, Table = Collection, Hyperlink = Collection, ChoiceByObject = OBJECT, ComboBoxByObject = Enumerated, UnitizedDouble = 30, MultiValueUnitizedDouble = 31, Matrix = 32, DoublePair = 33, Clusterboxed = 34,
      // Other names the mapping part (173) uses.
      LimitedText = Text,
      // Other names the mapping part's Support folder (173) uses; the numbered ones are types of their own that its switches tell apart.
      NumericField = Real, NullableInteger = NullableInt, DateTimeISO8601UTC = DateTime, StaticList = Collection,
      DomainDataSet = 70, Percentage = 71, SelectedItem = 72, Elevation = 73, Frequency = 74, StringCollection = 75, TrueFalse = 76, GenericInteger = 77,
      RichString = 78, PowerUnitizedEnumerated = 79, MutableChoice = 80, TimeOfDay = 81, PowerUnitizedDouble = 82,
      // An enumerated list shown through its labels, a type of its own that the change log's sort (147) tells apart; no change-log column has it.
      EnumMappedList = 85,
      // A type of its own that the user-data-extension editor's formula field list (214) offers beside Double.
      Name = 83, Complex = Collection, SizedEnumeratedValue = 84,
      // The pond model's (133) name for the calculation options type of its rating table columns.
      CalculationOption = CalculationOptions,
      // Fields whose values are arrays of integers or of doubles (the scenario comparison's (191) collection tables, 202's outlet curves).
      IntArray = 86, DoubleArray = 87,
      ElementID = 88,
      ElementIdentifierLabel = 89,
      Measurement = 90,
      };

   }
