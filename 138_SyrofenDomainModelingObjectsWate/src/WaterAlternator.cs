/*
 * Copies alternative field values from one element type and alternative type to another, using a
 * list of source-to-target field name pairs. Callers add maps with AddFieldMap and then call
 * GetData, which gathers, for each source element and each alternative, the values held locally
 * under every mapped source field. They then call SetData to write those values to the paired
 * target elements. GetData builds the store that SetData reads, so GetData must run first, and the
 * maps should not change between the two calls.
 */
using System.Collections;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class WaterAlternator 
	{
		private int m_intFromAlternativeType;
		private int m_intToAlternativeType;
		private IDomainDataSet m_domainDataSet;
		private Hashtable m_FromFieldData;

		public WaterAlternator(IDomainDataSet dataSet, int fromAlternativeType, int toAlternativeType) 
		{
			m_domainDataSet = dataSet;
			m_intFromAlternativeType = fromAlternativeType;
			m_intToAlternativeType = toAlternativeType;
		}

		public void AddFieldMap(string fromField, string toField)
		{
			m_FieldMaps.Add(new Pair( fromField, toField));
		}
		public int MapCount
		{
			get { return m_FieldMaps.Count; }
		}

		/// <summary>
		/// Setting ActiveAlternativeID on the shared field object before each read selects which
		/// alternative IsLocal and GetValue see; only values local to that alternative are
		/// recorded.
		/// </summary>
		public void GetData(int fromType, HmIDCollection fromIds)
		{
			InitializeFromFieldHashtable();
			ArrayList fromFields = GetAlternativeFields(fromType, m_intFromAlternativeType, true);
			HmIDCollection activeAlternativeIDCollection = m_domainDataSet.AlternativeManager(m_intFromAlternativeType).ElementIDs();

			for(int i = 0; i < fromIds.Count; i++)
			{
				int fromId =  fromIds[i];
				
				for(int j = 0; j < activeAlternativeIDCollection.Count; j++)
				{
					int alternativeId = activeAlternativeIDCollection[j];
					for(int k = 0; k < fromFields.Count; k++)
					{
						IAlternativeField field = (IAlternativeField)fromFields[k];

						field.ActiveAlternativeID = alternativeId;
						if(field.AlternativeRecord().IsLocal(fromId))
						{
							((AlternatorIdAlternativeMap)m_FromFieldData[field.Name]).AddAlternativeData(fromId, 
								alternativeId, 
								field.GetValue(fromId));
						}
					}
				}
			}
		}

		/// <summary>
		/// The store is recreated on every GetData call, so data from an earlier call is discarded;
		/// a source name repeated in two maps would make Hashtable.Add throw.
		/// </summary>
		private void InitializeFromFieldHashtable()
		{
			m_FromFieldData = new Hashtable();

			for(int i = 0; i < m_FieldMaps.Count; i++)
			{
				string fromName = ((Pair)m_FieldMaps[i]).First.ToString();
				m_FromFieldData.Add(fromName, new AlternatorIdAlternativeMap());
			}
		}



		/// <summary>
		/// toIds is paired with fromIds by position, so it needs at least as many entries; for
		/// example, data for fromIds[2] is written to toIds[2].
		/// </summary>
		public void SetData(HmIDCollection fromIds, int toType, HmIDCollection toIds)
		{
			IList toFields = GetAlternativeFields(toType, m_intToAlternativeType, false);

			for(int i = 0; i < fromIds.Count; i++)
			{
				int fromId = fromIds[i];
				int toId = toIds[i];

				for(int j=0; j < m_FieldMaps.Count; j++)
				{
					string fromName = ((Pair)m_FieldMaps[j]).First.ToString();
					AlternatorIdAlternativeMap data = (AlternatorIdAlternativeMap)m_FromFieldData[fromName];

					// toFields[j] matches map j; it is null when the target field name does not
					// exist, and that map is skipped.
					if(toFields[j] == null)
					{
						continue;
					}
					data.SetValues(fromId, toId, toType, (IAlternativeField)toFields[j], m_domainDataSet.AlternativeManager(m_intToAlternativeType));
				}
			}
		}

		private ArrayList GetAlternativeFields(int elementType, int altType, bool isFrom)
		{
			ArrayList fields = new ArrayList();
			IAlternativeType alt = m_domainDataSet.DomainDataSetType().AlternativeType(altType);

			for(int i = 0; i < MapCount; i++)
			{
				string name;
				if(isFrom)
				{
					name = ((Pair)m_FieldMaps[i]).First.ToString();
				}
				else
				{
					name = ((Pair)m_FieldMaps[i]).Second.ToString();
				}

				if( alt.FieldTypeExists(name) )
				{
					// Source names missing from the alternative type are skipped; a missing target
					// name keeps its place as null so the list lines up with the maps.
					IAlternativeField field = (IAlternativeField)m_domainDataSet.FieldManager.AlternativeField(name, altType, elementType, 0);
					fields.Add(field);
				}
				else if(!isFrom)
				{
					fields.Add(null);
				}
			}
			return fields;
		}

		/// <summary>
		/// Ordered pairs of source and target names; their order fixes the positions used by
		/// GetAlternativeFields and SetData.
		/// </summary>
		private ArrayList m_FieldMaps = new ArrayList();
	}
}
