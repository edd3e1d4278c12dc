/*
 * Callbacks around an exchange: one before it runs, one for each added element with its manager
 * type, subtype and context, and one when a scenario's alternative reference changes.
 */
using System.Collections;

namespace Syrofen.Domain.DataExchange
{
	public interface IExplicitTriggerHandler
	{
		void OnBeforeExecute();

		void OnElementAdded(string managerType, string managerSubType, 
			IDictionary managerAttributes, DataTransformationContext context);

        void OnScenarioAlternativeReferenceChanged(int sourceScenarioID,IScenario scenario, IAlternativeType altType);
	}
}
