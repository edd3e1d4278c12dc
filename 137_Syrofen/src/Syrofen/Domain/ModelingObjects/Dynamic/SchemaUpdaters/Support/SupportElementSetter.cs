/*
 * Writes one fixed value to a named support element field for a given element id, resolving the
 * field the first time it is used.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
    public class SupportElementSetter
    {
        #region Fields
        private IEditField _Field;
        private SupportElementType _supportType;
        private string _FieldLabel;
        private object _Value;
        #endregion

        #region Constructors
        public SupportElementSetter(string fieldLabel, object val, SupportElementType supportType)
        {
            _FieldLabel = fieldLabel;
            _Value = val;
            _supportType = supportType;
        }
        #endregion

        #region Methods
        public void InitializeField(IDomainDataSet dataSet)
        {
            // The field is resolved once and cached, so later calls that pass a different data set
            // still write through the field from the first one.
            if (_Field == null)
            {
                _Field = (IEditField)dataSet.FieldManager.SupportElementField(_FieldLabel, (int)_supportType);
            }
        }
        public void SetValue(int id, IDomainDataSet dataSet)
        {
            InitializeField(dataSet);
            _Field.SetValue(id, _Value);
        }
        #endregion
    }
}
