/*
 * Computes the energy grade at the inflow and outflow ends of a node or link. It adds velocity
 * head to the hydraulic grade, taking the grade from the sibling "BoundingHydraulicGradeResults"
 * broker and the velocity from "BoundingVelocityResults". Velocity head is v² divided by 2 ×
 * 32.174. The single-step inflow value has one special case: a node whose domain element type ID
 * is 1, 2 or 0xf and whose HeadlossMethod field is None. For that node, the inflow value is the
 * outflow energy grade plus the basic headloss, found by calling GetValue again and by asking the
 * "BasicHeadlossResults" broker. GetValuesOverTime applies no such case and always uses grade plus
 * velocity head at both ends.
 */
using System.Diagnostics.CodeAnalysis;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>
    /// Registered with the base under the "BoundingEnergyGradeLineResults" name; serves elements
    /// mapped as either a node or a link.
    /// </summary>
    public class SWMMBoundingEnergyGradeLineResultsDataBroker : SWMMResultRecordDataBrokerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SWMMBoundingEnergyGradeLineResultsDataBroker"/> class.
        /// </summary>
        /// <param name="resultDataConnection">The result data connection.</param>
        public SWMMBoundingEnergyGradeLineResultsDataBroker(
            SWMMResultDataConnection resultDataConnection) :
                base(resultDataConnection, "BoundingEnergyGradeLineResults")
        { }

        #region ResultRecordDataBrokerBase Members

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="elementID">The element ID.</param>
        /// <param name="scenarioID">The scenario ID.</param>
        /// <param name="fieldTypeName">Name of the field type.</param>
        /// <param name="timeStep">The time step.</param>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            Syrofen.Calculations.SWMMResultReader.SWMMResultReader SWReader =
                base.SWMMResultDataConnection.OutputReader(scenarioID);
            // Results require an open output reader and an element mapped as a node or a link;
            // anything else returns NaN.
            if (!(SWReader.IsOpen() && ( base.SWMMResultDataConnection.IsMappedNode(elementID, scenarioID)
                || base.SWMMResultDataConnection.IsMappedLink(elementID,scenarioID))))
                return double.NaN;

            switch (fieldTypeName)
            {
                case "BoundingEnergyGradeLineResults_EnergyGradeLineIn":
                    if (base.SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
                    {
                        int domainElementTypeID =
                            base.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
                        // Only these three domain element type IDs can take the headloss path;
                        // every other type falls through to grade plus velocity head.
                        if ((domainElementTypeID == 1) || (domainElementTypeID == 2) || (domainElementTypeID == 0xf))
                        {
                            IModelingElementManager modelingElementManager =
                                base.ResultDataConnection.DomainDataSet.ScenarioManager;
                            IScenario scenario = (IScenario)modelingElementManager.Element(scenarioID);
                            // Looks up the scenario's alternative ID for alternative type 40 and
                            // then reads the HeadlossMethod field from that alternative for the
                            // element's type.
                            int alternativeID = scenario.AlternativeID(40);
                            IField field =
                                base.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HeadlossMethod",
                                                                                             40, domainElementTypeID, alternativeID);
                            HeadlossMethodType headlossMethod = (HeadlossMethodType)field.GetValue(elementID);
                            // Any method other than None falls through to the general formula
                            // below.
                            if (headlossMethod == HeadlossMethodType.None)
                            {
                                // The recursive call asks for the outflow field, which never
                                // enters this branch, so the recursion stops after one level. For
                                // example, an outflow energy grade of 100.0 with a headloss of 0.4
                                // gives 100.4.
                                double energyGradeOut = (double)GetValue(elementID, scenarioID,
                                        "BoundingEnergyGradeLineResults_EnergyGradeLineOut",
                                        timeStep);
                                IResultRecordDataBroker basicHeadlossBroker = ResultDataConnection.ResultRecordDataBroker("BasicHeadlossResults");
                                double headloss = (double)basicHeadlossBroker.GetValue(elementID, scenarioID,
                                                                                       "BasicHeadlossResults_Headloss",
                                                                                       timeStep);
                                return energyGradeOut + headloss;
                            }
                        }
                    }

                    // This code is reached for links, for nodes of other types, and for nodes
                    // whose headloss method is not None.
                    IResultRecordDataBroker hydraulicGradeBroker = base.ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
                    double rendaTiaIn = (double)hydraulicGradeBroker.GetValue(elementID, scenarioID,
                        "BoundingHydraulicGradeResults_HydraulicGradeLineIn", timeStep);
                    IResultRecordDataBroker velocityBroker = base.ResultDataConnection.ResultRecordDataBroker("BoundingVelocityResults");
                    double velocity = (double)velocityBroker.GetValue(elementID, scenarioID,
                        "BoundingVelocityResults_VelocityIn", timeStep);
                    // For example, a velocity of 4.0 gives 0.5 × 16 / 32.174 ≈ 0.249, so a
                    // hydraulic grade of 100.0 becomes about 100.249.
                    double velHead = ToVelocityHead(velocity);
                    return rendaTiaIn + velHead;

                case "BoundingEnergyGradeLineResults_EnergyGradeLineOut":
                    // The outflow end has no headloss special case and is always the outflow
                    // hydraulic grade plus the outflow velocity head.
                    IResultRecordDataBroker hydraulicGradeBrokerOut = base.ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
                    double rendaTiaOut = (double)hydraulicGradeBrokerOut.GetValue(elementID, scenarioID,
                        "BoundingHydraulicGradeResults_HydraulicGradeLineOut", timeStep);
                    IResultRecordDataBroker velocityBrokerOut = base.ResultDataConnection.ResultRecordDataBroker("BoundingVelocityResults");
                    double vout = (double)velocityBrokerOut.GetValue(elementID, scenarioID,
                        "BoundingVelocityResults_VelocityOut", timeStep);
                    double velHeadOut = ToVelocityHead(vout);
                    return rendaTiaOut + velHeadOut;
                default:
                    return double.NaN;
            }
            
        }

        /// <summary>
        /// Gets the values over time.
        /// </summary>
        /// <param name="elementID">The element ID.</param>
        /// <param name="scenarioID">The scenario ID.</param>
        /// <param name="fieldTypeName">Name of the field type.</param>
        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            Syrofen.Calculations.SWMMResultReader.SWMMResultReader SWReader =
                base.SWMMResultDataConnection.OutputReader(scenarioID);
            if (!(SWReader.IsOpen() && ( base.SWMMResultDataConnection.IsMappedNode(elementID, scenarioID)
                || base.SWMMResultDataConnection.IsMappedLink(elementID,scenarioID))))
                return base.NaNDoubleArray(scenarioID);

            switch (fieldTypeName)
            {
                case "BoundingEnergyGradeLineResults_EnergyGradeLineIn":
                    IResultRecordDataBroker hydraulicGradeBroker = base.ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
                    // The cast requires the sibling broker to return a double[]; an array of any
                    // other type throws InvalidCastException.
                    double[] hGLs = (double[]) hydraulicGradeBroker.GetValuesOverTime(elementID, scenarioID,
                        "BoundingHydraulicGradeResults_HydraulicGradeLineIn");

                    IResultRecordDataBroker velocityBroker = base.ResultDataConnection.ResultRecordDataBroker("BoundingVelocityResults");
                    double[] velocity = (double[]) velocityBroker.GetValuesOverTime(elementID, scenarioID,
                        "BoundingVelocityResults_VelocityIn");

                    // The length comes from the hydraulic grade series, and the velocity series is
                    // read with the same index, so it must be at least as long.
                    double[] results = new double[hGLs.Length];
                    for(int i=0;i<hGLs.Length;i++)
                    {
                        double velHead = ToVelocityHead( velocity[i] );
                        results[i] = hGLs[i] + velHead;
                    }
                    return results;

                case "BoundingEnergyGradeLineResults_EnergyGradeLineOut":
                    IResultRecordDataBroker hydraulicGradeBrokerOut = base.ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
                    double[] hGLsOut = (double[])hydraulicGradeBrokerOut.GetValuesOverTime(elementID, scenarioID,
                        "BoundingHydraulicGradeResults_HydraulicGradeLineOut");

                    IResultRecordDataBroker velocityBrokerOut = base.ResultDataConnection.ResultRecordDataBroker("BoundingVelocityResults");
                    double[] velocityOut = (double[])velocityBrokerOut.GetValuesOverTime(elementID, scenarioID,
                        "BoundingVelocityResults_VelocityOut");

                    // The outflow series follows the same rule, with its length taken from the
                    // outflow grade series.
                    double[] resultsOut = new double[hGLsOut.Length];
                    for (int i = 0; i < hGLsOut.Length; i++)
                    {
                        double velHead = ToVelocityHead(velocityOut[i]);
                        resultsOut[i] = hGLsOut[i] + velHead;
                    }
                    return resultsOut;
                default:
                    // Unknown field names give the scenario's NaN series, just as the single-step
                    // method gives NaN.
                    return base.NaNDoubleArray(scenarioID);
            }

        }

        /// <summary>
        /// Converts the velocity to velocity head.
        /// </summary>
        /// <param name="velocity">The velocity.</param>
        private double ToVelocityHead(double velocity)
        {
            // Computes v²/(2g) with g = 32.174. Squaring removes the sign, so a negative velocity
            // gives the same head as a positive one, and a NaN velocity gives NaN.
            return (0.5*velocity*velocity)/32.174;
        }
        #endregion
}
}
