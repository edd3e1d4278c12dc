using System.Collections;
using ESRI.ArcGIS.Geodatabase;

namespace Syrofen.ArcGIS.ThiessenPolygon.Support
{
	/// <summary>
	/// Holds state shared by the dialog and the layer builder for one run: the active map's
	/// datasets, the chosen link field type and the output feature class.
	/// </summary>
	public class ArcObjectsLibrary
	{
		#region Singleton Members


		private ArcObjectsLibrary()
		{ }

		public static ArcObjectsLibrary Current
		{
			get
			{
				// Lazily created and not locked, so first access is expected from a single thread.
				if (m_Instance == null)
				{
					m_Instance = new ArcObjectsLibrary();
				}
				return m_Instance;
			}
		}

		/// <summary>
		/// Destroy the singleton instance
		/// </summary>
		public static void FinalizeSingleton()
		{
			// The next access to Current builds a fresh instance with all fields back at their
			// defaults.
			m_Instance = null;
		}

		#endregion

		private ArrayList m_layerNames;
		/// <summary>
		/// Layers associated with the active map
		/// </summary>
		private IEnumDataset m_DataSet;
		private static ArcObjectsLibrary m_Instance;
		private esriFieldType m_LinkID;
		private IFeatureClass m_OutDatasetFeatureClass;


		#region Public Properties

		/// <summary>
		/// Dataset IEnumDatsets associated with the active map
		/// </summary>
		public IEnumDataset DataSet
		{
			get { return m_DataSet; }
			set
			{
				m_DataSet = value;
				// Cached label list no longer matches the new datasets, so it is dropped.
				m_layerNames = null;
			}
		}

		/// <summary>
		/// Field from which to get the LinkID
		/// </summary>
		public esriFieldType LinkID
		{
			get { return m_LinkID; }
			set { m_LinkID = value; }
		}

		public IFeatureClass OutDatasetFeatureClass
		{
			get { return m_OutDatasetFeatureClass; }
			set { this.m_OutDatasetFeatureClass = value; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Each element in the set must implement IEditLabeled, or the cast throws.
		/// </summary>
		public IList SelectionSetLabels(Syrofen.Domain.ModelingElementCollection SelectionSet)
		{
			m_layerNames = new ArrayList();

			for (int i = 0; i < SelectionSet.Count; i++)
			{
				m_layerNames.Add(SelectionSet[i].Label);
			}
			m_layerNames.Sort();
			return m_layerNames;
		}

		/// <summary>
		/// Returns the sorted names of the fields of the named layer that match
		/// the specified field types (all fields if no types are given).
		/// </summary>
		public IList Fields(string layerName, esriFieldType[] types)
		{
			//loop through the datasets to find the selected layer and
			//return its fields
			IEnumDataset _enumDataset = m_DataSet;
			// Rewinds the enumerator so the search starts at the first dataset even after an
			// earlier call.
			_enumDataset.Reset();

			ArrayList _fields = new ArrayList();

			IDataset _dataset = _enumDataset.Next();
			while (_dataset != null)
			{
				// Only feature classes are expected here; any other dataset type gives null and
				// the next line throws.
				IFeatureClass _featureClass = _dataset as IFeatureClass;
				if (_featureClass.AliasName == layerName)
				{
					//loop through fields 
					IFields fields = _featureClass.Fields;
					for (int i = 0; i < fields.FieldCount; i++)
					{
						IField field = fields.get_Field(i);
						bool found = true;

						// An empty types array means no filter, so every field is returned.
						if (types.Length > 0)
						{
							found = false;
							foreach (esriFieldType type in types)
							{
								if (field.Type == type)
								{
									found = true;
									break;
								}
							}
						}
						if (found)
							_fields.Add(field.Name);
					}
					// Stops at the first layer whose alias matches; any later layers with the same
					// alias are ignored.
					break;
				}
				_dataset = _enumDataset.Next();
			}

			// If no layer matches, the result is an empty list.
			_fields.Sort();
			return _fields;
		}

		/// <summary>
		/// Returns the sorted names of the fields of the feature that match
		/// the specified field types (all fields if no types are given).
		/// </summary>
		public IList SelectionFields(IFeature iFeature, esriFieldType[] types)
		{
			ArrayList _fields = new ArrayList();

			// Runs at most once because of the break below; a null feature yields an empty list.
			while (iFeature != null)
			{
				//loop through fields 
				IFields fields = iFeature.Fields;
				for (int i = 0; i < fields.FieldCount; i++)
				{
					IField field = fields.get_Field(i);
					bool found = true;

					if (types.Length > 0)
					{
						found = false;
						foreach (esriFieldType type in types)
						{
							if (field.Type == type)
							{
								found = true;
								break;
							}
						}
					}
					if (found)
						_fields.Add(field.Name);
				}
				break;
			}

			_fields.Sort();
			return _fields;
		}
		
		/// <summary>
		/// Stores the type of the named field in LinkID rather than returning it.
		/// </summary>
		public void GetLinkID(IFeature iFeature, string strFieldName)
		{
			IFields fields = iFeature.Fields;
			//*******************find the type for Link ID************************
			for (int i = 0; i < fields.FieldCount; i++)
			{
				IField field = fields.get_Field(i);
				if (field.Name == strFieldName)
				{
					m_LinkID = field.Type;
					return;
				}
			}
			// When no field has the given name, integer is assumed as the link type.
			m_LinkID = esriFieldType.esriFieldTypeInteger;
			//*******************************************************************
		}
		#endregion
	}
}
