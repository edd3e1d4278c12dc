using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.DesignStandards.Calculations;
using Syrofen.Framework.Support;
using System.Linq;

namespace Syrofen.DesignStandards.Forms
{
	#region structs

	/// <summary>
	/// Column names
	/// </summary>
	public struct DesignStandardsValueFieldName
	{

		/// <summary>
		/// Name column.
		/// </summary>
		public static string Name
		{
			get { return "Name"; }
		}

		/// <summary>
		/// Enumeration column.
		/// </summary>
		public static string Enumeration
		{
			get { return "Enumeration"; }
		}
	}

	/// <summary>
	/// Represents design standard definition value
	/// </summary>
	public class DesignStandardsDefinitionValue
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DesignStandardsDefinitionValue"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="key">The key.</param>
		public DesignStandardsDefinitionValue(string name, string key, int enumValue)
		{
			Name = name;
			Value = key;
			EnumValue = enumValue;
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the key.
		/// </summary>
		/// <value>The key.</value>
		public string Value { get; set; }

		/// <summary>
		/// Gets or sets the Enum value.
		/// </summary>
		/// <value>The Enum value.</value>
		public int EnumValue { get; set; }
	}

	/// <summary>
	/// Manager for possible values of DesignStandardsValueFieldName fields
	/// </summary>
	public class DesignStandardValuesManager : SelectableObjectListManagerBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DesignStandardValuesManager"/> class.
		/// </summary>
		public DesignStandardValuesManager(IDomainDataSet DomainDataSet)
		{
			m_criterionValues = new List<DesignStandardsDefinitionValue>();
			m_domainDataSet = DomainDataSet;
		}

		/// <summary>
		/// Adds the criterion name and value.
		/// </summary>
		/// <param name="value">The value</param>
		public void Add(DesignStandardsDefinitionValue value)
		{
			object[] par = new object[] { value.Name, value.Value, value.EnumValue };
			m_criterionValues.Add(value);
			base.Add(par);
		}

		/// <summary>
		/// Determines whether the specified value contains the name.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// 	<c>true</c> if the specified value contains name; otherwise, <c>false</c>.
		/// </returns>
		public bool Contains(DesignStandardsDefinitionValue value)
		{
			// Matches by Name only, so two values with the same name but different keys count as
			// duplicates.
			return m_criterionValues.FindIndex(item => item.Name == value.Name) >= 0;
		}


		/// <summary>
		/// Sorts the values.
		/// </summary>
		public void Sort()
		{
			if (m_criterionValues.Count < 1)
			{
				return;
			}
			// Orders by Value (the key), not Name; the list is then rebuilt so base elements
			// follow the same order.
			List<DesignStandardsDefinitionValue> sortedValues =
				m_criterionValues.OrderBy(o => o.Value).ToList();
			// Clear empties both lists before re-adding, otherwise each value would appear twice.
			Clear();
			foreach (DesignStandardsDefinitionValue value in sortedValues)
			{
				Add(value);
			}
		}

		#region Overrides of SelectableObjectListManagerBase

		/// <summary>
		/// Gets the supported fields.
		/// </summary>
		/// <returns>A collection of fields that are supported by this manager.</returns>
		public override FieldCollection SupportedFields()
		{
			InitializeFields();
			return Fields;
		}

		#endregion

		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear()
		{
			m_criterionValues.Clear();
			Elements().Clear();
		}

		/// <summary>
		/// News the element.
		/// </summary>
		/// <param name="args">The args.</param>
		/// <returns></returns>
		protected override object NewElement(object[] args)
		{
			// Arguments follow the order used in Add: name, key, enum value.
			return new DesignStandardsDefinitionValue(args[0].ToString(),
				args[1].ToString(), (int)args[2]);
		}

		/// <summary>
		/// Initializes the fields.
		/// </summary>
		private void InitializeFields()
		{
			int intSize = 1;
			m_fields = new FieldCollection(intSize);
			m_fieldMap = new Dictionary<string, IField>(intSize);
			IField objField;
			objField =
				new ObjectListAttributeModel(
					new DisconnectedAttributeDefinition(
						DesignStandardsValueFieldName.Name,
						typeof(DesignStandardsDefinitionValue)), this,
					DesignStandardsValueFieldName.Name);
			Fields.Add(objField);
			m_fieldMap.Add(objField.Name, objField);
		}

		/// <summary>
		/// Gets the criterion values.
		/// </summary>
		/// <value>The criterion values.</value>
		public List<DesignStandardsDefinitionValue> CriterionValues
		{
			get { return m_criterionValues; }
		}

		/// <summary>
		/// Gets the type of the element.
		/// </summary>
		/// <value>The type of the element.</value>
		public override Type ElementType
		{
			get { return typeof(DesignStandardsDefinitionValue); }
		}

