using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Bulk reader for pump input values from the active scenario's alternatives; value tables are
	/// loaded lazily per field and fall back to default values.
	/// </summary>
	public class PumpElementInput : IDisposable
	{
		#region Private Member Variables

		private IDictionary m_dictionaryAlternativeType;
		private IDictionary m_dictionaryDataReaders;
		private IHmIDToObjectDictionary m_dictionaryHMIActiveTopologyIsActive;
		private IHmIDToObjectDictionary m_dictionaryHMIGeometry;
		private IHmIDToObjectDictionary m_dictionaryHMITopologyDownstreamLinkID;
		private IHmIDToDoubleDictionary m_dictionaryPhysical_PumpElevation;
		private IHmIDToObjectDictionary m_dictionaryPhysical_SuctionElementID;
		private IDictionary m_dictionaryUnits;
		private IDictionary m_dictionaryNameToIEditField;
		private bool m_boolIsDisposed = false;

		#endregion

		/// <summary>
		/// The name-to-default table stays null until Initialize, so the value readers must not be
		/// called before then.
		/// </summary>
		public PumpElementInput()
		{
			m_dictionaryAlternativeType = new Hashtable();
			m_dictionaryDataReaders = new Hashtable();
			m_dictionaryHMIActiveTopologyIsActive = null;
			m_dictionaryHMITopologyDownstreamLinkID = null;
			m_dictionaryHMIGeometry = null;
			m_dictionaryPhysical_PumpElevation = null;
			m_dictionaryPhysical_SuctionElementID = null;
			m_dictionaryUnits = null;
		}

		/// <summary>
		/// Adds unit information.
		/// </summary>
		/// <param name="astringFieldName">The name of the field.</param>
		/// <param name="aunit">The unit to be used.</param>
		public void AddUnit(string astringFieldName, Unit aunit)
		{
			// The FieldUnits getter creates the table as well, so this check only repeats it.
			if (m_dictionaryUnits == null) m_dictionaryUnits = new Hashtable();
			FieldUnits[astringFieldName] = aunit;
		}

		/// <summary>
		/// The data readers are copied into a list before being disposed so the loop does not walk
		/// the hashtable directly. Initialize can be called afterwards to reuse the object.
		/// </summary>
		public void Dispose()
		{
			m_dictionaryPhysical_SuctionElementID = null;
			m_dictionaryPhysical_PumpElevation = null;
			m_dictionaryHMIActiveTopologyIsActive = null;
			m_dictionaryHMITopologyDownstreamLinkID = null;
			m_dictionaryHMIGeometry = null;
			m_dictionaryAlternativeType = null;
			m_dictionaryUnits = null;
			m_dictionaryNameToIEditField = null;
			if (DataReaders != null) {
				IList alternativeRecordDataReadersList = new System.Collections.ArrayList(DataReaders.Values);
				for (int listIndex = 0; listIndex < alternativeRecordDataReadersList.Count; listIndex++)
				{
				    ((IAlternativeRecordDataReader) alternativeRecordDataReadersList[listIndex]).Dispose();
				}
			}
			m_dictionaryDataReaders = null;
			m_boolIsDisposed = true;
		}

		/// <summary>
		/// Returns the value of the modeling field HMIActiveTopologyIsActive from the element with the specified id.
		/// </summary>
		/// <returns>The value of the modeling field HMIActiveTopologyIsActive from the element associated with the specified element ID from the alternative type HMIActiveTopology.</returns>
		public bool HMIActiveTopologyIsActive(int aintId)
		{
			// A missing id or a null entry both fall back to the field's default value.
			if (HMIActiveTopologyIsActiveDictionary.Contains(aintId) && HMIActiveTopologyIsActiveDictionary[aintId] != null) return (bool)HMIActiveTopologyIsActiveDictionary[aintId];
			return (bool)NameToField["HMIActiveTopologyIsActive"];
		}

		/// <summary>
		/// Disposes the HMIActiveTopologyIsActive field collection.
		/// </summary>
		public void HMIActiveTopologyIsActiveDispose()
		{
			m_dictionaryHMIActiveTopologyIsActive = null;
		}

		/// <summary>
		/// Disposes the HMIGeometry field collection.
		/// </summary>
		public void HMIGeometryDispose()
		{
			m_dictionaryHMIGeometry = null;
		}

		/// <summary>
		/// Returns the value of the modeling field HMITopologyDownstreamLinkID from the element with the specified id.
		/// </summary>
		/// <returns>The value of the modeling field HMITopologyDownstreamLinkID from the element associated with the specified element ID from the alternative type HMIDataSetTopology.</returns>
		public int HMITopologyDownstreamLinkID(int aintId)
		{
			if (HMITopologyDownstreamLinkIDDictionary.Contains(aintId) && HMITopologyDownstreamLinkIDDictionary[aintId] != null) return (int)HMITopologyDownstreamLinkIDDictionary[aintId];
			return (int)NameToField["HMITopologyDownstreamLinkID"];
		}

		/// <summary>
		/// Disposes the HMITopologyDownstreamLinkID field collection.
		/// </summary>
		public void HMITopologyDownstreamLinkIDDispose()
		{
			m_dictionaryHMITopologyDownstreamLinkID = null;
		}

		/// <summary>
		/// Opens one data reader per alternative type supported by element type 11, using the
		/// alternative chosen by the active scenario, and records each field's alternative type and
		/// default value.
		/// </summary>
		public void Initialize(IDomainDataSet adomainDataSet)
		{
			m_boolIsDisposed = false;
			// Fixed element type id shared by every lookup below.
			int elementTypeId = 11;
			IScenario scenario = (IScenario)adomainDataSet.ScenarioManager.Element(adomainDataSet.ScenarioManager.ActiveScenarioID);
			Syrofen.Support.Support.HmIDCollection alternativeTypeCollection = adomainDataSet.DomainDataSetType().DomainElementType(elementTypeId).SupportedAlternativeTypeIDs();
			// Sized by the count of supported pump fields because it maps each field name to its
			// default.
			m_dictionaryNameToIEditField = new Hashtable(adomainDataSet.DomainElementManager((int)DomainElementType.PumpElementManager).SupportedFields().Count);
			m_dictionaryAlternativeType = new Hashtable(150);
			m_dictionaryDataReaders = new Hashtable(alternativeTypeCollection.Count);
			for (int index = 0; index < alternativeTypeCollection.Count; index+=1)
			{
				IAlternativeType alternativeType = adomainDataSet.DomainDataSetType().AlternativeType(alternativeTypeCollection[index]);
				int alternativeId = scenario.AlternativeID(alternativeType.Id);
				IAlternativeManager alternativeManager = adomainDataSet.AlternativeManager(alternativeType.Id);
				IAlternative alternative = (IAlternative)alternativeManager.Element(alternativeId);
				IAlternativeRecord alternativeRecord = alternative.AlternativeRecord(elementTypeId);
				IAlternativeRecordDataReader alternativeRecordDataReader = alternativeRecord.GetDataReader();
				// Keyed by alternative type name; GetFieldValues finds the reader through
				// FieldToAlternativeType.
				DataReaders[alternativeType.Name] = alternativeRecordDataReader;
				Syrofen.Domain.FieldTypeCollection fieldTypeCollection = alternativeType.FieldTypes(elementTypeId);
				for (int fieldCollectionIndex = 0; fieldCollectionIndex < fieldTypeCollection.Count; fieldCollectionIndex+=1)
				{
					FieldToAlternativeType[fieldTypeCollection[fieldCollectionIndex].Name] = alternativeType.Name;
					// Text fields get 0 as their default instead of the field type's default
					// value.
					if (fieldTypeCollection[fieldCollectionIndex].FieldDataType() != FieldDataType.Text) NameToField[fieldTypeCollection[fieldCollectionIndex].Name] = fieldTypeCollection[fieldCollectionIndex].DefaultValue();
					else NameToField[fieldTypeCollection[fieldCollectionIndex].Name] = 0;
				}
			}
		}

		/// <summary>
		/// Returns the value of the modeling field Physical_PumpElevation from the element with the specified id.
		/// </summary>
		/// <returns>The value of the modeling field Physical_PumpElevation from the element associated with the specified element ID from the alternative type Physical.</returns>
		public double Physical_PumpElevation(int aintId)
		{
			// Only containment is checked, with no null test, because this table holds doubles.
			if (Physical_PumpElevationDictionary.Contains(aintId)) return (double)Physical_PumpElevationDictionary[aintId];
			return (double)NameToField["Physical_PumpElevation"];
		}

		/// <summary>
		/// Disposes the Physical_PumpElevation field collection.
		/// </summary>
		public void Physical_PumpElevationDispose()
		{
			m_dictionaryPhysical_PumpElevation = null;
		}

		/// <summary>
		/// Returns the value of the modeling field Physical_SuctionElementID from the element with the specified id.
		/// </summary>
		/// <returns>The value of the modeling field Physical_SuctionElementID from the element associated with the specified element ID from the alternative type Physical.</returns>
		public int Physical_SuctionElementID(int aintId)
		{
			if (Physical_SuctionElementIDDictionary.Contains(aintId) && Physical_SuctionElementIDDictionary[aintId] != null) return (int)Physical_SuctionElementIDDictionary[aintId];
			return (int)NameToField["Physical_SuctionElementID"];
		}

		/// <summary>
		/// Disposes the Physical_SuctionElementID field collection.
		/// </summary>
		public void Physical_SuctionElementIDDispose()
		{
			m_dictionaryPhysical_SuctionElementID = null;
		}

		/// <summary>
		/// Returns the X coordinate of the modeling field HMIGeometry from the element with the specified id.
		/// </summary>
		/// <returns>The X coordinate of the modeling field HMIGeometry from the element associated with the specified element ID from the alternative type HmiDataSetGeometry.</returns>
		public double X(int aintId)
		{
			// Geometry has no default; an unknown id throws InvalidOperationException.
			if (HMIGeometryDictionary.Contains(aintId)) return ((GeometryPoint)HMIGeometryDictionary[aintId]).X;
			else throw new InvalidOperationException("Id (" + aintId.ToString() + ") + not found.");
		}

		/// <summary>
		/// Returns the Y coordinate of the modeling field HMIGeometry from the element with the specified id.
		/// </summary>
		/// <returns>The Y coordinate of the modeling field HMIGeometry from the element associated with the specified element ID from the alternative type HmiDataSetGeometry.</returns>
		public double Y(int aintId)
		{
			if (HMIGeometryDictionary.Contains(aintId)) return ((GeometryPoint)HMIGeometryDictionary[aintId]).Y;
			else throw new InvalidOperationException("Id (" + aintId.ToString() + ") + not found.");
		}

		public bool IsDisposed
		{
			get
			{
				return m_boolIsDisposed;
			}
		}

		/// <summary>
		/// Gets the field collection for the specified field name.
		/// </summary>
		/// <param name="astringFieldName">The name of the field.</param>
		/// <returns>The field collection.</returns>
		private IDictionary GetFieldValues(string astringFieldName)
		{
			// When a unit was registered through AddUnit, values are read converted to that unit's
			// index; otherwise they come in the reader's own unit.
			if (FieldUnits.Contains(astringFieldName)) return ((IFieldCollectionDataReader)DataReaders[(string)FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName, Syrofen.Support.Units.UnitConversionManager.Current.UnitIndexFor((Unit)FieldUnits[astringFieldName]));
			else return ((IFieldCollectionDataReader)DataReaders[(string)FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName);
		}

		private IDictionary DataReaders
		{
			get
			{
				return m_dictionaryDataReaders;
			}
		}

		private IDictionary FieldToAlternativeType
		{
			get
			{
				return m_dictionaryAlternativeType;
			}
		}

		private IDictionary FieldUnits
		{
			get
			{
				if (m_dictionaryUnits == null) m_dictionaryUnits = new Hashtable();
				return m_dictionaryUnits;
			}
		}

		private IHmIDToObjectDictionary HMIActiveTopologyIsActiveDictionary
		{
			get
			{
				// Cached until its Dispose method clears it, after which the next read loads it
				// again.
				if (m_dictionaryHMIActiveTopologyIsActive == null) m_dictionaryHMIActiveTopologyIsActive = (IHmIDToObjectDictionary)GetFieldValues("HMIActiveTopologyIsActive");
				return m_dictionaryHMIActiveTopologyIsActive;
			}
		}

		private IHmIDToObjectDictionary HMIGeometryDictionary
		{
			get
			{
				if (m_dictionaryHMIGeometry == null) m_dictionaryHMIGeometry = (IHmIDToObjectDictionary)GetFieldValues("HMIGeometry");
				return m_dictionaryHMIGeometry;
			}
		}

		private IHmIDToObjectDictionary HMITopologyDownstreamLinkIDDictionary
		{
			get
			{
				if (m_dictionaryHMITopologyDownstreamLinkID == null) m_dictionaryHMITopologyDownstreamLinkID = (IHmIDToObjectDictionary)GetFieldValues("HMITopologyDownstreamLinkID");
				return m_dictionaryHMITopologyDownstreamLinkID;
			}
		}

		private IHmIDToDoubleDictionary Physical_PumpElevationDictionary
		{
			get
			{
				if (m_dictionaryPhysical_PumpElevation == null) m_dictionaryPhysical_PumpElevation = (IHmIDToDoubleDictionary)GetFieldValues("Physical_PumpElevation");
				return m_dictionaryPhysical_PumpElevation;
			}
		}

		private IHmIDToObjectDictionary Physical_SuctionElementIDDictionary
		{
			get
			{
				if (m_dictionaryPhysical_SuctionElementID == null) m_dictionaryPhysical_SuctionElementID = (IHmIDToObjectDictionary)GetFieldValues("Physical_SuctionElementID");
				return m_dictionaryPhysical_SuctionElementID;
			}
		}

		private IDictionary NameToField
		{
			get
			{
				return m_dictionaryNameToIEditField;
			}
		}
	}
}
