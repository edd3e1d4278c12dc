/*
 * Declares per-scenario state in a scenario tree: the active time step and time increment, the
 * alternative chosen for each alternative type, and the calculation options chosen for each
 * numerical engine type. Both choices can be local to a scenario or inherited, switched by the
 * MakeAlternative and MakeCalculationOptions Local and Inherited pairs. A scenario also records
 * which numerical engine type name is active for each result record type name.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
	public interface IScenarioManagerDataBroker : ITreeElementManagerDataBroker
	{
        /// <summary>
        /// Time step and increment use the overload shape of one argument to read and two to write.
        /// </summary>
        int ActiveTimeStep(int scenarioID);
        void ActiveTimeStep(int scenarioID, int newTimeStep);

        int ActiveTimeIncrement(int scenarioID);
        void ActiveTimeIncrement(int scenarioID, int newTimeIncrement);

        bool HasAlternativeID(int scenarioID, int alternativeTypeID);

        /// <summary>
        /// InsertAlternativeID sets the alternative and its local flag together, while
        /// SetAlternativeID takes no flag.
        /// </summary>
        void InsertAlternativeID(int scenarioID, int alternativeTypeID, int alternativeID, bool isLocal);
        void SetAlternativeID(int scenarioID, int alternativeTypeID, int alternativeID);
        int GetAlternativeID(int scenarioID, int alternativeTypeID);

        int GetCalculationOptionsID(int scenarioID, int numericalEngineTypeID);
        void SetCalculationOptionsID(int scenarioID, int numericalEngineTypeID, int calculationOptionsID);

        bool GetIsAlternativeLocal(int scenarioID, int alternativeTypeID);
        void MakeAlternativeLocal(int scenarioID, int alternativeTypeID);
        void MakeAlternativeInherited(int scenarioID, int alternativeTypeID);

        void InsertCalculationOptionsID(int scenarioID, int numericalEngineTypeID, int calculationOptionsID, bool isLocal);
		bool IsCalculationOptionsIDInitialized(int scenarioID, int numericalEngineTypeID);
        bool GetIsCalculationOptionsLocal(int scenarioID, int numericalEngineTypeID);
        void MakeCalculationOptionsLocal(int scenarioID, int numericalEngineTypeID);
        void MakeCalculationOptionsInherited(int scenarioID, int numericalEngineTypeID);

        /// <summary>
        /// Active engine names are keyed by result record type name, so these use strings rather
        /// than IDs.
        /// </summary>
        string GetActiveNumericalEngineTypeName(int scenarioID, string resultRecordTypeName);
        void SetActiveNumericalEngineTypeName(int scenarioID, string resultRecordTypeName, string numericalEngineTypeName);
    }
}
