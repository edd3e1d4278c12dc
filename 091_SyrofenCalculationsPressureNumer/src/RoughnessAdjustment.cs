/*
 * Input adjustment that passes its selection set, operation and value to the shared base class and
 * restricts it to the DomainElementType.IdahoPipeElementManager element type.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public class RoughnessAdjustment : Syrofen.Calculations.Support.InputAdjustmentBase
	{
		public RoughnessAdjustment(Calculations.Support.INumericalEngineInput numericalEngineInput, int selectionSetId, int adjustmentOperation, double adjustmentValue) :
		base(numericalEngineInput, selectionSetId, adjustmentOperation, adjustmentValue)
		{
		}

		protected override DomainElementType[] DomainElementTypes
		{
			get { return new DomainElementType[] { DomainElementType.IdahoPipeElementManager }; }
		}
	}
}
