/*
 * Works out a pond's profile geometry from whichever storage definition it uses. It extends
 * PondProfileComponentAdapterBase and takes its results through a link result adapter. The
 * upstream invert comes from a different source for each volume type. The upstream top is that
 * invert plus Rise. Only the pipe-volume type has its own stored length; the other types reuse
 * SignedLength. Each value is read in the adapter's current station or elevation unit through
 * GetUnitizedFieldValue.
 */
using System.Collections.Generic;
using Syrofen.Calculations.GravityDerived.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.Profiling
{
    /// <summary>
    /// Pond storage drawn as a link-style component, with geometry chosen by VolumeType.
    /// </summary>
    public class PondProfileComponentAdapter : PondProfileComponentAdapterBase
    {
        #region Constructors

        /// <summary>
        /// Full constructor that forwards settings, units and decimal digits unchanged to the base.
        /// </summary>
        public PondProfileComponentAdapter(
            ProfileSettingsElement aprofileSettingsElement,
            int elementId,
            IDomainProject aproject,
            ILinkResultProfileAdapter resultProfileAdapter,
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
            elementId,
            aproject,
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
        /// Short constructor that leaves unit and settings defaults to the base's matching
        /// constructor.
        /// </summary>
        public PondProfileComponentAdapter(int domainElementId, IDomainProject aproject, ILinkResultProfileAdapter resultProfileAdapter, double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
            : base(domainElementId, aproject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap)
        {
        }

        #endregion Constructors

        #region Properties

        public override double UpstreamTopElevation
        {
            get
            {
                // For example, an upstream invert of 95.0 and a rise of 4.0 give a top of 99.0.
                return this.UpstreamInvertElevation + this.Rise;
            }
        }

        /// <summary>
        /// Pipe-volume ponds read their stored length. Every other volume type falls back to
        /// SignedLength.
        /// </summary>
        protected override double Length_Physical
        {
            get 
            {
                if (VolumeType == VolumeTypeEnum.PipeVolumeType)
                {
                    IUnitizedField ifield = (IUnitizedField)this.DomainElementManager.DomainElementField(
                        "PipeVolumeType_Length", "Physical");
                    // The length is read in the station unit index, since it is drawn along the station axis.
                    ifield.WorkingUnitIndex = this.StationUnitIndex;
                    return GetUnitizedFieldValue(ifield, this.DomainElement.Id, ProfileUnitType.Physical);
                }
                else
                {
                    return this.SignedLength;
                }
            }
        }

        /// <summary>
        /// Picks the invert source by VolumeType and reads it in the elevation unit. Types with no
        /// matching branch return 0.
        /// </summary>
        public override double UpstreamInvertElevation
        {
            get
            {
                // For table-based storage, GetMinimumTableValue scans the PondElevation column of
                // the elevation-area rows. A NaN result, as when there is no usable value, falls
                // back to 0.0.
                if (VolumeType == VolumeTypeEnum.ElevationAreaType)
                {
                    IField ifield = this.DomainElementManager.DomainElementField("ElevationAreaListItem",
                                                                         "Physical");
                    ICollectionFieldListManager collectionFieldListManager =
                        (ICollectionFieldListManager)ifield.GetValue(this.DomainElement.Id);
                    double temporyInvertElevation;
                    ProfileHeadwaterTailwaterRangeLibrary.GetMinimumTableValue(-1, collectionFieldListManager,
                                                                               "ElevationAreaListItem_PondElevation", this.ElevationUnitIndex,
                                                                               out temporyInvertElevation);
                    if (!double.IsNaN(temporyInvertElevation))
                    {
                        return temporyInvertElevation;
                    }
                    return 0.0;
                }
                // Same rule as the elevation-area branch, applied to the elevation-volume table.
                if (VolumeType == VolumeTypeEnum.ElevationVolumeType)
                {
                    IField ifield = this.DomainElementManager.DomainElementField("ElevationVolumeListItem",
                                                                         "Physical");
                    ICollectionFieldListManager collectionFieldListManager =
                        (ICollectionFieldListManager)ifield.GetValue(this.DomainElement.Id);
                    double temporyInvertElevation;
                    ProfileHeadwaterTailwaterRangeLibrary.GetMinimumTableValue(-1, collectionFieldListManager,
                                                                               "ElevationVolumeListItem_PondElevation", this.ElevationUnitIndex,
                                                                               out temporyInvertElevation);
                    if (!double.IsNaN(temporyInvertElevation))
                    {
                        return temporyInvertElevation;
                    }
                    return 0.0;
                }
                // The volume-function and starting-pond-invert types share the single stored pond
                // invert field.
                if (VolumeType == VolumeTypeEnum.VolumeFunctionType || VolumeType == VolumeTypeEnum.StartingPondInvert)
                {
                    IUnitizedField ifield = (IUnitizedField)this.DomainElementManager.DomainElementField(
                        "VolumeFunctionType_PondInvertElevation", "Physical");
                    ifield.WorkingUnitIndex = this.ElevationUnitIndex;
                    return GetUnitizedFieldValue(ifield, this.DomainElement.Id, ProfileUnitType.Physical);
                }
                // A pipe-volume pond uses the pipe's upstream invert.
                if (VolumeType == VolumeTypeEnum.PipeVolumeType)
                {
                    IUnitizedField ifield = (IUnitizedField)this.DomainElementManager.DomainElementField(
                        "PipeVolumeType_UpstreamInvert", "Physical");
                    ifield.WorkingUnitIndex = this.ElevationUnitIndex;
                    return GetUnitizedFieldValue(ifield, this.DomainElement.Id, ProfileUnitType.Physical);
                }
                // A storage chamber uses its system elevation as the invert.
                if (VolumeType == VolumeTypeEnum.StorageChamber)
                {
                    IUnitizedField ifield = (IUnitizedField)this.DomainElementManager.DomainElementField(
                        "StorageChamberSystemType_StorageSystemElevation", "Physical");
                    ifield.WorkingUnitIndex = this.ElevationUnitIndex;
                    return GetUnitizedFieldValue(ifield, this.DomainElement.Id, ProfileUnitType.Physical);
                }
                return 0;
            }
        }

        #endregion Properties

    }
}
