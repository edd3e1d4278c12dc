namespace Syrofen.StormSewer.Support.Profiling
{
    using System;
    using System.Collections.Generic;

    using Syrofen.Domain;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Windows.Forms.Grid;
    using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    using Steema.TeeChart.Drawing;
    using Steema.TeeChart.Styles;

    /// <summary>
    ///This class is used to get profile information for a profile component.
    /// </summary>
    public class AirValveProfileComponentAdapter : PressureNodeProfileComponentAdapterBase
    #region Standard Constructors
    {
        /// <summary>
        /// Ctor of AirValveProfileComponentAdapter class.
        /// </summary>
        /// <param name="aprofileSettingsElement">Element node of the xml string element that holds all the settings in one profile view.</param>
        /// <param name="domainElementId">Element id of the domain element.</param>
        /// <param name="domainProject">Domain project object.</param>
        /// <param name="resultProfileAdapter">Object which holds all the result data to make profile drawing.</param> <param name="aleftStation">Start offset station of the profile component in the profile.</param>
        /// <param name="apreviousElementId">Element id of the commponent previous to the profile component in the profile.</param>
        /// <param name="anextElementId">Element id of the commponent next to profile component in the profile.</param>
        /// <param name="elementIdToStationDataMap">Element id to its matching user defined station data map, this is used for decision to use which kind of station algorithm the profile component use.</param>
        /// <param name="astationUnit">The unit of station.</param>
        /// <param name="astationDecimalDigits">The decimal digits of station.</param>
        /// <param name="aelevationUnit">The unit of elevation.</param>
        /// <param name="aelevationDecimalDigits">The decimal digits of elevation.</param>
        /// <param name="adischargeUnit">The unit of discharge.</param>
        /// <param name="adischargeDecimalDigits">The decimal digits of discharge.</param>
        /// <param name="aslopeUnit">The unit of slope.</param>
        /// <param name="aslopeDecimalDigits">The decimal digits of slope.</param>
        /// <param name="ariseUnit">The unit of rise.</param>
        /// <param name="ariseDecimalDigits">The decimal digits of rise.</param>
        public AirValveProfileComponentAdapter(
            ProfileSettingsElement aprofileSettingsElement,
            int domainElementId,
            IDomainProject domainProject,
            INodeResultProfileAdapter resultProfileAdapter,
            double aleftStation,
            int apreviousElementId,
            int anextElementId,
            Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
            Unit astationUnit,
            int astationDecimalDigits,
            Unit aelevationUnit,
            int aelevationDecimalDigits,
            Unit adischargeUnit,
            int adischargeDecimalDigits,
            Unit aslopeUnit,
            int aslopeDecimalDigits,
            Unit ariseUnit,
            int ariseDecimalDigits)
        : base(
            aprofileSettingsElement,
            domainElementId,
            domainProject,
            resultProfileAdapter,
            aleftStation,
            apreviousElementId,
            anextElementId,
            elementIdToStationDataMap,
            astationUnit,
            astationDecimalDigits,
            aelevationUnit,
            aelevationDecimalDigits,
            adischargeUnit,
            adischargeDecimalDigits,
            aslopeUnit,
            aslopeDecimalDigits,
            ariseUnit,
            ariseDecimalDigits)
        {
        }

        /// <summary>
        /// Ctor of AirValveProfileComponentAdapter class without internal profile settings.
        /// </summary>
        /// <param name="domainElementId">Element id of the domain element.</param>
        /// <param name="domainProject">Domain project object.</param>
        /// <param name="resultProfileAdapter">Object which holds all the result data to make profile drawing.</param> <param name="aleftStation">Start offset station of the profile component in the profile.</param>
        /// <param name="apreviousElementId">Element id of the commponent previous to the profile component in the profile.</param>
        /// <param name="anextElementId">Element id of the commponent next to profile component in the profile.</param>
        /// <param name="elementIdToStationDataMap">Element id to its matching user defined station data map, this is used for decision to use which kind of station algorithm the profile component use.</param>
        public AirValveProfileComponentAdapter(
            int domainElementId,
            IDomainProject domainProject,
            INodeResultProfileAdapter resultProfileAdapter,
            double aleftStation,
            int apreviousElementId,
            int anextElementId,
            Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
        : base(
            null,
            domainElementId,
            domainProject,
            resultProfileAdapter,
            aleftStation,
            apreviousElementId,
            anextElementId,
            elementIdToStationDataMap,
            Unit.Feet,
            0,
            Unit.Feet,
            0,
            Unit.CFS,
            0,
            Unit.FootPerFoot,
            0,
            Unit.Feet,
            0)
        {
        }
        #endregion
    }
}
