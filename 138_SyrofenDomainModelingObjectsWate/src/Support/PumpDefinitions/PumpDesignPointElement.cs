/*
 * Reads and writes one pump design point's head and discharge through two unitized fields,
 * resolving the target element through a delegate on every access. Head is handled in feet and
 * Flow in cubic feet per second; an element id of zero or less reads as 0 and ignores writes.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
    #region class PumpDesignPointElement
    public class PumpDesignPointElement
    {
        private IUnitizedField m_fieldDischarge;
        private IUnitizedField m_fieldHead;
        private ElementIdDelegate m_delegateElementId;

        public PumpDesignPointElement( IUnitizedField dischargeField, IUnitizedField headField, ElementIdDelegate elementIdDelegate )
        {
            m_fieldDischarge = dischargeField;
            m_fieldHead = headField;
            m_delegateElementId = elementIdDelegate;
        }

        #region Methods

        /// <summary>
        /// Unlike the Head setter, this clears the value without the ElementId &gt; 0 guard.
        /// </summary>
        public void SetHeadToNull()
        {
            ((IEditField)m_fieldHead).SetValue( ElementId, null );
        }

        public void SetDischargeToNull()
        {
            ((IEditField)m_fieldDischarge).SetValue( ElementId, null );
        }

        public double Head
        {
            get
            {
                // The working unit is set on every get and set, so the value is always in feet
                // whatever the shared field's unit was before.
                m_fieldHead.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                return ElementId > 0 ? m_fieldHead.GetDoubleValue( ElementId ) : 0;
            }
            set
            {
                m_fieldHead.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                if ( ElementId > 0 )
                    ((IEditField)m_fieldHead).SetValue( ElementId, value );
            }
        }

        public double Flow
        {
            get
            {
                m_fieldDischarge.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                return ElementId > 0 ? m_fieldDischarge.GetDoubleValue( ElementId ) : 0;
            }
            set
            {
                m_fieldDischarge.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                if ( ElementId > 0 )
                ((IEditField)m_fieldDischarge).SetValue( ElementId, value );
            }
        }

        #endregion

        /// <summary>
        /// Calls the delegate on each access, so the element this object targets can change without
        /// rebuilding the object.
        /// </summary>
        private Int32 ElementId
        {
            get
            {
                return m_delegateElementId();
            }
        }
    }
    #endregion
}
