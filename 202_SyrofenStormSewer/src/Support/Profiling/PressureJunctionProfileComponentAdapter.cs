/*
 * Supplies the pressure junction node adapter for profile drawing. All of its behaviour comes from
 * PressureNodeProfileComponentAdapterBase. The two constructors differ only in whether the
 * settings element and the display units are passed in or fixed.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.Profiling
{
	public class PressureJunctionProfileComponentAdapter : PressureNodeProfileComponentAdapterBase
	{
		/// <summary>
		/// Forwards every argument unchanged, so units and decimal digits come from the caller's
		/// profile settings.
		/// </summary>
		public PressureJunctionProfileComponentAdapter(ProfileSettingsElement aprofileSettingsElement, int domainElementId, IDomainProject domainProject, INodeResultProfileAdapter resultProfileAdapter, double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap, Unit astationUnit, int astationDecimalDigits, Unit aelevationUnit, int aelevationDecimalDigits, Unit adischargeUnit, int adischargeDecimalDigits, Unit aslopeUnit, int aslopeDecimalDigits, Unit ariseUnit, int ariseDecimalDigits)
			: base(aprofileSettingsElement, domainElementId, domainProject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits)
		{
		}

		/// <summary>
		/// Passes no settings element and fixes feet for station, elevation and rise, CFS for
		/// discharge and foot per foot for slope, each with zero decimal digits.
		/// </summary>
		public PressureJunctionProfileComponentAdapter(int domainElementId, IDomainProject domainProject, INodeResultProfileAdapter resultProfileAdapter, double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
			: base(null, domainElementId, domainProject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, Unit.Feet, 0, Unit.Feet, 0, Unit.CFS, 0, Unit.FootPerFoot, 0, Unit.Feet, 0)
		{
		}
	}
}
