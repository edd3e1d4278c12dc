/*
 * Field classes for a tap connection's elevation and connection type. Each stores a value through
 * its base field class and then asks a shared TapConnectionElevationUpdater to recompute the
 * elevation of the same element.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.TapNode;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Unitized elevation field; both SetValue overloads are overridden so that neither write path
	/// skips the elevation update.
	/// </summary>
	public class TapConnectionElevationField : DomainElementUnitizedFieldBase
	{
		private TapConnectionElevationUpdater _ElevationUpdater;

		public TapConnectionElevationField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, TapConnectionElevationUpdater updater)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			_ElevationUpdater = updater;
		}

		public override void SetValue(int elementID, bool makeLocal, object value)
		{
			base.SetValue(elementID, makeLocal, value);
			// Called only after the base has stored the value, so the update starts from the new
			// value rather than the old one.
			_ElevationUpdater.UpdateElevation(elementID);
		}

		public override void SetValue(int elementID, object value)
		{
			base.SetValue(elementID, value);
			_ElevationUpdater.UpdateElevation(elementID);
		}
	}

	/// <summary>
	/// Enumerated connection-type field with the same store-then-update pattern, so changing the
	/// type also triggers an elevation update.
	/// </summary>
	public class TapConnectionTypeField : DomainElementEnumeratedFieldBase
	{
		private TapConnectionElevationUpdater _ElevationUpdater;

		public TapConnectionTypeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, TapConnectionElevationUpdater updater)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			_ElevationUpdater = updater;
		}

		public override void SetValue(int elementID, bool makeLocal, object value)
		{
			base.SetValue(elementID, makeLocal, value);
			_ElevationUpdater.UpdateElevation(elementID);
		}

		public override void SetValue(int elementID, object value)
		{
			base.SetValue(elementID, value);
			_ElevationUpdater.UpdateElevation(elementID);
		}
	}
}
