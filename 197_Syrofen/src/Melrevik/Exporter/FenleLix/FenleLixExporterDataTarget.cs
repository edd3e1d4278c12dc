/*
 * Builds a FenleLix file from the elements that the data exchange pushes into it. Open deletes any
 * existing output and creates the FenleLixFile. Each Add creates an item of the named type in that
 * file, records it by type and ID, and caches the public fields of the Importer.FenleLix class of
 * the same name. The Set*FieldValue calls then write mapped values into the current item's fields
 * by reflection. ApplyFenlelixLabels copies labels into conduit NodeIDs, and WriteFenleLixFile
 * emits the header block and saves the file; Close writes nothing.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using System.Collections;
using System.Reflection;
using Syrofen.Melrevik.Importer.FenleLix;
using System.IO;
using Syrofen.Framework.Application;

namespace Syrofen.Melrevik.Exporter.FenleLix
{

	public sealed class FenleLixExporterDataTarget : ExporterDataTargetBase
	{
		#region Fields

		private FenleLixFile m_fenleLixFile;
		private DomainProjectBase m_domainProjectBase;
		/// <summary>
		/// Maps an element type name to a Hashtable that maps exchange ID to the item created for
		/// it.
		/// </summary>
		private IDictionary m_dictionaryElementsNameToDSDic;
		/// <summary>
		/// Holds the item most recently created or looked up. It is null until the first Add, and
		/// while it is null every field set is ignored.
		/// </summary>
		private object m_objectCurrentItemSelected;
		/// <summary>
		/// Maps field name to FieldInfo for the type passed to the latest Add, and is rebuilt on
		/// each Add.
		/// </summary>
		private IDictionary m_dictionaryCurrentItemFields;
		private string m_strCurrentElementTypeSelected;
		private string m_strFileName;
		private IDictionary m_dictionaryLabels;
		private ArrayList m_arrayListPipesOrderToWrite;
		#endregion


		#region Constructors
		
		public FenleLixExporterDataTarget(IDictionary adictionaryLabels, ArrayList aarrayListPipesOrderToWrite, DomainProjectBase adomainProjectBase) 
		{
			m_dictionaryLabels = adictionaryLabels;
			m_arrayListPipesOrderToWrite = aarrayListPipesOrderToWrite;
			m_dictionaryElementsNameToDSDic = new Hashtable();
			m_domainProjectBase = adomainProjectBase;
		}

		#endregion

		#region DomainDataTargetBase implementation

		/// <summary>
		/// StructureType takes precedence over type. Either value must equal the name of a class in
		/// the Importer.FenleLix namespace, because UpdateCaches looks up that type by
		/// reflection.
		/// </summary>
		public override int Add(IDictionary managerAttributes, IDictionary fieldAttributes, int suggestedID)
		{
			string keyTypeValue;
			if(managerAttributes.Contains("StructureType"))
			{
				keyTypeValue = (string)managerAttributes["StructureType"];
			}
			else
			{
				keyTypeValue = (string)managerAttributes["type"];
			}

			// Open must already have run, because AddBasic asks m_fenleLixFile for the new item.
			this.m_strCurrentElementTypeSelected = keyTypeValue;
			this.m_objectCurrentItemSelected = AddBasic(keyTypeValue, suggestedID);
			UpdateCaches(keyTypeValue);

			// The suggested ID is returned unchanged, and it is the key that later field sets use
			// to find this item.
			return suggestedID;
		}

		public override void SetAlternativeFieldValue(int sourceElement, object value, int sourceAlternativeID, IDictionary fieldAttributes)
		{
			SetFieldValueBasic(sourceElement, value, fieldAttributes);
		}

		/// <summary>
		/// Support-element and system-record values are discarded; nothing in the file receives
		/// them.
		/// </summary>
		public override void SetSupportElementFieldValue(int sourceElementID, object value, IDictionary fieldAttributes)
		{
		}

		public override void SetModelingElementFieldValue(int sourceElementID, object value, IDictionary fieldAttributes)
		{
			SetFieldValueBasic(sourceElementID, value, fieldAttributes);
		}

		public override void SetSystemRecordFieldValue(int sourceAlternativeID, object value, IDictionary fieldAttributes)
		{
		}

	
		public override void Open(string fileName)
		{
			m_strFileName = fileName;

			if (File.Exists(fileName))
			{
				// Any earlier file is removed at once; the new one is written only by
				// WriteFenleLixFile.
				File.Delete(fileName);
			}

			m_fenleLixFile = new FenleLixFile(base.Exporter, m_arrayListPipesOrderToWrite);
		}

		public override void Close()
		{
		}
	
		public void ApplyFenlelixLabels()
		{
			// Needs at least one element added under type Conduit, otherwise the lookup yields
			// null and enumerating it fails. A conduit whose HmiID has no label gets a null
			// NodeID.
			IDictionaryEnumerator myEnumerator = ((IDictionary)m_dictionaryElementsNameToDSDic["Conduit"]).GetEnumerator();
			while (myEnumerator.MoveNext())
			{
				Conduit conduit = (Conduit)myEnumerator.Value;
				conduit.NodeID = (string)m_dictionaryLabels[conduit.HmiID];
			}
		}
		public void WriteFenleLixFile()
		{
			ExportHeaderBlock();
			m_fenleLixFile.ExportFile(m_strFileName);
		}

		#endregion
	
		#region Overrides

		protected sealed override string MapDriverResourceName
		{
			get
			{
				return @"Syrofen.Storm.DataExchange.FenleLixExporter.MapDriver.xml";
			}

		}

		#endregion

		#region Implementation

		private void ExportHeaderBlock()
		{
			m_fenleLixFile.ExportHeaderBlock(m_domainProjectBase);
		}
		private void SetFieldValueBasic(int sourceElementID, object value, IDictionary fieldAttributes)
		{
			string fieldKey;
			if (this.m_objectCurrentItemSelected != null)
			{
				// The ID is resolved only among items of the type from the latest Add, so field
				// sets must follow the Add of their own element type.
				UpdateCurrentObjectSelected(sourceElementID);
			
				string strPropertyName = (string)fieldAttributes["sourcefield"];
				string strMultipleSourceFields = (string)fieldAttributes["multiplesourcefields"];
				if (strMultipleSourceFields == null)
				{
					((FieldInfo)m_dictionaryCurrentItemFields[strPropertyName]).SetValue(this.m_objectCurrentItemSelected, value);
				}
				else
				{
					// For example, sourcefieldtotal "2" with sourcefield1 GeometryX and
					// sourcefield2 GeometryY takes {X, Y} from
					// FenleLixExGeometryPointDataTransformation and sets both fields. The value
					// must be an object array with at least that many entries.
					int number = Convert.ToInt32((string)fieldAttributes["sourcefieldtotal"]);
					object[] arrayObjects = (object[])value;
					 
					for(int index = 0; index < number;index++)
					{
						fieldKey = "sourcefield" + (index+1);
						
						strPropertyName = (string)fieldAttributes[fieldKey];
						((FieldInfo)m_dictionaryCurrentItemFields[strPropertyName]).SetValue(m_objectCurrentItemSelected, arrayObjects[index]);
					}
				}
			}
		}

		private object AddBasic(string astrElementType, int id)
		{
			// The per-type table is created on the first item of that type. A repeated ID within
			// one type replaces the earlier entry.
			IDictionary dictionaryNameToObject = (IDictionary)m_dictionaryElementsNameToDSDic[astrElementType];
	
			if (dictionaryNameToObject == null)
			{
				dictionaryNameToObject = new Hashtable();
				m_dictionaryElementsNameToDSDic[astrElementType] = dictionaryNameToObject;
			}

			object objectNewItem = m_fenleLixFile.AddNewItem(astrElementType);
			
			dictionaryNameToObject[id] = objectNewItem;

			return objectNewItem;
		}

		private void UpdateCaches(string astrElementType)
		{
			int i;
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			// The name must match a class in this assembly; an unknown name makes GetType return
			// null and GetFields throw NullReferenceException.
			Type type = executingAssembly.GetType("Syrofen.Melrevik.Importer.FenleLix." + astrElementType);
			// GetFields() returns public fields only, so only public fields can be targets of
			// sourcefield names.
			FieldInfo[] fieldResult = type.GetFields();

			this.m_dictionaryCurrentItemFields = new Hashtable(fieldResult.Length);

			for(i = 0; i < fieldResult.Length; i ++)
			{
				FieldInfo fieldValue = fieldResult[i];
				this.m_dictionaryCurrentItemFields[fieldValue.Name] = fieldValue;
			}
		}

		private void UpdateCurrentObjectSelected(int aiElementIDSelected)
		{
			IDictionary dictionaryElements = (IDictionary)m_dictionaryElementsNameToDSDic[this.m_strCurrentElementTypeSelected];
			this.m_objectCurrentItemSelected = dictionaryElements[aiElementIDSelected];
		}
		#endregion
	}
}
