/*
 * Provides a read-only text field whose value for each row is a localized label built from the
 * owning pump element's label and a one-based row number. It is registered as the pump table's
 * "Label" field, which gives that table its only column. The label text is fixed at construction;
 * setters for notes, label and category ignore input.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using System.Collections;
using System.Globalization;

namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
    public class PumpElementLabelField : IField
    {
        private string m_stringLabel = string.Empty;
        public PumpElementLabelField(string astringLabel)
        {
            #region Code
            m_stringLabel = astringLabel;
            #endregion
        }

        public object GetValue(int id)
        {
            #region Code
            // The row id is shifted to one-based and formatted invariantly. For a pump element
            // labelled "P", id 0 passes "P" and "1" as the arguments to the localized text.
            return TextManager.Current["hmac.PumpCollectionTableEditorModel.PumpLabel", PumpElementLabel, (id + 1).ToString(CultureInfo.InvariantCulture)];
            #endregion
        }

        public int Id
        {
            #region Code

            get
            {
                // The field always reports id 0.
                return 0;
            }

            #endregion
        }

        public string Notes
        {
            #region Code

            get
            {
                return string.Empty;
            }

            set
            {
            }

            #endregion
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            #region Code

            // Returns null; values are produced only one row at a time through GetValue.
            return null;


            #endregion
        }

        public IDictionary GetValues()
        {
            #region Code

            return null;
            #endregion
        }

        public string Name
        {
            #region Code

            get
            {
                // The name "Label" is what the pump table's column lookup uses to find this field.
                return "Label";
            }

            #endregion
        }

        public FieldDataType FieldDataType
        {
            #region Code

            get
            {
                // Values are reported as text, matching the strings returned by GetValue.
                return FieldDataType.Text;
            }

            #endregion
        }

        public string Label
        {
            #region Code

            get
            {
                // The display label and the category below come from TextManager keys, so they
                // follow the current language.
                return TextManager.Current["domainLabelFieldLabel"];
            }

            set
            {
            }

            #endregion
        }

        public string Category
        {
            #region Code

            get
            {
                return TextManager.Current["domainStandardFieldsCategory"];
            }

            set
            {
            }

            #endregion
        }
        private string PumpElementLabel
        {
            get { return m_stringLabel; }
        }
    }
}
