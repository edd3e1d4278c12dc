/*
 * Profile adapter for junction chambers, built on the gravity structure base. It replaces the
 * base's rim-based top with the chamber's stored top elevation, and the structure-type width with
 * a transition length that is raised to 0.01 when smaller. Both field handles are cached after
 * their first successful lookup.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Support;


namespace Syrofen.StormSewer.Support.Profiling
{
    public class JunctionChamberProfileComponentAdapter
        : GravityStructureNodeProfileComponentAdapterBase
    {
        /// <summary>
        /// Cached field handles. m_TransitionLengthField stays null when its lookup throws, and
        /// SignedLength treats that as a missing length.
        /// </summary>
        private IUnitizedField m_TopElevationField;
        private IUnitizedField m_TransitionLengthField;


        public JunctionChamberProfileComponentAdapter(ProfileSettingsElement aprofileSettingsElement,
                                                   int elementId,
                                                   Syrofen.Framework.Application.IDomainProject domainProject,
                                                   INodeResultProfileAdapter resultProfileAdapter,
                                                   double aleftStation,
                                                   int apreviousElementId,
                                                   int anextElementId,
                                                   Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
                                                   Syrofen.Support.Units.Unit astationUnit,
                                                   int astationDecimalDigits,
                                                   Syrofen.Support.Units.Unit aelevationUnit,
                                                   int aelevationDecimalDigits,
                                                   Syrofen.Support.Units.Unit adischargeUnit,
                                                   int adischargeDecimalDigits,
                                                   Syrofen.Support.Units.Unit aslopeUnit,
                                                   int aslopeDecimalDigits,
                                                   Syrofen.Support.Units.Unit ariseUnit,
                                                   int ariseDecimalDigits)
            : base(aprofileSettingsElement,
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
        /// Shorter constructor with no profile settings element. It uses fixed units (feet for
        /// station, elevation and rise, Unit.CFS for discharge, foot per foot for slope) and zero
        /// decimal digits for each.
        /// </summary>
        public JunctionChamberProfileComponentAdapter(int elementId,
                                                   Syrofen.Framework.Application.IDomainProject domainProject,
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
                        Syrofen.Support.Units.Unit.Feet,
                        0,
                        Syrofen.Support.Units.Unit.Feet,
                        0,
                        Syrofen.Support.Units.Unit.CFS,
                        0,
                        Syrofen.Support.Units.Unit.FootPerFoot,
                        0,
                        Syrofen.Support.Units.Unit.Feet,
                        0)
        {
        }

        #region Public Overridden Methods

        /// <summary>
        /// Unlike the base class, ignores the set-rim-to-ground option and reads
        /// Physical_TopElevation, converted to profile elevation units.
        /// </summary>
        public override double TopElevation
        {
            get
            {
                if (m_TopElevationField == null)
                {
                    m_TopElevationField = (IUnitizedField)DomainElementManager.DomainElementField(
                                    "Physical_TopElevation", "Physical");
                }

                return GetUnitizedFieldValue(m_TopElevationField, DomainElement.Id, ProfileUnitType.Elevation);
            }
        }

        public override double SignedLength
        {
            get
            {
                double length = 0;

                // Any exception from the field lookup is swallowed and leaves the cache null, so
                // the lookup is tried again on each later call.
                try
                {
                    if (m_TransitionLengthField == null)
                    {
                        m_TransitionLengthField = (IUnitizedField)DomainElementManager.DomainElementField(
                                    "Physical_TransitionLength", "Physical");
                    }
                }
                catch
                {
                }

                if (m_TransitionLengthField != null)
                {
                    length = GetUnitizedFieldValue(m_TransitionLengthField, DomainElement.Id, ProfileUnitType.Station);
                }
                else
                {
                    // Without a transition length field, the chamber is given a width of 0.01.
                    length = .01;
                }

                // Any smaller value, including zero or a negative length, is raised to 0.01; for
                // example, a stored 0 becomes 0.01 while 3.5 stays 3.5. A NaN length fails this
                // comparison and is returned as is.
                if(length < .01)
                {
                    length = .01;
                }


                return length;
            }
        }


        #endregion
    }
}
