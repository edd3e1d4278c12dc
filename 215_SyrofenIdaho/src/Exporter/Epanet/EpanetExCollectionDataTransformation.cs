/*
 * Writes a collection-valued field of one element to the EPANET export target as one added item
 * per row. The configured "fields" list pairs each row field name with its own attribute
 * dictionary. TransformValueImpl turns each pair into a row field and a per-field transformation.
 * Then, for every row, it adds an item and writes the element label and each field's value.
 * Nothing is returned: values go straight into the target, and one attribute dictionary is reused
 * for every write.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Summary description for EpanetExCollectionDataTransformation.
	/// </summary>
	public class EpanetExCollectionDataTransformation : CollectionDataTransformationBase
	{
		#region Protected Fields
		protected EpanetExporterDataSource m_dataSource;
		protected IDictionary m_collectionFldAttributes;
		#endregion

		public EpanetExCollectionDataTransformation(IField field, IDictionary fieldAttributes, 
			DataExchangeBase importer) : base(field, fieldAttributes, importer)
		{
			// Only "sourcesection" is copied from the given attributes; "sourcefield" is set later
			// in this same dictionary, before each write.
			m_collectionFldAttributes = new Hashtable();
			m_collectionFldAttributes["sourcesection"] = fieldAttributes["sourcesection"];

			m_dataSource = m_importer.ImporterDataSource as EpanetExporterDataSource;
		}

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			// Each entry is a Pair whose First is a row field name and whose Second is that
			// field's attribute dictionary; the arrays built below share its indexes.
			IList dataList = (IList)m_fieldAttributes["fields"];
			IEditField[] fieldArray = new IEditField[dataList.Count];

			ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)sourceValue;
			
			for(int i = 0; i < fieldArray.Length; i++)
			{
				Pair fieldPair = (Pair)dataList[i];
                fieldArray[i] = (IEditField)collectionFieldListManager.Field((string)fieldPair.First);
			}

			IDataTransformation[] transformationArray = new IDataTransformation[dataList.Count];
            IDictionary[] fldAttributesArray = new IDictionary[dataList.Count];

            for (int f = 0; f < fieldArray.Length; f++)
            {
                Pair dataPair = (Pair)dataList[f];
                fldAttributesArray[f] = (IDictionary)dataPair.Second;

                transformationArray[f] = m_importer.GetDataTransformation(fieldArray[f], fldAttributesArray[f]);
		
		    }

            string idField = (string)m_fieldAttributes["sourcecollectionidfield"];
			EpanetExporterDataTarget dataTarget = (m_importer as Domain.DataExchange.Exporter).ExporterDataTarget as EpanetExporterDataTarget;
			string elementID = m_dataSource.GetElementLabel(context.OldElementID);

			// Per row there is one Add and then 1 + n writes: with 3 rows and 2 fields that is 3
			// items and 9 writes, and an empty collection writes nothing.
			for(int idx = 0; idx < collectionFieldListManager.Count; idx++)
			{
                dataTarget.Add(null, m_collectionFldAttributes, context.OldElementID);
				m_collectionFldAttributes["sourcefield"] = idField;
                dataTarget.SetModelingElementFieldValue(context.OldElementID, elementID, m_collectionFldAttributes);

				for(int i = 0; i < fieldArray.Length; i++)
				{
					Object transformedValue;
                    Object defaultValue = fldAttributesArray[i]["sourceconstantvalue"];

                    // A non-null "sourceconstantvalue" replaces the row value, so the field's
                    // transformation is not called at all.
                    if (defaultValue != null)
                    {
                        transformedValue = defaultValue;
                    }
                    else
                    {
                        transformedValue = transformationArray[i].TransformValue(context, fieldArray[i].GetValue(idx));
                    }

                    m_collectionFldAttributes["sourcefield"] = fldAttributesArray[i]["sourcefield"];
                    dataTarget.SetModelingElementFieldValue(context.OldElementID, transformedValue, m_collectionFldAttributes);
				}
			}

			return null;
		}
	}
}
