using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	#region SupportElementFieldBase

	/// <summary>
	/// Field of a support element type: values are read and written by element id through the
	/// support element manager broker.
	/// </summary>
	public abstract class SupportElementFieldBase : SelectableFieldBase, ISupportElementField
	{
		#region Fields
		private readonly ISupportElementManagerDataBroker supportElementManagerDataBroker;
		#endregion

		#region Constructors

		protected SupportElementFieldBase(IDomainDataSet domainDataSet, IFieldType attributeType, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, attributeType)
		{
			// Every value goes through the broker, so one is required.
			if (supportElementManagerDataBroker == null)
				throw new ArgumentNullException("supportElementManagerDataBroker");

			this.supportElementManagerDataBroker = supportElementManagerDataBroker;
		}

		#endregion

		#region ISupportElementField Members

		public ISupportElementType SupportElementType
		{
			get { return ((ISupportElementFieldType)FieldType).SupportElementType; }
		}

		#endregion

		#region IField Members

		public override object GetValue(int elementID)
		{
			return SupportElementManagerDataBroker.GetValue(elementID, Id);
		}

		public override IDictionary GetValues()
		{
			return SupportElementManagerDataBroker.GetValues(DomainDataSet.Id, Id);
		}

		public override Array GetUniqueValues()
		{
			return SupportElementManagerDataBroker.GetUniqueValues(DomainDataSet.Id, Id);
		}

		public override void SetValue(int elementID, object value)
		{
			SupportElementManagerDataBroker.SetValue(elementID, Id, value);
		}

		/// <summary>
		/// The same field, looked up again through the field manager.
		/// </summary>
		public override object Clone()
		{
			return DomainDataSet.FieldManager.SupportElementField(Name, SupportElementType.Id);
		}

		#endregion

		#region SelectableFieldBase Members

		/// <summary>
		/// Applies the operation to the elements of this data set that match the filters (all of
		/// them when there are none).
		/// </summary>
		protected override void SetValuesImpl(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
		{
			SupportElementManagerDataBroker.SetValues(DomainDataSet.Id, Id, operation, value,
				filterContextCollection ?? new FilterContextCollection());
		}

		#endregion

		#region Properties

		protected ISupportElementManagerDataBroker SupportElementManagerDataBroker
		{
			get { return supportElementManagerDataBroker; }
		}

		#endregion
	}

	#endregion
}
