/*
 * Exposes pump-curve head values for each time step, with the time-step selection inherited from
 * the base class. Its units are fixed to feet for both working and storage, and setting the
 * working unit does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
	/// <summary>
	/// PumpCurveHeadGraphField
	/// </summary>
	public class PumpCurveHeadGraphField : PumpCurveGraphFieldBase
	{
		public PumpCurveHeadGraphField(int domainElementId, string name, string label, IDictionary[] timeIndexedPositionedValues,Syrofen.Domain.IScenario activeScenario) 
			: base(domainElementId, name, label, timeIndexedPositionedValues,activeScenario) {}

		public override UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				return UnitConversionManager.UnitIndex.Feet;
			}
			set
			{
			}
		}

		public override UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get
			{
				return UnitConversionManager.UnitIndex.Feet;
			}
		}
	}
}
