/*
 * Supplies pressure-pipe sizes to the LinkHelper slope and length logic, treating the pipe as
 * circular so that rise and area both come from one diameter.
 */
#region Using Directives

using System;
using Syrofen.Domain;

#endregion

namespace Syrofen.Calculations.GravityDerived.Support
{
    public class PressurePipeHelper : LinkHelper
    {
        public PressurePipeHelper(IDomainDataSet dataSet)
            :base(dataSet)
        {
        }
    
        protected override void InitializeFields()
        {
            // LinkHelper's constructor calls this override, so it runs before this class's
            // constructor body; the base fields must be registered first.
            base.InitializeFields();

            AddField("Physical_PipeDiameter", AlternativeType.PhysicalAlternative, DomainElementType.PressurePipeElementManager);
        }

        protected override DomainElementType LinkType
        {
            get { return DomainElementType.PressurePipeElementManager; }    
        }

        public override double GetLinkRise(int elementID, int physID, int scenarioID)
        {
            return (double)GetValue(elementID, "Physical_PipeDiameter", physID );
        }

        public override double GetFullFlowArea(int elementID, int physID, int scenarioID)
        {
            
			double diam = (double)GetValue(elementID, "Physical_PipeDiameter", physID );
			// Circle area from the diameter: a diameter of 0.6 gives π × 0.36 / 4 ≈ 0.283.
			return Math.PI * diam * diam / 4;
        }
    }
}
