/*
 * Engine that does nothing when run: RunImpl is empty and its results go through a
 * NullResultDataConnection, so the base Run only registers, deactivates and unregisters scenarios.
 */
namespace Syrofen.Domain.ModelingObjects
{
    public class NullNumericalEngine : NumericalEngineBase
    {
        public NullNumericalEngine(IDomainDataSet domainDataSet, string numericalEngineTypeName)
            : base(domainDataSet, numericalEngineTypeName)
        {
        }

        protected override IResultDataConnection NewResultDataConnection()
        {
            return new NullResultDataConnection(DomainDataSet, this);
        }

        protected override void RunImpl(ModelingElementCollection scenarios)
        {
        }
    }
}
