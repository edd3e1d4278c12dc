using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	#region ModelingElementFieldTypeBase

	/// <summary>
	/// Derived <see cref="FieldTypeBase"/> for use by <see cref="IModelingElementField"/>.
	/// </summary>
	public abstract class ModelingElementFieldTypeBase : FieldTypeUpdatableBase, IModelingElementFieldType
	{
    /// <summary>
    /// Gets the modeling element type.
    /// </summary>
    /// <remarks>
    /// The ModelingElementType represents the element type related directly to the 
    /// <see cref="IModelingElementField"/>. This is not necessarily the ElementType as 
    /// defined by the <see cref="DomainElementType"/>.
    /// </remarks>
		public virtual ModelingElementType ModelingElementType
		{
			// Read from the broker on each access, so the value is not cached here.
			get { return ModelingElementFieldTypeDataBroker.ModelingElementType(Id); }
		}

    /// <summary>
    /// Gets the element type id.
    /// </summary>
    /// <remarks>
    /// The element type might not be the ModelingElementType but instead the hierarchal
    /// element type represented in the DomainElementType table of the Domain DataSet
    /// </remarks>
    public int ElementTypeID
    {
      get { return ModelingElementFieldTypeDataBroker.GetElementTypeID(Id); }
    }

    /// <summary>
    /// Sets the name.
    /// </summary>
    /// <param name="name">The name.</param>
    public override void SetName(string name)
    {
      // The name is written straight through the broker under this type's ID.
      FieldTypeDataBroker.SetName(Id, name);
    }

		#region Construction
		/// <overloads>Initializes the instance.</overloads>
		/// <summary>
		/// Load an existing field type.
		/// </summary>
		/// <param name="id">The existing field type.</param>
		/// <param name="dataBroker">The modeling element field type data broker.</param>
		/// <param name="imodelingElementType">The modeling element type.</param>
		/// <param name="parentEnumeratedTypeMember">The parent enumerated type member.</param>
		/// <param name="parentCollectionFieldType">The parent collection field type.</param>
		/// <remarks>Used when loading a <term>FieldType</term>.</remarks>
		public ModelingElementFieldTypeBase(int id, IModelingElementFieldTypeDataBroker dataBroker,
			IModelingElementType imodelingElementType,
			IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType)
			: base(id, dataBroker, parentEnumeratedTypeMember, parentCollectionFieldType)
		{
			this.imodelingElementType = imodelingElementType;
		}
		#endregion

    /// <summary>
    /// Gets the domain data set type.
    /// </summary>
		/// <value>The domain data set type.</value>
    protected override IDomainDataSetType DomainDataSetType
    {
      // The data set type comes from the owning modeling element type, not from this field type's
      // broker.
      get { return imodelingElementType.DomainDataSetType; }
    }

		/// <summary>
		/// Gets the modeling element field type data broker.
		/// </summary>
		/// <value>The modeling element field type data broker.</value>
		protected virtual IModelingElementFieldTypeDataBroker
			ModelingElementFieldTypeDataBroker
		{
			// The cast means the broker passed at construction must be a modeling element field
			// type broker.
			get { return (IModelingElementFieldTypeDataBroker) FieldTypeDataBroker; }
		}

		/// <summary>
		/// Gets the type of the enumerated type member data broker.
		/// </summary>
		protected override IEnumeratedTypeMemberDataBroker EnumeratedTypeMemberDataBroker
		{
			get
			{
				IEnumeratedTypeMemberDataBroker retVal;

				// Any failure to get the broker is swallowed and null returned, so callers must
				// handle a null broker.
				try
				{
					retVal = FieldTypeDataBroker.Connection.ModelingElementEnumeratedTypeMemberDataBroker(
						ModelingElementType);
				}
				catch
				{
					retVal = null;
				}

				return retVal;
			}
		}

    /// <summary>
    /// Gets the modeling element type.
    /// </summary>
    /// <value>The modeling element type.</value>
    protected IModelingElementType IModelingElementType
    {
      get { return imodelingElementType; }
    }

		#region Overridden Private/Protected Member Methods
    /// <summary>
    /// Creates the new field type.
    /// </summary>
    /// <param name="fieldTypeId">The field type id.</param>
    protected override IFieldType NewFieldType(int fieldTypeId)
    {
      // New field types are looked up on the owning modeling element type by ID.
      return IModelingElementType.FieldType(fieldTypeId);
    }

		/// <summary>
		/// Adds a new field type for a collection and returns its ID.
		/// </summary>
		/// <param name="name">The field name.</param>
		/// <param name="type">The field data type.</param>
		/// <param name="id">The collection field ID.</param>
		protected override int NewFieldTypeForCollection(string name, FieldDataType type, int id)
		{
			// The new collection field type is created under the same modeling element type and
			// element type ID as this one.
			return ModelingElementFieldTypeDataBroker.AddFieldTypeForCollection(name, ModelingElementType, ElementTypeID, type, id);
		}
		#endregion

		#region MemberVariables
		private IModelingElementType imodelingElementType;
		#endregion
	}
	#endregion
}
