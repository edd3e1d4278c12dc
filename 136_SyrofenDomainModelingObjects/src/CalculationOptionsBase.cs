/*
 * A calculation-options modeling element that hands its engine type name and named field lookups
 * to its manager, which it gets by casting the base Manager to ICalculationOptionsManager. Its
 * element type ID comes from the broker given at construction, cast to
 * ICalculationOptionsManagerDataBroker, so both objects must implement those interfaces.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class CalculationOptionsBase : ModelingElementBase, ICalculationOptions
    {
        #region ICalculationOptions Members

        public string NumericalEngineTypeName
        {
            get { return CalculationOptionsManager.NumericalEngineTypeName; }
        }

        public IField CalculationOptionsField(string name)
        {
            return CalculationOptionsManager.CalculationOptionsField(name);
        }

        #endregion

        public CalculationOptionsBase(int id, IModelingElementManager manager, ICalculationOptionsManagerDataBroker calculationOptionsManagerDataBroker)
            : base(id, manager, calculationOptionsManagerDataBroker)
        {
        }

        /// <summary>
        /// The element type ID is the numerical engine type ID held by the broker, not a fixed
        /// modeling element kind.
        /// </summary>
        protected override int ElementTypeID
        {
            get { return CalculationOptionsManagerDataBroker.NumericalEngineTypeID; }
        }

        protected virtual ICalculationOptionsManagerDataBroker CalculationOptionsManagerDataBroker
        {
            get { return (ICalculationOptionsManagerDataBroker)ModelingElementDataBroker; }
        }

        protected virtual ICalculationOptionsManager CalculationOptionsManager
        {
            get { return (ICalculationOptionsManager)Manager; }
        }
    }
}
