/*
 * Returns full-flow area and rise for physical links by delegating to a LinkHelper chosen for each
 * element. The scenario's alternative IDs are loaded on every call before the helper is used, so
 * PhysicalAltID matches the requested scenario.
 */
using System;
using Syrofen.Domain;
using Syrofen.Calculations.GravityDerived.Support;

namespace Syrofen.Calculations.GravityDerived
{
    public class DerivedPhysicalLinkResultsRecordDataBroker : DerivedLinkResultsDataBroker
    {
        #region Constructor

        public DerivedPhysicalLinkResultsRecordDataBroker(GravityDerivedResultDataConnection resultDataConnection) 
            : base(resultDataConnection,"DerivedPhysicalLinkResults") 
        {

        }

        #endregion

        #region Override Methods

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // Sets PhysicalAltID and the other alternative IDs in the base class; it has to come
            // before the helper calls that take PhysicalAltID.
            InitializeAlternativeIDs(scenarioID);

            LinkHelper linkHelper = GetLinkHelper(elementID);

            // No helper for this element gives NaN for every field name, including unknown ones.
            if (linkHelper == null)
            {
                return double.NaN;
            }

            switch (fieldTypeName)
            {
                case "DerivedPhysicalLinkResults_FullFlowArea":
                    return linkHelper.GetFullFlowArea(elementID, PhysicalAltID, scenarioID);
                case "DerivedPhysicalLinkResults_UnifiedRise":
                    return linkHelper.GetLinkRise(elementID, PhysicalAltID, scenarioID);
                default:
                    // Reached only when a helper exists, so an unknown field name throws only for
                    // elements that have a helper.
                    throw new IndexOutOfRangeException();
            }
        }

        #endregion

    }
}
