using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// this class is here to allow a completely generic interface to the mapping of
    /// fields while also giving a label key
    /// </summary>
    public class ModelingElementEditFieldFacade : ModelingElementEditFieldBase
    {
        private int _id;
        private string _name, _labelKey;

        /// <summary>
        /// Id, name and label key are fixed at construction and override those of the base.
        /// </summary>
        public ModelingElementEditFieldFacade(int id, string name, string labelKey, IDomainDataSet domainDataSet, IFieldType attributeType, IModelingElementManagerDataBroker modelingElementManagerDataBroker)
            : base(domainDataSet, attributeType, modelingElementManagerDataBroker)
        {
            _id = id;
            _name = name;
            _labelKey = labelKey;
        }

        public override int Id
        {
            get
            {
                return _id;
            }
        }

        public override string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// The label is always looked up from the label key in the current text manager, so it
        /// follows the active language.
        /// </summary>
        public override string Label
        {
            get
            {
                return TextManager.Current[_labelKey, new string[0]];
            }
            // Ignored so the label always comes from the key.
            set
            {
                //do nothing because we use a replacement key
            }
        }
    }
}
