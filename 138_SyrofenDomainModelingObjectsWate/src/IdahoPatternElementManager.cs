/*
 * Exposes the fields of Idaho pattern support elements as lazily fetched properties and returns
 * each field's values through GetValues. On first read, each property getter asks
 * SupportElementField for a fixed attribute name and keeps the result in its backing field. The
 * settable properties let callers replace that cached field.
 */
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class IdahoPatternElementManager : SupportElementManagerBase
    {
        /// <summary>
        /// Each backing field stays null until its property is first read or set.
        /// </summary>
        private IEditField idahopattern_patternstartingmultiplierfield;
        private IEditField idahopattern_patternstarttimefield;
        private IEditField patterncategoryfield;
        private IField patterncurvecountfield;
        private IEditField patterncurvefield;
        private IEditField patternformatfield;

        public IdahoPatternElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, supportElementManagerDataBroker)
        {
            AssignFields();
        }

        /// <summary>
        /// Reading the property here triggers the lazy fetch, so the first call to any of these
        /// methods also resolves its field.
        /// </summary>
        public IDictionary IdahoPattern_PatternStartingMultipliers()
        {
            return IdahoPattern_PatternStartingMultiplierField.GetValues();
        }

        public IDictionary IdahoPattern_PatternStartTimes()
        {
            return IdahoPattern_PatternStartTimeField.GetValues();
        }

        /// <summary>
        /// Returns whatever GetValues yields for the category field; this method neither caches nor
        /// copies the result.
        /// </summary>
        public IDictionary PatternCategorys()
        {
            return PatternCategoryField.GetValues();
        }

        public IDictionary PatternCurveCounts()
        {
            return PatternCurveCountField.GetValues();
        }

        public IDictionary PatternFormats()
        {
            return PatternFormatField.GetValues();
        }

        /// <summary>
        /// The fetched field must implement IEditField, or the cast throws InvalidCastException.
        /// </summary>
        public IEditField IdahoPattern_PatternStartingMultiplierField
        {
            get
            {
                // The getter checks for null rather than keeping a flag, so assigning null through
                // the setter makes the next read fetch the field again.
                if (idahopattern_patternstartingmultiplierfield == null)
                {
                    idahopattern_patternstartingmultiplierfield = (IEditField)SupportElementField("IdahoPattern_PatternStartingMultiplier");
                }
                return idahopattern_patternstartingmultiplierfield;
            }
            // Replaces the cached field, so later reads and
            // IdahoPattern_PatternStartingMultipliers use the new field without fetching.
            set
            {
                idahopattern_patternstartingmultiplierfield = value;
            }
        }

        public IEditField IdahoPattern_PatternStartTimeField
        {
            get
            {
                if (idahopattern_patternstarttimefield == null)
                {
                    idahopattern_patternstarttimefield = (IEditField)SupportElementField("IdahoPattern_PatternStartTime");
                }
                return idahopattern_patternstarttimefield;
            }
            set
            {
                idahopattern_patternstarttimefield = value;
            }
        }

        public IEditField PatternCategoryField
        {
            get
            {
                if (patterncategoryfield == null)
                {
                    patterncategoryfield = (IEditField)SupportElementField("PatternCategory");
                }
                return patterncategoryfield;
            }
            set
            {
                patterncategoryfield = value;
            }
        }

        /// <summary>
        /// This property is read-only and has no cast, so the count field need only be an IField;
        /// it still supplies GetValues for PatternCurveCounts.
        /// </summary>
        public IField PatternCurveCountField
        {
            get
            {
                if (patterncurvecountfield == null)
                {
                    patterncurvecountfield = SupportElementField("PatternCurveCount");
                }
                return patterncurvecountfield;
            }
        }

        /// <summary>
        /// Unlike the other fields, PatternCurve has no values method here, so only this property
        /// reaches it.
        /// </summary>
        public IEditField PatternCurveField
        {
            get
            {
                if (patterncurvefield == null)
                {
                    patterncurvefield = (IEditField)SupportElementField("PatternCurve");
                }
                return patterncurvefield;
            }
            set
            {
                patterncurvefield = value;
            }
        }

        public IEditField PatternFormatField
        {
            get
            {
                if (patternformatfield == null)
                {
                    patternformatfield = (IEditField)SupportElementField("PatternFormat");
                }
                return patternformatfield;
            }
            set
            {
                patternformatfield = value;
            }
        }

        private void AssignFields()
        {
        }
    }
}
