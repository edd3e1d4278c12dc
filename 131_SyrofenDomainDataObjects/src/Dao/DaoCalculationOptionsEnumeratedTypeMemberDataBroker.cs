/*
 * Provides the CalculationOptions settings that the enumerated-type-member broker base needs:
 * "CalculationOptionsID" as the key column name, the numerical engine type broker as the element
 * type source, and the CalculationOptions modeling element kind.
 */
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
	internal sealed class DaoCalculationOptionsEnumeratedTypeMemberDataBroker : DaoModelingElementEnumeratedTypeMemberDataBrokerBase
	{
		#region Construction and Destruction

		public DaoCalculationOptionsEnumeratedTypeMemberDataBroker(IDaoDataConnection dataConnection)
			: base(dataConnection)
		{
		}
		#endregion


		protected override string PrimaryKeyFieldName
		{
			get { return "CalculationOptionsID"; }
		}

		protected override ITypeDataBroker ElementTypeDataBroker
		{
			get { return DataConnection.NumericalEngineTypeDataBroker; }
		}

		protected override ModelingElementType ModelingElementType
		{
			get { return ModelingElementType.CalculationOptions; }
		}
	}
}
