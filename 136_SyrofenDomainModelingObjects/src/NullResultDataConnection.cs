/*
 * Result connection that holds nothing. Every scenario is inactive and has no results, Open and
 * Deactivate do nothing, and the file and time step queries return empty arrays.
 */
namespace Syrofen.Domain.ModelingObjects
{
    public class NullResultDataConnection : ResultDataConnectionBase
    {
        public NullResultDataConnection(IDomainDataSet domainDataSet, INumericalEngine numericalEngine)
            : base(domainDataSet, numericalEngine)
        {
        }

        public override bool IsActive(int scenarioID)
        {
            // Because this is false, CloseResultFiles in NumericalEngineBase never calls Close on
            // this connection.
            return false;
        }

        public override bool HasResults(int scenarioID)
        {
            return false;
        }

        public override void Open(int scenarioID)
        {
        }

        public override void Deactivate(int scenarioID)
        {
        }

        public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName)
        {
            return new string[0];
        }

        public override double[] TimeStepsInSeconds(int scenarioID)
        {
            return new double[0];
        }
    }
}
