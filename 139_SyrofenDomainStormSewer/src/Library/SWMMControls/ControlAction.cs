/*
 * Describes a link control action whose text layout is given to the base class as a regular
 * expression.
 */
using Syrofen.Support.Units;

namespace Syrofen.Domain.StormSewer.Library.SWMMControls
{
    public class ControlAction : ControlsElementBase
    {
        public ControlAction(string sourceline, UnitConversionManager.UnitIndex flowUnitIndex, UnitConversionManager.UnitIndex targetFlowUnitIndex)
         : base(sourceline, flowUnitIndex, targetFlowUnitIndex)
        {
        }
        

        /// <summary>
        /// Only SETTING is case-insensitive; "LINK C1 IMMEDIATE SETTING = 1" gives LinkID "C1" and
        /// ExecutionType "IMMEDIATE".
        /// </summary>
        protected override string GetFormatPattern {
            get { return @"\s*LINK\s+(?<LinkID>.+)\s+(?<ExecutionType>TIMESTEP|IMMEDIATE)\s+(?i:SETTING)\b.*$"; }
        }
    }
}
