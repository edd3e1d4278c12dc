using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.Support.Support
{
    /// <summary> 
    /// Manages details for a given pump for a range of time   
    /// steps.  Assumes that the ScenarioId should have previously
    /// been ran and results copied back to the individual element
    /// managers.                                                 
    /// </summary>                                                
    public class EnergyCostsTimeDetailsElementListManagerBase : TimeStepElementListManager
    {
        /// <summary>                                                      
        /// Initializes a new instance of the                              
        /// EnergyCostsTimeDetailsElementListManagerBase.
        /// </summary>                                           
        /// <param name="timeSteps">                           
        /// The list of time steps to iterate over below.
        /// </param>                                                
        /// <param name="scenarioId">                               
        /// The scenario id to sync results from.
        /// </param>                                                 
        /// <param name="scenarioManager">                             
        /// The scenario manager containing enrgy costs results
        /// </param>                                                
        public EnergyCostsTimeDetailsElementListManagerBase(double[] timeSteps, int scenarioId, IScenarioManager scenarioManager)
            : base(timeSteps, scenarioId, scenarioManager) {}

        /// <summary>
        /// Linear search over SupportedFields() by exact, case-sensitive name. It returns the first
        /// match, or null when no field matches.
        /// </summary>
        public IField GetField(string fieldName)
        {
            
            // SupportedFields() may return a list that is still empty while initialization has not
            // filled it. In that case, null is returned.
            foreach (IField field in SupportedFields())
            {
                if (field.Name == fieldName)
                {
                    return field;
                }
            }
            return null;
        }

        
    }
}
