/*
 * Provides the property-grid editing model for a single contour definition. Construction builds
 * the list of real-valued fields that can be contoured, then runs the contour-field handler so the
 * definition's field and units match the stored index. Picking a contour field through field 10
 * runs the same handler again. That handler retargets the unit and formatter of Maximum, Minimum,
 * Increment and IndexIncrement and raises UnitDimensionChanged. If nothing listens, a counter
 * records the missed notice, and UpdateUnitsIfNecessary replays it later. InitializeMinAndMax
 * fills the range from statistics, a scan of the field's values, or the CalculatedMinMax handler,
 * then derives both increments from that range.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
	/// <summary>
	/// Fields are exposed in a fixed index order, 0 to 12, set by InitializeFieldCollection, and
	/// InitializeFieldDefinitions reads them by those indexes.
	/// </summary>
	public class ContourDefinitionSingleElementEditorModel : SingleElementEditorModelBase
	{
		#region Fields

		/// <summary>
		/// Built lazily by the Fields property, so the first read of Fields creates all thirteen
		/// attribute models.
		/// </summary>
		private FieldCollection m_fields;
		private IDomainDataSet m_domainDataSet;

		/// <summary>
		/// Optional source of the contour field list. When it is set, InitializeContourFields skips
		/// its own search of element types.
		/// </summary>
		private InitializeFieldsDelegate m_fieldsInitializingDelegate;
		private InitializeFieldsList m_InitializeFieldsList;

		/// <summary>
		/// Cached by SelectionSetLabelField so the selection-set manager is asked for the label
		/// field at most once.
		/// </summary>
		private IField m_selectionSetLabelField;

		/// <summary>
		/// Parallel to m_contourFields: entry i carries a label as Key and the position i as Value,
		/// which is what ContourFieldIndex stores.
		/// </summary>
		private IList m_contourFieldChoices;
		private FieldCollection m_contourFields;

		/// <summary>
		/// Kept so ContourFieldIndex_ValueSet can change their type category and storage unit after
		/// they are created with Feet as the storage unit.
		/// </summary>
		private UnitChangingDisconnectedAttributeDefinition m_maximumAttributeDefinition;
		private UnitChangingDisconnectedAttributeDefinition m_minimumAttributeDefinition;
		private UnitChangingDisconnectedAttributeDefinition m_incrementAttributeDefinition;
		private UnitChangingDisconnectedAttributeDefinition m_indexIncrementAttributeDefinition;

		/// <summary>
		/// Matching field definitions, kept so the same handler can swap their numeric formatter.
		/// </summary>
		private UnitChangingFieldDefinition m_maximumFieldDefinition;
		private UnitChangingFieldDefinition m_minimumFieldDefinition;
		private UnitChangingFieldDefinition m_incrementFieldDefinition;
		private UnitChangingFieldDefinition m_indexIncrementFieldDefinition;

		/// <summary>
		/// Counts unit-dimension changes that were raised while UnitDimensionChanged had no
		/// subscribers; UpdateUnitsIfNecessary consumes it.
		/// </summary>
		private int m_unitDimensionChangedNoOpCounter;


		#endregion Fields

		#region Public

		/// <summary>
		/// When subscribed, this handler replaces the built-in statistics and value scan in
		/// InitializeMinAndMax and CalculateMinMax, and must return a two-element array of minimum
		/// then maximum.
		/// </summary>
		public event CalculateMinMaxDelegate CalculatedMinMax;
        /// <summary>
        /// Last known good line weight, used to restore the field when a non-positive value is
        /// entered. InitializeFieldDefinitions overwrites it with the element's current value.
        /// </summary>
        private double m_lineWeightValueLKG = 1.0;
        /// <summary>
        /// Last known good label height multiplier, used the same way for field 12.
        /// </summary>
        private double m_labelHeightMultiplierLKG = 1.0;


        /// <summary>
        /// Uses the built-in field discovery, since no initializing delegate or choice-list
        /// delegate is passed.
        /// </summary>
        public ContourDefinitionSingleElementEditorModel(object element, NumericPresentationManager npm, IDomainDataSet domainDataSet)
			: this(element, npm, domainDataSet, null, null) {}


		public ContourDefinitionSingleElementEditorModel(object element, NumericPresentationManager npm, IDomainDataSet domainDataSet,
			InitializeFieldsDelegate fieldsInitializingDelegate, InitializeFieldsList initializeFieldsList)
			: base("ContourDefinitionSingleElementEditorModel", npm, element)
		{
			// These must be stored before InitializeContourFields, which reads the data set and
			// delegates.
			m_domainDataSet = domainDataSet;
			m_fieldsInitializingDelegate = fieldsInitializingDelegate;
			m_InitializeFieldsList = initializeFieldsList;
			// Fills ContourFields and may rewrite ContourDefinition.ContourFieldIndex so it points
			// into the sorted list.
			InitializeContourFields();
			// Syncs ContourDefinition.ContourField and the four unit-bearing definitions with the
			// index just resolved, as if the user had picked it.
			ContourFieldIndex_ValueSet(this, EventArgs.Empty);
		}

		/// <summary>
		/// Carries the new type category, storage unit and formatter after the contour field
		/// changes.
		/// </summary>
		public event UnitDimensionChangedEventHandler UnitDimensionChanged;


		public ContourDefinition ContourDefinition
		{
			get { return (ContourDefinition)Element; }
		}


		public override string Label
		{
			get { return ContourDefinition.Label; }
		}


		/// <summary>
		/// Detaches the ValueSet handler added in InitializeFieldDefinitions before the base class
		/// releases its field definitions.
		/// </summary>
		public override void Dispose()
		{
			((ChoiceFieldDefinition)FieldDefinitionNamed("ContourFieldIndex")).ValueSet -= ContourFieldIndex_ValueSet;

			base.Dispose();
		}


		/// <summary>
		/// Initializes the contour definition Maximum and Minimum values by using GetValues on the Contour Field
		/// </summary>
		public void InitializeMinAndMax(bool estimate)
		{
			// The stored index is checked against the current list because it may have been set
			// before the list was built, or by a different list.
			int contourFieldIndex = ContourDefinition.ContourFieldIndex;
			
			// Out of range leaves Minimum, Maximum and both increments untouched.
			if (contourFieldIndex < 0 || contourFieldIndex >= ContourFields.Count)
			{
				return;
			}

			IField field = ContourFields[contourFieldIndex];
			int selectionSetID = ContourDefinition.ContourSelectionSet;
			double[] values = null;

			// The built-in calculation runs only when no CalculatedMinMax handler is attached.
			if (CalculatedMinMax == null)
			{
				if (field is IFieldStatistics)
				{
					// Result fields take their statistics per scenario, over the element types the
					// field's type supports, using the active scenario.
					if (field is IResultField)
					{
						int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
						StatisticType[] stats = new StatisticType[] { StatisticType.Minimum, StatisticType.Maximum };
						IDomainField df = (IDomainField)field;
						HmIDCollection ids = ((IResultFieldType)df.FieldType).SupportedDomainElementTypeIDs();

						// estimate picks the estimate call over the full statistics call; the same
						// minimum and maximum pair is requested either way.
						if (estimate)
						{
							values = ((IResultFieldStatistics)field).GetStatisticsEstimate(scenarioID, ids, stats, null);
						}
						else
						{
							values = ((IResultFieldStatistics)field).GetStatistics(scenarioID, ids, stats, null);
						}
					}
					else
					{
						values = ((IFieldStatistics)field).GetStatistics(new StatisticType[] { StatisticType.Minimum, StatisticType.Maximum });
					}
				}
				else
				{
					// Fields without statistics fall back to a scan of their current values.
					values = CalculateMinMax(field, selectionSetID);
				}
			}
			else
			{
				// The handler receives the selection set and the estimate flag, which the built-in
				// paths use only partly.
				values = CalculatedMinMax(field, selectionSetID, estimate);
			}

			// Every source is expected to return minimum at index 0 and maximum at index 1.
			double minimum = values[0];
			double maximum = values[1];

			// NaN, for example from a field with no values, becomes 0.0 so the increment
			// calculation receives numbers.
			ContourDefinition.Minimum = double.IsNaN(minimum) ? 0.0 : minimum;
			ContourDefinition.Maximum = double.IsNaN(maximum) ? 0.0 : maximum;
			// For example, a range of 0 to 100 gives an Increment of 2.0 (see CalculateIncrement)
			// and then an IndexIncrement of 10.0.
			ContourDefinition.Increment = CalculateIncrement(ContourDefinition.Minimum, ContourDefinition.Maximum);
			ContourDefinition.IndexIncrement = ContourDefinition.Increment * 5;
		}


		/// <summary>
		/// Returns true when a unit change was missed earlier and has now been replayed. It returns
		/// false when there was nothing pending.
		/// </summary>
		public bool UpdateUnitsIfNecessary()
		{
			// The counter is nonzero only when NotifyUnitDimensionChanged ran with no subscriber.
			if (UnitDimensionChangedNoOpCounter > 0)
			{
				try
				{
					// Passing in this, EmptyEventArgs will raise this event handler
					ContourFieldIndex_ValueSet(this, EventArgs.Empty);
				}
				finally
				{
					//While one would like to be clean, we've already updated format strings
					//so we don't want to try to continue refreshing fearing an exception from
					//a format string mix up
					UnitDimensionChangedNoOpCounter = 0;
				}
				// The counter is zero here even if the replay threw, because of the finally block.
				return true;
			}
			return false;
		}


		#endregion Public

		#region Protected

		/// <summary>
		/// Names of the ContourDefinition properties this model binds to.
		/// </summary>
		protected override string[] ElementProperties
		{
			get
			{
				return new string[] {
                    "Label", "ContourSelectionSet", "Minimum", "Maximum", "Increment", "IndexIncrement",
					"SmoothContours", "Color", "IndexColor", "Visible", "ContourFieldIndex",
					"LineWeight", "LabelHeightMultiplier"
				};
			}
		}

		/// <summary>
		/// Adds definitions in display order rather than Fields index order. Fields 0 to 5 and 7 to
		/// 10 get the label category, and fields 6, 11 and 12 get the initial-offset category at
		/// the end.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IField field = null;

			//field 0
			field = Fields[0];
			field.Category = TextManager.Current["LabelFieldCategory"];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			
			//field 1
			field = Fields[1];
			field.Category = TextManager.Current["LabelFieldCategory"];
			// The selection-set picker lists entries built by GetContourSelectionSetChoices, shows
			// each Key and stores its integer Value.
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetContourSelectionSetChoices;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

			//field 2
			field = Fields[2];
			field.Category = TextManager.Current["LabelFieldCategory"];
			// Kept in a property so ContourFieldIndex_ValueSet can swap its formatter when the
			// contour field changes units.
			MaximumFieldDefinition = new UnitChangingFieldDefinition(this, field, field.Name);
			FieldDefinitions.Add(MaximumFieldDefinition);

			//field 3
			field = Fields[3];
			field.Category = TextManager.Current["LabelFieldCategory"];
			MinimumFieldDefinition = new UnitChangingFieldDefinition(this, field, field.Name);
			FieldDefinitions.Add(MinimumFieldDefinition);

			//field 4
			field = Fields[4];
			field.Category = TextManager.Current["LabelFieldCategory"];
			IncrementFieldDefinition = new UnitChangingFieldDefinition(this, field, field.Name);
			FieldDefinitions.Add(IncrementFieldDefinition);

			//field 5
			field = Fields[5];
			field.Category = TextManager.Current["LabelFieldCategory"];
			IndexIncrementFieldDefinition = new UnitChangingFieldDefinition(this, field, field.Name);
			FieldDefinitions.Add(IndexIncrementFieldDefinition);

			//field 7
			field = Fields[7];
			field.Category = TextManager.Current["LabelFieldCategory"];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

			//field 8
			field = Fields[8];
			field.Category = TextManager.Current["LabelFieldCategory"];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

			//field 9
			field = Fields[9];
			field.Category = TextManager.Current["LabelFieldCategory"];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

			//field 10
			field = Fields[10];
			field.Category = TextManager.Current["LabelFieldCategory"];
			// The contour-field picker stores the position in ContourFields. ValueSet reruns the
			// unit retargeting each time a new field is chosen.
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetContourFieldChoices;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += 
                new EventHandler(ContourFieldIndex_ValueSet);

            //field 6
            field = Fields[6];
			// Field 6 is added after field 10 so it appears with LineWeight and
			// LabelHeightMultiplier in the second category.
			field.Category = TextManager.Current["InitialOffsetFieldCategory"];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

			//field 11
			field = Fields[11];
			field.Category = TextManager.Current["InitialOffsetFieldCategory"];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            // Seeds the last known good value from the bound value, which is read as a string in
            // the current culture.
            this.m_lineWeightValueLKG = double.Parse(
                (string)((IBindingFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Value,
                CultureInfo.CurrentCulture);

            //field 12
            field = Fields[12];
			field.Category = TextManager.Current["InitialOffsetFieldCategory"];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            this.m_labelHeightMultiplierLKG = double.Parse(
                (string)((IBindingFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Value,
                CultureInfo.CurrentCulture);
		}
        /// <summary>
        /// Rejects non-positive LineWeight and LabelHeightMultiplier by writing the last accepted
        /// value back; accepted values become the new fallback.
        /// </summary>
        protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
        {
            // The base handling runs first, so the rejected value is already set before it is
            // overwritten here.
            base.HandleValueSet(afielddefinitionbase);
            switch(afielddefinitionbase.Name)
            {
                case "LineWeight":
                {
                    double temp = double.Parse(
                        (string)((IBindingFieldDefinition)afielddefinitionbase).Value,
                        CultureInfo.CurrentCulture);
                    // For example, entering 0 or -2 restores the previous value, such as 1.0, and
                    // returns without updating the fallback.
                    if (temp <= 0)
                    {
                        ((IBindingFieldDefinition)afielddefinitionbase).Value =
                            this.m_lineWeightValueLKG.ToString(CultureInfo.CurrentCulture);
                        return;
                    }
                    // Only strictly positive values get here, so the fallback stays positive as
                    // long as the initial value is positive.
                    this.m_lineWeightValueLKG = temp;
                    break;
                }
                case "LabelHeightMultiplier":
                {
                    double temp = double.Parse(
                        (string)((IBindingFieldDefinition)afielddefinitionbase).Value,
                        CultureInfo.CurrentCulture);
                    if (temp <= 0)
                    {
                        ((IBindingFieldDefinition)afielddefinitionbase).Value =
                            this.m_labelHeightMultiplierLKG.ToString(CultureInfo.CurrentCulture);
                        return;
                    }
                    this.m_labelHeightMultiplierLKG = temp;
                    break;
                }
            }
        }

		#endregion Protected

		#region Accessors

		/// <summary>
		/// Lazy, so any code that touches Fields, including InitializeFieldDefinitions, creates the
		/// attribute models on first use.
		/// </summary>
		private FieldCollection Fields
		{
			get
			{
				if (m_fields == null)
				{
					InitializeFieldCollection();
				}

				return m_fields;
			}
		}


		private IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; }
		}


		private ISelectionSetManager SelectionSetManager
		{
			get { return DomainDataSet.SelectionSetManager; }
		}


		/// <summary>
		/// The selection-set Label field, whose values map each selection set ID to its label.
		/// </summary>
		private IField SelectionSetLabelField
		{
			get
			{
				if (m_selectionSetLabelField == null)
				{
					m_selectionSetLabelField = SelectionSetManager.ModelingElementField("Label");
				}

				return m_selectionSetLabelField;
			}
		}


		/// <summary>
		/// List shown by the contour-field picker; entry positions match ContourFields.
		/// </summary>
		private IList ContourFieldChoices
		{
			get { return m_contourFieldChoices; }
			set { m_contourFieldChoices = value; }
		}


		/// <summary>
		/// Sorted by label on the built-in path. ContourDefinition.ContourFieldIndex is an index
		/// into this collection.
		/// </summary>
		public FieldCollection ContourFields
		{
			get { return m_contourFields; }
			set { m_contourFields = value; }
		}

		/// <summary>
		/// These four are assigned by the New...AttributeDefinition methods, and
		/// ContourFieldIndex_ValueSet reads them, so the fields must be built before that handler
		/// can run.
		/// </summary>
		private UnitChangingDisconnectedAttributeDefinition MinimumAttributeDefinition
		{
			get { return m_minimumAttributeDefinition; }
			set { m_minimumAttributeDefinition = value; }
		}

		private UnitChangingDisconnectedAttributeDefinition MaximumAttributeDefinition
		{
			get { return m_maximumAttributeDefinition; }
			set { m_maximumAttributeDefinition = value; }
		}

		private UnitChangingDisconnectedAttributeDefinition IncrementAttributeDefinition
		{
			get { return m_incrementAttributeDefinition; }
			set { m_incrementAttributeDefinition = value; }
		}

		private UnitChangingDisconnectedAttributeDefinition IndexIncrementAttributeDefinition
		{
			get { return m_indexIncrementAttributeDefinition; }
			set { m_indexIncrementAttributeDefinition = value; }
		}

		private UnitChangingFieldDefinition MinimumFieldDefinition
		{
			get { return m_minimumFieldDefinition; }
			set { m_minimumFieldDefinition = value; }
		}

		private UnitChangingFieldDefinition MaximumFieldDefinition
		{
			get { return m_maximumFieldDefinition; }
			set { m_maximumFieldDefinition = value; }
		}

		private UnitChangingFieldDefinition IncrementFieldDefinition
		{
			get { return m_incrementFieldDefinition; }
			set { m_incrementFieldDefinition = value; }
		}

		private UnitChangingFieldDefinition IndexIncrementFieldDefinition
		{
			get { return m_indexIncrementFieldDefinition; }
			set { m_indexIncrementFieldDefinition = value; }
		}

		/* No setter because you're the boss */
		private InitializeFieldsDelegate FieldsInitializingDelegate
		{
			// Read-only here. The constructor is the only place the delegate is set.
			get { return m_fieldsInitializingDelegate; }
		}

		private InitializeFieldsList InitializeFieldsList
		{
			get { return m_InitializeFieldsList; }
		}


		/// <summary>
		/// Nonzero means at least one unit change went unannounced; see NotifyUnitDimensionChanged.
		/// </summary>
		private int UnitDimensionChangedNoOpCounter
		{
			get { return m_unitDimensionChangedNoOpCounter; }
			set { m_unitDimensionChangedNoOpCounter = value; }
		}

		#endregion Accesors

		#region Private

		/// <summary>
		/// Built-in fallback for fields without statistics: one pass over the values, keeping the
		/// running minimum and maximum.
		/// </summary>
		private double[] CalculateMinMax(IField afield, int selectionSetId)
		{
			double minValue = 0.0;
			double maxValue = 0.0;
			double[] returnval = new double[2];

			if (CalculatedMinMax == null)
			{
				// Result fields are not scanned here, so such a field without statistics yields 0
				// and 0.
				if (!(afield is IResultField))
				{
					IHmIDToDoubleDictionary collection = (IHmIDToDoubleDictionary)afield.GetValues();
					IHmIDToDoubleDictionaryEnumerator enumerator = collection.GetEnumerator();

					// An empty collection leaves both bounds at 0.0.
					if (enumerator.MoveNext())
					{
						minValue = maxValue = enumerator.DoubleValue;

						// The first value seeds both bounds, so later values only need comparing
						// against them.
						while (enumerator.MoveNext())
						{
							double value = enumerator.DoubleValue;

							// A value below the minimum cannot also be above the maximum, since
							// the minimum never exceeds the maximum, so else-if is enough.
							if (value < minValue)
							{
								minValue = value;
							}
							else if (value > maxValue)
							{
								maxValue = value;
							}
						}
					}
				}
				// Minimum goes at index 0 and maximum at index 1, the order InitializeMinAndMax
				// reads.
				returnval[0] = minValue;
				returnval[1] = maxValue;
			}
			else
			{
				// Here the handler is always called with estimate set to false.
				returnval = CalculatedMinMax(afield, selectionSetId, false);
			}

			return returnval;
		}


		private IList GetContourFieldChoices(IFieldDefinition fieldDefinition, int id)
		{
			return ContourFieldChoices;
		}


		/// <summary>
		/// Builds the selection-set choices, with fixed entries first and then each selection set
		/// by label.
		/// </summary>
		private IList GetContourSelectionSetChoices(IFieldDefinition fieldDefinition, int id)
		{
			ArrayList ssicl = new ArrayList();

			// ID 0 means all elements. The negative IDs below mark "all but" variants and are
			// offered only when the matching element types exist.
			ssicl.Add(new DictionaryEntryEx(TextManager.Current["allElements"], 0));
			bool hasIsoValves = DomainDataSet.DomainDataSetType().DomainElementTypeExists((int)DomainElementType.PressureIsolationValveElementManager);
			bool hasSpots = DomainDataSet.DomainDataSetType().DomainElementTypeExists((int)DomainElementType.IdahoSpotElevationElementManager);

			if (hasSpots)
			{
				ssicl.Add(new DictionaryEntryEx(TextManager.Current["hma.AllElementsWithoutSpots"], -1));
			}

			if (hasIsoValves)
			{
				ssicl.Add(new DictionaryEntryEx(TextManager.Current["hma.AllElementsWithoutIsoValves"], -2));
			}

			// -3 is offered only when both excluded types exist, since otherwise it would match -1
			// or -2.
			if (hasSpots && hasIsoValves)
			{
				ssicl.Add(new DictionaryEntryEx(TextManager.Current["hma.AllElementsWithoutSpotsOrIsoValves"], -3));
			}

			// Marks where the fixed entries end, so sorting leaves them at the top.
			int numberOfDefaultChoices = ssicl.Count;

			// Each selection set is listed by its label, with its ID as the stored value.
			IHmIDToObjectDictionary mydho = (IHmIDToObjectDictionary)SelectionSetLabelField.GetValues();
			IHmIDToObjectDictionaryEnumerator myIterator = mydho.GetEnumerator();

			while (myIterator.MoveNext())
			{
				ssicl.Add(new DictionaryEntryEx(myIterator.Value, myIterator.Int32Key));
			}

			// Sorts only the appended selection sets, using the string-key comparer.
			if (ssicl.Count > numberOfDefaultChoices)
			{
				ssicl.Sort(numberOfDefaultChoices, ssicl.Count - numberOfDefaultChoices, new StringKeyDictionaryEntryExComparer());
			}

			return ssicl;
		}


		/// <summary>
		/// Resolves which fields can be contoured and where the current contour field sits among
		/// them.
		/// </summary>
		private void InitializeContourFields()
		{
			if (FieldsInitializingDelegate == null)
			{
				// Only point and polyline element types contribute fields on this path; other
				// shape types are skipped.
				DomainElementTypeCollection dtc = DomainDataSet.DomainDataSetType().DomainElementTypes(false);
				IList gettableElementTypeIDs = (new ArrayList(dtc.Count));

				for (int i = 0; i < dtc.Count; i++)
				{
					IDomainElementType myDomainElementType = dtc[i];

					switch (myDomainElementType.DomainElementShapeType())
					{
						case DomainElementShapeType.Point:
						{
							gettableElementTypeIDs.Add(myDomainElementType.Id);
							break;
						}
						
						case DomainElementShapeType.Polyline:
						{
							gettableElementTypeIDs.Add(myDomainElementType.Id);
							break;
						}
					}
				}

				// One manager per kept element type. The union of their fields is then narrowed to
				// real-valued fields.
				IModelingElementManager[] fieldHolders = new IModelingElementManager[gettableElementTypeIDs.Count];

				for (int i = 0; i < gettableElementTypeIDs.Count; i++)
				{
					fieldHolders[i] = DomainDataSet.DomainElementManager((int)gettableElementTypeIDs[i]);
				}

				ContourFields = FieldLibrary.GetFieldsUnion(fieldHolders, true);
				ContourFields = FieldLibrary.GetFilteredFields(ContourFields, FieldDataType.Real);

				// Sort
				string[] keyArray = new string[ContourFields.Count];
				IField[] valueArray = new IField[ContourFields.Count];

				for (int i = 0; i < ContourFields.Count; i++)
				{
					keyArray[i] = ContourFields[i].Label;
					valueArray[i] = ContourFields[i];
				}

				// Array.Sort with a key array reorders the field array in step, so the fields end
				// up ordered by label.
				Array.Sort(keyArray, valueArray);

				// Rebuilt from the sorted array so that positions in ContourFields match the
				// choice values added below.
				ContourFields = new FieldCollection(valueArray);

				ContourFieldChoices = new ArrayList(ContourFields.Count);

				for (int i = 0; i < ContourFields.Count; i++)
				{
					// The choice value is the position i, which is what ContourFieldIndex stores.
					ContourFieldChoices.Add(new DictionaryEntryEx(ContourFields[i].Label, i));

					// Matches by name so the stored index follows the field into its new sorted
					// position; with no match the index keeps its old value.
					if (ContourDefinition.ContourField != null && ContourFields[i].Name == ContourDefinition.ContourField.Name)
					{
						ContourDefinition.ContourFieldIndex = i;
					}
				}
			}
			else
			{
				// The delegate returns the field collection and the matching index together; the
				// choices come from a separate delegate and must line up with that collection.
				int fieldIndex = 0;
				ContourFields = FieldsInitializingDelegate(ContourDefinition.ContourField, out fieldIndex);
				ContourDefinition.ContourFieldIndex = fieldIndex;
				ContourFieldChoices = InitializeFieldsList();
			}
		}


		/// <summary>
		/// Order matters: InitializeFieldDefinitions addresses these by index (2 is Maximum, 3 is
		/// Minimum, 10 is ContourFieldIndex, 11 is LineWeight, 12 is LabelHeightMultiplier).
		/// </summary>
		private void InitializeFieldCollection()
		{
			m_fields = new FieldCollection(12);

			Fields.Add(new ObjectAttributeModel(NewLabelAttributeDefinition(), Element, "Label"));
			Fields.Add(new ObjectAttributeModel(NewContourSelectionSetAttributeDefinition(), Element, "ContourSelectionSet"));
			Fields.Add(new ObjectAttributeModel(NewMaximumAttributeDefinition(), Element, "Maximum"));
			Fields.Add(new ObjectAttributeModel(NewMinimumAttributeDefinition(), Element, "Minimum"));
			Fields.Add(new ObjectAttributeModel(NewIncrementAttributeDefinition(), Element, "Increment"));
			Fields.Add(new ObjectAttributeModel(NewIndexIncrementAttributeDefinition(), Element, "IndexIncrement"));
			Fields.Add(new ObjectAttributeModel(NewSmoothContoursAttributeDefinition(), Element, "SmoothContours"));
			Fields.Add(new ObjectAttributeModel(NewColorAttributeDefinition(), Element, "Color"));
			Fields.Add(new ObjectAttributeModel(NewIndexColorAttributeDefinition(), Element, "IndexColor"));
			Fields.Add(new ObjectAttributeModel(NewVisibleAttributeDefinition(), Element, "Visible"));
			Fields.Add(new ObjectAttributeModel(NewContourFieldIndexAttributeDefinition(), Element, "ContourFieldIndex"));
			Fields.Add(new ObjectAttributeModel(NewLineWeightAttributeDefinition(), Element, "LineWeight"));
			Fields.Add(new ObjectAttributeModel(NewLabelHeightMultiplierAttributeDefinition(), Element, "LabelHeightMultiplier"));
		}


		private IAttributeDefinition NewLabelAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("Label",
				typeof(string),
				string.Empty,
				Unit.None,
				ChoiceValidaterFactory.Current.None(),
				"ContourDefinitionLabel",
				string.Empty,
				"ContourDefinitionLabel_Notes",
				string.Empty);
		}


		/// <summary>
		/// Holds a position in ContourFields rather than the field itself, defaulting to 0.
		/// </summary>
		private IAttributeDefinition NewContourFieldIndexAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("ContourFieldIndex",
				typeof(int),
				string.Empty,
				Unit.None,
				ChoiceValidaterFactory.Current.None(),
				"ContourDefinitionContourFieldIndex",
				string.Empty,
				"ContourDefinitionContourFieldIndex_Notes",
				0);
		}


		private IAttributeDefinition NewContourSelectionSetAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("ContourSelectionSet",
				typeof(int),
				string.Empty,
				Unit.None,
				ChoiceValidaterFactory.Current.None(),
				"ContourDefinitionContourSelectionSet",
				string.Empty,
				"ContourDefinitionContourSelectionSet_Notes",
				0);
		}


		private IAttributeDefinition NewMaximumAttributeDefinition()
		{
			// Starts as a length in feet and is stored in a property so the contour field's unit
			// can replace it later; Minimum, Increment and IndexIncrement follow the same pattern.
			MaximumAttributeDefinition = new UnitChangingDisconnectedAttributeDefinition(
				"Maximum",
				typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
				Unit.Feet,
				ChoiceValidaterFactory.Current.None(),
				"ContourDefinitionMaximum",
				string.Empty,
				"ContourDefinitionMaximum_Notes",
				0.0);

			return MaximumAttributeDefinition;
		}


		private IAttributeDefinition NewMinimumAttributeDefinition()
		{
			MinimumAttributeDefinition = new UnitChangingDisconnectedAttributeDefinition(
				"Minimum",
				typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
				Unit.Feet,
				ChoiceValidaterFactory.Current.None(),
				"ContourDefinitionMinimum",
				string.Empty,
				"ContourDefinitionMinimum_Notes",
				0.0);

			return MinimumAttributeDefinition;
		}


		private IAttributeDefinition NewIncrementAttributeDefinition()
		{
			// Unlike Maximum and Minimum, both increments are validated as strictly positive.
			IncrementAttributeDefinition = new UnitChangingDisconnectedAttributeDefinition(
				"Increment",
				typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
				Unit.Feet,
				NumericRangeValidater.StrictlyPositive(),
				"ContourDefinitionIncrement",
				string.Empty,
				"ContourDefinitionIncrement_Notes",
				0.0);

			return IncrementAttributeDefinition;
		}


		private IAttributeDefinition NewIndexIncrementAttributeDefinition()
		{
			IndexIncrementAttributeDefinition = new UnitChangingDisconnectedAttributeDefinition(
				"IndexIncrement",
				typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
				Unit.Feet,
				NumericRangeValidater.StrictlyPositive(),
				"ContourDefinitionIndexIncrement",
				string.Empty,
				"ContourDefinitionIndexIncrement_Notes",
				0.0);

			return IndexIncrementAttributeDefinition;
		}

		private IAttributeDefinition NewLineWeightAttributeDefinition()
		{
			// Unitless numbers with a default of 1.0; HandleValueSet also rejects values that are
			// not above zero.
			return new DisconnectedAttributeDefinition("LineWeight",
				typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Number),
				Unit.UnitlessUnit,
				ChoiceValidaterFactory.Current.None(),
				"ContourDefinitionLineWeight",
				string.Empty,
				"ContourDefinitionLineWeight_Notes",
				1.0);
		}


		private IAttributeDefinition NewLabelHeightMultiplierAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("LabelHeightMultiplier",
				typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Number),
				Unit.UnitlessUnit,
				ChoiceValidaterFactory.Current.None(),
				"ContourDefinitionLabelHeightMultiplier",
				string.Empty,
				"ContourDefinitionLabelHeightMultiplier_Notes",
				1.0);
		}


		private IAttributeDefinition NewSmoothContoursAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("SmoothContours",
				typeof(bool),
				string.Empty,
				Unit.None,
				ChoiceValidaterFactory.Current.None(),
				"ContourDefinitionSmoothContours",
				string.Empty,
				"ContourDefinitionSmoothContours_Notes",
				false);
		}


		private IAttributeDefinition NewColorAttributeDefinition()
		{
			// Both colors default to DrawingColor(0, 0, 0, 255).
			return new DisconnectedAttributeDefinition("Color",
				typeof(DrawingColor),
				string.Empty,
				Unit.None,
				ChoiceValidaterFactory.Current.None(),
				"ContourDefinitionColor",
				string.Empty,
				null,
				new DrawingColor(0, 0, 0, 255));
		}

		private IAttributeDefinition NewIndexColorAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("IndexColor",
				typeof(DrawingColor),
				string.Empty,
				Unit.None,
				ChoiceValidaterFactory.Current.None(),
				"ContourDefinitionIndexColor",
				string.Empty,
				null,
				new DrawingColor(0, 0, 0, 255));
		}


		private IAttributeDefinition NewVisibleAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("Visible",
				typeof(bool),
				string.Empty,
				Unit.None,
				ChoiceValidaterFactory.Current.None(),
				"ContourDefinitionVisible",
				string.Empty,
				null,
				true);
		}

		/// <summary>
		/// Changes the stored meaning of the value (category and storage unit) and also how the
		/// field displays it (formatter).
		/// </summary>
		private void UpdateUnits(UnitChangingDisconnectedAttributeDefinition attributeDefinition, UnitChangingFieldDefinition fieldDefinition,
			string typeCategory, Unit storageUnit, NumericFormatter numericFormatter)
		{
			attributeDefinition.SetTypeCategory(typeCategory);
			attributeDefinition.SetStorageUnit(storageUnit);
			fieldDefinition.SetNumericFormatter(numericFormatter);
		}


		/// <summary>
		/// With a subscriber the change is delivered at once. Without one, only a count is kept, so
		/// UpdateUnitsIfNecessary can replay the change from the current contour field.
		/// </summary>
		private void NotifyUnitDimensionChanged(UnitDimensionChangedEventArgs e)
		{
			if (UnitDimensionChanged != null)
			{
				UnitDimensionChanged(this, e);
			}
			else
			{
				// If anyone has needed to swap dimensions while
				// they weren't looking you should let them know
				UnitDimensionChangedNoOpCounter++;
			}
		}
		#endregion Private


		#region Handlers

		/// <summary>
		/// ContourFieldIndex handler. Sets the internal contour field and resets labelling units.
		/// </summary>
		private void ContourFieldIndex_ValueSet(object sender, EventArgs e)
		{
			// Runs at construction, when field 10 changes, and from UpdateUnitsIfNecessary.
			int contourFieldIndex = ContourDefinition.ContourFieldIndex;

			// An index outside the list clears the contour field but leaves the units of the four
			// value fields as they were.
			if (contourFieldIndex < 0 || contourFieldIndex >= ContourFields.Count)
			{
				ContourDefinition.ContourField = null;
				return;
			}

			// Contour fields are expected to be domain fields that also carry a storage unit, as
			// the casts below require.
			IDomainField contourField = (IDomainField)ContourFields[contourFieldIndex];

			ContourDefinition.ContourField = contourField;
			// The lower-cased formatter name serves as the type category for all four value
			// attributes.
			string typeCategory = contourField.FieldType.NumericFormatterName.ToLowerInvariant();
			Unit unit = Unit.FromIndex(((IUnitizedField)contourField).StorageUnitIndex);
			// The formatter comes from this model's presentation manager, so the four fields
			// display in the current presentation units for that field type.
			NumericFormatter numericFormatter = NumericPresentationManager[contourField.FieldType.NumericFormatterName];

			// All four get the same unit, so Minimum, Maximum and the increments stay comparable.
			UpdateUnits(MaximumAttributeDefinition, MaximumFieldDefinition, typeCategory, unit, numericFormatter);
			UpdateUnits(MinimumAttributeDefinition, MinimumFieldDefinition, typeCategory, unit, numericFormatter);
			UpdateUnits(IncrementAttributeDefinition, IncrementFieldDefinition, typeCategory, unit, numericFormatter);
			UpdateUnits(IndexIncrementAttributeDefinition, IndexIncrementFieldDefinition, typeCategory, unit, numericFormatter);
			// Raised last, after all four definitions are updated, so listeners see a consistent
			// state.
			NotifyUnitDimensionChanged(new UnitDimensionChangedEventArgs(typeCategory, unit, numericFormatter));
		}


		/// <summary>
		/// Picks an increment of about a fiftieth to a hundredth of the range, stepped to a rounded
		/// value. For example, a range of 100 uses the larger table: log10 gives 2, leading digit
		/// 1, table value 0.2, so 100 × 0.2 × 0.1 = 2.0.
		/// </summary>
		private double CalculateIncrement(double min, double max)
		{
			double difference = Math.Abs(max - min);

			// A zero range, including 0 to 0 after NaN replacement, gives 1.0 and avoids taking
			// log10 of zero.
			if (difference == 0)
			{
				return 1.0;
			}

			/* The 1st/smaller array is used when 10 <= difference <= 195 and
			 * difference is divisible by 4 but not divisible by 5 */
			double[] incrementTableSmallerIncrementValues = new double[] {   .2, .4, .4, .4, .4,   .8,   .8,   .8,   .8,   .8 };
			// Both tables are indexed by the leading digit minus one, from 1 to 9. Index 9 (digit
			// 10) is reached when countRange is exactly 0 or a negative whole number.
			double[] incrementTableLargerIncrementValues = new double[] {    .2, .5, .5, .5, .5,  1.0,  1.0,  1.0,  1.0,  1.0 };
			double[] incrementTable;

			// The cast truncates, so for example 48.7 is tested as 48, which is a multiple of 4
			// and not of 5, and so takes the smaller table.
			if (difference >= 10 && difference <= 195 && (int)difference % 4 == 0 && (int)difference % 5 != 0)
			{
				incrementTable = incrementTableSmallerIncrementValues;
			}
			else
			{
				incrementTable = incrementTableLargerIncrementValues;
			}

			// countRange is the decimal order of magnitude of the range, from which the leading
			// digit and the power of ten are separated.
			double countRange = Math.Log10(difference);

			double fractionalItemToTest;

			// For positive logs, the fractional part gives the mantissa directly, for example
			// log10(48) ≈ 1.681 gives 0.681.
			if (countRange > 0.0)
			{
				fractionalItemToTest = countRange - Math.Floor(countRange);
			}
			else
			{
				// For logs at or below zero, this maps into (0, 1]. For example, a range of 0.25
				// gives about -0.602 + 0 + 1 = 0.398, and a range of 1 gives 1.0.
				fractionalItemToTest = countRange + Math.Floor(Math.Abs(countRange)) + 1.0;
			}

			// 10 raised to the fractional part gives the leading digit. For example, 10^0.681 ≈
			// 4.8 gives 4, and 10^0.398 ≈ 2.5 gives 2.
			int testScore = (int)Math.Floor((Math.Pow(10, fractionalItemToTest)));
			// Positive logs keep their floor; others drop one more to offset the +1 above. For
			// example, a range of 0.25 gives floor(-0.602) - 1 = -2.
			double exponent = Math.Floor(countRange) - (countRange > 0.0 ? 0 : 1);
			// For a range of 48, this is 10^1 × 0.4 = 4. For a range of 0.25, it is 10^-2 × 0.5 =
			// 0.005.
			double multiplierCandidate = Math.Pow(10, exponent) * incrementTable[testScore - 1];

			// The final tenth gives 0.4 for a range of 48 and 0.0005 for a range of 0.25.
			return 0.1 * multiplierCandidate;
		}


		#endregion Handlers
	}
}
