using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

/*             
    This class is a place holder for the result broker when marching through the DerivedResultModels. 
    Reporting racing conditions are rampant in the Derived Result Models. 
    For example: In the SingularAnalysisBase calculation engine, the majority of the work goes into obtaining 
    geometric and flow properties of upstream and downstream elements, not for getting the singular coefficient.
    Thus, the bulk of the heavy lifting for a particular calculation engine has already occurred even though 
    the result broker in question has not yet been marched. Therefore we can use this NullResultRecordDataBroker
    because all the lengthy calculations have already occurred. 
*/

namespace Syrofen.Calculations.GravityDerived
{
    /// <summary>
    /// Broker that computes nothing. It is used where the real work has already been done
    /// elsewhere.
    /// </summary>
    public sealed class NullResultRecordDataBroker : ResultRecordDataBrokerBase
    {
        public NullResultRecordDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName)
            : base(resultDataConnection, resultBrokerName)
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // Every field, element, scenario and time step gives NaN, so callers should treat the
            // value as missing rather than as a number.
            return double.NaN;
        }
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // Returns an empty array, not null, so callers can iterate the result without a null
            // check.
            return new double[0];
        }   
    }
}
