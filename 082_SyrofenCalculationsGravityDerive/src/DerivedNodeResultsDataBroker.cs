/*
 * Computes the structure depth of manhole nodes as ground elevation minus invert elevation, both
 * read from the scenario's physical alternative; any other result field name gives NaN.
 */
using Syrofen.Domain;


namespace Syrofen.Calculations.GravityDerived
{
    public class DerivedNodeResultsDataBroker : GravityDerivedResultRecordDataBrokerBase
    {
        public DerivedNodeResultsDataBroker(GravityDerivedResultDataConnection resultDataConnection)
            : base(resultDataConnection, "DerivedNodeResults") 
        {
            
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            switch (fieldTypeName)
            {
                case "DerivedNodeResults_StructureDepth":
                    {
                        int physAltID = GetAlternativeID(scenarioID, AlternativeType.PhysicalAlternative);

                        double invertElevation = (double)GetFieldValue(
                            "Physical_InvertElevation", elementID, physAltID);

                        double groundElevation = (double)GetFieldValue(
                            "Physical_GroundElevation", elementID, physAltID);

                        // For example, a ground elevation of 105.0 and an invert of 98.5 give a
                        // depth of 6.5, in whatever unit GetFieldValue returns.
                        return groundElevation - invertElevation;
                    }
                default:
                    return double.NaN;
            }
        }

        #region Initialization

        protected override void InitializeFieldMap()
        {
            AddAlternativeField("Physical_InvertElevation", DomainElementType.ManholeElementManager, AlternativeType.PhysicalAlternative);
            AddAlternativeField("Physical_GroundElevation", DomainElementType.ManholeElementManager, AlternativeType.PhysicalAlternative);
        }
        #endregion
    }
}
