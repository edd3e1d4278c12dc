using System;
using System.Collections.Specialized;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	
	#region ModelingElementManagerBase

	/// <summary>
	/// Manages ModelingElements represented by ModelingElementType of a 
	/// Domain, State Calculations or Scenario Manager. 
	/// </summary>
	/// <remarks>
	/// <para> This class inherits from the IModelingElementManager and 
	/// Syrofen.Support.Support.IListManager.
	/// </para>
	/// </remarks> 
	public abstract class ModelingElementManagerBase : IModelingElementManager
	{
		#region IModelingElementManager Implementation

		#region Member Properties
		/// <summary>
		/// Gets the IDomainDataSet.
		/// </summary>
		/// <value>The domain data set.</value>
		public IDomainDataSet DomainDataSet
		{
			get { return domainDataSet; }
		}

		/// <summary>
		/// Returns the number of elements in the modeling element list.
		/// </summary>
		public int Count
		{
			// The count comes from the broker's cache for this data set and element type.
			get { return ModelingElementDataBroker.CachedCount(DomainDataSetID, ElementTypeID); }
		}
		#endregion

    #region Member Methods
		/// <summary>
		/// Adds a new element and return its Element ID.
		/// </summary>
		/// <returns>A new element ID.</returns>
		public virtual int Add()
		{
			// New elements start with an empty label.
			return ModelingElementManagerDataBroker.Add(string.Empty, DomainDataSetID, ElementTypeID);
		}

		/// <summary>
		/// Copies the element specified and returns its new Element ID.
		/// </summary>
		/// <param name="id">ID of the element to be copied.</param>
		/// <returns>Element ID of the new element.</returns>
		public virtual int Copy(int id)
		{		
			int newId = ModelingElementManagerDataBroker.Copy(id, ElementTypeID);
      // The GIS link count field decides whether links are copied; a copy of an element with none
      // copies no links.
      IField field = ModelingElementField("HMIModelingElementGISIDsCount");
			// The count is read from the source element, and the value must be an int or the cast
			// throws.
			if ((int) field.GetValue(id) > 0)
			{
				StringCollection GISIDs = DataConnection.DomainDataSetDataBroker.GetGISIDsForElementID(
					DomainDataSet.Id, id);
				// The GIS IDs of the source element are attached to the new element after the
				// element copy, since the new ID is needed first.
				DataConnection.DomainDataSetDataBroker.CopyGISIDsToElementID(newId, GISIDs);
			}
			return newId;
		}

		/// <summary>
		/// Returns an instance of a concrete element.
		/// </summary>
		/// <param name="id">The desired ID.</param>
		/// <returns>A new instance of the requested element.</returns>
		public virtual IModelingElement Element(int id)
		{
			// A new instance is made on each call; existence is not checked.
			return NewModelingElement(id);
		}

		/// <summary>
		/// Determines whether the specified element exist.
		/// </summary>
		/// <param name="id">A robust element ID. Validate prior to calling.</param>
		/// <returns>
		/// A value that is True if the requested element exists, False otherwise.
		/// </returns>
		public virtual bool Exists(int id)
		{
			return ModelingElementManagerDataBroker.Exists(id);
		}

		/// <summary>
		/// Deletes the element.
		/// </summary>
		/// <param name="id">A robust element ID. Validate prior to calling</param>
		public virtual void Delete(int id)
		{
      ModelingElementManagerDataBroker.Delete(id, ElementTypeID);
		}

		/// <summary>
		/// Undo Deletion of element.
		/// </summary>
		/// <param name="id">The element ID.</param>
		/// <exception cref="ModelingObjectsSqlException">If the Data Broker has a problem.</exception>
		public virtual void Restore(int id)
		{
			ModelingElementManagerDataBroker.Restore(id, ElementTypeID);
		} 

		/// <summary>
		/// Returns all of the elements in this manager.
		/// </summary>
		/// <returns>A collection of all of the elements ordered by the specified order manager.
		/// </returns>
		public virtual ModelingElementCollection Elements()
		{
			// Every element ID of the data set is read, then each one is wrapped in a new element.
			HmIDCollection idArray = ModelingElementDataBroker.ElementIDs(DomainDataSetID);
			return ModelingElements(idArray);
		}

    /// <summary>
    /// Retrieves the ids of all the elements in this manager.
    /// </summary>
    /// <returns>
    /// A collection of all of the elements ordered by the specified order manager.
    /// </returns>
    public virtual HmIDCollection ElementIDs()
    {
      return ModelingElementDataBroker.ElementIDs(DomainDataSetID);
    }

		/// <summary>
		/// Returns all ModelingElementFields supported by this element.
		/// </summary>
    /// <remarks>
    /// This is implemented concretely and not an abstract because we need to know 
    /// what fields apply to a given parent at the client level and so that we don't
    /// need to implement this in all the children of this class.
    /// </remarks>
    public virtual FieldCollection SupportedFields()
		{
			return DomainDataSet.FieldManager.ModelingElementFields(ModelingElementType, ElementTypeID);
		}

		/// <summary>
		/// Returns the <see cref="IField"/> that matches the specified string.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		public virtual IField ModelingElementField(string fieldName)
		{
			return DomainDataSet.FieldManager.ModelingElementField(fieldName,
				ModelingElementType, ElementTypeID);
		}

		/// <summary>
		/// Selects the element I ds.
		/// </summary>
		/// <param name="sortContextCollection">The sort context collection.</param>
		/// <param name="filterContextCollection">The filter context collection.</param>
    public virtual IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection,
    FilterContextCollection filterContextCollection)
		{
			// Hook here for Filtering and Sorting Library.
			int activeIndex;
			FilterContextCollection dataFilterContextCollection;
			FilterContextCollection csPresentFilterContextCollection;
			// Filters are resolved against the active scenario, so results can change when the
			// active scenario changes.
			IScenario activeScenario = (IScenario)DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID);
			// Only the data filter part is used below; the other outputs are not read.
			FilterContextLibrary.InitializeFilterContextCollections(filterContextCollection, 0,
				activeScenario, out dataFilterContextCollection, out csPresentFilterContextCollection,
				out activeIndex);

			HmIDCollection retIdArray = ModelingElementManagerDataBroker.ElementIDs(DomainDataSetID,
				sortContextCollection, dataFilterContextCollection);
			// The IDs are already fetched; the delayed collection only wraps them.
			return new GenericDelayedHmIDCollection(retIdArray);
		}

    /// <summary>
    /// Validates this collection for the given state calculation.
    /// </summary>
    /// <param name="filterContextCollection">The filter context collection.</param>
    public virtual void Validate(FilterContextCollection filterContextCollection)
    {
			// Hook here for Filtering and Sorting Library.
			int activeIndex;
			FilterContextCollection dataFilterContextCollection;
			FilterContextCollection csPresentFilterContextCollection;
			IScenario activeScenario = (IScenario)DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID);
			FilterContextLibrary.InitializeFilterContextCollections(filterContextCollection, 0,
				activeScenario, out dataFilterContextCollection, out csPresentFilterContextCollection,
				out activeIndex);
			// Validation uses the same filter setup as selection, so both see the same set of
			// elements.
			ModelingElementManagerDataBroker.Validate(DomainDataSetID, dataFilterContextCollection);
    }

		/// <summary>
		/// Data readers are not supported by this manager.
		/// </summary>
		/// <param name="queryName">The query name.</param>
		/// <param name="fields">The fields.</param>
		/// <param name="parametersMap">The parameters map.</param>
		public virtual IFieldCollectionDataReader GetDataReader(string queryName,
			FieldTypeCollection fields, IDictionary parametersMap)
		{
			// Always throws; callers must not ask this manager for a data reader.
			throw new NotSupportedException();
		}
		#endregion
		#endregion

		/// <summary>
		/// Initializes a new manager.
		/// </summary>
		/// <param name="domainDataSet">The domain data set.</param>
		/// <param name="type">The type of assets for which this manager is coordianting
		/// information.</param>
		/// <param name="modelingElementManagerDataBroker">The modeling element manager data broker.</param>
		public ModelingElementManagerBase(IDomainDataSet domainDataSet, 
				ModelingElementType type, IModelingElementManagerDataBroker modelingElementManagerDataBroker)
		{
			this.domainDataSet = domainDataSet;
			modelingElementType = type;													 
			this.modelingElementManagerDataBroker = modelingElementManagerDataBroker;
		}

		#region Member Properties
		/// <summary>
		/// Gets the domain data set ID.
		/// </summary>
		/// <value>The domain data set ID.</value>
		protected virtual int DomainDataSetID
		{
			get { return DomainDataSet.Id; }
		}

		/// <summary>
		/// Gets the type of the IModelingElementType.
		/// </summary>
		/// <value>The type of the IModelingElementType.</value>
		protected ModelingElementType ModelingElementType
		{
			get { return modelingElementType; }
		}

		/// <summary>
		/// Gets the modeling element data broker.
		/// </summary>
		/// <value>The modeling element data broker.</value>
		protected virtual IModelingElementDataBroker ModelingElementDataBroker
		{
			get { return ModelingElementManagerDataBroker; }
		}

		/// <summary>
		/// Gets the modeling element manager data broker.
		/// </summary>
		/// <value>The modeling element manager data broker.</value>
		protected virtual IModelingElementManagerDataBroker ModelingElementManagerDataBroker
		{
			get { return modelingElementManagerDataBroker; }
		}

		/// <summary>
		/// Gets the field manager.
		/// </summary>
		/// <value>The field manager.</value>
		protected virtual IFieldManager FieldManager
		{
			get { return DomainDataSet.FieldManager; }
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Instantiates a new modeling element for the given element id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns>A new <see cref="ModelingElementBase"/> derived instance.</returns>
		protected abstract IModelingElement NewModelingElement(int id);

		/// <summary>
		/// Returns a model element collection.
		/// </summary>
		protected virtual ModelingElementCollection ModelingElements(HmIDCollection ids)
		{
			ModelingElementCollection elements = new ModelingElementCollection();

			// Each ID gives a new element instance, in the order the collection yields them.
			foreach (int id in ids)
				elements.Add(NewModelingElement(id));

			return elements;
		}

		/// <summary>
		/// Gets the data connection.
		/// </summary>
		/// <value>The data connection.</value>
		protected virtual IDataConnection DataConnection
		{
			get { return ModelingElementManagerDataBroker.Connection; }
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Checks the element exists.
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		private void CheckElementExists(int elementID)
		{
			// Throws with the ID and a localized message when the element is missing.
			if (! Exists(elementID))
				throw new ArgumentOutOfRangeException("elementID", elementID,
					TextManager.Current["ex_InvalidModelingElementID", elementID.ToString(
						System.Globalization.CultureInfo.InvariantCulture)]);
		}
		#endregion

		#region abstact member methods
		/// <summary>
		/// Gets the element type ID of the managed elements.
		/// </summary>
		protected abstract int ElementTypeID { get; }
		#endregion

		#region Member Variables
		private readonly IDomainDataSet domainDataSet;
		private readonly ModelingElementType modelingElementType;
		private readonly IModelingElementManagerDataBroker modelingElementManagerDataBroker;
		#endregion
	}
	#endregion
}
