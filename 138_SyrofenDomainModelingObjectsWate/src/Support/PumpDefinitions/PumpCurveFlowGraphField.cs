using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
	/// <summary>
	/// Flow values of a pump curve per time step, fixed to cubic feet per second, the calculators' unit.
	/// </summary>
	public class PumpCurveFlowGraphField : PumpCurveGraphFieldBase
	{
		public PumpCurveFlowGraphField(int domainElementId, string name, string label, IDictionary[] timeIndexedPositionedValues,Syrofen.Domain.IScenario activeScenario) 
			: base(domainElementId, name, label, timeIndexedPositionedValues,activeScenario)
		{}

		public override UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				return UnitConversionManager.UnitIndex.CubicFeetPerSecond;
			}
			set
			{
			}
		}

		public override UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get
			{
				return UnitConversionManager.UnitIndex.CubicFeetPerSecond;
			}
		}
	}
}
