using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	#region ModelingElementBase

	/// <summary>
	/// Abstract class that represents an model element such as DomainElement, 
	/// ScenarioElement or StateCalculationElement.
	/// </summary>
	/// <remarks>
	/// This class is derived from IEditLabled.
	/// </remarks>
	public abstract class ModelingElementBase : IModelingElement
	{
		#region Constants
		/// <summary>
		/// Null Id used to represent an non-existing entity.
		/// </summary>
		public const int NullId = 0;
		#endregion

		#region IModelingElement Implementation
		#region Member Properties
		/// <summary>
		/// Gets the element ID for the modeling element being described.
		/// </summary>
		public virtual int Id
		{
			get { return id; }
		}

		/// <summary>
		/// Gets or sets the descriptive label string of this element.
		/// </summary>
		/// <exception cref="ModelingObjectsSqlException">If the Data Broker has a problem.</exception>
		public virtual string Label
		{
			get { return ModelingElementDataBroker.Label(Id); }
			set { ModelingElementDataBroker.Label(Id, value); }
		}

		/// <summary>
		/// Gets or sets the Notes string of this element.
		/// </summary>
		/// <exception cref="ModelingObjectsSqlException">If the Data Broker has a problem.</exception>
		public virtual string Notes
		{
			get
			{
				return ModelingElementDataBroker.Notes(Id);
			}
			set
			{
				ModelingElementDataBroker.Notes(Id, value);
			}
		}

		/// <summary>
		/// Gets the element type of this element.
		/// </summary>
		/// <value>
		/// A <see cref="ModelingElementType"/>
		/// </value>
		/// <exception cref="ModelingObjectsSqlException">If the Data Broker has a problem
		/// </exception>
		/// <remarks>
		/// This is used to determine if the element is a Domain, Calculation or Scenario element.
		/// </remarks>
		public virtual ModelingElementType ModelingElementType
		{
			get { return ModelingElementDataBroker.ModelingElementType(Id); }
		}

		/// <summary>
		/// Gets the manager that created this model element.
		/// </summary>
		/// <value>The manager.</value>
		public virtual IModelingElementManager Manager
		{
			get { return manager; }
		}
		#endregion

		#region Member Methods
		/// <summary>
		/// Returns all AssetFields associated with this element.
		/// </summary>
		public virtual FieldCollection SupportedFields()
		{
			// The fields come from the element's own modeling element type and its element type
			// ID.
			return FieldManager.ModelingElementFields(ModelingElementType, ElementTypeID);
		}
		#endregion
		#endregion

		#region Construction
		/// <summary>
		/// Initializes a new element.
		/// </summary>
		/// <param name="id">ID for this element.</param>
		/// <param name="manager">The manager that created this element.</param>
		/// <param name="modelingElementDataBroker">The modeling element data broker.</param>
		protected ModelingElementBase(int id, IModelingElementManager manager,
			IModelingElementDataBroker modelingElementDataBroker)
		{
			// The ID is fixed for the element's lifetime; NullId marks an element that does not
			// exist.
			this.id = id;
			this.modelingElementDataBroker = modelingElementDataBroker;
			this.manager = manager;
		}
		#endregion

		#region Member Properties
		/// <summary>
		/// Gets the element type ID of this element.
		/// </summary>
		protected abstract int ElementTypeID { get; }

		/// <summary>
		/// Gets the modeling element data broker.
		/// </summary>
		/// <value>The modeling element data broker.</value>
		protected virtual IModelingElementDataBroker ModelingElementDataBroker
		{
			get { return modelingElementDataBroker; }
		}

		/// <summary>
		/// Gets the domain data set.
		/// </summary>
		/// <value>The domain data set.</value>
		protected virtual IDomainDataSet DomainDataSet
		{
			// Depends on the manager, so an element built without a manager fails here.
			get { return Manager.DomainDataSet; }
		}

		/// <summary>
		/// Gets the field manager.
		/// </summary>
		/// <value>The field manager.</value>
		protected virtual IFieldManager FieldManager
		{
			get { return DomainDataSet.FieldManager; }			
		}

		/// <summary>
		/// Gets the data connection.
		/// </summary>
		/// <value>The data connection.</value>
		protected virtual IDataConnection DataConnection
		{
			get { return ModelingElementDataBroker.Connection; }
		}
		#endregion

		#region Member Variables
		private readonly int id;
		private readonly IModelingElementDataBroker modelingElementDataBroker;
		private readonly IModelingElementManager manager;
		#endregion
	}
	#endregion
}
