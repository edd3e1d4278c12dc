using System;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	#region SupportElementManagerBase

	/// <summary>
	/// Manages the support elements of one support element type through its broker. Elements are
	/// GenericSupportElement unless a derived manager makes its own.
	/// </summary>
	public abstract class SupportElementManagerBase : ModelingElementManagerBase, ISupportElementManager
	{
		#region Constructors

		protected SupportElementManagerBase(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, ModelingElementType.SupportElement, supportElementManagerDataBroker)
		{
		}

		#endregion

		#region ISupportElementManager Members

		public int SupportElementTypeID
		{
			get { return SupportElementManagerDataBroker.SupportElementTypeID; }
		}

		/// <summary>
		/// The field of the support element type with that name.
		/// </summary>
		public virtual IField SupportElementField(string attributeName)
		{
			return FieldManager.SupportElementField(attributeName, SupportElementTypeID);
		}

		/// <summary>
		/// Adds an element made from the library entry: its values are copied and the element is
		/// linked to the entry.
		/// </summary>
		public virtual int Add(IEngineeringReference engineeringReference)
		{
			int id = Add();
			((ISupportElement)Element(id)).SynchronizeFrom(engineeringReference);
			return id;
		}

		/// <summary>
		/// The rows of one collection field over all elements of this type, loaded with the given
		/// sorts and filters.
		/// </summary>
		public ICrossElementFieldListManager CrossElementFieldListManager(string collectionFieldName, SortContextCollection sortContexts, FilterContextCollection filterContexts)
		{
			ISupportElementFieldType fieldType = DomainDataSet.DomainDataSetType().SupportElementType(SupportElementTypeID).FieldType(collectionFieldName);
			ICrossElementFieldListManager crossElementFieldListManager = new GenericCrossElementFieldListManager(
				DomainDataSet,
				fieldType,
				((IDomainField)FieldManager.ModelingElementField("ElementID", ModelingElementType.All, 0)).FieldType,
				DataConnection.SupportCrossElementFieldListManagerDataBroker(SupportElementTypeID, fieldType));
			crossElementFieldListManager.Reload(sortContexts, filterContexts);
			return crossElementFieldListManager;
		}

		#endregion

		#region ModelingElementManagerBase Overrides

		/// <summary>
		/// The standard modeling element fields, then the fields of the support element type.
		/// </summary>
		public override FieldCollection SupportedFields()
		{
			FieldCollection fields = base.SupportedFields();
			fields.AddRange(FieldManager.SupportElementFields(SupportElementTypeID));
			return fields;
		}

		protected override IModelingElement NewModelingElement(int id)
		{
			return new GenericSupportElement(id, this, SupportElementManagerDataBroker);
		}

		protected override int ElementTypeID
		{
			get { return SupportElementTypeID; }
		}

		#endregion

		#region Properties

		protected virtual ISupportElementManagerDataBroker SupportElementManagerDataBroker
		{
			get { return (ISupportElementManagerDataBroker)ModelingElementManagerDataBroker; }
		}

		#endregion
	}

	#endregion
}
