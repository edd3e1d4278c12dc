/*
 * Draws a pond outlet on the profile as a narrow marker with a single labelled point, not as a
 * pipe segment. The inherited node behaviour is switched off for hydraulic and energy grade
 * points, soffit and invert areas, and top and bottom lines: the overrides draw nothing or return
 * empty arrays. The component starts with flat top and invert elevations. Its stations are placed
 * so the outlet is centred on a user-defined station or on the start of the profile. The
 * annotation is then drawn at the midpoint of that span.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Steema.TeeChart.Styles;

namespace Syrofen.StormSewer.Support.Profiling
{
    /// Represents a profile component for a type: 
    /// Hydraulics-Basic: Pond outlet
    public class PondOutletProfileComponentAdapter : NodeProfileComponentAdapterBase
    {
        #region Constructors

        /// <summary>
        /// Full constructor that forwards every setting, unit and decimal-digit count to the base
        /// unchanged.
        /// </summary>
        public PondOutletProfileComponentAdapter(
            ProfileSettingsElement aprofileSettingsElement,
            int elementId,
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
            elementId,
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
        /// Constructor with a null settings element, using feet, CFS and foot-per-foot units with 0
        /// decimal digits.
        /// </summary>
        public PondOutletProfileComponentAdapter(
            int elementId,
            IDomainProject domainProject,
            INodeResultProfileAdapter resultProfileAdapter,
            double aleftStation,
            int apreviousElementId,
            int anextElementId,
            Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
            : base(null,
            elementId,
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

        #region Methods

        public override void ApplyRendatiaPointsAtTime(int atime, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
        {
            // Pond doesn't show RENDATIA
        }

        public override void ApplyEglPointsAtTime(int atime, ref GeometryPointCollection pointCollection)
        {
            // Pond doesn't show EGL
        }

        #endregion

        #region Properties

        /// <summary>
        /// Fixed width of 0.01 that does not depend on the element's data.
        /// </summary>
        public override double SignedLength
        {
            get
            {
                return 0.01;
            }
        }

        public override double TopElevation
        {
            get
            {
                return System.Math.Max(this.GroundElevation, this.InvertElevation);
            }
        }

        #endregion

        #region IProfileComponentAdapter Members

        /// <summary>
        /// Sets the flat elevations first, then the stations, because RightStation is derived from
        /// the final LeftStation.
        /// </summary>
        protected override void InitializeProfileComponent()
        {
            this.ProfileComponent.LeftTopElevation = this.TopElevation;
            this.ProfileComponent.RightTopElevation = this.ProfileComponent.LeftTopElevation;

            this.ProfileComponent.GroundSingleElevation = this.GroundElevation;

            this.ProfileComponent.LeftInvert = this.InvertElevation;
            this.ProfileComponent.RightInvert = this.ProfileComponent.LeftInvert;

            // A user-defined station moves the outlet only when it lies to the right of the
            // current LeftStation. If it does not, LeftStation stays as is and the first-element
            // shift below is also skipped.
            if( ElementIDToStationDataMap.ContainsKey(DomainElement.Id) )
            {
                if( ElementIDToStationDataMap[DomainElement.Id].UserDefinedStation > this.ProfileComponent.LeftStation )
                {
                    this.ProfileComponent.LeftStation = ElementIDToStationDataMap[DomainElement.Id].UserDefinedStation;
                    // Subtracting half the length centres the outlet on the user station. For
                    // example, station 500 and length 0.01 give a left station of 499.995 and a
                    // right station of 500.005.
                    this.ProfileComponent.LeftStation -= this.Length / 2.0;
                }
            }
            else if( this.PreviousElementID <= 0 ) 
            {
                // With no previous element (ID 0 or less), the outlet is centred on the starting
                // station instead of starting at it.
                this.ProfileComponent.LeftStation -= this.Length / 2.0;
            }

            this.ProfileComponent.RightStation = this.ProfileComponent.LeftStation + this.Length;
        }

        protected override void GetTopLinePoints(out GeometryPoint[] topLinePoints)
        {
            topLinePoints = new GeometryPoint[] { };
        }

        protected override void GetBottomLinePoints(out GeometryPoint[] bottomLinePoints)
        {
            bottomLinePoints = new GeometryPoint[] { };
        }

        protected override void ApplyTopLinePoints(Area aArea)
        {
            // Pond doesn't show Pipe soffit
        }

        protected override void ApplyBottomLinePoints(Area aArea)
        {
            // Pond doesn't show pipe invert
        }

        /// <summary>
        /// Adds one point at the centre station and ground elevation, then attaches
        /// AnnotationString as the label of that newly added last point.
        /// </summary>
        protected override void ApplyAnnotationPoints(Line aline)
        {
            double middleStation = (this.ProfileComponent.LeftStation + this.ProfileComponent.RightStation) / 2.0;
            aline.Add(middleStation, this.ProfileComponent.LeftGroundElevation);
            aline.Labels[aline.Count - 1] = AnnotationString();
        }

        #endregion

    }
}