		/// <summary>
		/// Gets or sets the domain data set.
		/// </summary>
		/// <value>The domain data set.</value>
		public IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; }
			set { m_domainDataSet = value; }
		}

		/// <summary>
		/// Backing field for gets the fields.
		/// </summary>
		private FieldCollection m_fields;

		/// <summary>
		/// Gets the fields.
		/// </summary>
		/// <value>The fields.</value>
		private FieldCollection Fields
		{
			get { return m_fields; }
		}

		/// <summary>
		/// All criterion immaginable
		/// </summary>
		private List<DesignStandardsDefinitionValue> m_criterionValues;
		/// <summary>
		/// Backing field for fieldmap.
		/// </summary>
		private IDictionary<string, IField> m_fieldMap;

		/// <summary>
		/// Backing field fro domain data set.
		/// </summary>
		private IDomainDataSet m_domainDataSet;
	}

	/// <summary>
	/// DesignStandardsCriterionDisplayUnitField
	/// </summary>
	internal class DesignStandardsCriterionDisplayUnitField : ObjectListAttributeModel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DesignStandardsCriterionDisplayUnitField"/> class.
		/// </summary>
		/// <param name="ad">The ad.</param>
		/// <param name="amanager">The amanager.</param>
		/// <param name="fieldName">Name of the field.</param>
		public DesignStandardsCriterionDisplayUnitField(IAttributeDefinition ad, IObjectListManager amanager, string fieldName)
			: base(ad, amanager, fieldName)
		{
			DesignStandardsManager = (DesignStandardQueryBasedDefinitionsManager)amanager;
			FieldNameField = DesignStandardsManager.Field(fieldName);
		}

		/// <summary>
		/// Sets (not shifts) the field value for a given element defined by its elementID
		/// In this case, it sets the storage unit of the criterion's domain field, ignoring the value received.
		/// </summary>
		/// <param name="elementID">elementID for element being set</param>
		/// <param name="value">new value in units that may not correspond to storage nor display units</param>
		public override void SetValue(int elementID, object value)
		{
			// The incoming value is ignored; the stored unit is always the domain field's storage
			// unit, and nothing is stored when the field has none.
			IUnitizedField domainField = DesignStandardsManager.GetDomainField(elementID);
			if (domainField != null)
			{
				UnitConversionManager.UnitIndex storageUnitIndex = domainField.StorageUnitIndex;
				if (storageUnitIndex != UnitConversionManager.UnitIndex.None)
				{
					base.SetValue(elementID, UnitConversionManager.Current.UnitAt(storageUnitIndex));
				}
			}
		}

		/// <summary>
		///  Set default storage unit for a given criterion. This is done dynamically intentionally, becuase 
		///  user could change display units between the time project started and the rule is created, making
		///  it ineffective otherwise.
		/// </summary>
		/// <param name="elementID"></param>
		/// <returns></returns>
		public override object GetValue(int elementID)
		{
			IUnitizedField domainField = DesignStandardsManager.GetDomainField(elementID);
			if (domainField != null)
			{
				// Read from the current display settings on each call, so a change of display
				// units after the rule was made still takes effect.
				return this.PresentationUnitsManager.GetDisplayUnitFor((domainField as IDomainField).FieldType.NumericFormatterName);
			}
			return Unit.UnitlessUnit;

		}

		/// <summary>
		/// Backing field for FieldNameField.
		/// </summary>
		private IField FieldNameField { get; set; }

		/// <summary>
		/// Presentation unit manager
		/// </summary>
		private IPresentationUnitsManager PresentationUnitsManager
		{
			get
			{
				return ((DomainDataSetBase)DesignStandardsManager.DomainDataSet).PresentationUnitManager;
			}
		}

		/// <summary>
		/// Backing field for the DesignStandardsManager.
		/// </summary>
		private DesignStandardQueryBasedDefinitionsManager DesignStandardsManager { get; set; }
	}

	/// <summary>
	/// Wraps a KeyValuePair<string, string> object for a ManagedDesignStandardsDefinitionDataSetManger as an IField.
	/// This will only be used to pass ranges to the ManagedDesignStandardsDefinitionDataSetManger.
	/// The ManagedDesignStandardsDefinitionDataSetManger generates KeyValuePair<string, string> objects.
	/// Strings values  in the KeyValuePair<string, string> will always be numeric in string format (to allow
	/// usage of the upperBoundField and LowerBoundField columns in the ManagedDesignStandardsDefinitionDataSetManger_ datastructure
	/// The default for double is 0
	/// </summary>
	internal class DesignStandardsCriterionValuePairUnitizedField : UnitizedObjectListAttributeModel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DesignStandardsCriterionValuePairUnitizedField"/> class.
		/// </summary>
		/// <param name="ad">The ad.</param>
		/// <param name="amanager">The amanager.</param>
		/// <param name="fieldName">Name of the field.</param>
		public DesignStandardsCriterionValuePairUnitizedField(IAttributeDefinition ad, IObjectListManager amanager, string fieldName)
			: base(ad, amanager, fieldName)
		{
			DesignStandardsManager = (DesignStandardQueryBasedDefinitionsManager)amanager;
			FieldNameField = DesignStandardsManager.Field(fieldName);
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		/// <returns></returns>
		public override object GetValue(int elementID)
		{
			object rawRange = base.GetValue(elementID);
			if (rawRange == null)
			{
				return null;
			}
			KeyValuePair<string, string> objRange = (KeyValuePair<string, string>)rawRange;

			IUnitizedField unitizedField = DesignStandardsManager.GetDomainField(elementID);
			if (unitizedField == null || unitizedField.FieldDataType != FieldDataType.Real)
			{
				return objRange;
			}
			// -1 is only a placeholder; TryParse overwrites it.
			double storageDouble = -1;
			if (!double.TryParse(objRange.Value, out storageDouble))
			{
				return objRange;
			}

			Unit displayUnit = this.PresentationUnitsManager.GetDisplayUnitFor((unitizedField as IDomainField).FieldType.NumericFormatterName);
			Unit storageUnit = GetStorageUnit(elementID, UnitConversionManager.Current.UnitAt(unitizedField.StorageUnitIndex));

			// Storage to display for showing; SetValue applies the reverse, so a value read and
			// written back keeps its stored amount.
			if (displayUnit.Dimension == storageUnit.Dimension && displayUnit != storageUnit)
			{
				storageDouble = displayUnit.ConvertFrom(storageDouble, storageUnit);
			}

			// Both key and value carry the converted number, so any original key text is replaced.
			objRange = new KeyValuePair<string, string>(storageDouble.ToString(), storageDouble.ToString());
			return objRange;
		}
		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		/// <param name="value">The value.</param>
		public override void SetValue(int elementID, object value)
		{
			if (value == null)
			{
				base.SetValue(elementID, value);
				return;
			}
			KeyValuePair<string, string> objRangeIn = (KeyValuePair<string, string>)value;
			IUnitizedField unitizedField = DesignStandardsManager.GetDomainField(elementID);
			double storageDouble = -1;
			// Non-numeric or unknown fields are stored unconverted.
			if (unitizedField == null || unitizedField.FieldDataType != FieldDataType.Real)
			{
				base.SetValue(elementID, objRangeIn);
				return;
			}
			if (!double.TryParse(objRangeIn.Value, out storageDouble))
			{
				base.SetValue(elementID, objRangeIn);
				return;
			}

			Unit displayUnit = this.PresentationUnitsManager.GetDisplayUnitFor((unitizedField as IDomainField).FieldType.NumericFormatterName);
			Unit storageUnit = GetStorageUnit(elementID, UnitConversionManager.Current.UnitAt(unitizedField.StorageUnitIndex));

			if (displayUnit.Dimension == storageUnit.Dimension && displayUnit != storageUnit)
			{
				// Display to storage; for example 10 entered in ft/s is stored as 3.048 when
				// storage is m/s.
				storageDouble = storageUnit.ConvertFrom(storageDouble, displayUnit);
			}
			base.SetValue(elementID, new KeyValuePair<string, string>(storageDouble.ToString(), storageDouble.ToString()));
		}

		/// <summary>
		/// Sets the values.
		/// </summary>
		/// <param name="operation">The operation.</param>
		/// <param name="value">The value.</param>
		public override void SetValues(SetValuesOperation operation, object value)
		{
			//not supported since they are not user defined criterion.
		}


		/// <summary>
		/// Gets the storage unit. The storage unit is dependent on the definition manualy specified criterion value only.
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		/// <param name="unit">The unit.</param>
		/// <returns></returns>
		private Unit GetStorageUnit(int elementID, Unit unit)
		{
			// Assumes the domain field exists; a null field throws here.
			UnitConversionManager.UnitIndex unitIndex = DesignStandardsManager.GetDomainField(elementID).StorageUnitIndex;
			if (unitIndex != UnitConversionManager.UnitIndex.None)
			{
				return UnitConversionManager.Current.UnitAt(unitIndex);
			}
			// The passed unit is only a fallback for fields with no storage unit index.
			return unit;
		}

		/// <summary>
		/// Backing field for FieldNameField. can be used by particular override implementation of the given object
		/// </summary>
		private IField FieldNameField { get; set; }

		/// <summary>
		/// Presentation unit manager
		/// </summary>
		private IPresentationUnitsManager PresentationUnitsManager
		{
			get { return ((DomainDataSetBase)DesignStandardsManager.DomainDataSet).PresentationUnitManager; }
		}

		/// <summary>
		/// Backing field for DesignStandardsManager.
		/// </summary>
		private DesignStandardQueryBasedDefinitionsManager DesignStandardsManager { get; set; }
	}

	#endregion
} //TD: Syrofen.DesignStandards.Forms
