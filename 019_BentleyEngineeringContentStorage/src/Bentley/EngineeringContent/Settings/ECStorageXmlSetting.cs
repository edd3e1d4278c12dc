using System;
using System.Text.RegularExpressions;
using System.Xml.Schema;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Settings
{
    /// <summary>
    /// The individual setting used by an <see cref="ECStorageXmlSettings"/> instance
    /// </summary>
    public class ECStorageXmlSetting
    {
        #region Constructors

        /// <summary>
        /// All the other fields are public and mutable. The parser fills them in after
        /// construction.
        /// </summary>
        internal ECStorageXmlSetting(string newName, SettingType newType, string newUseCase)
        {
            Name = newName;
            Type = newType;
            UseCase = newUseCase;
        }

        #endregion

        #region Members

        /// <summary>
        /// Name of the setting.
        /// </summary>
        public string Name;

        /// <summary>
        /// Default value of the setting.
        /// </summary>
        public string DefaultValue;

        /// <summary>
        /// Regular expression to use to validate the setting value.
        /// </summary>
        public string RegexPattern;

        /// <summary>
        /// Description of the setting.
        /// </summary>
        public string Description;

        /// <summary>
        /// Display label of the setting.
        /// </summary>
        public string DisplayLabel;

        /// <summary>
        /// Xsd.Type of the setting (string, integer, boolean).
        /// </summary>
        internal SettingType Type;

        /// <summary>
        /// Use case of the setting (create, update).
        /// </summary>
        public string UseCase;

        /// <summary>
        /// Range of legal values for integers.
        /// </summary>
        public SettingRange Range;

        /// <summary>
        /// Whether the setting is required, if the Usecase is Create it is a Create or Open parameter, otherwise it is an OpenParameter.
        /// </summary>
        public bool IsRequired;

        /// <summary>
        /// Whether the regular expression validator should ignore case for string.
        /// </summary>
        public bool IgnoreCase;

        /// <summary>
        /// Whether the setting is an advanced setting.
        /// </summary>
        public bool IsAdvanced;

        /// <summary>
        /// Value of the setting
        /// </summary>
        private string m_sValue;

        #endregion

        /// <summary>
        /// Class for keeping track of ranges for integer properties.
        /// </summary>
        public class SettingRange
        {
            /// <summary>
            /// The Range minimum value - if any.
            /// </summary>
            internal RangeValue Min;

            /// <summary>
            /// The Range maximum value - if any.
            /// </summary>
            internal RangeValue Max;

            /// <summary>
            /// Initializes a new setting range for storage.
            /// </summary>
            internal SettingRange()
            {

            }

            /// <summary>
            /// Ensures that the given value is within the range.
            /// </summary>
            internal bool Validate(double value)
            {
                // Each bound that is present must hold; an absent bound does not restrict. With
                // Min 1 inclusive and Max 10 exclusive, 1 passes, 9.5 passes, 10 fails and 0
                // fails. NaN fails any present bound, because every comparison with it is false.
                bool isValid = true;

                if (Min != null)
                {
                    if (Min.Inclusive)
                    {
                        isValid &= (value >= Min.Value);
                    }
                    else
                    {
                        isValid &= (value > Min.Value);
                    }
                }

                if (Max != null)
                {
                    if (Max.Inclusive)
                    {
                        isValid &= (value <= Max.Value);
                    }
                    else
                    {
                        isValid &= (value < Max.Value);
                    }
                }

                return isValid;

            }
        }

        /// <summary>
        /// Class for keeping track of a processed value of one setting range.
        /// </summary>
        internal class RangeValue
        {
            /// <summary>
            /// Whether the value is inclusive in the range or exclusive.
            /// </summary>
            internal bool Inclusive;

            /// <summary>
            /// The value to restrict by.
            /// </summary>
            internal double Value;

            /// <summary>
            /// Initializes a new RangeValue.
            /// </summary>
            internal RangeValue(bool newInclusive, double newValue)
            {
                Inclusive = newInclusive;
                Value = newValue;
            }
        }

        /// <summary>
        /// Possible values for setting type.
        /// </summary>
        internal enum SettingType
        {
            /// <summary>
            /// A string.
            /// </summary>
            String,

            /// <summary>
            /// An integer.
            /// </summary>
            Integer,

            /// <summary>
            /// A positive integer.
            /// </summary>
            PositiveInteger,

            /// <summary>
            /// A boolean.
            /// </summary>
            Boolean,

            /// <summary>
            /// A URI.
            /// </summary>
            AnyURI,

            /// <summary>
            /// A qualified name.
            /// </summary>
            QName
        }

        /// <summary>
        /// Gets or sets the settings value.
        /// </summary>
        public string Value
        {
            get
            {
                // An empty stored value reads as DefaultValue. Assigning an empty string therefore
                // shows the default again.
                if (string.IsNullOrEmpty(m_sValue))
                {
                    return DefaultValue;
                }
                return m_sValue;
            }
            set
            {
                // The value is stored only when validation passes. On failure, the previous value
                // stays and ApplicationException is thrown.
                if (Validate(value))
                {
                    m_sValue = value;
                }
                else
                {
                    throw new ApplicationException(string.Format("Setting '{0}' has an invalid value '{1}'", Name, value));
                }
            }
        }

        /// <summary>
        /// Validates the current value.
        /// </summary>
        private bool Validate()
        {
            return Validate(this.Value);
        }

        /// <summary>
        /// Validates that the given value matches type, range and pattern.
        /// </summary>
        private bool Validate(string value)
        {
            // A required setting with no default rejects an empty value.
            if (this.IsRequired && string.IsNullOrEmpty(this.DefaultValue) && string.IsNullOrEmpty(value))
            {
                return false;
            }

            //Optional values with default values do not fail validation when they are not set
            if (!string.IsNullOrEmpty(this.DefaultValue) && string.IsNullOrEmpty(value))
            {
                return true;
            }

            // Validate based upon type
            switch (this.Type)
            {
                case SettingType.Boolean:
                    // Only "true" or "false" in any case is accepted. An empty value fails for a
                    // setting without a default.
                    if (string.Compare(value, "true", true) != 0 && string.Compare(value, "false", true) != 0)
                    {
                        return false;
                    }
                    break;
                case SettingType.Integer:
                case SettingType.PositiveInteger:
                    // IsNumeric accepts a sign and a decimal part, so "+3", "-2.5" and ".5" pass.
                    // "1e3" and "1,5" fail.
                    if (!IsNumeric(value))
                    {
                        return false;
                    }

                    // A Range applies only to Integer and PositiveInteger. The value is converted
                    // with the culture swap in StringToDouble.
                    if (Range != null && !Range.Validate(ECStorageXmlSettings.StringToDouble(value)))
                    {
                        return false;
                    }

                    if (!string.IsNullOrEmpty(value) && this.RegexPattern != null)
                    {
                        // The pattern is wrapped in ^ and $, so it must match the whole value.
                        // IgnoreCase is not applied to integer types.
                        Regex expression = new Regex(string.Format("^{0}$", this.RegexPattern));
                        if (!expression.IsMatch(value))
                        {
                            return false;
                        }
                    }
                    break;
                case SettingType.String:
                    if (!string.IsNullOrEmpty(value) && this.RegexPattern != null)
                    {
                        // IgnoreCase affects only String settings.
                        RegexOptions options = RegexOptions.None;
                        if (this.IgnoreCase)
                        {
                            options |= RegexOptions.IgnoreCase;
                        }
                        Regex expression = new Regex(string.Format("^{0}$", this.RegexPattern), options);
                        if (!expression.IsMatch(value))
                        {
                            return false;
                        }
                    }
                    break;
                case SettingType.AnyURI:
                    Uri uriResult;
                    if (!Uri.TryCreate(value, UriKind.Absolute, out uriResult))
                    {
                        return false;
                    }
                    if (uriResult.Scheme != Uri.UriSchemeHttp && uriResult.Scheme != Uri.UriSchemeHttps)
                    {
                        return false;
                    }

                    break;
                case SettingType.QName:
                    if (!string.IsNullOrEmpty(value))
                    {
                        // A non-empty QName needs only to contain a colon somewhere. An empty
                        // QName passes.
                        Regex expression = new Regex(":");
                        if (!expression.IsMatch(value))
                        {
                            return false;
                        }
                    }
                    break;
            }

            // Any type without its own case, and any value that passed every check above, is
            // valid.
            return true;
        }

        /// <summary>
        /// Ge the ECProperty to add to the OpenParameters of an <see cref="ECStorageXmlSettings"/> instance.
        /// </summary>
        /// <returns>an ECProperty based on the details of this instance.</returns>
        public ECProperty GetProperty()
        {
            // Integer types map to IntegerType, and AnyURI and QName map to StringType. Only the
            // name, type, description and display label are carried over. Range, pattern and
            // required are not.
            IECType newType = null;
         
            switch (this.Type)
            {
                case SettingType.Integer:
                case SettingType.PositiveInteger:
                    newType = ECObjects.ECObjects.IntegerType;
                    break;
                case SettingType.String:
                case SettingType.AnyURI:
                case SettingType.QName:
                    newType = ECObjects.ECObjects.StringType;
                    break;
                case SettingType.Boolean:
                    newType = ECObjects.ECObjects.BooleanType;
                    break;
            }
            ECProperty newProperty = new ECProperty(this.Name, newType);
            newProperty.Description = this.Description;
            newProperty.DisplayLabel = this.DisplayLabel;
            return newProperty;
        }

        /// <summary>
        /// Identifies if a value is numeric.
        /// </summary>
        public static bool IsNumeric(string value)
        {
            // The regular expression needs at least one digit after an optional single dot. So
            // "5." and "" fail, while "0.5" passes.
            return Regex.IsMatch(value,@"^[-+]?\d*\.?\d+$");
             
        }
    }
}
