/*
 * Edits station values as view-unit strings over a stored double. SetValue turns null or DBNull
 * into the default and a double into its string, then parses that string into a storage double.
 * GetValue goes the other way and shows the short not-available text for missing or NaN values.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Adapting
{
    public class StationUnitizedChoiceDomainFieldDefinition : UnitizedChoiceDomainFieldDefinition
    {
        public StationUnitizedChoiceDomainFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue, Unit storageUnit, NumericFormatter formatter)
            : base(aeditormodel, anattribute, aname, adefaultValue, storageUnit, formatter)
        {
        }

        public override void SetValue(int aid, object aoValue)
        {
            object value = aoValue;

            // Missing input becomes DefaultValue's text, and DefaultValue is 0 here.
            if (value == DBNull.Value || value == null)
            {
                value = DefaultValue.ToString();
            }

            if (value is double)
            {
                value = aoValue.ToString();
            }

            // By this point value must be a string. The handler parses it in view units into a
            // storage double.
            value = NumericConversionHandler.StorageDoubleFromViewString((string)value);
            base.SetValue(aid, value);
        }

        public override object GetValue(int aid)
        {
            try
            {
                object value = GetValueBasic(aid);

                if (value == null || value == DBNull.Value)
                {
                    return TextManager.Current["notAvailable_short", new string[0]];
                }

                if (value is double && double.IsNaN((double)value))
                {
                    return TextManager.Current["notAvailable_short", new string[0]];
                }

                object viewValue = NumericConversionHandler.ViewStringFromStorageDouble((double)value);
                return viewValue;
            }
            catch (Exception ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "GetValue: <" + Name + "> ", ex.Message);
                return 0d;
            }
        }

        public override object DefaultValue
        {
            get { return 0d; }
        }
    }
}
