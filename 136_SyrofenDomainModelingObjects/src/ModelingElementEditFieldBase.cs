/*
 * Provides the default edit behaviour for a field. Single and bulk writes go straight to the data
 * broker under this field's ID, and the default value comes from the field type. Derived classes
 * override these members to store values in another form.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Common base class for managing an edit attribute.
	/// </summary>
	public abstract class ModelingElementEditFieldBase : ModelingElementFieldBase, IEditField
	{
		#region IAttribute Members

		#region IEditAttribute Members

		public virtual void SetValue( int elementID, object value )
		{
			ModelingElementManagerDataBroker.SetValue( elementID, Id, value );
		}

		/// <summary>
		/// A bulk write covers the whole domain data set and passes a new, empty filter collection.
		/// </summary>
		public virtual void SetValues( SetValuesOperation operation, object value )
		{
			( ModelingElementManagerDataBroker
                ).SetValues( DomainDataSet.Id, Id, operation, value, new FilterContextCollection() );
		}

		public virtual object DefaultValue
		{
			get
			{
				return FieldType.DefaultValue();
			}
		}
		#endregion

		#endregion

		public ModelingElementEditFieldBase( IDomainDataSet domainDataSet,
								 IFieldType					attributeType,
								 IModelingElementManagerDataBroker	modelingElementManagerDataBroker )
			: base( domainDataSet, attributeType, modelingElementManagerDataBroker )
		{
		}
	}
}
