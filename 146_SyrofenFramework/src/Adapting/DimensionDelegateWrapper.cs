/*
 * Adapts a DimensionDelegate into a ChoiceMappingDelegate that offers the units of a dimension as
 * choices for a given id or position.
 */
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Framework.Adapting
{
    internal class DimensionDelegateWrapper
    {
        private DimensionDelegate m_dimensiondelegate;


        public DimensionDelegateWrapper(DimensionDelegate adelegate)
        {
            m_dimensiondelegate = adelegate;
        }


        /// <summary>
        /// Each call returns a new delegate bound to this wrapper's dimension delegate.
        /// </summary>
        public ChoiceMappingDelegate NewChoiceMappingDelegate()
        {
            return new ChoiceMappingDelegate(ChoiceMapping);
        }


        /// <summary>
        /// For dimension None or Unitless the mapping has no labels or values. Otherwise it fills
        /// two parallel arrays in the order of AvailableUnitsSorted, placing each unit's label
        /// beside the unit itself. With three sorted units, label index 1 and value index 1 both
        /// describe the second unit.
        /// </summary>
        private ChoiceMapping ChoiceMapping(IFieldDefinition aifd,
            int aintIdOrPosition)
        {
            Dimension ldim = m_dimensiondelegate(aintIdOrPosition);

            if (ldim == Dimension.None || ldim == Dimension.Unitless)
            {
                return new ChoiceMapping(null, null);
            }

            IList lilistUnits = ldim.AvailableUnitsSorted;
            object[] lblArrLabels = new object[lilistUnits.Count];
            object[] lblArrReturnObjects = new object[lilistUnits.Count];

            for (int lintIndex = 0; lintIndex < lilistUnits.Count; lintIndex++)
            {
                lblArrLabels[lintIndex] = ((Unit)lilistUnits[lintIndex]).Label;
                lblArrReturnObjects[lintIndex] = (Unit)lilistUnits[lintIndex];
            }

            return new ChoiceMapping(lblArrLabels, lblArrReturnObjects);
        }
    }
}
