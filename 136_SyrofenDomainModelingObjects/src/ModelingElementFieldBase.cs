using System.Collections;
using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	#region ModelingElementFieldBase

	/// <summary>
	/// This is the abstract class that all attribute values inherit from.
	/// </summary>
	public abstract class ModelingElementFieldBase : FieldBase, IModelingElementField
	{
		#region IField Implementation
    /// <summary>
    /// Returns the requested value.
    /// </summary>
    /// <param name="elementID">The requested element.</param>
    /// <returns>The requested value cast as an object.</returns>
    public override object GetValue(int elementID)
    {
      return ModelingElementManagerDataBroker.GetValue(elementID, Id);
    }

    /// <summary>
    /// Returns all of the values associated with this field.
    /// </summary>
		/// <returns>A collection of all of the values.</returns>
    public override IDictionary GetValues()
    {
      return ModelingElementManagerDataBroker.GetValues(DomainDataSet.Id, Id);
    }

    /// <summary>
    /// Retrieves a unique list of the values associated with this field.
    /// </summary>
		/// <returns>An array of the unique values.</returns>
    public override Array GetUniqueValues()
    {
      return ModelingElementManagerDataBroker.GetUniqueValues(DomainDataSet.Id, Id);
    }
		#endregion

		#region Member Properties
    /// <summary>
    /// Gets the name of the table.
    /// </summary>
    /// <value>The name of the table.</value>
    /// <remarks>
    /// This allows testing to verify the table is where the client expects it.
    /// </remarks>
    public virtual string TableName
    {
      get
      {
        // Only domain element brokers are resolved by type hierarchy; any other broker keeps the
        // shared base table.
        if (ModelingElementManagerDataBroker is IDomainElementManagerDataBroker)
        {
          IDomainElementType datasetType =
            DomainDataSet.DomainDataSetType().DomainElementType(ElementTypeID);
          // Walks from the field's own element type up through its parents until one supports this
          // field; its name is the table that holds the column.
          while (datasetType != null && ! datasetType.SupportsFieldType(Id))
          {
            // A parent ID of 0 ends the hierarchy, so no type supports the field and the base
            // table name is used.
            if (datasetType.ParentID == 0)
            {
              datasetType = null;
              break;
            }

            datasetType =
              DomainDataSet.DomainDataSetType().DomainElementType(datasetType.ParentID);
          }

          if (datasetType != null) return datasetType.Name;
        }

        return "HMIModelingElement";
      }
    }
		#endregion

		#region Protected Methods
    /// <summary>
    /// Returns a cast version of the <see cref="IFieldType "/> isntance. 
    /// </summary>
    /// <value>The ModelingElementFieldType for protected access.</value>
		/// <remarks>
		/// This method exists to allow derived classes to further cast it.
		/// </remarks>
    protected virtual IModelingElementFieldType ModelingElementFieldType
    {
      // The cast throws if the field type is not a modeling element field type.
      get { return (IModelingElementFieldType) FieldType; }
    }

		/// <summary>
		/// Gets the modeling element manager data broker.
		/// </summary>
		/// <value>The modeling element manager data broker.</value>
    protected IModelingElementManagerDataBroker ModelingElementManagerDataBroker
    {
      get { return modelingElementManagerDataBroker; }
    }
		#endregion

    /// <summary>
    /// The Modeling Element Type that this type targets.
    /// </summary>
    /// <value>A Syrofen.Support.Support.ModelingElementType that is decribing a Domain, State 
    /// Calculations or Scenarios </value>
    public virtual ModelingElementType SupportedModelingElementType
    {
      get { return ModelingElementFieldType.ModelingElementType; }
    }

    /// <summary>
    /// Gets the element type ID.
    /// </summary>
    /// <value>The element type ID mapped from the Hierarchy values in the 
    /// <see cref="DomainElementType"/> .</value>
    public virtual int ElementTypeID
    {
      get 
			{ 
				return ((IModelingElementFieldType) FieldType).ElementTypeID; 
			}
    }

    /// <summary>
    /// Gets the clone of the field.
    /// </summary>
    public override object Clone()
    {
			// Rather than copying state, this fetches the field the field manager holds for the
			// same name, modeling element type and element type ID.
			return DomainDataSet.FieldManager.ModelingElementField(Name, 
				SupportedModelingElementType, ElementTypeID);
    }

		#region Construction
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="domainDataSet">The domain data set.</param>
		/// <param name="attributeType">The field type.</param>
		/// <param name="modelingElementManagerDataBroker">The modeling element manager data broker.</param>
		public ModelingElementFieldBase(IDomainDataSet domainDataSet, IFieldType attributeType,
			IModelingElementManagerDataBroker modelingElementManagerDataBroker)
			: base(domainDataSet, attributeType)
		{
			// The broker is required because every value read goes through it.
			if (modelingElementManagerDataBroker == null)
				throw new ArgumentNullException();

			this.modelingElementManagerDataBroker = modelingElementManagerDataBroker;
		}
		#endregion

		#region MemberVariables
		private readonly IModelingElementManagerDataBroker modelingElementManagerDataBroker;
		#endregion
	}
	#endregion
}
