/*
 * A sealed concrete subclass with no members of its own; both constructors hand their arguments
 * straight to the base class.
 */
namespace Syrofen.Calculations.Support
{
    using Syrofen.Domain;

    public sealed class GenericNumericalEngineInput : NumericalEngineInputBase
    {
        public GenericNumericalEngineInput(IDomainDataSet dataSet, bool allowBulkModeChange) : base(dataSet, allowBulkModeChange)
        {
        }

        /// <summary>
        /// Passes only the data set, so the bulk mode change setting is whatever the one-argument
        /// base constructor chooses.
        /// </summary>
        public GenericNumericalEngineInput(IDomainDataSet dataSet) : base(dataSet)
        {
        }
    }
}
