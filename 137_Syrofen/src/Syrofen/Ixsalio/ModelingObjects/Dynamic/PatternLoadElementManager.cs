/*
 * Gives access to five edit fields of a pattern load, each found by its string key through the
 * base class's SupportElementField and kept after the first lookup. Every property getter follows
 * the same steps: return the cached field, or look it up, cast it to IEditField and store it.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    public class PatternLoadElementManager : SupportElementManagerBase
    {
        #region Class Members
        /// <summary>
        /// Each of these caches stays null until its property is first read or set.
        /// </summary>
        IEditField m_Pattern_StartingMultiplierField;
        IEditField m_Pattern_StartTimeField;
        IEditField m_PatternTypeField;
        IEditField m_PatternCurveField;
        IEditField m_PatternCurveCountField;
        #endregion

        #region Constructors
        /// <summary>
        /// Only forwards both arguments to the base class; every cached field starts null.
        /// </summary>
        public PatternLoadElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, supportElementManagerDataBroker)
        { }
        #endregion

        #region Public Properties
        public IEditField Pattern_StartingMultiplierField
        {
            get
            {
                // A lookup result of null is stored unchanged, so the lookup runs again on every
                // read until it returns a field.
                if (m_Pattern_StartingMultiplierField == null)
                {
                    // The direct cast throws InvalidCastException if the object found for this key
                    // is not an IEditField.
                    m_Pattern_StartingMultiplierField = (IEditField)SupportElementField("Pattern_StartingMultiplier");
                }

                return m_Pattern_StartingMultiplierField;
            }

            // Assigning a field replaces the cached one, and the getter then returns it without
            // any lookup; assigning null makes the next read look the field up again.
            set { m_Pattern_StartingMultiplierField = value; }
        }


        public IEditField Pattern_StartTimeField
        {
            get
            {
                if (m_Pattern_StartTimeField == null)
                {
                    m_Pattern_StartTimeField = (IEditField)SupportElementField("Pattern_StartTime");
                }

                return m_Pattern_StartTimeField;
            }

            set { m_Pattern_StartTimeField = value; }
        }

        public IEditField PatternTypeField
        {
            get
            {
                if (m_PatternTypeField == null)
                {
                    m_PatternTypeField = (IEditField)SupportElementField("PatternType");
                }

                return m_PatternTypeField;
            }

            set { m_PatternTypeField = value; }
        }

        public IEditField PatternCurveField
        {
            get
            {
                if (m_PatternCurveField == null)
                {
                    m_PatternCurveField = (IEditField)SupportElementField("PatternCurve");
                }

                return m_PatternCurveField;
            }

            set { m_PatternCurveField = value; }
        }

        public IEditField PatternCurveCountField
        {
            get
            {
                if (m_PatternCurveCountField == null)
                {
                    // Uses the same lazy lookup as the other four properties, with the key
                    // "PatternCurveCount".
                    m_PatternCurveCountField = (IEditField)SupportElementField("PatternCurveCount");
                }

                return m_PatternCurveCountField;
            }

            set { m_PatternCurveCountField = value; }
        }
        #endregion
    }
}
