/*
 * An abstract manager for the calculation options of one numerical engine type, named at
 * construction. It creates GenericCalculationOptions elements that share its broker. It resolves
 * named option fields through the domain data set's field manager, keyed by the CalculationOptions
 * kind and the engine type's ID.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class CalculationOptionsManagerBase : ModelingElementManagerBase, ICalculationOptionsManager
    {
        #region ICalculationOptionsManager Members

        public string NumericalEngineTypeName
        {
            get { return numericalEngineTypeName; }
        }

        /// <summary>
        /// On every call the engine type name is turned into an ID through the connection's
        /// numerical engine type broker, and then the field lookup runs.
        /// </summary>
        public IField CalculationOptionsField(string name)
        {
            return DomainDataSet.FieldManager.ModelingElementField(name,
                ModelingElementType.CalculationOptions,
                DataConnection.NumericalEngineTypeDataBroker.GetId(NumericalEngineTypeName));
        }

        #endregion

        string numericalEngineTypeName;

        public CalculationOptionsManagerBase(IDomainDataSet domainDataSet, IModelingElementManagerDataBroker calculationOptionsManagerDataBroker, string numericalEngineTypeName)
            : base(domainDataSet, ModelingElementType.CalculationOptions, calculationOptionsManagerDataBroker)
        {
            this.numericalEngineTypeName = numericalEngineTypeName;
        }

        protected override int ElementTypeID
        {
            get { return CalculationOptionsManagerDataBroker.NumericalEngineTypeID; }
        }

        protected virtual ICalculationOptionsManagerDataBroker CalculationOptionsManagerDataBroker
        {
            get { return (ICalculationOptionsManagerDataBroker)ModelingElementManagerDataBroker; }
        }

        /// <summary>
        /// Each new element gets this manager and the same broker, cast to
        /// ICalculationOptionsManagerDataBroker.
        /// </summary>
        protected override IModelingElement NewModelingElement(int id)
        {
            return new GenericCalculationOptions(id, this, CalculationOptionsManagerDataBroker);
        }
    }
}
