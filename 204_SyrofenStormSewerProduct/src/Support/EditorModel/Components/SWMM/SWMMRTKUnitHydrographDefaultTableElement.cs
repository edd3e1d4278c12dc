/*
 * Presents six unitized fields as the R, T, K, maximum depth, recovery rate and starting depth
 * values of one element. The element id is not stored; a delegate supplies it on every access, so
 * the same object follows whichever element the delegate reports. Reads and writes reach the
 * fields only for a positive id. Otherwise each getter returns 0.0 and each setter does nothing.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.SWMM
{
    public class SWMMRTKUnitHydrographDefaultTableElement
    {
        #region Variables

        /// <summary>
        /// Called on every property access to get the current element id.
        /// </summary>
        private ElementIdDelegate m_delegateElementId;

        private IUnitizedField m_rField;
        private IUnitizedField m_tField;
        private IUnitizedField m_kField;
        private IUnitizedField m_dmaxField;
        private IUnitizedField m_drecField;
        private IUnitizedField m_doField;

        #endregion

        #region Constructors

        /// <summary>
        /// Parameters come in R, T, K, maximum depth, recovery rate, starting depth order, and each
        /// field is stored under the matching name.
        /// </summary>
        public SWMMRTKUnitHydrographDefaultTableElement(IUnitizedField rField, IUnitizedField tField, IUnitizedField kField, IUnitizedField dmaxField, IUnitizedField drecField, IUnitizedField doField, ElementIdDelegate elementIdDelegate)
        {
            m_dmaxField = dmaxField;
            m_doField = doField;
            m_drecField = drecField;
            m_kField = kField;
            m_rField = rField;
            m_tField = tField;
            m_delegateElementId = elementIdDelegate;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Example: with the delegate returning 12, reading R returns m_rField's double for element
        /// 12. If it returns 0, the getter gives 0.0 and the field is not read.
        /// </summary>
        public double R
        {
            get
            {
                if (this.ElementId > 0)
                    return m_rField.GetDoubleValue(this.ElementId);

                return 0.0;
            }
            set
            {
                // Writes need the field to be editable: a field that does not implement IEditField
                // makes this cast throw.
                if (this.ElementId > 0)
                    ((IEditField)m_rField).SetValue(ElementId, value);
            }
        }

        public double K
        {
            get
            {
                if (this.ElementId > 0)
                    return m_kField.GetDoubleValue(this.ElementId);

                return 0.0;
            }
            set
            {
                if (this.ElementId > 0)
                    ((IEditField)m_kField).SetValue(ElementId, value);
            }
        }

        public double T
        {
            get
            {
                if (this.ElementId > 0)
                    return m_tField.GetDoubleValue(this.ElementId);

                return 0.0;
            }
            set
            {
                if (this.ElementId > 0)
                    ((IEditField)m_tField).SetValue(ElementId, value);
            }
        }

        public double MaximumDepth
        {
            get
            {
                if (this.ElementId > 0)
                    return m_dmaxField.GetDoubleValue(this.ElementId);

                return 0.0;
            }
            set
            {
                if (this.ElementId > 0)
                    ((IEditField)m_dmaxField).SetValue(ElementId, value);
            }
        }

        public double RecoveryRate
        {
            get
            {
                if (this.ElementId > 0)
                    return m_drecField.GetDoubleValue(this.ElementId);

                return 0.0;
            }
            set
            {
                if (this.ElementId > 0)
                    ((IEditField)m_drecField).SetValue(ElementId, value);
            }
        }

        public double StartingDepth
        {
            get
            {
                if (this.ElementId > 0)
                    return m_doField.GetDoubleValue(this.ElementId);

                return 0.0;
            }
            set
            {
                if (this.ElementId > 0)
                    ((IEditField)m_doField).SetValue(ElementId, value);
            }
        }

        #endregion

        #region Private Methods

        private int ElementId
        {
            // The delegate is invoked afresh each time, so every getter and setter calls it twice,
            // once for the check and once for the read or write.
            get { return m_delegateElementId(); }
        }

        #endregion
    }
}
