/*
 * Wraps a Hashtable of integer id to value as an IUnitizedField, so a graph can plot values held
 * in memory as if they were a domain field. Values come from the constructor or from AssignValues,
 * and GetValue looks them up by id. Most descriptive members return fixed values, and the setters
 * of Label, Category, Notes and WorkingUnitIndex discard what they are given, so the label and
 * units stay as constructed.
 */
namespace Syrofen.StormSewer.EditorModel.Collections
{
	using System;
	using System.Collections;

	using Syrofen.Domain;
	using Syrofen.Framework;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;

	public class PatternCurveCollectionGraphField : IUnitizedField, IField, IAttributeDefinition, INamable, IEditLabeled, ILabeled
	{
		/// <summary>
		/// Holds the id to value lookup; stays null until AssignValues is called when the
		/// four-argument constructor is used.
		/// </summary>
		Hashtable m_values = null;
		UnitConversionManager.UnitIndex m_workingUnit;
		UnitConversionManager.UnitIndex m_storageUnit;
		string m_label;
		string m_name;

		public PatternCurveCollectionGraphField(Hashtable values, UnitConversionManager.UnitIndex workingUnit, UnitConversionManager.UnitIndex storageUnit, string label, string name)
		{
			m_values = values;
			m_workingUnit = workingUnit;
			m_storageUnit = storageUnit;
			m_label = label;
			m_name = name;
		}
		public PatternCurveCollectionGraphField(UnitConversionManager.UnitIndex workingUnit, UnitConversionManager.UnitIndex storageUnit, string label, string name)
			: this(null, workingUnit, storageUnit, label, name)
		{

		}

		#region New Properties and Methods
		/// <summary>
		/// Keeps the table passed in rather than a copy, so later changes to that Hashtable show up
		/// in GetValue and GetValues.
		/// </summary>
		public void AssignValues(Hashtable values)
		{
			m_values = values;
		}
		#endregion
		private Hashtable Values { get { return m_values; } }

		#region IUnitizedField Members
		/// <summary>
		/// The unboxing cast needs each stored value to be a boxed double; an id with no entry
		/// gives 0.0 through GetValue.
		/// </summary>
		public double GetDoubleValue(int id) { return (double)GetValue(id); }

		public object GetValue(int id)
		{
			// An id with no entry reads as 0.0 instead of failing; for example, ids 0 to 2 stored
			// and id 5 requested returns 0.0.
			if (!Values.ContainsKey(id)) { return 0.0; }
			return Values[id];
		}

		/// <summary>
		/// The ids argument is ignored, so the whole table comes back whatever subset is asked for.
		/// </summary>
		public System.Collections.IDictionary GetValues(HmIDCollection ids)
		{
			return Values;
		}

		public System.Collections.IDictionary GetValues()
		{
			return Values;
		}

		/// <summary>
		/// Assignments are ignored, so the working unit stays the one given to the constructor.
		/// </summary>
		public UnitConversionManager.UnitIndex WorkingUnitIndex { get { return m_workingUnit; } set { } }
		public UnitConversionManager.UnitIndex StorageUnitIndex { get { return m_storageUnit; } }
		#endregion

		#region IDomainField Members
		/// <summary>
		/// Every instance reports id 0.
		/// </summary>
		public int Id { get { return 0; } }
		#endregion

		#region IDocumentable Members

		public string Notes { get { return null; } set { } }

		#endregion

		#region INamable Members

		public string Name { get { return m_name; } }

		#endregion

		#region IField Members

		public FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Real;
			}
		}

		#endregion

		#region IEditLabeled Members

		public string Label
		{
			get { return m_label; }
			set { }
		}

		#endregion

		#region ILabeled Members

		public string Category
		{
			get { return null; }
			set { }
		}

		#endregion

		#region IUnitizedField Members

		public Unit StorageUnit
		{
			// Looks the storage unit up in the current UnitConversionManager on each read, from
			// the index kept at construction.
			get { return UnitConversionManager.Current.UnitAt(m_storageUnit); }
		}

		#endregion

		#region IAttributeDefinition Members

		public string TypeCategory
		{
			get { return Category; }
		}

		public object DefaultValue
		{
			get { return 0.0; }
		}

		public IChoiceValidater Validater
		{
			get { return null; }
		}

		public Type Type
		{
			get { return typeof(Delegate); }
		}

		#endregion
	}
}
