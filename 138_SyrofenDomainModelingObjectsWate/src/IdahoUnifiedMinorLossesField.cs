/*
 * Returns one minor-loss coefficient per element of a scenario's physical alternative. For each
 * element it takes either the locally specified composite loss or the calculated coefficient,
 * depending on that element's "specify local minor loss" flag. The three field accessors share one
 * cached field object each, rebuilt only when the element's side changes between the configured
 * element type and the valve type. They also set that field's active alternative, so the returned
 * field is valid for the alternative of the last call. The element-ID path can hand large requests
 * to a search connection that returns all values at once.
 */
#region Imports

using System;
using System.Data;
using System.Collections;

using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Water;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Domain.ModelingObjects.Water
{
	#region IdahoUnifiedMinorLosses	

	public class IdahoUnifiedMinorLossesField : ResultNonTimeVariantUnitizedFieldBase
	{
		/// <summary>
		/// Alternative type id passed to every scenario alternative lookup and every field request
		/// in this class.
		/// </summary>
		private const int PhysicalAlternativeTypeID = 4;
		/// <summary>
		/// Of these three type ids, the first two are candidates for ElementTypeID. The valve id is
		/// used for every element not of that type.
		/// </summary>
		private const int PipeElementTypeID = 69;
		private const int JunctionElementTypeID = 14;
		private const int ValveElementTypeID = 58;

		private IField m_specifyLocalMinorLossFld = null;
		private IField m_calculatedMinorLossFld = null;
		private IField m_localMinorLossFld = null;

		/// <summary> The following eliminates muliple hashtable lookup when two are in repeating sequence </summary>
		private bool m_lastLocalMinorLossFieldWasPipe = false;

		/// <summary> The following eliminates muliple hashtable lookup when two are in repeating sequence </summary>
		private bool m_lastCalculatedFieldWasPipe = false;

		/// <summary> The following eliminates muliple hashtable lookup when two are in repeating sequence </summary>
		private bool m_lastSpecifyLocalFieldWasPipe = false;

		/// <summary>
		/// Set once in the constructor: the pipe id if the data set type defines it, otherwise the
		/// junction id. Elements of this type read their own fields, and all others read the valve
		/// fields.
		/// </summary>
		private int m_intElementTypeID = 0;

		public override bool IsActive (int scenarioId)
		{
			return true;
		}

		public override bool HasResults (int scenarioId)
		{
			return true;
		}

		protected override object GetValueImpl (int elementID, int scenarioID)
		{
			// The scenario's physical alternative id decides which alternative's values the shared
			// fields return.
			int alternativeID = ((IScenario) ScenarioManager.Element(scenarioID)).AlternativeID(PhysicalAlternativeTypeID);
			IField fld = SpecifyLocalMinorLossField(elementID, alternativeID);
			// The flag value is unboxed directly, so it must be a stored bool for every element
			// read.
			bool blnSpecifyLocalMinorLoss = (bool) fld.GetValue(elementID);
			if (!blnSpecifyLocalMinorLoss)
			{
				return CalculatedMinorLossField(elementID, alternativeID).GetValue(elementID);
			}
			else
			{
				return LocalMinorLossField(elementID, alternativeID).GetValue(elementID);
			}
		}

		protected override IDictionary GetValuesImpl (HmIDCollection domainElementTypeIDs, int scenarioID)
		{
			// The result dictionary is created before the emptiness check, so an empty type set
			// returns an empty dictionary rather than null.
			HmIDCollection elementIDs = ((ResultDataConnectionBase) ResultDataConnection).ElementIDs(domainElementTypeIDs);
			IHmIDToDoubleDictionary ret = (IHmIDToDoubleDictionary) TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, elementIDs.Count);
			if (elementIDs.Count > 0)
			{
				int alternativeID = ((IScenario) ScenarioManager.Element(scenarioID)).AlternativeID(PhysicalAlternativeTypeID);

				// Field lookups use each element's own side (ElementTypeID or valve), with one
				// dictionary per side. The dictionaries are loaded only the first time some element
				// needs them, so a set with no local overrides never reads the local field.
				IHmIDToObjectDictionary[] specifyLocalMinorLossFlds = new IHmIDToObjectDictionary[2];
				IHmIDToDoubleDictionary[] localMinorLossFlds = new IHmIDToDoubleDictionary[2];
				IHmIDToDoubleDictionary[] calculatedMinorLossFlds = new IHmIDToDoubleDictionary[2];

				for (int i = 0; i < elementIDs.Count; i++)
				{
					double dblValue;
					// Example: if ElementTypeID is 69, an element of type 69 gets side 0. An
					// element of any other type gets side 1 and is served from valve-type fields.
					int side = (DomainDataSet.DomainElementTypeID(elementIDs[i]) == ElementTypeID) ? 0 : 1;

					if (specifyLocalMinorLossFlds[side] == null)
					{
						specifyLocalMinorLossFlds[side] = (IHmIDToObjectDictionary) 
							SpecifyLocalMinorLossField(elementIDs[i], alternativeID).GetValues();
					}
					// Each side's flag dictionary comes from a single GetValues call and is then
					// indexed per element. Repeated elements of one side cost one load.
					bool blnSpecifyLocalMinorLoss = (bool) specifyLocalMinorLossFlds[side][elementIDs[i]];
					if (blnSpecifyLocalMinorLoss)
					{
						if (localMinorLossFlds[side] == null)
						{
							localMinorLossFlds[side] = (IHmIDToDoubleDictionary) 
								LocalMinorLossField(elementIDs[i], alternativeID).GetValues();
						}
						dblValue = localMinorLossFlds[side][elementIDs[i]];
					}
					else
					{
						if (calculatedMinorLossFlds[side] == null)
						{
							calculatedMinorLossFlds[side] = (IHmIDToDoubleDictionary) 
								CalculatedMinorLossField(elementIDs[i], alternativeID).GetValues();
						}
						dblValue = calculatedMinorLossFlds[side][elementIDs[i]];
					}

					// Assigning by key means an id listed twice just overwrites its value with the
					// same result.
					ret[elementIDs[i]] = dblValue;
				}
			}

			return ret;
		}

		protected override IDictionary GetValuesForElementIDsImpl (HmIDCollection ids, int scenarioID, int timeStep)
		{
			IHmIDToDoubleDictionary ret;
			
			int alternativeID = ((IScenario)ScenarioManager.Element(scenarioID)).AlternativeID(PhysicalAlternativeTypeID);

			DataSourceBase dmDataBroker = ScenarioManager.
					DomainDataSet.DomainDataSetManager.DataSource as DataSourceBase;
			
			IDataConnection dcnActive = null;
			if (dmDataBroker != null)
			{
				dcnActive = dmDataBroker.GetDataConnection();
			}

			// Fewer than 51 ids, or a connection without search support, takes the per-field path
			// below. Above that, one bulk query replaces three field reads.
			if (ids.Count > 50 && dcnActive != null && dcnActive is IIdahoDataConnectionSearch)
			{
				IIdahoDataConnectionSearch searchDcn = (IIdahoDataConnectionSearch) dcnActive;
				// The bulk query is keyed by the first id's element type. Every returned value
				// belongs to that type's set.
				int typeID = DomainDataSet.DomainElementTypeID(ids[0]);
				ret = (IHmIDToDoubleDictionary) searchDcn.GetUnifiedMinorLossValues(typeID,alternativeID);
				// If the query returned more entries than requested, only the requested ids are
				// copied into a new dictionary. A dictionary of equal or smaller size is returned
				// as is.
				if (ret.Count > ids.Count)
				{
					IHmIDToDoubleDictionary subRet = (IHmIDToDoubleDictionary) 
						TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, ids.Count);
					for (int i = 0; i < ids.Count; i++)
					{
						int id = ids[i];
						subRet[id] = ret[id];
					}
					ret = subRet;
				}
			}
			else
			{
				ret = (IHmIDToDoubleDictionary) 
					TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, ids.Count);

				// Returning here keeps the ids[0] lookups below from running on an empty
				// collection.
				if (ids.Count == 0)
				{
					return ret;
				}

				// All three fields on this path are chosen from the first id's type. The ids are
				// therefore read as one side, and only the requested ids are fetched.
				IHmIDToObjectDictionary specifyLocalMinorLossFld = (IHmIDToObjectDictionary)
					SpecifyLocalMinorLossField(ids[0], alternativeID).GetValues(ids);
				IHmIDToDoubleDictionary localMinorLossFld = null;
				IHmIDToDoubleDictionary calculatedMinorLossFld = null;

				for (int i = 0; i < ids.Count; i++)
				{
					double dblValue;
					bool blnSpecifyLocalMinorLoss = (bool) specifyLocalMinorLossFld[ids[i]];
					if (blnSpecifyLocalMinorLoss)
					{
						// The local and calculated dictionaries are fetched lazily. If no id has
						// the flag set, the local field is never read, and vice versa.
						if (localMinorLossFld == null)
						{
							localMinorLossFld = (IHmIDToDoubleDictionary) 
								LocalMinorLossField(ids[0], alternativeID).GetValues(ids);
						}
						dblValue = localMinorLossFld[ids[i]];
					}
					else
					{
						if (calculatedMinorLossFld == null)
						{
							calculatedMinorLossFld = (IHmIDToDoubleDictionary) 
								CalculatedMinorLossField(ids[0], alternativeID).GetValues(ids);
						}
						dblValue = calculatedMinorLossFld[ids[i]];
					}

					ret[ids[i]] = dblValue;
				}
			}
			return ret;
		}

		public IdahoUnifiedMinorLossesField (IDomainDataSet domainDataSet, IFieldType fieldType, 
			IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, 
			IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
			: base (domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
		{
			if (DomainDataSet.DomainDataSetType().DomainElementTypeExists(PipeElementTypeID))
			{
				m_intElementTypeID = PipeElementTypeID;
			}
			else if (DomainDataSet.DomainDataSetType().DomainElementTypeExists(JunctionElementTypeID))
			{
				m_intElementTypeID = JunctionElementTypeID;
			}
			else
			{
				// A data set type with neither the pipe nor the junction element type cannot be
				// used with this field, so construction fails.
				throw new IndexOutOfRangeException("Unspecified error.");
			}
		}

		/// <summary>
		/// Looks up a domain-element field under the physical alternative type for the given
		/// element type.
		/// </summary>
		protected virtual IField GetDomainElementField (string fieldName, int domainElementTypeID)
		{
			return DomainDataSet.FieldManager.DomainElementField(fieldName, PhysicalAlternativeTypeID, 
				domainElementTypeID);
		}

		protected IField LocalMinorLossField (int elementID, int alternativeID)
		{
			int DomainElementTypeID = DomainDataSet.DomainElementTypeID(elementID);
			// The field is rebuilt only when the side flips. For elements of types pipe, pipe,
			// valve, pipe, it is fetched on the first, third and fourth calls.
			if ((null == m_localMinorLossFld) || 
				(m_lastLocalMinorLossFieldWasPipe && DomainElementTypeID != ElementTypeID) ||
				(!m_lastLocalMinorLossFieldWasPipe && DomainElementTypeID == ElementTypeID))
			{
				m_lastLocalMinorLossFieldWasPipe = (DomainElementTypeID == ElementTypeID);
				m_localMinorLossFld = DomainDataSet.FieldManager.AlternativeField(
					"Physical_CompositeMinorLoss", PhysicalAlternativeTypeID, 
							(m_lastLocalMinorLossFieldWasPipe? ElementTypeID : ValveElementTypeID), 0);
			}
			((IAlternativeField) m_localMinorLossFld).ActiveAlternativeID = alternativeID;
			// The same field instance is returned on later calls. Its active alternative is
			// overwritten by the next call, so read values before calling again with another
			// alternative.
			return m_localMinorLossFld;
		}

		protected IField CalculatedMinorLossField (int elementID, int alternativeID)
		{
			int DomainElementTypeID = DomainDataSet.DomainElementTypeID(elementID);
			if ((null == m_calculatedMinorLossFld) || 
				(m_lastCalculatedFieldWasPipe && DomainElementTypeID != ElementTypeID) ||
				(!m_lastCalculatedFieldWasPipe && DomainElementTypeID == ElementTypeID))
			{
				// Records which side the cached field now serves, for the next call's comparison.
				m_lastCalculatedFieldWasPipe = (DomainElementTypeID == ElementTypeID);
				m_calculatedMinorLossFld = DomainDataSet.FieldManager.AlternativeField(
					"Physical_CalculatedMinorLossCoefficient", PhysicalAlternativeTypeID, 
					(m_lastCalculatedFieldWasPipe ? ElementTypeID : ValveElementTypeID), 0);
			}
			((IAlternativeField) m_calculatedMinorLossFld).ActiveAlternativeID = alternativeID;
			return m_calculatedMinorLossFld;
		}

		protected IField SpecifyLocalMinorLossField (int elementID, int alternativeID)
		{
			int DomainElementTypeID = DomainDataSet.DomainElementTypeID(elementID);
			if ((null == m_specifyLocalMinorLossFld) || 
				(m_lastSpecifyLocalFieldWasPipe && DomainElementTypeID != ElementTypeID) ||
				(!m_lastSpecifyLocalFieldWasPipe && DomainElementTypeID == ElementTypeID))
			{
				// The same side-tracking as the other two accessors, kept in its own flag so the
				// three caches can sit on different sides.
				m_lastSpecifyLocalFieldWasPipe = (DomainElementTypeID == ElementTypeID);
				m_specifyLocalMinorLossFld = DomainDataSet.FieldManager.AlternativeField(
					"Physical_SpecifyLocalMinorLoss", PhysicalAlternativeTypeID, 
					(m_lastSpecifyLocalFieldWasPipe ? ElementTypeID : ValveElementTypeID), 0);
			}
			((IAlternativeField) m_specifyLocalMinorLossFld).ActiveAlternativeID = alternativeID;
			return m_specifyLocalMinorLossFld;
		}

		private int ElementTypeID
		{
			get
			{
				return m_intElementTypeID;
			}
		}
		
	}
	#endregion	
}
