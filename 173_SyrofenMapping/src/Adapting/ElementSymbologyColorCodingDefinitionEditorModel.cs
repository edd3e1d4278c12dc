/*
 * Edits a color-coding symbology definition and builds its color mappings. Field definitions for
 * Min, Max, Steps, the above-range color and size, the coding options and optional transparency
 * are bound to the current definition. CalculateRange reads the field chosen in "FieldName", gets
 * its minimum and maximum either from a statistics interface or from a scan of its values, and
 * writes them into the Min and Max definitions. InitializeColorMaps then switches on the field's
 * data type to fill the ColorMappingManager from a five-color palette, and ramps between colors
 * when there are more mappings than palette entries. Instances that also implement
 * IPropertyGridEditorModel get no palette and no Min/Max definitions; instead they hook
 * selection-set and transparency changes so the coloring is refreshed. CaptureState must run
 * before RestoreState, because RestoreState writes back the snapshot CaptureState took.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Library;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Mapping.Adapting
{
	/// <summary>
	/// The CurrentElementSymbology is treated throughout as an
	/// ElementSymbologyColorCodingDefinition and the ListManager as an
	/// ElementSymbologyColorCodingDefinitionManager; the casts throw or yield null if either is
	/// some other type.
	/// </summary>
	public class ElementSymbologyColorCodingDefinitionEditorModel : ElementSymbologyDefinitionEditorModel
	{
		#region Fields
		/// <summary>
		/// Detached copy of the definition's settings made by CaptureState; RestoreState reads it,
		/// so it is null until CaptureState has run once.
		/// </summary>
		private ElementSymbologyColorCodingDefinition m_CapturedColorCodingState;
		/// <summary>
		/// Palette that every Initialize*ColorMap method indexes into; it is filled only by
		/// InitializeDefaultColors, which the constructor skips for property-grid instances.
		/// </summary>
		private ArrayList m_DefaultInitializedColors;
		/// <summary>
		/// Decides whether a Transparency definition and its change handler are added, and is
		/// passed on to each property editor model this model creates.
		/// </summary>
		private bool m_SupportsTransparency;
		/// <summary>
		/// When true, FieldName is read-only and FilterAvailableFields offers only the depth and
		/// velocity result fields.
		/// </summary>
		private bool m_isMeshReadOnlyState;
		#endregion

		#region Constructor
        /// <summary>
        /// Runs the seven-argument constructor first, so every field definition exists before
        /// FieldName is looked up here and its read-only state is set from the flag.
        /// </summary>
        public ElementSymbologyColorCodingDefinitionEditorModel(
            Syrofen.Framework.Manager.IElementListManager listManager,
            string name,
            Syrofen.Framework.Application.IDomainApplicationModel domainApplicationModel,
            int position,
			IFeatureAnnotationManager featureManager,
            ElementSymbologyManagerCollection amanagerCollection,
            bool supportsTransparency,
            bool isMeshReadOnlyState)
            : this(listManager,
            name,
            domainApplicationModel,
            position,
            featureManager,
            amanagerCollection,
            supportsTransparency)
        {
            m_isMeshReadOnlyState = isMeshReadOnlyState;
            FieldDefinitionBase fieldNameDef = FieldDefinitionNamed("FieldName") as FieldDefinitionBase;
            if (fieldNameDef != null)
            {
                fieldNameDef.ReadOnly = m_isMeshReadOnlyState;
            }
        }


        /// <summary>
        /// The transparency flag is stored before LazyInitializeFieldDefinitions and
        /// LazyInitializeEvents run, because both of them read it.
        /// </summary>
        public ElementSymbologyColorCodingDefinitionEditorModel(
            Syrofen.Framework.Manager.IElementListManager listManager,
            string name,
            Syrofen.Framework.Application.IDomainApplicationModel domainApplicationModel,
            int position,
			IFeatureAnnotationManager featureManager,
            ElementSymbologyManagerCollection amanagerCollection,
            bool supportsTransparency)
            : base(listManager,
            name,
            domainApplicationModel,
            position,
            featureManager,
            amanagerCollection)
		{			

			m_SupportsTransparency = supportsTransparency;
            // A property-grid instance gets no palette, so DefaultInitializedColors stays null for
            // it.
            if (!(this is Syrofen.Framework.Adapting.IPropertyGridEditorModel))
			{
				InitializeDefaultColors();
			}
			// Field definitions come before events: LazyInitializeEvents looks up the Transparency
			// definition that LazyInitializeFieldDefinitions adds.
			LazyInitializeFieldDefinitions();
			LazyInitializeEvents();
		}
		#endregion

		#region Publics

        /// <summary>
        /// Uses an as-cast, so it returns through a null reference and throws if the current
        /// symbology is not a color-coding definition.
        /// </summary>
        public ColorMappingManager ColorMappingManager
        {
            get { return (CurrentElementSymbology as ElementSymbologyColorCodingDefinition).ColorMappingManager; }
        }

        /// <summary>
        /// Each read builds a new property editor model from this model's list manager, name,
        /// position, managers and transparency flag, so callers should keep the instance they got
        /// rather than read the property again.
        /// </summary>
        public override Syrofen.Framework.Adapting.IPropertyGridEditorModel PropertyEditorModel
        {
            get
            {
                return new ElementSymbologyColorCodingDefinitionPropertyEditorModel(
                    (Syrofen.Framework.Manager.IElementListManager)ListManager,
                    Name,
                    DomainApplicationModel,
                    Position,
                    this.FeatureAnnotationManager,
                    ElementSymbologyManagerCollection,
                    m_SupportsTransparency);
            }
        }

        /// <summary>
        /// Resolves the selected field through the list manager, rebuilds the scope's selected IDs,
        /// and asks the field for minimum and maximum in the narrowest way it supports. The
        /// estimate flag matters only for result fields. The two values are written to the Min and
        /// Max definitions with NaN replaced by zero; for example, a result of [NaN, 12.5] sets Min
        /// to 0.0 and Max to 12.5.
        /// </summary>
        public virtual void CalculateRange(bool estimate)
        {
            ElementSymbologyColorCodingDefinitionManager lm = (ElementSymbologyColorCodingDefinitionManager)ListManager;
            ElementSymbologyColorCodingDefinition element = (ElementSymbologyColorCodingDefinition)CurrentElementSymbology;
            Syrofen.Framework.Support.FieldNameProperties fieldNameProperties = null;
            // The FieldName binding must hold a FieldNameProperties; the field is then looked up
            // for the element type of the current definition.
            fieldNameProperties = (Syrofen.Framework.Support.FieldNameProperties)((FieldDefinitionNamed("FieldName") as Syrofen.Framework.Adapting.IBindingFieldDefinition).Value);
            IField field = lm.FieldAt(fieldNameProperties, DomainElementManager(element.ElementTypeID));

            double[] values = null;
            FilterContextCollection filters = null;

            // Scope selection.  When our scope options change we will need to 
            // repopulate these ids.
            element.RepopulateSelectedIDs(DomainApplicationModel);

            // A null ID set gives a null filter, which later means all elements are used.
            filters = GetFilter(CurrentProject.DomainDataSet, element.ElementTypeID, element.SelectedElementIDs);

            // Alternative field.
            if (field is IAlternativeField)
            {
                // For a field whose values depend on an alternative, the alternative the active
                // scenario uses for that alternative type is made active, so the statistics read
                // the current scenario's data.
                int scenario_id = DomainElementManager(element.ElementTypeID).DomainDataSet.ScenarioManager.ActiveScenarioID;
                IAlternativeField ralt = (field as IAlternativeField);
                IScenario scenario = ((DomainElementManager(element.ElementTypeID).DomainDataSet.ScenarioManager)
                    .Element(scenario_id) as IScenario);
                ralt.ActiveAlternativeID = scenario.AlternativeID(ralt.AlternativeType.Id);
            }

            // It can calculate max and min by itself.
            if (field is IFieldStatistics)
            {
                if (field is IResultField)
                {
                    // Result statistics are asked for the active scenario and for this element
                    // type only.
                    int scenario_id = DomainElementManager(element.ElementTypeID).DomainDataSet.ScenarioManager.ActiveScenarioID;
                    HmIDCollection ids = new HmIDCollection(new int[] { element.ElementTypeID });
                    // Minimum is requested before maximum because values[0] and values[1] are read
                    // in that order below.
                    StatisticType[] stats = { StatisticType.Minimum, StatisticType.Maximum };
                    if (estimate)
                    {
                        values = ((field as IResultFieldStatistics).GetStatisticsEstimate(scenario_id, ids, stats, filters));
                    }
                    else
                    {
                        values = ((field as IResultFieldStatistics).GetStatistics(scenario_id, ids, stats, filters));
                    }
                }
                else if (field is ISelectableFieldStatistics)
                {
                    StatisticType[] stats = { StatisticType.Minimum, StatisticType.Maximum };
                    values = ((field as ISelectableFieldStatistics).GetStatistics(stats, filters));
                }
                else
                {
                    // Fields with plain statistics take no scope filter, so they report over all
                    // their values.
                    values = (field as IFieldStatistics).GetStatistics(new StatisticType[] { StatisticType.Minimum, StatisticType.Maximum });
                }
            }
            else
            {
                // Fields without statistics support are scanned value by value.
                values = CalculateMinMax(field, filters);
            }

            // Every branch must return at least two entries, minimum first and maximum second.
            double min = values[0];
            double max = values[1];

            (FieldDefinitionNamed("Min") as Syrofen.Framework.Adapting.IBindingFieldDefinition).Value = double.IsNaN(min) ? 0.0 : min;
            (FieldDefinitionNamed("Max") as Syrofen.Framework.Adapting.IBindingFieldDefinition).Value = double.IsNaN(max) ? 0.0 : max;

        }

        /// <summary>
        /// Wraps a non-null ID set in a new FilterContextCollection through IdsToFilter; a null set
        /// returns null, which means no filtering.
        /// </summary>
        private FilterContextCollection GetFilter(IDomainDataSet domainDataSet, int elementTypeId, HmIDCollection ids)
        {
            // Scope selection.  
            if (ids == null)
            {
                return null;
            }

            FilterContextCollection filters = new FilterContextCollection();
            filters.IdsToFilter = ids;
            return filters;
        }

        /// <summary>
        /// Replaces the current mappings with defaults built for the field's data type. Real and
        /// DateTime share the numeric banding path driven by the definition's Steps, while the
        /// other types build one mapping per distinct value or member. A data type not listed in
        /// the switch leaves the mappings as they were.
        /// </summary>
        public virtual void InitializeColorMaps()
        {
            //since we're overwriting the values and ranges, dont prompt about dirty.
            this.EndEdit();
            ElementSymbologyColorCodingDefinition element = (ElementSymbologyColorCodingDefinition)CurrentElementSymbology;

            double steps = element.Steps;
            // The data type comes from the ColorMappingManager, not from the field definition, so
            // the two must agree for the right builder to run.
            switch (ColorMappingManager.FieldDataType) {
            case FieldDataType.Boolean:
                    InitializeBooleanColorMap(element);
                    break;
                case FieldDataType.Real:
                case FieldDataType.DateTime:
                    InitializeDateTimeRealColorMap(steps);
                    break;
                case FieldDataType.Integer:
                    InitializeIntegerColorMap(element);
                    break;
                case FieldDataType.Enumerated:
                    InitializeEnumeratedColorMap(element);
                    break;
                case FieldDataType.Text:
                        InitializeTextColorMap(element);
                    break;
                case FieldDataType.Referenced:
                    InitializeReferenceColorMap(element);
                    break;
            }

            // Editing is reopened only after the mappings are rebuilt, so the rebuild itself is
            // not taken as a user edit.
            this.BeginEdit();
        }

		#region Ramp
		/// <summary>
		/// Fills each run of equal colors with a gradient toward the next different color. Example:
		/// [green, green, green, blue] gives i=0 and second_index=3, so deltas are (0, -85, 85);
		/// entry 1 becomes (0,170,85), entry 2 becomes (0,85,170), and entry 3 keeps blue. A
		/// trailing run with no different color after it is left as is. Integer deltas truncate,
		/// and interpolated entries take full alpha.
		/// </summary>
		public void RampDuplicateColors()
		{
            if (ColorMappingManager.Count <= 0)
            {
                return;
            }

			int first_color = ((ColorMapping)ColorMappingManager.ElementAt(0)).Color;
			int i = 0;
			int second_color = 0;
			int second_index = 0;
			int temp_color = 0;

			// Each pass handles one run; i jumps to the index of the color that ended it.
			for (i = 0; i < (ColorMappingManager.Count-1); i = second_index)
			{
                // The search starts after the previous run's end, and second_index keeps its old
                // value if no different color is found.
                for (int j = second_index + 1; j < ColorMappingManager.Count; j++) 
                {
                    temp_color = ((ColorMapping)ColorMappingManager.ElementAt(j)).Color;
                    if (temp_color != first_color) 
                    {
                        second_color = temp_color;
						second_index = j;
						break;
					}
				}
				// A distance of 1 means adjacent distinct colors, so there is nothing to fill; a
				// distance of 0 means no different color was found and the walk stops.
				int steps = (second_index - i);
				if (steps > 1)
				{
					Color first_col = Color.FromArgb(first_color);
					Color second_col = Color.FromArgb(second_color);
					int deltaR = ((second_col.R - first_col.R)/steps);
					int deltaG = ((second_col.G - first_col.G)/steps);
					int deltaB = ((second_col.B - first_col.B)/steps);
					for (int j = 1; j < second_index - i; j++)
					{
                        ((ColorMapping)ColorMappingManager.ElementAt(j + i)).Color = Color.FromArgb(first_col.R + j * deltaR,
																						first_col.G + j * deltaG,
																						first_col.B + j * deltaB).ToArgb();
					}
				}
				else if (steps != 1)
				{
					break;
				}
				// The color that ended this run becomes the start of the next run.
				first_color = second_color;
			}
		}

		/// <summary>
		/// Ramps both colors and sizes across all mappings; with zero or one mapping there is
		/// nothing to interpolate, so it shows a warning instead.
		/// </summary>
		public void RampColorSizeMaps()
		{
            int count = ColorMappingManager.Count;
			if (count > 1)
			{
				RampColorMaps();
				RampSizeMaps();
			}
			else
			{
				MessageBox.Show(TextManager.Current["CannotRamp"],
					TextManager.Current["ElementSymbologyWarning"],
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Overwrites every mapping with a straight blend from the first color to the last,
		/// truncating each channel. Example with five mappings from (0,255,0) to (255,0,0): the
		/// delta is 63.75 per step, so entry 1 is (63,191,0), entry 2 is (127,127,0) and entry 4 is
		/// (255,0,0). All results take full alpha.
		/// </summary>
		public void RampColorMaps()
		{
            int count = ColorMappingManager.Count;
			if (count > 1)
			{
				int first_color = ((ColorMapping)ColorMappingManager.ElementAt(0)).Color;
                int last_color = ((ColorMapping)ColorMappingManager.ElementAt(count - 1)).Color;
                Color first_col = Color.FromArgb(first_color);
				Color last_col = Color.FromArgb(last_color);
				double deltaR = (last_col.R - first_col.R) / (double)(count - 1);
				double deltaG = (last_col.G - first_col.G) / (double)(count - 1);
				double deltaB = (last_col.B - first_col.B) / (double)(count - 1);
				for (int i = 0; i < count; i++)
				{
					Color col = Color.FromArgb((int)(first_col.R + i * deltaR),
						(int)(first_col.G + i * deltaG),
						(int)(first_col.B + i * deltaB));
                    ((ColorMapping)ColorMappingManager.ElementAt(i)).Color = col.ToArgb();	
				}
			}
		}

		/// <summary>
		/// Spaces symbol sizes evenly between the first and last mapping. Example: sizes 1 and 5
		/// over five mappings give a delta of 1, so the sizes become 1, 2, 3, 4 and 5. With fewer
		/// than two mappings nothing changes.
		/// </summary>
		public void RampSizeMaps()
		{
            int count = ColorMappingManager.Count;
			if (count > 1)
			{
                double first_size = ((ColorMapping)ColorMappingManager.ElementAt(0)).SymbolSize;
                double last_size = ((ColorMapping)ColorMappingManager.ElementAt(count - 1)).SymbolSize;

				double delta = (last_size - first_size)/(count - 1);
				for (int i = 0; i < count; i++)
				{
                    ((ColorMapping)ColorMappingManager.ElementAt(i)).SymbolSize = first_size + i * delta;
				}
			}
		}
		#endregion

		#region Change notifications.
        /// <summary>
        /// Picks the formatter for showing Min and Max, and sets the list manager's min/max storage
        /// unit to match it, so calling it has a side effect. A unitized field uses the formatter
        /// named by its field type and its own storage unit. A non-unitized DateTime field uses a
        /// date-time formatter with no unit. Anything else, a null field, or a failed formatter
        /// lookup falls back to "coefficient" with no unit.
        /// </summary>
        public virtual NumericFormatter GetNumericFormatter(IField field)
        {
            NumericFormatter formatter = null;
            if (field != null)
            {
                if (field is IUnitizedField)
                {
                    // The unitized field is assumed to also be an IDomainField so that its field
                    // type can be read.
                    IDomainField df = field as IDomainField;
                    IFieldType fieldType = df.FieldType;
                    formatter = NumericPresentationManager[fieldType.NumericFormatterName];
                    // Set the storageunit to align with the formatter so that we can convert back and forth
                    // properly to display and storage.
                    ((ElementSymbologyColorCodingDefinitionManager)ListManager).
                        SetMinMaxStorageUnit((field as IUnitizedField).StorageUnitIndex);
                }
                else if (field.FieldDataType == FieldDataType.DateTime)
                {
                    // This is really special - can't conver to OA automatically.  For the "View", we need a DateTimeStrings
                    // so that we can read Standardized Formatted strings -   "Jun 21, 1979 6:23pm"
                    // For the "Storage" the event handler that set up the properties will will set up the interlal storage
                    // to have "ToOADate" values.

                    formatter = new DateTimeNumericFormatter();
                    ((ElementSymbologyColorCodingDefinitionManager)ListManager).SetMinMaxStorageUnit(UnitConversionManager.UnitIndex.None);
                }
            }

            if (formatter == null)
            {
                // This fallback also resets the storage unit, overriding the unit set above when a
                // named formatter was not found.
                formatter = NumericPresentationManager["coefficient"];
                ((ElementSymbologyColorCodingDefinitionManager)ListManager).SetMinMaxStorageUnit(UnitConversionManager.UnitIndex.None);
            }
            return formatter;
        }

		/// <summary>
		/// When a field is selected, raises FormatChanged with the new formatter and then pushes
		/// the formatter and data type into the Min and Max definitions. Both must be
		/// DynamicUnitizedDomainFieldDefinition instances, as NewMinFieldDefinition and
		/// NewMaxFieldDefinition create.
		/// </summary>
		public void NotifyFormatChanged()
		{
            IField field = this.SelectedDomainElementField;
            if (field == null)
            {
                return;
            }

            NumericFormatter numericFormatter = GetNumericFormatter(field);
            if (numericFormatter == null)
            {
                return;
            }

            FieldDataType dataType = field.FieldDataType;

            OnFormatChanged(new Syrofen.Framework.Support.FormatChangeEventArgs(numericFormatter));

            (FieldDefinitionNamed("Min") as DynamicUnitizedDomainFieldDefinition).SetNumericFormatter(numericFormatter);
            (FieldDefinitionNamed("Min") as DynamicUnitizedDomainFieldDefinition).SetFieldDataType(dataType);
            (FieldDefinitionNamed("Max") as DynamicUnitizedDomainFieldDefinition).SetNumericFormatter(numericFormatter);
            (FieldDefinitionNamed("Max") as DynamicUnitizedDomainFieldDefinition).SetFieldDataType(dataType);
		}
		#endregion

		#region Refresh
		/// <summary>
		/// For each scenario and view-symbology pair the feature manager reports in use, looks up
		/// that view's default color for this element type and has the list manager recolor with
		/// it. With no pairs in use, nothing is refreshed.
		/// </summary>
		public void RefreshColorCoding()
		{
            ElementSymbologyColorCodingDefinition element = (ElementSymbologyColorCodingDefinition)CurrentElementSymbology;
            int domainElementTypeId = element.ElementTypeID;

            IDomainElementManager domainElementmanager = DomainElementManager(domainElementTypeId);
            GenericPair<int, int>[] viewSymbologyDefinitionPairs;             

            FeatureAnnotationManager.GetScenarioSymbologyDefinitionPairsInUse((IMappingProject)CurrentProject, 
                                                                              out viewSymbologyDefinitionPairs);

            for (int i = 0; i < viewSymbologyDefinitionPairs.Length; i++)
            { 
                // Second holds the view symbology definition ID and First holds the scenario type
                // ID.
                int viewSymbologyDefinitionId = viewSymbologyDefinitionPairs[i].Second;
                int scenarioTypeId = viewSymbologyDefinitionPairs[i].First;

                int defaultColor = ElementSymbologyManagerCollection.GetDefaultColor(domainElementTypeId, 
                                                                                     viewSymbologyDefinitionId);

                (ListManager as ElementSymbologyColorCodingDefinitionManager).RefreshColorCoding(
                    CurrentProject,
                    domainElementTypeId,
                    FeatureAnnotationManager, 
                    domainElementmanager,
					defaultColor,
					scenarioTypeId, 
                    viewSymbologyDefinitionId);
            }        
		}

		/// <summary>
		/// Wraps the selected field in the FieldNameProperties subtype matching its class and
		/// stores it in FieldName. The first matching type wins, and a null field or one of another
		/// type stores null.
		/// </summary>
		public void ResetFieldNameProperty()
		{
            IField field = this.SelectedDomainElementField;
            FieldNameProperties fieldNameProperties = null;

            if (field is ModelingElementFieldBase)
            {
                fieldNameProperties = new ModelingElementFieldNameProperties(field as ModelingElementFieldBase);
            }
            else if (field is DomainElementFieldBase)
            {
                fieldNameProperties = new DomainElementFieldNameProperties(field as DomainElementFieldBase);
            }
            else if (field is ResultFieldBase)
            {
                fieldNameProperties = new ResultFieldNameProperties(field as ResultFieldBase);
            }

            (FieldDefinitionNamed("FieldName") as Syrofen.Framework.Adapting.IBindingFieldDefinition).Value = fieldNameProperties;
        }
        #endregion

        #region SaveRestore
		/// <summary>
		/// Copies the label, field name, range, steps, coding options, above-range color and size,
		/// and selection set into a new detached definition created with ID 0 and its own
		/// SymbologyDefinitionsManager. The color mappings are not part of the snapshot.
		/// </summary>
		public virtual void CaptureState()
		{
            ElementSymbologyColorCodingDefinition element = (ElementSymbologyColorCodingDefinition)CurrentElementSymbology;
			m_CapturedColorCodingState = new ElementSymbologyColorCodingDefinition(
				0,
                null,
				element.Label,
				new SymbologyDefinitionsManager());
            m_CapturedColorCodingState.FieldName = element.FieldName;
			m_CapturedColorCodingState.Min = element.Min;
			m_CapturedColorCodingState.Max = element.Max;
			m_CapturedColorCodingState.Steps = element.Steps;
            m_CapturedColorCodingState.ColorCodingOptions = element.ColorCodingOptions;
			m_CapturedColorCodingState.AboveRangeColor = element.AboveRangeColor;
			m_CapturedColorCodingState.AboveRangeSize = element.AboveRangeSize;
            m_CapturedColorCodingState.SelectionSet = element.SelectionSet;
		}

		/// <summary>
		/// Writes back the same settings CaptureState copied, and needs a snapshot taken
		/// beforehand.
		/// </summary>
		public virtual void RestoreState()
		{
            ElementSymbologyColorCodingDefinition element = (ElementSymbologyColorCodingDefinition)CurrentElementSymbology;
			element.Label = m_CapturedColorCodingState.Label;
			element.FieldName = m_CapturedColorCodingState.FieldName;
			element.Min = m_CapturedColorCodingState.Min;
			element.Max = m_CapturedColorCodingState.Max;
			element.Steps = m_CapturedColorCodingState.Steps;
            element.ColorCodingOptions = m_CapturedColorCodingState.ColorCodingOptions;
			element.AboveRangeColor = m_CapturedColorCodingState.AboveRangeColor;
			element.AboveRangeSize = m_CapturedColorCodingState.AboveRangeSize;
            element.SelectionSet = m_CapturedColorCodingState.SelectionSet;
		}
		#endregion
		#endregion

		#region Properties
		/// <summary>
		/// This model always reports element type 0, whatever the current definition's own
		/// ElementTypeID is.
		/// </summary>
		public override int ElementTypeID
		{
			get { return 0; }
		}

        public bool IsMeshReadOnlyState
        {
            get { return m_isMeshReadOnlyState; }
        }

		public bool FilterFieldsByActiveSolver
		{
			get { return (CurrentElementSymbology as ElementSymbologyColorCodingDefinition).FilterFieldsByActiveSolver; }
			// Setting the flag also nulls m_AvailableFields, so the field list built under the old
			// setting is not kept.
			set 
            {
                (CurrentElementSymbology as ElementSymbologyColorCodingDefinition).FilterFieldsByActiveSolver = value;
                m_AvailableFields = null;
            }
		}

		protected ArrayList DefaultInitializedColors
		{
			get { return m_DefaultInitializedColors; }
		}
		#endregion
 
		#region Protected and overloaded virtuals
        /// <summary>
        /// Always produces exactly two mappings, true in green and false in red, and ignores the
        /// palette and Steps.
        /// </summary>
        protected virtual void InitializeBooleanColorMap(ElementSymbologyColorCodingDefinition aelement)
        {
            ColorMappingManager.Elements().Clear();

            // We are going to force there to be exactly two color mappings.
            ColorMappingManager.Add();
            (ColorMappingManager.ElementAt(0) as ColorMapping).CompareValue = true;
            (ColorMappingManager.ElementAt(0) as ColorMapping).Color = Color.FromArgb(0, 255, 0).ToArgb();

            ColorMappingManager.Add();
            (ColorMappingManager.ElementAt(1) as ColorMapping).CompareValue = false;
            (ColorMappingManager.ElementAt(1) as ColorMapping).Color = Color.FromArgb(255, 0, 0).ToArgb();

        }


        /// <summary>
        /// Reads Min and Max as shown to the user at Position and turns them into numbers. If min
        /// is below max, it splits the range into equal bands. Example: min 0, max 100 and 5 steps
        /// give a delta of 20, compare values of 20, 40, 60, 80 and 100 (each converted to storage
        /// units), palette colors 0 through 4, and sizes 1 through 5. If min is not below max, it
        /// shows a warning and the mappings stay unchanged.
        /// </summary>
        protected virtual void InitializeDateTimeRealColorMap(double steps)
        {
            DynamicUnitizedDomainFieldDefinition minFieldDef = (DynamicUnitizedDomainFieldDefinition)FieldDefinitionNamed("Min");

            DynamicUnitizedDomainFieldDefinition maxFieldDef = (DynamicUnitizedDomainFieldDefinition)FieldDefinitionNamed("Max");

            double min = double.NaN;
            double max = double.NaN;

            NumericFormatter nf = minFieldDef.NumericFormatterEditorModel().NumericFormatter;
            // If we are dealing with dateTimeStamps then convert each of the strings to ToOADates
            if (nf != null && nf.Name.ToUpper() == StandardNumericFormatters.DateTimeStamp.ToString().ToUpper())
            {
                string value = minFieldDef.GetValueAt(Position) as string;
                string maxValue = maxFieldDef.GetValueAt(Position) as string;

                NumericFormatter f = minFieldDef.NumericFormatterEditorModel().NumericFormatter;
                min = f.DoubleUnitFromString(f.DisplayUnit, value);
                max = f.DoubleUnitFromString(f.DisplayUnit, maxValue);

            }
            else
            {
                // Otherwise a DateTime field's values are parsed in the current culture and stored
                // as OLE Automation dates, and other values are converted to double in the same
                // culture.
                min = (ColorMappingManager.FieldDataType == FieldDataType.DateTime)
                    ? DateTime.Parse((string)minFieldDef.GetValueAt(Position),
                    CultureInfo.CurrentCulture).ToOADate()
                    : Convert.ToDouble(minFieldDef.GetValueAt(Position),
                    CultureInfo.CurrentCulture);


                max = (ColorMappingManager.FieldDataType == FieldDataType.DateTime)
                    ? DateTime.Parse((string)maxFieldDef.GetValueAt(Position),
                    CultureInfo.CurrentCulture).ToOADate()
                    : Convert.ToDouble(maxFieldDef.GetValueAt(Position),
                    CultureInfo.CurrentCulture);
            }


            // Equal values or a NaN fail this test, so no mappings are cleared in that case.
            if (min < max)
            {
                ColorMappingManager.Elements().Clear();

                // A single step gets one mapping whose compare value is max, so that one band
                // reaches up to the top of the range.
                if (steps == 1.0)
                {
                    int index = ColorMappingManager.Add();
                    (ColorMappingManager.ElementAt(index) as ColorMapping).CompareValue = minFieldDef.NumericConversionHandler.StorageDoubleFromViewDouble(max);
                    (ColorMappingManager.ElementAt(index) as ColorMapping).Color = ((Color)DefaultInitializedColors[0]).ToArgb();
                }
                else if (steps > 0.0)
                {
                    // Each band's width; the compare value written for a band is its upper bound.
                    double delta = (max - min) / steps;
                    // Spreads the step indexes over the palette from first to last entry. Example:
                    // 9 steps give 4/8 = 0.5, so the palette indexes are 0,0,1,1,2,2,3,3,4. A
                    // single step is handled above because steps - 1 would be zero here.
                    double colorLength = (DefaultInitializedColors.Count - 1.0) / ((double)steps - 1.0);

                    for (int i = 0; i < steps; i++)
                    {
                        ColorMappingManager.Add();
                        ColorMapping colorMapping = (ColorMapping)ColorMappingManager.ElementAt(i);
                        colorMapping.CompareValue = minFieldDef.NumericConversionHandler.StorageDoubleFromViewDouble(min + (i + 1.0) * delta);
                        colorMapping.Color = ((Color)DefaultInitializedColors[(int)(i * colorLength)]).ToArgb();
                        // Symbol sizes grow by one per band, starting at 1.
                        colorMapping.SymbolSize = i + 1.0;
                    }

                    (FieldDefinitionNamed("AboveRangeSize") as DomainFieldDefinition).Value =
                        (ColorMappingManager.ElementAt(ColorMappingManager.Count - 1) as ColorMapping).SymbolSize;

                    // More steps than palette entries means neighbouring bands share a color;
                    // ramping turns the 9-step example into a gradient with a blended color
                    // between each pair.
                    if (DefaultInitializedColors.Count < steps)
                    {
                        RampDuplicateColors();
                    }
                }

            }
            else
            {
                MessageBox.Show(TextManager.Current["CannotInitialize"],
                    TextManager.Current["ElementSymbologyWarning"],
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
            }

        }

        /// <summary>
        /// Builds one mapping per unique value the named field reports, in the order it returns
        /// them. A missing field leaves the mappings empty. With one or no values the color index
        /// stays 0; otherwise the values are spread over the palette as in the Real case.
        /// </summary>
        protected virtual void InitializeIntegerColorMap(ElementSymbologyColorCodingDefinition aelement)
        {
            ColorMappingManager.Elements().Clear();
            IDomainField field = DomainElementFieldNamed(aelement.FieldName.Name) as IDomainField;
            if (field == null)
            {
                return;
            }

            IList values = new ArrayList(field.GetUniqueValues());

            int count = values.Count;

            double colorLength = 0.0;
            if (count <= 1)
            {
                colorLength = 1.0;
            }
            else
            {
                colorLength = (DefaultInitializedColors.Count - 1.0) / (count - 1.0);
            }

            for (int i = 0; i < count; i++)
            {
                ColorMappingManager.Add();
                (ColorMappingManager.ElementAt(i) as ColorMapping).CompareValue = values[i];
                (ColorMappingManager.ElementAt(i) as ColorMapping).Color = ((Color)DefaultInitializedColors[(int)(i * colorLength)]).ToArgb();
            }

            if (DefaultInitializedColors.Count < count)
            {
                RampDuplicateColors();
            }

        }

        /// <summary>
        /// Builds one mapping per enumerated member, matched on the member's EnumerationValue and
        /// colored by spreading the palette over the member count. A field that is not enumerated
        /// leaves the mappings empty.
        /// </summary>
        protected virtual void InitializeEnumeratedColorMap(ElementSymbologyColorCodingDefinition aelement)
        {
            ColorMappingManager.Elements().Clear();
            IEnumeratedField field = DomainElementFieldNamed(aelement.FieldName.Name) as IEnumeratedField;
            if (field == null)
            {
                return;
            }
            IEnumeratedMember[] m = field.GetEnumeratedMembers();

            double colorLength = 1.0;
            if (m.Length > 1)
            {
                colorLength = (DefaultInitializedColors.Count - 1.0) / (m.Length - 1.0);
            }

            for (int i = 0; i < m.Length; i++)
            {
                ColorMappingManager.Add();
                (ColorMappingManager.ElementAt(i) as ColorMapping).CompareValue = m[i].EnumerationValue;
                (ColorMappingManager.ElementAt(i) as ColorMapping).Color = ((Color)DefaultInitializedColors[(int)(i * colorLength)]).ToArgb();
            }

            if (DefaultInitializedColors.Count < m.Length)
            {
                RampDuplicateColors();
            }
        }

        /// <summary>
        /// Builds mappings for the unique text values of the named field, capped at 31. The palette
        /// is spread over the capped count, so a color depends on the value's position in that list
        /// even when earlier values were skipped.
        /// </summary>
        protected virtual void InitializeTextColorMap(ElementSymbologyColorCodingDefinition aelement)
        {
            ColorMappingManager.Elements().Clear();
            IDomainField field = DomainElementFieldNamed(aelement.FieldName.Name) as IDomainField;
            if (field == null)
            {
                return;
            }

            IList values = new ArrayList(field.GetUniqueValues());

            int count = values.Count;
            // Example: 40 unique values become 31 entries, the last of which is replaced by "..."
            // as a catch-all label, and colorLength is 4/30.
            if (count > 31)
            {
                count = 31;
                values[count - 1] = "...";
            }

            double colorLength = 1.0;
            if (count > 1)
            {
                colorLength = (DefaultInitializedColors.Count - 1.0) / (count - 1.0);
            }

            for (int i = 0; i < count; i++)
            {
                // Only string values get a mapping. A non-string value is skipped, and each
                // mapping is written at the index returned when it is added.
                if (values[i] is string)
                {
                    int index = ColorMappingManager.Add();
                    (ColorMappingManager.ElementAt(index) as ColorMapping).CompareValue = values[i];
                    (ColorMappingManager.ElementAt(index) as ColorMapping).Color = ((Color)DefaultInitializedColors[(int)(i * colorLength)]).ToArgb();
                }
            }

            if (DefaultInitializedColors.Count < count)
            {
                RampDuplicateColors();
            }

        }

        /// <summary>
        /// Builds one mapping per referenced ID, ordered by the IDs' labels. When there are more
        /// IDs than palette colors, the last mapping is set to the final palette color before
        /// ramping, so the gradient always ends on that color whatever index truncation produced
        /// for it.
        /// </summary>
        protected virtual void InitializeReferenceColorMap(ElementSymbologyColorCodingDefinition aelement)
        {
            ColorMappingManager.Elements().Clear();
            IReferenceField field = DomainElementFieldNamed(aelement.FieldName.Name) as IReferenceField;
            if (field == null)
            {
                return;
            }

            // The map's keys must be int IDs, as GetKeysSortedByValues casts them.
            IDictionary keyLabelMap = MappingDomainLibrary.BuildReferencedLabelMap(field);
            double colorLength = 1.0;
            if (keyLabelMap.Count > 1)
            {
                colorLength = (DefaultInitializedColors.Count - 1.0) / (keyLabelMap.Count - 1.0);
            }
            int index = 0;

            int[] sortedKeys = GetKeysSortedByValues(keyLabelMap);

            foreach (int referencedId in sortedKeys)
            {
                ColorMappingManager.Add();
                (ColorMappingManager.ElementAt(index) as ColorMapping).CompareValue = referencedId;
                (ColorMappingManager.ElementAt(index) as ColorMapping).Color = ((Color)DefaultInitializedColors[(int)(index * colorLength)]).ToArgb();
                index++;
            }
            if (DefaultInitializedColors.Count < keyLabelMap.Count)
            {
                (ColorMappingManager.ElementAt(ColorMappingManager.Count - 1) as ColorMapping).Color = ((Color)DefaultInitializedColors[DefaultInitializedColors.Count - 1]).ToArgb();
                RampDuplicateColors();
            }

        }

        /// <summary>
        /// Five-color palette from green through cyan, blue and magenta to red; its size is what
        /// the Steps default of 5 matches one to one.
        /// </summary>
        protected virtual void InitializeDefaultColors()
		{
			m_DefaultInitializedColors = new ArrayList();
			DefaultInitializedColors.Add(Color.FromArgb(0, 255, 0));
			DefaultInitializedColors.Add(Color.FromArgb(0, 255, 255));
			DefaultInitializedColors.Add(Color.FromArgb(0, 0, 255));
			DefaultInitializedColors.Add(Color.FromArgb(255, 0, 255));
			DefaultInitializedColors.Add(Color.FromArgb(255, 0, 0));
		}

        /// <summary>
        /// Property-grid instances react to SelectionSet changes; others react to
        /// ColorCodingOptions changes. The matching definition must exist by the time this runs, or
        /// the cast gives null and the subscription throws.
        /// </summary>
        protected override void InitializeEvents()
		{
			base.InitializeEvents();
            if (this is Syrofen.Framework.Adapting.IPropertyGridEditorModel)
			{
				(FieldDefinitionNamed("SelectionSet") as DomainFieldDefinition).ValueSet += new EventHandler(SelectionSetFieldDefinition_ValueSet);
			}
			else
			{
                (FieldDefinitionNamed("ColorCodingOptions") as DomainFieldDefinition).ValueSet += new EventHandler(ElementSymbologyColorCodingDefinitionEditorModel_ValueSet);
			}
		}

        /// <summary>
        /// Hooks Transparency only on property-grid instances that support it; the definition it
        /// looks up is added by LazyInitializeFieldDefinitions, which the constructor runs first.
        /// </summary>
        protected void LazyInitializeEvents()
        {
            if (this is Syrofen.Framework.Adapting.IPropertyGridEditorModel && m_SupportsTransparency)
            {
                (FieldDefinitionNamed("Transparency") as DomainFieldDefinition).ValueSet += new EventHandler(TransparencyFieldDefinition_ValueSet);
            }
        }

        /// <summary>
        /// Only the non-property-grid editor gets the Min, Max, Steps, above-range color, coding
        /// options and above-range size definitions, which the color-map builders and
        /// NotifyFormatChanged look up by name.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();

            if (!(this is Syrofen.Framework.Adapting.IPropertyGridEditorModel))
            {
                FieldDefinitions.Add(NewMinFieldDefinition());
                FieldDefinitions.Add(NewMaxFieldDefinition());
                FieldDefinitions.Add(NewStepsFieldDefinition());
                FieldDefinitions.Add(NewAboveRangeColorFieldDefinition());
                FieldDefinitions.Add(NewColorCodingOptionsFieldDefinition());
                FieldDefinitions.Add(NewSymbolSizeFieldDefinition());
            }
        }

        /// <summary>
        /// Adds Transparency when it is supported, then applies the mesh read-only flag to
        /// FieldName if that definition exists.
        /// </summary>
        protected void LazyInitializeFieldDefinitions()
        {
            if (m_SupportsTransparency)
            {
                FieldDefinitions.Add(NewTransparencyFieldDefinition());
            }

            FieldDefinitionBase fieldDef = FieldDefinitionNamed("FieldName") as FieldDefinitionBase;
            if (fieldDef != null)
            {
                // With the 7-argument constructor, m_isMeshReadOnlyState has not been set yet at
                // this point, so the 8-argument constructor applies it again afterwards.
                fieldDef.ReadOnly = IsMeshReadOnlyState;
            }

        }

        /// <summary>
        /// The formatter comes from the initially selected field, looked up again by name so that a
        /// current field object is used, or else from the selected field. Through
        /// GetNumericFormatter this also sets the list manager's min/max storage unit.
        /// </summary>
        protected virtual Syrofen.Framework.Adapting.IFieldDefinition NewMinFieldDefinition()
		{
            IField field = FieldNamed("Min");
            IField undelayedField = null;

            if (InitialSelectedDomainElementField == null)
            {
                undelayedField = SelectedDomainElementField;
            }
            else 
            {
                undelayedField = DomainElementFieldNamed(InitialSelectedDomainElementField.Name);
            }
			return new DynamicUnitizedDomainFieldDefinition(
				this,
                field,
                field.Name,
				0.0, GetNumericFormatter(undelayedField));
		}

        /// <summary>
        /// Built the same way as Min, so Min and Max always start with the same formatter and
        /// storage unit.
        /// </summary>
        protected virtual Syrofen.Framework.Adapting.IFieldDefinition NewMaxFieldDefinition()
		{
            IField field = FieldNamed("Max");
            IField undelayedField = null;

            if (InitialSelectedDomainElementField == null)
            {
                undelayedField = SelectedDomainElementField;
            }
            else 
            {
                undelayedField = DomainElementFieldNamed(InitialSelectedDomainElementField.Name);
            }
            return new DynamicUnitizedDomainFieldDefinition(
                this,
                field,
                field.Name,
                0.0,
				GetNumericFormatter(undelayedField));
		}

        /// <summary>
        /// The default of 5 steps matches the five palette colors, which gives a colorLength of 1
        /// and no ramping.
        /// </summary>
        protected virtual Syrofen.Framework.Adapting.IFieldDefinition NewStepsFieldDefinition()
		{
			IField field = FieldNamed("Steps");
            return new DomainFieldDefinition(
                this,
                field,
                field.Name,
                5);
		}

        protected virtual Syrofen.Framework.Adapting.IFieldDefinition NewAboveRangeColorFieldDefinition()
		{
			IField field = FieldNamed("AboveRangeColor");
            return new DomainFieldDefinition(
                this,
                field,
                field.Name,
                -1);
		}

        /// <summary>
        /// Transparency is edited in percent and starts at 0.0.
        /// </summary>
        protected virtual Syrofen.Framework.Adapting.IFieldDefinition NewTransparencyFieldDefinition()
		{
			IField field = FieldNamed("Transparency");                
            return new UnitizedDomainFieldDefinition(
                this,
                field,
                field.Name,
                0.0,
				NumericPresentationManager["percent"]);
		}

        /// <summary>
        /// Offers color, size, or color and size as pick-only choices, showing each Pair's Key text
        /// and storing its Value enum.
        /// </summary>
        protected virtual Syrofen.Framework.Adapting.IFieldDefinition NewColorCodingOptionsFieldDefinition()
		{
			IField field = FieldNamed("ColorCodingOptions");
            ChoiceDomainFieldDefinition colorCodingDefinition = new ChoiceDomainFieldDefinition(
                this,
                field,
                field.Name,
                0);

            IList choices = new ArrayList();
            choices.Add(new Pair(TextManager.Current["hma.ElementSymbologyColorCodingDefinitionModelColorCodingOptionsColor"],
                ElementSymbologyColorCodingOptions.Color));
            choices.Add(new Pair(TextManager.Current["hma.ElementSymbologyColorCodingDefinitionModelColorCodingOptionsSize"],
                ElementSymbologyColorCodingOptions.Size));
            choices.Add(new Pair(TextManager.Current["hma.ElementSymbologyColorCodingDefinitionModelColorCodingOptionsColorAndSize"],
                ElementSymbologyColorCodingOptions.ColorAndSize));
            colorCodingDefinition.Choices = choices;
            colorCodingDefinition.ChoiceDisplayMember = "Key";
            colorCodingDefinition.ChoiceValueMember = "Value";
            colorCodingDefinition.PickOnly = true;
            return colorCodingDefinition;
		}

        /// <summary>
        /// Binds AboveRangeSize with a default of 0.0; InitializeDateTimeRealColorMap later
        /// overwrites it with the last band's size.
        /// </summary>
        protected virtual Syrofen.Framework.Adapting.IFieldDefinition NewSymbolSizeFieldDefinition()
		{
			IField field = FieldNamed("AboveRangeSize");
			return new DomainFieldDefinition(
                this,
                field,
                field.Name,
                0.0);
		}

        /// <summary>
        /// In the mesh read-only state, returns only the depth and velocity result fields of the
        /// cross-section node manager. Otherwise it drops ElementID and Label (compared without
        /// case), keeps only the seven data types the color-map builders handle, and, when field
        /// filtering is supported and enabled, narrows the list to the active numerical engine. A
        /// selected field removed by that step is added back so it stays visible.
        /// </summary>
        protected override FieldCollection FilterAvailableFields(FieldCollection aOriginalFieldCollection)
		{
            if (m_isMeshReadOnlyState)
            {
                FieldCollection fields = new FieldCollection();

                IField fieldDepth = CurrentProject.DomainDataSet.DomainElementManager((int)DomainElementType.CrossSectionNodeElementManager).ResultField(
                    "BasicDepthResults_Depth", "BasicDepthResults");
                // The depth field's label is set here on the field object the manager returned.
                fieldDepth.Label = "Depth";
                IField fieldVelocity = CurrentProject.DomainDataSet.DomainElementManager((int)DomainElementType.CrossSectionNodeElementManager).ResultField(
                    "BasicVelocityResults_Velocity", "BasicVelocityResults");
                fields.Add(fieldDepth);
                fields.Add(fieldVelocity);
                return fields;
            }
			int count = aOriginalFieldCollection.Count;
            FieldCollection fieldCollection = new FieldCollection(count);
			string ID = "ElementID".ToLowerInvariant();
			string label = "Label".ToLowerInvariant();
			// We only want fields that we know how to deal with.
			for (int i=0; i < count; i++)
			{
				string name = aOriginalFieldCollection[i].Name.ToLowerInvariant();
				// Don't put id/label into the collection.
				if (name.Equals(ID) | name.Equals(label))
				{
					continue;
				};
				switch (aOriginalFieldCollection[i].FieldDataType)
				{
					case FieldDataType.Integer:
					case FieldDataType.Real:
					case FieldDataType.Boolean:
					case FieldDataType.Text:
					case FieldDataType.DateTime:
					case FieldDataType.Referenced:
					case FieldDataType.Enumerated:
						fieldCollection.Add(aOriginalFieldCollection[i]);
						break;
					default:
						continue;
				}
			}

            // Engine filtering needs dataset support, the FilterFieldsByActiveSolver flag on, and
            // a FieldName definition to read the current choice from.
            if (FlexTableLibrary.SupportsFieldFiltering(CurrentProject.DomainDataSet) &&
                FilterFieldsByActiveSolver && FieldDefinitionNamed("FieldName") != null)
            {
                IDomainDataSet domainDataSet = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
                // The engine name comes from the active scenario, so switching scenarios can
                // change the list.
                var numericalEngineName = FlexTableLibrary.GetActiveNumericalEngineName(domainDataSet,
                                                                                        domainDataSet.ScenarioManager.ActiveScenarioID);

                fieldCollection = FieldLibrary.FilterFieldsByNumericalEngineType(fieldCollection, numericalEngineName);


                Syrofen.Framework.Adapting.ChoiceDomainFieldDefinition fieldChoices = 
                    (Syrofen.Framework.Adapting.ChoiceDomainFieldDefinition)FieldDefinitionNamed("FieldName");

                // FieldName must be a choice definition holding a FieldNameProperties; an empty
                // name or one starting with "#" skips the re-add.
                var selectedField = ((FieldNameProperties)fieldChoices.Value).Name;

                if (!string.IsNullOrEmpty(selectedField) && !selectedField.StartsWith("#")) 
                {
                    bool containsField = false;
                    for (int i = 0; i < fieldCollection.Count; i++)
                    {
                        if (fieldCollection[i].Name == selectedField)
                        {
                            containsField = true;
                            break;
                        }
                    }

                    // If the property is no longer available under the new numerical engine that is active, still maintain visibility 
                    // of what they are currently pointing at.
                    if (!containsField) 
                    {
                        fieldCollection.Add(this.SelectedDomainElementField);
                    }
                }

            }

			return fieldCollection;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Scans the field's values once, limited to the filter's IDs when a filter is given, and
		/// returns [smallest, largest]. DateTime values are compared as OLE Automation dates.
		/// Example: 5, 2 and 9 give [2, 9]. No values at all give [0, 0].
		/// </summary>
		protected virtual double[] CalculateMinMax(IField afield, FilterContextCollection filters)
		{
            double last = 0.0;
            double first = 0.0;
            double[] result = new double[2];
            
            IDictionary results = null;
            if (filters != null)
            {
                results = afield.GetValues(filters.IdsToFilter);
            }
            else
            {
                results = afield.GetValues();
            }

            IDictionaryEnumerator enumerator = results.GetEnumerator();

            if (enumerator.MoveNext())
            {
                // The first value seeds both bounds, so a single value returns it as both minimum
                // and maximum.
                double next = (afield.FieldDataType == FieldDataType.DateTime)
                    ? ((DateTime)enumerator.Value).ToOADate()
                    : Convert.ToDouble(enumerator.Value, CultureInfo.CurrentCulture);
                first = next;
                last = next;
                
                while (enumerator.MoveNext()) 
                {
                    next = (afield.FieldDataType == FieldDataType.DateTime)
                        ? ((DateTime)enumerator.Value).ToOADate()
                        : Convert.ToDouble(enumerator.Value, CultureInfo.CurrentCulture);
                    // Since first never exceeds last, a value below first cannot also be above
                    // last, so the else-if misses nothing.
                    if (next < first)
                    {
                        first = next;
                    }
                    else if (next > last)
                    {
                        last = next;
                    }
                }
            }

            result[0] = first;
            result[1] = last;
            return result;
		}
		#endregion

		#region KeySortingProtected
        /// <summary>
        /// Copies the map into parallel key and value arrays and sorts both by value with the
        /// default comparer, so the values must be comparable with one another. Example: {7: "B",
        /// 3: "A"} returns [3, 7].
        /// </summary>
        private int[] GetKeysSortedByValues(IDictionary map)
        {
            int[] keys = new int[map.Count];
            object[] values = new object[map.Count];
            int i = 0;
            foreach (DictionaryEntry entry in map)
            {
                keys[i] = (int)entry.Key;
                values[i] = entry.Value;
                i++;
            }
            Array.Sort(values, keys);

            return keys;
        }
        #endregion

        #region Private

        /// <summary>
        /// Marks the model dirty and closes the edit, recomputes the selected IDs for the new
        /// scope, recolors with those IDs, and then reopens editing.
        /// </summary>
        private void SelectionSetFieldDefinition_ValueSet(object sender, EventArgs e)
        {
            MakeDirty();
            this.EndEdit();

            // sets either AvailableIds, selectedids or both depending on 
            // scope options.
            RepopulateSelectedIDs();
            RefreshColorCoding();

            this.BeginEdit();
        }

        /// <summary>
        /// Same dirty and edit cycle as the selection handler, but recolors without recomputing
        /// IDs, since only the transparency changed.
        /// </summary>
        private void TransparencyFieldDefinition_ValueSet(object sender, EventArgs e)
        {
            MakeDirty();
            this.EndEdit();
            RefreshColorCoding();
            this.BeginEdit();
        }

        /// <summary>
        /// Marks the model dirty and performs endedit/beginedit for dirty behavior tracking.
        /// </summary>
        private void ElementSymbologyColorCodingDefinitionEditorModel_ValueSet(object sender, EventArgs e)
        {
            //forced to list sets for changes to values not related to fields or collections contained.
            this.MakeDirty();
            this.EndEdit();
            this.BeginEdit();
        }

        #endregion
    }
}
