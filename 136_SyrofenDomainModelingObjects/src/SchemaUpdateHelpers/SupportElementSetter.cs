/*
 * Writes one fixed value into a named support element field for any element id given. The field is
 * resolved from the first dataset seen and then cached.
 */
namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
    public class SupportElementSetter
    {
        Support.Support.IEditField _Field;
        SupportElementType _supportType;
        string _FieldLabel;
        object _Value;

        public SupportElementSetter(string fieldLabel, object val, SupportElementType supportType)
        {
            _FieldLabel = fieldLabel;
            _Value = val;
            _supportType = supportType;
        }

        public void InitializeField(IDomainDataSet dataSet)
        {
            // After the first resolution, later datasets are not used to look up the field again.
            if (_Field == null)
            {
                _Field = dataSet.FieldManager.SupportElementField(_FieldLabel, (int)_supportType) as Support.Support.IEditField;
            }
        }

        public void SetValue(int id, IDomainDataSet dataSet)
        {
            InitializeField(dataSet);
            // The same stored value is written for every id.
            _Field.SetValue(id, _Value);
        }
    }
}
