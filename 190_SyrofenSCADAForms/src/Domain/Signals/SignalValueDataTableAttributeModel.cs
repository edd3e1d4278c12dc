/*
 * Turns the history table's value cell into a double: true maps to -1, false to 0, null to NaN,
 * and anything else is parsed from its string form.
 */
using Syrofen.Framework.Manager;

namespace Syrofen.SCADA.Forms.Domain.Signals
{
    public class SignalValueDataTableAttributeModel : DataTableAttributeModel
    {
        #region Constructors

        public SignalValueDataTableAttributeModel(IAttributeDefinition aiad, IDataTableManager amanager, string astringField)
            : base(aiad, amanager, astringField)
        {
        }

        #endregion Constructors

        #region IField Members

        public override object GetValue(int aiIndex)
        {
            object value = base.GetValue(aiIndex);
            double sourceValue = double.NaN;
            if (value is bool)
            {
                value = ((bool)value == true) ? -1 : 0;
            }

            if (value != null)
            {
                // When parsing fails, TryParse sets sourceValue to 0, so unparseable text reads as
                // 0 rather than NaN.
                double.TryParse(value.ToString(), out sourceValue);
            }

            return sourceValue;
        }
        #endregion IField Members
    }
}
