/*
 * Base for key-value option sections. Fields are found by label with a linear scan, read back as
 * strings, and written after the base section text in the order they sit in Fields. SetValue
 * either stores a string as given or first converts a number into the field's SI or US unit.
 */
using Syrofen.Support.Units;
using System.Globalization;

namespace Syrofen.SwmmInputBuilder
{
    public abstract class SwmmOptionsBaseInputSection : SwmmInputSection
    {
        public SwmmOptionsBaseInputSection(string sectionLabel)
            : base(sectionLabel)
        {
        }

        #region Overrides of SwmmInputTable

        public override string WriteOutData()
        {
            // Each entry in Fields is cast to SwmmSectionField, so an entry of any other type
            // throws InvalidCastException.
            string wrote = base.WriteOutData();
            for (int i = 0; i < Fields.Count; i++)
            {
                wrote += ((SwmmSectionField)Fields[i]).WriteOutData();
            }
            return wrote;
        }

        public override void WriteToStream(ref System.IO.StreamWriter writer)
        {
            // Streams the same text that WriteOutData builds, without first joining it into one
            // string.
            writer.Write(base.WriteOutData());
            for (int i = 0; i < Fields.Count; i++)
            {
                ((SwmmSectionField)Fields[i]).WriteToStream(ref writer);
            }
        }

        #endregion Overrides of SwmmInputTable

        #region Common-Field Shortcuts

        public void SetValue(string field, string val)
        {
            SwmmSectionField sectionField = GetSwmmSectionField(field);
            // An unknown label yields null here, so this assignment throws NullReferenceException;
            // GetValue returns an empty string in that case instead.
            sectionField.Value = val;
        }

        public void SetValue(string fieldLabel, double val, Unit valUnit, UnitConversionManager.UnitSystemIndex unitSystem)
        {
            SwmmUnitizedSectionField field = (SwmmUnitizedSectionField)GetSwmmSectionField(fieldLabel);
            Unit outUnit;
            // Any unitSystem other than UsCustomary falls back to the SI unit. For example,
            // HEAD_TOLERANCE with UsCustomary yields Unit.Feet, so a value given in meters is
            // converted to feet before it is stored.
            switch (unitSystem)
            {
                case UnitConversionManager.UnitSystemIndex.Si:
                    outUnit = field.SiUnit;
                    break;
                case UnitConversionManager.UnitSystemIndex.UsCustomary:
                    outUnit = field.UsUnit;
                    break;
                default:
                    outUnit = field.SiUnit;
                    break;
            }
            // The invariant culture keeps a decimal point whatever the thread's locale is.
            SetValue(fieldLabel, outUnit.ConvertFrom(val, valUnit).ToString(CultureInfo.InvariantCulture));
        }

        private SwmmSectionField GetSwmmSectionField(string fieldName)
        {
            SwmmSectionField result = null;
            for (int i = 0; i < Fields.Count; i++)
            {
                result = (SwmmSectionField)Fields[i];
                // This is an exact, case-sensitive match; if two fields share a label, the first
                // one wins.
                if (result.Label == fieldName)
                {
                    return result;
                }
            }
            return null;
        }

        public string GetValue(string field)
        {
            SwmmSectionField sectionField = GetSwmmSectionField(field);
            if (sectionField == null)
            {
                return string.Empty;
            }
            return sectionField.Value;            
        }
        #endregion Common-Field Shortcuts
    }
}
