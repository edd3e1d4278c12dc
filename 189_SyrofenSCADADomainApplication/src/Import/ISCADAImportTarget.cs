/*
 * Receives imported values per target element and can name the unit each target field expects.
 */
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public interface ISCADAImportTarget
	{
		void SetTargetValue( TargetElementInfo targetElementInfo, double value );
		bool OverridesUnit { get; }
		UnitConversionManager.UnitIndex GetTargetUnit(string targetFieldName);
	}
}
