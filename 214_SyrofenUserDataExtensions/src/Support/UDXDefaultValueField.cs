/*
 * Reads and writes the DefaultValue of UDXElement objects and keeps it consistent with each
 * element's DataType. GetValue checks the stored value against the type that DataType expects and
 * replaces a missing or mismatched value with a neutral default. It writes that value back to the
 * element, so a read can change stored data. SetValue applies the same checks but ignores a
 * mismatch silently instead of converting it. Data types with no case in either switch pass
 * through unchanged.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Collections;

namespace Syrofen.UserDataExtensions.Support
{
    /// <summary>
    /// Summary description for UDXDefaultValueField.
    /// </summary>
    public class UDXDefaultValueField : UDXFieldBase
    {
        public UDXDefaultValueField(IAttributeDefinition attribute, UDXElementManager manager, string fieldName)
            : base(attribute, manager, fieldName)
        {}

        #region IAttributeModel Members

        public override object GetValue(int id)
        {
            UDXElement element = UDXElementManager.ElementAt(id);
            object val = element.DefaultValue;

            // DataType is stored as an int and cast here. A number with no matching case skips the
            // switch, and the value is returned as stored.
            switch ((UDXFieldDataType)element.DataType)
            {
                case UDXFieldDataType.Boolean:
                    // For example, a Boolean field whose default is null or the string "true"
                    // reads as false, and false is then saved on the element.
                    if (!(val is bool))
                    {
                        val = false;
                    }
                    break;
                case UDXFieldDataType.DateTime:
                    if (!(val is DateTime))
                    {
                        // A mismatched DateTime default becomes today's date at 00:00, taken from
                        // the local clock.
                        val = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month,
                                                  System.DateTime.Now.Day, 0, 0, 0);
                    }
                    break;
                case UDXFieldDataType.Enumerated:
                    // Enumerated and Integer defaults must both be boxed ints, and anything else
                    // becomes 0.
                    if (!(val is int))
                    {
                        val = 0;
                    }
                    break;
                case UDXFieldDataType.Integer:
                    if (!(val is int))
                    {
                        val = 0;
                    }
                    break;
                case UDXFieldDataType.LongText:
                    if (!(val is string))
                    {
                        val = string.Empty;
                    }
                    break;
                case UDXFieldDataType.Real:
                    // The test is for a boxed double exactly, so an int default of 5 on a Real
                    // field is replaced by 0.0 rather than converted.
                    if (!(val is double))
                    {
                        val = 0.0;
                    }
                    break;
                case UDXFieldDataType.Text:
                    if (!(val is string))
                    {
                        val = string.Empty;
                    }
                    break;
                case UDXFieldDataType.FormulaReal:
                    // FormulaReal defaults are held as strings, not numbers, so they share the
                    // empty-string fallback of Text and LongText.
                    if (!(val is string))
                    {
                        val = string.Empty;
                    }
                    break;
            }
            // The value is written back even when unchanged, which makes the normalised value the
            // stored one for later reads.
            element.DefaultValue = val;

            return val;
        }

        public override IDictionary GetValues()
        {
            IList ol = UDXElementManager.Elements();
            IDictionary outputData = new Hashtable(ol.Count);

            for (var i = 0; i < ol.Count; i++)
            {
                // Unlike GetValue, this reads DefaultValue as stored, with no type check and no
                // write-back. An element never read through GetValue may therefore show null or a
                // mismatched value here.
                outputData[i] = ((UDXElement)ol[i]).DefaultValue;
            }

            return outputData;
        }

        public override IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary outputData = new Hashtable(ids.Count);

            for (var i = 0; i < ids.Count; i++)
            {
                // This goes through GetValue, so each requested element's default is normalised
                // and saved as a side effect. Keys are positions in ids.
                outputData[i] = GetValue(ids[i]);
            }

            return outputData;
        }

        public override void SetValue(int id, object value)
        {
            UDXElement element = UDXElementManager.ElementAt(id);

            // The type rules match GetValue, but a mismatch returns without storing anything and
            // leaves the old default in place. For example, setting "5" on an Integer field does
            // nothing.
            switch ((UDXFieldDataType)element.DataType)
            {
                case UDXFieldDataType.Boolean:
                    if (!(value is bool))
                    {
                        return;
                    }
                    break;
                case UDXFieldDataType.DateTime:
                    if (!(value is DateTime))
                    {
                        return;
                    }
                    break;
                case UDXFieldDataType.Enumerated:
                    if (!(value is int))
                    {
                        return;
                    }
                    break;
                case UDXFieldDataType.Integer:
                    if (!(value is int))
                    {
                        return;
                    }
                    break;
                case UDXFieldDataType.LongText:
                    if (!(value is string))
                    {
                        return;
                    }
                    break;
                case UDXFieldDataType.Real:
                    if (!(value is double))
                    {
                        return;
                    }
                    break;
                case UDXFieldDataType.Text:
                    if (!(value is string))
                    {
                        return;
                    }
                    break;
                case UDXFieldDataType.FormulaReal:
                    if (!(value is string))
                    {
                        return;
                    }
                    break;
            }
            // Reached when the value matches the data type, or when the data type has no case
            // above. The element is fetched again through the manager.
            UDXElementManager.ElementAt(id).DefaultValue = value;
        }

        #endregion

    } // eofc UDXDefaultValueField
}
