/*
 * Profile component adapter for pump nodes, built on the pressure node base. Its override points
 * get the hydraulic grade line in and out fields by asking the result profile adapter with the
 * pump element's own manager. The short constructor passes no settings element and fixed units:
 * feet for station, elevation and rise, CFS for discharge and foot per foot for slope, with zero
 * decimal digits.
 */
#region Using Directives

using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.StormSewer.Support.Profiling
{
    public class PumpProfileComponentAdapter : PressureNodeProfileComponentAdapterBase
    {
        /// <summary>
        /// Forwards all settings and unit arguments unchanged to the pressure node base.
        /// </summary>
        public PumpProfileComponentAdapter(ProfileSettingsElement aprofileSettingsElement, int domainElementId, IDomainProject domainProject, INodeResultProfileAdapter resultProfileAdapter, double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap, Unit astationUnit, int astationDecimalDigits, Unit aelevationUnit, int aelevationDecimalDigits, Unit adischargeUnit, int adischargeDecimalDigits, Unit aslopeUnit, int aslopeDecimalDigits, Unit ariseUnit, int ariseDecimalDigits)
            : base(aprofileSettingsElement, domainElementId, domainProject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits)
        {
        }

        /// <summary>
        /// Used when no profile settings element or display units are available.
        /// </summary>
        public PumpProfileComponentAdapter(int domainElementId, IDomainProject domainProject, INodeResultProfileAdapter resultProfileAdapter, double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
            : base(null, domainElementId, domainProject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, Unit.Feet, 0, Unit.Feet, 0, Unit.CFS, 0, Unit.FootPerFoot, 0, Unit.Feet, 0)
        {
        }

        /// <summary>
        /// The element's manager is cast to IDomainElementManager so the result adapter can choose
        /// the inflow HGL field for this element type.
        /// </summary>
        protected override IUnitizedField GetHydraulicGradeLineInField()
        {
            return this.ResultProfileAdapter.GetHydraulicGradeLineInField((IDomainElementManager)DomainElement.Manager);
        }

        /// <summary>
        /// Same lookup as the inflow side, for the outflow HGL field.
        /// </summary>
        protected override IUnitizedField GetHydraulicGradeLineOutField()
        {
            return this.ResultProfileAdapter.GetHydraulicGradeLineOutField((IDomainElementManager)DomainElement.Manager);
        }
    }
}
