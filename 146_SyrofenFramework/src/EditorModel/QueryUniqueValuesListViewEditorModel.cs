using CultureInfo = System.Globalization.CultureInfo;

namespace Syrofen.Framework.EditorModel
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Syrofen.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;

	/// <summary>
	/// An editor model that queries for the unique values based on the field and the element
	/// </summary>
	public class QueryUniqueValuesListViewEditorModel : ElementEditorModelBase, IListViewEditorModel, IElementEditorModel
	{
		private IField m_field;
		private FieldCollection m_collectionFields;
		private IList m_listColumnDefinitions;
		private IDictionary<int, object> m_uniqueValuesDictionary;
		private int m_intDomainElementTypeId;
		private int m_intContextScenarioId;
		private int m_intContextTimeStep;
		private string m_stringDefaultCaption;
		private IDomainDataSet m_domainDataSet;
		private int m_intPosition;

		#region Constructors
		/// <summary>
		/// Construtor
		/// </summary>
		/// <param name="anpm">The NumericPresentationManager</param>
		/// <param name="aintDomainElementTypeId">The DomainElementTypeId</param>
		/// <param name="aintScenarioId">ScenarioId</param>
		/// <param name="aintTimeStep">The timestep, used for result enumerations</param>
		/// <param name="domainDataSet">The domainDataSet for the editormodels</param>
		public QueryUniqueValuesListViewEditorModel(NumericPresentationManager anpm, int aintDomainElementTypeId
			, int aintScenarioId, int aintTimeStep, IDomainDataSet domainDataSet)
				: base("QueryUniqueValuesListViewEditorModel", anpm)
		{
			// -1 means no row is selected; NameAt and GetRowLabelAt return an empty string for it.
			m_intPosition = -1;
			m_intDomainElementTypeId = aintDomainElementTypeId;
			m_intContextScenarioId = aintScenarioId;
			m_intContextTimeStep = aintTimeStep;

			m_listColumnDefinitions = new ArrayList(1);

			// The cache is keyed by field id, so each field's values are fetched once, when it is
			// first assigned, and kept until a format change reloads them.
			UniqueValuesDictionary = new Dictionary<int, object>(25);
			m_domainDataSet = domainDataSet;
			// Field definitions must exist before the columns are built, because
			// InitializeColumnDefinitions looks them up by name.
			InitializeFieldDefinitionsImpl();
			InitializeColumnDefinitions();

			FormatChanged += this.QueryUniqueValuesListViewEditorModel_FormatChanged;
			// Runs after the field definitions are built. The original caption is kept so that
			// SetColumnLabel(null) can restore it.
			m_stringDefaultCaption = FieldDefinitionNamed("UniqueValues").Label;

		}
		#endregion //Constructors

        #region Public Methods

		/// <summary>
		/// Retrieve the value contained in the field at the currently selected position (index).
		/// </summary>
		/// <param name="index">the index of item whose value is requested.</param>
		/// <returns>The value whose value and index are the input value of the function.</returns>
		public object UniqueValueAt(int index)
		{
			// Throws if the current field's values were never cached or if the index is out of
			// range; there is no guard here, unlike NameAt.
			object o = UniqueValuesDictionary[Field.Id];
			return ((ArrayList)o)[index];
		}

		/// <summary>
		/// Set the label of the column if its null Reset to Unique Value
		/// </summary>
		/// <param name="columnLabel"></param>
		public void SetColumnLabel(string columnLabel)
		{
		    if (columnLabel != null)
			{
                ((FieldDefinition) FieldDefinitionNamed("UniqueValues")).Label = columnLabel;
			}
            else
            {
				((FieldDefinition) FieldDefinitionNamed("UniqueValues")).Label = m_stringDefaultCaption;
                
			}

		}
		


        /// <summary>
		///      Free resources.
		/// </summary>
        public override void Dispose()
        {
			FormatChanged -= this.QueryUniqueValuesListViewEditorModel_FormatChanged;
            base.Dispose();
        }

		/// <summary>
		///      Reset the columns.
		/// </summary>
		public void ResetColumns()
		{
			// Clearing first stops the unique-values column from being added twice. The label
			// column is added back only if the current field is Binary.
			ColumnDefinitions.Clear();
			InitializeColumnDefinitions();
		}
		#endregion //Public Methods

		#region Private Methods
		/// <summary>
		/// Initialize the field definitions of this editor model.
		/// </summary>
		protected void InitializeFieldDefinitionsImpl()
		{
			// "UniqueValues" is a display-only string column with no unit and no choice
			// validation. Its label serves as the default caption.
			IAttributeDefinition attributeDef = new DisconnectedAttributeDefinition("UniqueValues", typeof(string), null,
				Unit.None, ChoiceValidaterFactory.Current.None(), "UniqueValues", null, null, string.Empty);
			IField attributeModel = new FieldCollectionLabelField(attributeDef, typeof(IField),"UniqueValues", Fields);
			FieldDefinition fieldDef = FieldDefinition.NewFieldDefinition(this,attributeModel);
			FieldDefinitions.Add(fieldDef);
			// Binary fields hold element ids, so this second field shows the referenced element's
			// label next to each id.
			QueryBuilderReferenceLabelField referenceLabelField = new QueryBuilderReferenceLabelField(this, DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0));
			FieldDefinitions.Add(new FieldDefinition(this, referenceLabelField, referenceLabelField.Name));
		}

		private void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("UniqueValues"), 15));
			// The reference-label column is added only for Binary fields, whose values are element
			// ids.
			if (Field != null && Field.FieldDataType == FieldDataType.LongBinary)
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("QueryBuilderReferenceLabel"), 15));
		}

		private ArrayList GetUniqueValues()
		{
			NumericFormatter nf = null;
			// For unitized fields the working unit is switched to the formatter's display unit
			// before values are fetched, so the values come back in display units.
			if(Field is IUnitizedField)
			{
				try
				{
					// A missing formatter is not treated as an error: the exception is swallowed,
					// nf stays null and the working unit is left unchanged.
					nf = NumericPresentationManager[((IDomainField)Field).FieldType.NumericFormatterName];
				}
				catch
				{
					;
				}

				if(nf != null)
				{
					//set the working unit index if we can.
					((IUnitizedField)Field).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(nf.DisplayUnit);
				}
			}

			// Result fields take their values from the context scenario, time step and element
			// type instead of from the stored field values.
			if(Field is IResultField)
				return GetUniqueResultValues();
			
			Array unique = ((IDomainField)Field).GetUniqueValues();
			ArrayList values = FilterUniqueValues(Field.FieldDataType, unique);

			return values;
		}

		private ArrayList FilterUniqueValues(FieldDataType fieldDataType, Array uniqueValues)
		{
			// Only Binary (element reference) values are filtered; every other type is copied
			// through unchanged.
			if (fieldDataType != FieldDataType.LongBinary)
			{
				return new ArrayList(uniqueValues);
			}
			
			// For Binary fields, int ids whose element no longer exists are dropped, DBNull
			// becomes 0, and any other value type is silently skipped. For example, {5, DBNull, 9}
			// with only element 5 existing gives {5, 0}.
			ArrayList list = new ArrayList(uniqueValues.Length);
			for (int i = 0; i < uniqueValues.Length; i++)
			{
                //QueryValues that are not Referencable are filtered out.
				if (uniqueValues.GetValue(i) is int)
				{
					int key = (int)uniqueValues.GetValue(i);
					if (DomainDataSet.Exists(key))
						list.Add(key);
				}
				//QueryValues that are not associated to any element are set to 0
				else if (uniqueValues.GetValue(i) is System.DBNull)
				{
					list.Add(0);
				}
			}

			return list;
		}

		private ArrayList GetUniqueResultValues()
		{
			ArrayList list;
			if(Field is IResultTimeVariantField)
				list = new ArrayList(((IResultTimeVariantField)Field).GetUniqueValues(ContextScenarioId, ContextTimeStep, new HmIDCollection(new int[] { DomainElementTypeId })));
			else if(Field is IResultNonTimeVariantField)
				list = new ArrayList(((IResultNonTimeVariantField)Field).GetUniqueValues(ContextScenarioId, new HmIDCollection(new int[] { DomainElementTypeId })));
			else
				list = new ArrayList();

			// The values are sorted before the NaN check, so the list is shown in ascending order.
			list.Sort();

			// A list holding only NaN means the result has no values. It is replaced with the
			// single marker "N/A", which NameAt treats as empty.
			if (list.Contains(Double.NaN) && list.Count == 1)
			{
				list.Clear();
				list.Add("N/A");
			}
			
			return list;
		}


		/// <summary>
		/// Replaces each null in the key/value map with the field's default value, or with a
		/// zero-like value for its data type. Returns true if any null was replaced.
		/// </summary>
		private bool FieldUpDefaults(IDictionary adictionary)
		{
			bool fieldDefaultsExisted = false;

			// sender is field
			if(Field is IEditField)
			{
				// convert to lists for indexing
				IList keys = new ArrayList(adictionary.Keys);
				// Keys and Values of the same dictionary enumerate in matching order, so keys[i]
				// and values[i] belong to the same entry.
				IList values = new ArrayList(adictionary.Values);
				IDictionary newValues = new Hashtable(adictionary.Count);

				// loop trough the keys that were set - see if any values are null and need defaults
				for(int i = 0; i < keys.Count; i++)
				{
					int key = (int)keys[i];
					object value = values[i];

					// null value has been set
					if(value == null)
					{
						// see if there is a default
						if(((IEditField)Field).DefaultValue == null)
						{
							switch(Field.FieldDataType)
							{
								case FieldDataType.Boolean:
									newValues[key] = false;
									break;
								case FieldDataType.DateTime:
									// Time fields with no default get the current time, so the
									// result depends on when this runs.
									newValues[key] = DateTime.Now;
									break;
								case FieldDataType.Enumerated:
								case FieldDataType.Integer:
									newValues[key] = 0;
									break;
								case FieldDataType.Text:
								case FieldDataType.EnumerationType2:
									newValues[key] = string.Empty;
									break;
								case FieldDataType.Real:
									newValues[key] = (double)0;
									break;
								case FieldDataType.LongBinary:
									newValues[key] = DBNull.Value;
									break;
								default:
									break;
							}
						}
						else
						{
							// ok field has a default defined - use it
							newValues[key] = ((IEditField)Field).DefaultValue;
						}

						((IEditField)Field).SetValue(key, newValues[key]);
						fieldDefaultsExisted = true;
					}

				}
			}

			return fieldDefaultsExisted;
		}

		/// <summary>
		/// A format change can change the display unit, so the values are fetched again in the new
		/// working unit and the list is reset.
		/// </summary>
		private void QueryUniqueValuesListViewEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			if (Field != null)
				UniqueValuesDictionary[Field.Id] = GetUniqueValues();
			OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList(), ListViewItemAttributeChangeType.LabelChanged));
		}
		#endregion //Private Methods

		#region Properties
		private FieldCollection Fields
		{
			get
			{
				return m_collectionFields;
			}
		}

		private IDictionary<int, object> UniqueValuesDictionary
		{
			get
			{
				return m_uniqueValuesDictionary;
			}

			set
			{
				m_uniqueValuesDictionary = value;
			}
		}

		private IDomainDataSet DomainDataSet
		{
			get
			{
				return m_domainDataSet;
			}
		}
        #endregion //Properties

		#region IListViewEditorModel Members

		/// <summary>
		/// Name of the item at a particular index value.
		/// </summary>
		/// <param name="aintIndex">position to request the name of the item.</param>
		/// <returns>Name of the item at a particular index value.</returns>
		public string NameAt(int aintIndex)
		{
			// Guard order matters: with no selection, no field, or no cached values, the method
			// returns an empty string before the dictionary is indexed.
			if (aintIndex == -1)
				return string.Empty;

			if (this.Field == null)
				return string.Empty;

			if (!this.UniqueValuesDictionary.ContainsKey(this.Field.Id))
				return string.Empty;

			ArrayList values = (ArrayList) this.UniqueValuesDictionary[this.Field.Id];

			//  Special case for all null values.
			if (values.Count == 1 && values[0].ToString() == "N/A")
				return string.Empty;

			string uniqueValue = string.Empty;

			// Each cast assumes the cached value matches the field's data type. A mismatch, or
			// null for value types, throws InvalidCastException.
			switch(this.Field.FieldDataType)
			{
				case FieldDataType.Boolean:
					uniqueValue = ((bool)values[aintIndex]).ToString(CultureInfo.InvariantCulture);
					break;
				case FieldDataType.Integer:
					uniqueValue = ((int)values[aintIndex]).ToString(CultureInfo.InvariantCulture);
					break;
				case FieldDataType.Real:
					uniqueValue = ((double)values[aintIndex]).ToString(CultureInfo.InvariantCulture);
					break;
				case FieldDataType.Text:
				case FieldDataType.EnumerationType2:
					uniqueValue = (string)values[aintIndex];
					break;
				case FieldDataType.DateTime:
					uniqueValue = ((DateTime)values[aintIndex]).ToShortDateString();
					break;
				case FieldDataType.Enumerated:
					uniqueValue = ((int)values[aintIndex]).ToString(CultureInfo.InvariantCulture);
					break;
				case FieldDataType.LongBinary:
					uniqueValue = ((int)values[aintIndex]).ToString(CultureInfo.InvariantCulture);
					break;
			}

			return uniqueValue;
		}

		/// <summary>
		/// Add new value.
		/// </summary>
		/// <returns>integer position where item was added</returns> 
		/// <see cref="AllowNew"/>
		public int AddNew()
		{
			throw new NotSupportedException("Add is not supported.");
		}

		/// <summary>
		/// Remove items from list.
		/// </summary>
		/// <param name="aindices">Indices to remove.</param>
		/// <see cref="AllowRemove"/> 
		public void RemoveIndices(IList aindices)
		{
			throw new NotSupportedException("Remove is not supported.");
		}

		/// <summary>
		/// Begin edit session.
		/// </summary>
		/// <see cref="AllowEdit"/>
		public void BeginEdit() {}

		/// <summary>
		/// End edit session.
		/// </summary>
		/// <see cref="AllowEdit"/>
		public void EndEdit() {}

		/// <summary>
		/// Cancel edit session.
		/// </summary>
		/// <see cref="AllowEdit"/>
		public void CancelEdit() {}

		/// <summary>
		/// Commit pending changes represented in this editor.
		/// </summary>
		/// <returns>0 - unknown number of commited changes.</returns>
		public int Commit()
		{
			return 0;
		}

		/// <summary>
		/// The label at the indicated index position.
		/// </summary>
		/// <returns></returns>
		public string GetRowLabelAt(int aindex)
		{
			if (aindex == -1)
				return string.Empty;

			UniqueValuesDictionary.ContainsKey(this.Field.Id);

			ArrayList values = (ArrayList) this.UniqueValuesDictionary[this.Field.Id];

			string rowValue = string.Empty;

			// A null value shows as the localized "None" text unless a type-specific case below
			// replaces it.
			if(values[aindex] == null)
			{
				rowValue = TextManager.Current["hfm.None"];
			}
			else
			{
				rowValue = values[aindex].ToString();
			}

			// Each case formats the value only when it has the expected runtime type; otherwise
			// the ToString or "None" text from above is kept.
			switch(this.Field.FieldDataType)
			{
				case FieldDataType.Boolean:
				{
					if(values[aindex] is bool)
					{
						rowValue = ((bool)values[aindex]).ToString(CultureInfo.InvariantCulture);
					}
				}
					break;
				case FieldDataType.Integer:
				{
					if(values[aindex] is int)
					{
						rowValue = ((int)values[aindex]).ToString(CultureInfo.InvariantCulture);
					}
				}
					break;
				case FieldDataType.Real:
				{
					if(values[aindex] is double)
					{
						//Get the Numeric Formatter from the domain field .
						NumericFormatter nf = null;
						try
						{
							nf = this.NumericPresentationManager[((IDomainField)this.Field).FieldType.NumericFormatterName];
						}
						catch
						{
							;
						}

						if(nf != null)
						{
							// The working unit was set to the display unit in GetUniqueValues, and
							// the conversion handler converts from that unit to the formatter's
							// view string.
							Unit storeUnit = UnitConversionManager.Current.UnitAt(((IUnitizedField)this.Field).WorkingUnitIndex);
							NumericConversionHandler nch = new NumericConversionHandler(storeUnit, nf);
							rowValue = nch.ViewStringFromStorageDouble(((double)values[aindex]));
						}
						else
						{
							rowValue = ((double)values[aindex]).ToString(CultureInfo.InvariantCulture);
						}
					}
				}
					break;
				case FieldDataType.Enumerated:
				{
					if(values[aindex] is int)
					{
						IEnumeratedField ef = (IEnumeratedField)this.Field;
						IEnumeratedMember[] members = ef.GetEnumeratedMembers();
						//make fast lookup for purposes of getting the master label
						IDictionary indexFromValue = new Hashtable(members.Length);
						for(int i = 0; i < members.Length; i++)
						{
							indexFromValue[members[i].EnumerationValue] = i;
						}

						//starting with GW7.0, System Enumerations from domain designer maps Enumeration labels
						if(((IDomainField)ef).FieldType.IsStandardType)
						{
							rowValue = TextManager.Current["hfe.QueryUniqueValuesListViewRowLabelAtStandardTypeNameValue",
								TextManager.Current[ef.Name.ToLowerInvariant() + "_" + 
									members[(int)indexFromValue[(int)values[aindex]]].Name.ToLowerInvariant()],
								members[(int)indexFromValue[(int)values[aindex]]].EnumerationValue.ToString(CultureInfo.InvariantCulture)];
						}
						else
						{
							rowValue = TextManager.Current["hfe.QueryUniqueValuesListViewRowLabelAtLabelValue",
											  members[(int)indexFromValue[(int)values[aindex]]].Label,
											  members[(int)indexFromValue[(int)values[aindex]]].EnumerationValue.ToString(CultureInfo.InvariantCulture)];
						}
					}
				}
					break;
				case FieldDataType.EnumerationType2:
				case FieldDataType.Text:
				{
					if(values[aindex] != null)
						rowValue = values[aindex].ToString();
					else
						rowValue = TextManager.Current["hfm.None"];
				}
					break;
				case FieldDataType.DateTime:
				{
					if(values[aindex] is DateTime)
					{
						rowValue = ((DateTime)values[aindex]).ToShortDateString();
					}
				}
					break;
				case FieldDataType.LongBinary:
				{
					if(values[aindex] is int)
					{
						rowValue = ((int)values[aindex]).ToString(CultureInfo.InvariantCulture);
					}
				}
					break;
			}

			return rowValue;
		}

		/// <summary>
		/// Set a new label at a particular index.
		/// </summary>
		/// <param name="aposition">Position.</param>
		/// <param name="alabel">new label to set at the index position.</param>
		/// <returns>True if the set succeeds</returns>
		/// <see cref="SupportsRowLabelEditing"/> 
		public bool SetRowLabelAt(int aposition, string alabel)
		{
			return false;
		}

		/// <summary> Get the image index of the item at particular index</summary>
		/// <param name="aposition">The position of the item whose imagindex is to be found.</param>
		/// <returns>The image index of the item at the input position.</returns>
		public int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}

		/// <summary> This method returns whether the item has been checked. </summary>
		/// <param name="aposition">The index of the item</param>
		/// <returns>The state of the item whose index is the input value of the method. </returns>
		public bool GetCheckedAt(int aposition)
		{
			return false;
		}

		/// <summary> This method set the particular item at a particular position/index to be checked(or unchecked). </summary>
		/// <param name="aposition">The index of the item to be marked.</param>
		/// <param name="aboolchecked"> Whether the item is to be marked as checked or unchecked</param>
		public bool SetCheckedAt(int aposition, bool aboolchecked)
		{
			return false;
		}

		/// <summary> The number of items contained in the model.</summary>
		public int GetCount()
		{
			if(Field == null)
				return 0;

			// Throws if the field has no cached values, because nothing guards the indexer on the
			// next line.
			this.UniqueValuesDictionary.ContainsKey(this.Field.Id);

			ArrayList theArrayListOfUniqueValues = (ArrayList) this.UniqueValuesDictionary[this.Field.Id];

			return theArrayListOfUniqueValues.Count;
		}

		/// <summary>
		/// The display unit of the field.
		/// </summary>
		public Unit DisplayUnitForField()
		{
			if (this.Field is IUnitizedField)
			{
				NumericFormatter nf = null;

				try
				{
					nf = this.NumericPresentationManager[((IDomainField) this.Field).FieldType.NumericFormatterName];
				}
				catch {}

				if (nf != null)
				{
					return nf.DisplayUnit;
				}
			}

			return Unit.None;
		}

        
        /// <summary>Whether the underlying query has unique values</summary>
        /// <param name="afield">The field to query against</param>
        public bool HasUniqueValues(IField afield)
        {
            return UniqueValuesDictionary.ContainsKey(afield.Id);
        }
        #endregion

        #region EditorModelBase Overrides
        /// <summary>
        ///         The executable position of this EditorModel.
        /// </summary>
        /// <value>
        ///         An integer position of this editor model.
        /// </value>
        public override int Position
        {
            get
            {
                return m_intPosition;
            }
            set
            {
                // The event fires only when the position actually changes.
                if (value != m_intPosition)
                {
                    m_intPosition = value;
                    OnPositionChanged(m_intPosition);
                }
            }
        }

		 #region IListViewEditorModel Properties

		/// <summary>
		/// Get the number of items being edited.
		/// </summary>
		public int Count
		{
			get
			{
				return GetCount();
			}
		}

		/// <summary>
		///      The label key. Default is Name.
		/// </summary>
		protected override string LabelKey
		{
			get
			{
				return Name;
			}
		}
		/// <summary>
		/// Whether it is possible to remove items from the list.
		/// </summary>
		/// <see cref="IListViewEditorModel.RemoveIndices"/>
		public bool AllowRemove
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Whether individual items can be edited in the list.
		/// </summary>
		public bool AllowEdit
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Whether new items can be added the list.
		/// </summary>
		public bool AllowNew
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Whether any changes to this collection are pending commit.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				return false;
			}
		}
	
		/// <summary>
		/// Whether it is possible to sort items in the list.
		/// </summary>
		/// <see cref="IListViewEditorModel.Position"/>
		public bool SupportsSorting
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Whether individual columns can be reordered.
		/// </summary>
		public bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Whether individual rows can be reordered.
		/// </summary>
		public bool SupportsRowReordering
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Whether the height of rows may be changed by the user.
		/// </summary>
		public bool SupportsRowHeightResizing
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Whether the labels of columns may be changed by the user.
		/// </summary>
		public bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Whether the width of columns may be changed by the user.
		/// </summary>
		public bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		///	A list of ColumnDefinition objects specifying the model's columns.
		/// </summary>
		public IList ColumnDefinitions
		{
			get
			{
				return m_listColumnDefinitions;
			}
		}
		/// <summary>
		/// Whether the model supports value based check boxes for the items in the list.
		/// </summary>
		public bool SupportsCheckBoxes
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Whether the labels of rows may be changed by the user.
		/// </summary>
		public bool SupportsRowLabelEditing
		{
			get
			{
				return false;
			}
		}
		#endregion

		/// <summary>
		/// This property gets/sets the field whose unique values are to be determined.
		/// </summary>
		public IField Field
		{
			get
			{
				return m_field;
			}
			set
			{
				// The field is stored before the cache is filled because GetUniqueValues reads it.
				// Setting null skips the fetch but still raises the reset.
				m_field = value;
				if(m_field != null)
				{
					if(!UniqueValuesDictionary.ContainsKey(this.Field.Id))
					{
						UniqueValuesDictionary.Add(this.Field.Id, GetUniqueValues());
					}
					ResetColumns();
				}
				OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
			}
		}

		/// <summary>
		/// DomainElementTypeId
		/// </summary>
		public int DomainElementTypeId
		{
			get
			{
				return m_intDomainElementTypeId;
			}
		}

		/// <summary>
		/// Scenario Id
		/// </summary>
		public int ContextScenarioId
		{
			get
			{
				return m_intContextScenarioId;
			}
		}

		/// <summary>
		/// Time step.
		/// </summary>
		public int ContextTimeStep
		{
			get
			{
				return m_intContextTimeStep;
			}
		}

		#region ElementEditorModelBase Overrides
		/// <summary>
		/// Initialize Field Definitions.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
		}

		/// <summary>
		/// Whether the edit status is modified.
		/// </summary>
		/// <returns>True if the entity is modified</returns>
		protected override bool IsEditStatusModified()
		{
			return false;
		}
		#endregion
		#endregion
	}
}
