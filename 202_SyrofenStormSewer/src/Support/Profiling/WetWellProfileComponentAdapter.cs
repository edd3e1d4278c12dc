/*
 * Draws a wet well in a hydraulic profile. Its width comes from the tank section and its bottom
 * from the tank base elevation. Its top is either the maximum elevation or the base plus the
 * maximum level, depending on the operating range type. The hydraulic grade is read through the
 * result adapter, held no lower than the base, and added as points at both edges of the well, with
 * the shaded area also capped at the top. Most field objects are looked up by name on first use
 * and cached in the fields below.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using GeometryPoint = Syrofen.Support.Support.GeometryPoint;
using GeometryPointCollection = Syrofen.Support.Support.GeometryPointCollection;

namespace Syrofen.StormSewer.Support.Profiling
{
    public class WetWellProfileComponentAdapter : PressureNodeProfileComponentAdapterBase
    {
        /// <summary>
        /// Field lookups cached by the properties below on first use; each stays null until its
        /// tank section or operating range path runs.
        /// </summary>
        private IUnitizedField m_TankMaximumElevationField;
        private IUnitizedField m_TankMaximumLevelField;
        private IField m_TankSectionTypeField;
        private IField m_OperatingRangeField;
        private IUnitizedField m_TankDiameterField;
        private IUnitizedField m_TankAvgAreaField;

        #region ctor

        public WetWellProfileComponentAdapter(ProfileSettingsElement aprofileSettingsElement, int domainElementId, IDomainProject domainProject, INodeResultProfileAdapter resultProfileAdapter, double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap, Unit astationUnit, int astationDecimalDigits, Unit aelevationUnit, int aelevationDecimalDigits, Unit adischargeUnit, int adischargeDecimalDigits, Unit aslopeUnit, int aslopeDecimalDigits, Unit ariseUnit, int ariseDecimalDigits)
            : base(aprofileSettingsElement, domainElementId, domainProject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits)
        {
        }

        /// <summary>
        /// Uses no profile settings element, feet for station, elevation and rise, cubic feet per
        /// second for discharge, foot per foot for slope, and zero decimal digits throughout.
        /// </summary>
        public WetWellProfileComponentAdapter(int domainElementId, IDomainProject domainProject, INodeResultProfileAdapter resultProfileAdapter, double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
            : base(null, domainElementId, domainProject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, Unit.Feet, 0, Unit.Feet, 0, Unit.CFS, 0, Unit.FootPerFoot, 0, Unit.Feet, 0)
        {
        }

        #endregion ctor

        #region ProfileComponentAdapter Members

        public override void ApplyRendatiaPointsAtTime(int atime, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
        {
            ApplyRendatiaPointsAtTime(atime, adaptersAreLeftToRight: true, areaPointCollection: areaPointCollection, linePointCollection: linePointCollection);
        }

        public override void ApplyRendatiaPointsAtTime(int atime, bool adaptersAreLeftToRight, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
        {
            #region  check for reasonable rendatia values

            // An inactive element adds no points, but its right station is still updated below.
            if (IsActive(DomainElement.Id))
            {
                IUnitizedField hgField = GetHydraulicGradeLineInField();
                // Both grade values are read in output units, the same units BaseWetWellElevation
                // and TopElevation use, so they can be compared directly.
                double hgIn = GetUnitizedFieldValue(hgField,
                                                    DomainElement.Id,
                                                    ProfileUnitType.OutputUnit);

                // For a wet well, the out field resolves to the in field, so hgIn and hgOut end up
                // equal.
                hgField = GetHydraulicGradeLineOutField();
                double hgOut = GetUnitizedFieldValue(hgField,
                                                     DomainElement.Id,
                                                     ProfileUnitType.OutputUnit);
                #endregion  check for reasonable rendatia values

                // A NaN grade returns before the right station is updated at the end.
                if (double.IsNaN(hgIn) || double.IsNaN(hgOut))
                {
                    return;
                }

                double upstreamRendatia = LeftIsUpstream ? hgIn : hgOut;
                double downstreamRendatia = LeftIsUpstream ? hgOut : hgIn;

                // A grade below the tank base is drawn at the base: with a base of 100 and a grade
                // of 98, the points use 100.
                upstreamRendatia = Math.Max(upstreamRendatia, BaseWetWellElevation);
                downstreamRendatia = Math.Max(downstreamRendatia, BaseWetWellElevation);

                #region  add rendatia points to linePointCollection

                // Only the area point is capped at the top. With a grade of 112 and a top of 110,
                // the area point sits at 110 while the line point stays at 112.
                if (areaPointCollection != null)
                {
                    //Add the max hydraulic grade line elvation for the shaded area. This
                    //ensures the shading does not go out of the boundary of the wetwell.
                    double maxRendatia = Math.Min(upstreamRendatia, TopElevation);
                    // Points are moved inward from each edge by STATION_TOLERANCE and rounded to
                    // five decimals.
                    areaPointCollection.Add(new GeometryPoint(Math.Round(this.ProfileComponent.LeftStation + STATION_TOLERANCE, 5), maxRendatia));
                }

                linePointCollection.Add(new GeometryPoint(Math.Round(this.ProfileComponent.LeftStation + STATION_TOLERANCE, 5), upstreamRendatia));
                // The right-edge points are skipped when the two stations are equal within the
                // tolerance passed to EqualsWithinPercent, so a zero-width well gets only
                // left-edge points.
                if (!MathLibrary.EqualsWithinPercent(this.ProfileComponent.RightStation,
                                                     this.ProfileComponent.LeftStation,
                                                     0.0001))
                {
                    if (areaPointCollection != null)
                    {
                        //Add the max hydraulic grade line elvation for the shaded area. This
                        //ensures the shading does not go out of the boundary of the wetwell.
                        double maxRendatia = Math.Min(downstreamRendatia, TopElevation);
                        areaPointCollection.Add(new GeometryPoint(Math.Round(this.ProfileComponent.RightStation - STATION_TOLERANCE, 5), maxRendatia));
                    }

                    linePointCollection.Add(new GeometryPoint(Math.Round(this.ProfileComponent.RightStation - STATION_TOLERANCE, 5), downstreamRendatia));
                }
            }

            #endregion  add rendatia points to linePointCollection

            // The right station is recomputed from SignedLength on every call that reaches here,
            // so a changed tank section shows up the next time points are applied.
            ProfileComponent.RightStation = ProfileComponent.LeftStation + ProfileComponent.SignedLength;
        }

        protected override IUnitizedField GetHydraulicGradeLineInField()
        {
            // The hydraulic grade field comes from the result adapter for this element's manager;
            // the out and energy grade fields below all resolve to it.
            return ResultProfileAdapter.GetHydraulicGradeLineInField((IDomainElementManager)DomainElement.Manager);
        }

        protected override IUnitizedField GetHydraulicGradeLineOutField()
        {
            // Wetwell has one RENDATIA value, but this method is defined as virtual and should work for our extensibility model
            return GetHydraulicGradeLineInField();
        }

        protected override IUnitizedField GetEnergyGradeLineInField()
        {
            // Energy grade reuses the hydraulic grade field, so both lines coincide for a wet
            // well.
            return GetHydraulicGradeLineInField();
        }

        protected override IUnitizedField GetEnergyGradeLineOutField()
        {
            return GetEnergyGradeLineInField();
        }

        public override double SignedLength
        {
            get
            {
                double signedLength = 0;

                // Circular tanks use the diameter, and custom tanks use the diameter of a circle
                // with the same average area. Any other section uses a fixed 4 feet, converted to
                // station units.
                switch (TankSectionType)
                {
                    case TankSectionType.CircularTankSectionType:
                        if (m_TankDiameterField == null)
                        {
                            m_TankDiameterField = (IUnitizedField)DomainElementManager.DomainElementField("CircularTankSectionType_TankDiameter", "Physical");
                        }

                        signedLength = GetUnitizedFieldValue(m_TankDiameterField,
                                                              DomainElement.Id,
                                                              ProfileUnitType.Length);
                        break;
                    case TankSectionType.Custom:
                        if (m_TankAvgAreaField == null)
                        {
                            m_TankAvgAreaField = (IUnitizedField)DomainElementManager.DomainElementField("NonCircularTankSectionType_TankAverageArea", "Physical");
                        }

                        // The area unit is set to match the station length unit, so the square
                        // root below yields station units. This also changes the cached field's
                        // working unit.
                        m_TankAvgAreaField.WorkingUnitIndex = GetAreaUnitIndexToMatchLengthUnitIndex(StationUnitIndex);

                        // Example: an average area of 12.566 gives sqrt(4 * 12.566 / pi), which is
                        // about 4.0.
                        double wetWellArea = m_TankAvgAreaField.GetDoubleValue(DomainElement.Id);

                        // Don't have enough information to know shape, so just go with an equivelent circle.
                        signedLength = Math.Sqrt(4 * wetWellArea / Math.PI);
                        break;
                    default:
                        signedLength = UnitConversionManager.Current.UnitAt(StationUnitIndex).ConvertFrom(4, Unit.Feet);
                        break;
                }
                return signedLength;
            }
        }

        protected TankSectionType TankSectionType
        {
            get
            {
                if (m_TankSectionTypeField == null)
                {
                    m_TankSectionTypeField = DomainElementManager.DomainElementField("TankSection", "Physical");
                }
                // The stored value is unboxed as int before the enum cast.
                return (TankSectionType)(int)m_TankSectionTypeField.GetValue(DomainElement.Id);
            }
        }


        #endregion ProfileComponentAdapter Members

        #region ProfilePipeAdapter Members

        public override double InvertElevation
        {
            get
            {
                // The invert is the tank base, the same value the grade points are clamped to.
                return BaseWetWellElevation;
            }
        }

        private double BaseWetWellElevation
        {
            get
            {
                // Looked up again on every access rather than cached, and read in output units.
                IUnitizedField elevationField = (IUnitizedField)DomainElementManager.DomainElementField("Physical_TankBaseElevation", "Physical");
                IUnitizedField levelField = (IUnitizedField)DomainElementManager.DomainElementField("Physical_TankMinimumLevel", "Physical");

                return GetUnitizedFieldValue(elevationField, DomainElement.Id, ProfileUnitType.OutputUnit);
            }
        }

        public override double TopElevation
        {
            get
            {
                if (m_TankMaximumElevationField == null)
                {
                    m_TankMaximumElevationField = (IUnitizedField)DomainElementManager.DomainElementField("Physical_TankMaximumElevation", "Physical");
                }

                if (m_TankMaximumLevelField == null)
                {
                    m_TankMaximumLevelField = (IUnitizedField)DomainElementManager.DomainElementField("Physical_TankMaximumLevel", "Physical");
                }

                // Elevation mode returns the stored maximum elevation. Any other mode adds the
                // maximum level to the base, so a base of 100 and a level of 15 give 115.
                if (OperatingRangeType == OperatingRangeTypeEnum.Elevation)
                {
                    return GetUnitizedFieldValue(m_TankMaximumElevationField, DomainElement.Id, ProfileUnitType.OutputUnit);
                }
                return (BaseWetWellElevation + GetUnitizedFieldValue(m_TankMaximumLevelField, DomainElement.Id, ProfileUnitType.OutputUnit));
            }
        }

        protected OperatingRangeTypeEnum OperatingRangeType
        {
            get
            {
                if (m_OperatingRangeField == null)
                {
                    m_OperatingRangeField = DomainElementManager.DomainElementField("OperatingRangeType", "Physical");
                }
                // Unboxed as int before the enum cast, as in TankSectionType.
                return (OperatingRangeTypeEnum)(int)m_OperatingRangeField.GetValue(DomainElement.Id);
            }
        }

        #endregion ProfilePipeAdapter Members
    }
}
