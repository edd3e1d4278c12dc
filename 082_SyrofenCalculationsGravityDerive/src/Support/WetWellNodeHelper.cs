/*
 * Gives a wet well's invert as its tank base elevation and its ground elevation from the physical
 * ground-elevation field, both taken under the physical alternative the caller passes. LinkHelper
 * uses it for links bounded by a wet well.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.GravityDerived.Support
{
    public class WetWellNodeHelper : NodeHelper
    {
        public WetWellNodeHelper(IDomainDataSet dataset)
            : base(dataset)
        {
            InitializeFields();
        }

        /// <summary>
        /// Runs from the constructor, and every field read below must be registered here first
        /// under the wet-well element type.
        /// </summary>
        protected override void InitializeFields()
        {
            AddField("Physical_TankBaseElevation", 
                AlternativeType.PhysicalAlternative, DomainElementType.WetWellElementManager);
            AddField("Physical_TankMinimumElevation", 
                AlternativeType.PhysicalAlternative, DomainElementType.WetWellElementManager);
            AddField("Physical_TankMinimumLevel", 
                AlternativeType.PhysicalAlternative, DomainElementType.WetWellElementManager);
            AddField("OperatingRangeType", 
                AlternativeType.PhysicalAlternative, DomainElementType.WetWellElementManager);
            AddField("Physical_GroundElevation", 
                AlternativeType.PhysicalAlternative, DomainElementType.WetWellElementManager);
        }

        public override double GetInvert(int elementID, int physID)
        {
            double bottomElev = (double)GetValue(elementID, "Physical_TankBaseElevation", physID);

            return bottomElev;
        }

        public override double GetGroundElevation(int elementID, int physID)
        {
            IAlternativeField groundField = GetField("Physical_GroundElevation");
            // Sets the shared field's active alternative before reading, so the value comes from
            // physID and the field keeps that alternative afterwards.
            groundField.ActiveAlternativeID = physID;
            return (double)groundField.GetValue(elementID);
        }
    }
}
