namespace Syrofen.Framework.Windows.Forms.Application
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using Syrofen.Support.Support;
	using Syrofen.Domain;

	using Syrofen.Framework.Library;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.EditorModel;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Windows.Forms.Support;

	/// <summary>
	/// Control model for <see cref="QuickAttributeSelectionUserControl"/>.
	/// </summary>
	public class QuickAttributeSelectionUserControlModel : SyrofenUserControlModel
	{
		private IDomainDataSet m_DomainDataSet;

		/// <summary>
		/// This is mapping table between a category and Fieldcollection in that category
		/// </summary>
		private IDictionary m_CategoryToFieldCollectionMap;

		/// <summary>
		/// Stores the ElentType attribute list should be based on
		/// </summary>
		private int m_DomainElementType;

		/// <summary>
		/// A flag indicates if collection fields are supported in the list
		/// </summary>
		private bool m_AllowCollectionFields;

		/// <summary>
		/// A flag indicates if geometry fields are supported in the list
		/// </summary>
		private bool m_AllowGeometryFields;

		/// <summary>
		/// A flag indicates if modeling element fields are supported in the list
		/// </summary>
		private bool m_AllowModelingElementFields;
		
		/// <summary>
		/// Filter the list to only show fields with these Labels
		/// </summary>
		private string[] m_FieldLabelsToInclude;

		/// <summary>
		/// A flag indicating if menu should be dynamically generated
		/// </summary>
		private bool m_IsDynamicMenu;

		/// <summary>
		/// Use this field collection as template instead of domain element type to generate map
		/// </summary>
		private Syrofen.Support.Support.FieldCollection m_CachedFieldCollection;

		/// <summary>
		/// Store if we need to show cumulative and period result for double reference field
		/// </summary>
		private bool m_HasDoubleReferenceFieldRepresentation;

		/// <summary>
		/// Indicate if we have integer type field as well
		/// </summary>
		private bool m_HasIntFields;

		/// <summary>
		/// Flag to support re-initiation of the class
		/// </summary>
		private bool m_IsDirty;

		/// <summary>
		/// Flag to indicate the attributes are filtered by the active solver.
		/// </summary>
		private bool m_boolFilterFieldsByActiveSolver;

		/// <summary>
		/// Defaults to a plain element; modeling element fields are allowed and int fields
		/// included.
		/// </summary>
		public QuickAttributeSelectionUserControlModel(IDomainApplicationModel applicationModel, int domainElementType)
			: this(applicationModel, domainElementType, ModelingElementType.DomainElement)
		{
		}

		private ModelingElementType m_modelingElementType = ModelingElementType.DomainElement;
		/// <summary>
		/// Builds the map from the domain element type; a non-Element modeling type reads fields
		/// from the support element manager instead of the domain element manager.
		/// </summary>
		public QuickAttributeSelectionUserControlModel(IDomainApplicationModel applicationModel, int domainElementType, ModelingElementType modelingElementType)
			: base("QuickAttributeSelectionUserControlModel", applicationModel)
		{
			m_modelingElementType = modelingElementType;

			// No fieldCollection will be cached in this way
			m_CachedFieldCollection = null;

			m_DomainElementType = domainElementType;

			m_AllowCollectionFields = false;
			m_AllowGeometryFields = false;
			m_AllowModelingElementFields = true;
			m_IsDynamicMenu = false;
			m_HasDoubleReferenceFieldRepresentation = false;
            m_HasIntFields = true;
		}

        /// <summary>
        /// Unlike the other element-type overloads, this one excludes modeling element fields, and
        /// the modeling type stays Element.
        /// </summary>
        public QuickAttributeSelectionUserControlModel(IDomainApplicationModel applicationModel, int domainElementType, bool hasIntFields)
            : base("QuickAttributeSelectionUserControlModel", applicationModel)
        {
            m_DomainElementType = domainElementType;
            m_HasIntFields = hasIntFields;
            //No fieldCollection will be cached in this way
            m_CachedFieldCollection = null;

            m_AllowCollectionFields = false;
            m_AllowGeometryFields = false;
            m_AllowModelingElementFields = false;
            m_IsDynamicMenu = false;
            m_HasDoubleReferenceFieldRepresentation = false;
        }

        public QuickAttributeSelectionUserControlModel(IDomainApplicationModel applicationModel, int domainElementType, bool hasIntFields, bool isDyanamic)
            : base("QuickAttributeSelectionUserControlModel", applicationModel)
        {
            m_DomainElementType = domainElementType;
            m_HasIntFields = hasIntFields;
            //No fieldCollection will be cached in this way
            m_CachedFieldCollection = null;

            m_AllowCollectionFields = false;
            m_AllowGeometryFields = false;
            m_AllowModelingElementFields = false;
            m_IsDynamicMenu = isDyanamic;
            m_HasDoubleReferenceFieldRepresentation = false;
        }

		public QuickAttributeSelectionUserControlModel(IDomainApplicationModel applicationModel, FieldCollection fieldCollectionToDisplay)
			: this(applicationModel, fieldCollectionToDisplay, false)
		{
		}

		/// <summary>
		/// With allowAllFieldTypes false, every field kind, int fields and the dynamic menu are all
		/// off; true turns them all on together.
		/// </summary>
		public QuickAttributeSelectionUserControlModel(IDomainApplicationModel applicationModel, FieldCollection fieldCollectionToDisplay, bool allowAllFieldTypes)
			: base("QuickAttributeSelectionUserControlModel", applicationModel)
		{
			// Store the FieldCollection to display
			m_CachedFieldCollection = fieldCollectionToDisplay;

			// A -1 element type marks a model driven by the cached field collection; map
			// generation then never reads the element type.
			m_DomainElementType = -1;

			m_AllowCollectionFields = allowAllFieldTypes;
			m_AllowGeometryFields = allowAllFieldTypes;
			m_AllowModelingElementFields = allowAllFieldTypes;
			m_IsDynamicMenu = allowAllFieldTypes;
			m_HasDoubleReferenceFieldRepresentation = false;
            m_HasIntFields = allowAllFieldTypes;
        }

        public QuickAttributeSelectionUserControlModel(IDomainApplicationModel applicationModel,
            int domainElementType, bool allowCollectionFields, bool allowModelingElementFields, bool isDynamicMenu)
            : base("QuickAttributeSelectionUserControlModel", applicationModel)
        {
            // No fieldCollection will be cached in this way
            m_CachedFieldCollection = null;

            m_DomainElementType = domainElementType;

            m_AllowCollectionFields = allowCollectionFields;
            m_AllowGeometryFields = false;
            m_AllowModelingElementFields = allowModelingElementFields;
            m_IsDynamicMenu = isDynamicMenu;
            m_HasDoubleReferenceFieldRepresentation = false;
            m_HasIntFields = true;
        }

		/// <summary>
		/// Every field kind is enabled here regardless of the flags passed; only the menu and
		/// double reference options vary.
		/// </summary>
		public QuickAttributeSelectionUserControlModel(IDomainApplicationModel applicationModel, FieldCollection fieldCollectionToDisplay, bool isDynamic, bool hasDoubleReferenceFieldRepresentation)
			: base("QuickAttributeSelectionUserControlModel", applicationModel)
		{
			// Store the FieldCollection to display
			m_CachedFieldCollection = fieldCollectionToDisplay;

			m_DomainElementType = -1;

			// Enable every type of field
			m_AllowCollectionFields = true;
			m_AllowGeometryFields = true;
			m_AllowModelingElementFields = true;
			m_IsDynamicMenu = isDynamic;
			m_HasDoubleReferenceFieldRepresentation = hasDoubleReferenceFieldRepresentation;
            m_HasIntFields = true;
        }

		/// <summary>
		/// Init the Category to Field Element collection. Return the field element collection.
		/// </summary>
		public IDictionary InitializeMap()
		{
			// Create the mappping table
			m_CategoryToFieldCollectionMap = new Hashtable();

			// Get all the fields based on Element type and store in a mapping table
			GernerateCategoryToFieldElementsMap();

			// Cleared after the rebuild, so setting FieldLabelsToInclude again is what asks the
			// caller to reinitialize.
			m_IsDirty = false;

			// Each call replaces the map with a new Hashtable, so a map returned earlier is no
			// longer updated.
			return m_CategoryToFieldCollectionMap;
		}

		/// <summary>
		/// Check to see if a field should be included
		/// </summary>
		public bool IsFieldInIncluded(IField field)
		{
			// A null label list means no filter, so every field passes.
			if (m_FieldLabelsToInclude == null)
			{
				return true;
			}

			// The match is exact and case-sensitive against the field label.
			return ( Array.IndexOf( m_FieldLabelsToInclude, field.Label ) >= 0 );
		}

		public bool IsDynamicMenu
		{
			get { return m_IsDynamicMenu; }
		}

		public bool FilterFieldsByActiveSolver
		{
			get { return m_boolFilterFieldsByActiveSolver; }
			set { m_boolFilterFieldsByActiveSolver = value; }
		}

		public bool IsDirty
		{
			get { return m_IsDirty; }
			set { m_IsDirty = value; }
		}

		public bool AllowCollectionFields
		{
			get { return m_AllowCollectionFields; }
		}

		public bool AllowGeometryFields
		{
			get { return m_AllowGeometryFields; }
		}

		public bool AllowModelingElementFields
		{
			get { return m_AllowModelingElementFields; }
		}

		public bool HasDoubleReferenceFieldRepresentation
		{
			get { return m_HasDoubleReferenceFieldRepresentation; }
		}

		public bool AllowIntFields
		{
			get { return m_HasIntFields; }
		}

		public string[] FieldLabelsToInclude
		{
			set
			{
				m_FieldLabelsToInclude = value;
				// The map is not rebuilt here; the flag only tells callers that InitializeMap must
				// run again.
				m_IsDirty = true;
			}
		}
		/// <summary>
		/// The FieldCollection to get the field from
		/// </summary>
		public Syrofen.Support.Support.FieldCollection CachedFieldCollection
		{
			get { return m_CachedFieldCollection; }
			set { m_CachedFieldCollection = value; }
		}

		private IDomainDataSet DomainDataSet
		{
			get
			{
				if (m_DomainDataSet == null)
				{
					// Resolved once from the project that is current on first use and then kept,
					// so a later project change is not seen by this model.
					m_DomainDataSet = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
				}

				return m_DomainDataSet;
			}
		}

		private void GernerateCategoryToFieldElementsMap()
		{
			// Dynamically bild the Category To Field Collection map, this time it is a hastable to 
			// prevent duplicate map entry
			System.Collections.IDictionary dictionaryAddedFields = new System.Collections.Hashtable();

			// Determine if we have a cached FieldCollection that we need to analyzed
			if ( CachedFieldCollection == null )
			{
                //if the DomainElementType is for multi-collection (e.g. ManholeCollection, PipeCollection,..), exclude element #10 and #6
                if (m_DomainElementType == FlexTableManagerElement.MULTIPLE_ELEMENT_TYPEID)
                {
                    // The multi-element type gathers fields from every domain element type except
                    // ids 10 and 6. Labels shared across types are added only once, because all
                    // types share a single label dictionary.
                    DomainElementTypeCollection domainElementTypeCollection = this.DomainDataSet.DomainDataSetType().DomainElementTypes(false);
                    foreach (IDomainElementType elementType in domainElementTypeCollection)
                    {
                        if (elementType.Id != (int)Syrofen.Domain.DomainElementType.GutterLinkElementManager && elementType.Id != (int)Syrofen.Domain.DomainElementType.CatchmentElementManager)
                        {
                            BuildDomainElementFiledCollection(elementType.Id, dictionaryAddedFields);
                        }
                    }
                }
                else
                {
                    if (m_modelingElementType == ModelingElementType.DomainElement)
                    {
                        BuildDomainElementFiledCollection(m_DomainElementType, dictionaryAddedFields);
                    }
                    else
                    {
                        BuildSupportElementFieldCollection(m_DomainElementType, dictionaryAddedFields);
                    }
                }
			}
			else
			{
				// We are given a field collection
				// Sort all the fields according to their category
				Syrofen.Support.Support.FieldCollection tempCachedField = this.m_CachedFieldCollection;
				Syrofen.Support.Support.FieldCollection.IFieldCollectionEnumerator fieldEnumerator = null;

				// The array size must match the count of the collection actually enumerated, so it
				// is reset below when filtering swaps the collection.
				int fieldLenth = this.m_CachedFieldCollection.Count;

				// Filter the fields by the active solver if requested
				if (FlexTableLibrary.SupportsFieldFiltering(this.DomainDataSet) && this.m_boolFilterFieldsByActiveSolver && this.DomainApplicationModel.UserOptions.FilterFieldsByActiveSolver)
				{
					string currentActiveSolverName = FlexTableLibrary.GetActiveNumericalEngineName(this.DomainDataSet, this.DomainDataSet.ScenarioManager.ActiveScenarioID);
					tempCachedField = FieldLibrary.FilterFieldsByNumericalEngineType(m_CachedFieldCollection, currentActiveSolverName);
					fieldLenth = tempCachedField.Count;
				}

				fieldEnumerator = tempCachedField.GetEnumerator();

				IField[] allFields = new IField[fieldLenth];

				int index = 0;

				while (fieldEnumerator.MoveNext())
				{
					allFields.SetValue(fieldEnumerator.Current, index++);
				}

				// Sorting before grouping fixes the order of fields within each category and
				// decides which of several same-label fields is kept first.
				Array.Sort(allFields, new GraphFieldComparer());

				BuildElementsMapWithFieldArray(allFields, dictionaryAddedFields);
			}

		}

		private void BuildElementsMapWithFieldArray(Array fields, IDictionary adictionaryAddedFields)
		{

			for( int i = 0 ; i < fields.Length ; i++ )
			{
				IField fieldToAdd = (IField)fields.GetValue(i);

				// Categories are keyed by the trimmed label, so "<Hydraulics>" and "Hydraulics "
				// share one entry.
				if (m_CategoryToFieldCollectionMap.Contains(TrimCategoryLabel(fieldToAdd.Category)))
				{
					Syrofen.Support.Support.FieldCollection tempFieldCollection = (Syrofen.Support.Support.FieldCollection)m_CategoryToFieldCollectionMap[TrimCategoryLabel(fieldToAdd.Category)];

					if ( !adictionaryAddedFields.Contains( fieldToAdd.Label ) )
					{
						// Put the field into the collection
						tempFieldCollection.Add(fieldToAdd);
						// Labels are unique across the whole map, not per category; the first
						// field seen with a label wins.
						adictionaryAddedFields.Add( fieldToAdd.Label, null );
					}
				}
				else
				{
					// Create a new field collection for this category
                    Syrofen.Support.Support.FieldCollection newFieldCollection = new Syrofen.Support.Support.FieldCollection();

					// The category entry is created even when this field's label was already
					// taken, so a category may map to an empty collection.
					if ( !adictionaryAddedFields.Contains( fieldToAdd.Label ) )
					{
						newFieldCollection.Add(fieldToAdd);
						adictionaryAddedFields.Add( fieldToAdd.Label, null );
					}

					m_CategoryToFieldCollectionMap[TrimCategoryLabel(fieldToAdd.Category)] = newFieldCollection;	
				}					
			}
		}

		private void BuildSupportElementFieldCollection(int aiDomainElementType, IDictionary adictionaryAddedFields)
		{
            ISupportElementManager elementManager = this.DomainDataSet.SupportElementManager(aiDomainElementType);
            Syrofen.Support.Support.FieldCollection result = elementManager.SupportedFields();

			IField[] allFields = new IField[result.Count];
			int index = 0;
			Syrofen.Support.Support.FieldCollection.IFieldCollectionEnumerator resultEnumerator = result.GetEnumerator();

			while(resultEnumerator.MoveNext())
			{
				allFields.SetValue(resultEnumerator.Current, index++);
			}

			Array.Sort(allFields, new GraphFieldComparer());

			// reset the index
			index = 0;

			BuildElementsMapWithFieldArray(allFields, adictionaryAddedFields);
		}

		private void BuildDomainElementFiledCollection(int aiDomainElementType, IDictionary adictionaryAddedFields)
		{
			// Get the element manager for the selected DomainElementType
			IDomainElementManager elementManager = this.DomainDataSet.DomainElementManager(aiDomainElementType);

			// Get all the fields from this element manager
            Syrofen.Support.Support.FieldCollection result = elementManager.SupportedFields();

			// This scenario value is not read again in this method.
			IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID);

            Syrofen.Support.Support.FieldCollection resultFields = new Syrofen.Support.Support.FieldCollection();

			NumericalEngineTypeCollection numericalEngineTypes = elementManager.DomainDataSet.DomainDataSetType().NumericalEngineTypes();

			// Result fields are collected for every numerical engine type; the solver filter below
			// may then narrow them.
			for(int n = 0; n < numericalEngineTypes.Count; n++)
				resultFields.AddRange(elementManager.SupportedResultFields(numericalEngineTypes[n].Name));

			if (FlexTableLibrary.SupportsFieldFiltering(this.DomainDataSet) && this.m_boolFilterFieldsByActiveSolver && this.DomainApplicationModel.UserOptions.FilterFieldsByActiveSolver)
			{
				string currentActiveSolverName = FlexTableLibrary.GetActiveNumericalEngineName(this.DomainDataSet, this.DomainDataSet.ScenarioManager.ActiveScenarioID);
				result = FieldLibrary.FilterFieldsByNumericalEngineType(result, currentActiveSolverName);
				resultFields = FieldLibrary.FilterFieldsByNumericalEngineType(resultFields, currentActiveSolverName);
			}

			// Do some sorting here
			IField[] allFields = new IField[result.Count];
			IField[] allRsultFields = new IField[resultFields.Count];

			int index = 0;
			Syrofen.Support.Support.FieldCollection.IFieldCollectionEnumerator resultEnumerator = result.GetEnumerator();
			Syrofen.Support.Support.FieldCollection.IFieldCollectionEnumerator resultFieldsEnumerator = resultFields.GetEnumerator();
			
			while(resultEnumerator.MoveNext())
			{
				allFields.SetValue(resultEnumerator.Current, index++);
			}

			Array.Sort(allFields,new GraphFieldComparer());

			// reset the index
			index = 0;

			while(resultFieldsEnumerator.MoveNext())
			{
				allRsultFields.SetValue(resultFieldsEnumerator.Current, index++);
			}

			Array.Sort(allRsultFields,new GraphFieldComparer());


			// Input fields go in before result fields, so on a label clash the input field is kept
			// and the result field dropped.
			BuildElementsMapWithFieldArray(allFields, adictionaryAddedFields);
			BuildElementsMapWithFieldArray(allRsultFields, adictionaryAddedFields);
		}

		private string TrimCategoryLabel(string orginalLabel)
		{
			string newLabel = orginalLabel;

            if (newLabel != null)
            {
                newLabel = newLabel.Trim();
                // Angle brackets are removed after trimming, so a label like " <General> " becomes
                // "General"; a null category becomes the empty string key.
                newLabel = newLabel.Replace("<", "");
                newLabel = newLabel.Replace(">", "");
            }
            else
            {
                newLabel = string.Empty;
            }

			return newLabel;
		}
	}

}
