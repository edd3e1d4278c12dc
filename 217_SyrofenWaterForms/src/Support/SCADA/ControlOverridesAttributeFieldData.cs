using System;
using System.Xml;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.SCADA
{
    /// <summary>
    /// This object holds information from the setting control overrides extra info data.
    /// This defines how an enumerated value is supposed to be represented in the editor.
    /// </summary>
    public class ControlOverridesAttributeFieldData
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="enumIndex">The unique ordinal index for this enumerated value.</param>
        /// <param name="enumValue">Integer value used to store the enumerated value in SQL tables.</param>
        /// <param name="xml">the xml string used to create the attribute data.</param>
        public ControlOverridesAttributeFieldData(int enumIndex, int enumValue, string xml)
        {
            // Index and value are set before the XML is parsed, so they remain valid even when the
            // XML is empty.
            Index = enumIndex;
            EnumeratedValue = enumValue;
            ReadXML(xml);
        }

        /// <summary>
        /// Unique ordinal index value for the enumerated value.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Integer value to store the enumerated value in SQL tables.
        /// </summary>
        public int EnumeratedValue { get; private set; }

        /// <summary>
        /// True if the value is unitized.
        /// </summary>
        public bool IsUnitized { get; private set; }

        /// <summary>
        /// True if the value is represented as a choice list.
        /// </summary>
        public bool IsChoiceList { get; private set; }

        /// <summary>
        /// The numeric formatter name used for unitized values.
        /// </summary>
        public string NumericFormatterName { get; private set; }

        /// <summary>
        /// The unit index used to store values in the SQL tables.
        /// </summary>
        public UnitConversionManager.UnitIndex StorageUnitIndex { get; private set; }

        /// <summary>
        /// The element type names used to filter the list of controls that use a setting.
        /// </summary>
        public string[] ElementTypeNames { get; private set; }

        /// <summary>
        /// The choice keys.
        /// </summary>
        public string[] ChoiceKeys { get; private set; }

        /// <summary>
        /// The choice values.  Matches one to one to ChoiceKeys.
        /// </summary>
        public int[] ChoiceValues { get; private set; }

        /// <summary>
        /// The default enumerated value choice.
        /// </summary>
        public int DefaultChoice { get; private set; }

        /// <summary>
        /// Null or empty XML leaves every parsed property at its default: false, null or 0.
        /// </summary>
        private void ReadXML(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, the loader does not fetch external entities or DTDs referenced by
            // the XML.
            xmlDoc.XmlResolver = null;

            xmlDoc.LoadXml(xml);

            // Only the first child node is checked. A leading declaration or comment makes this
            // null, and the Name access below then throws.
            XmlElement docElement = xmlDoc.FirstChild as XmlElement;

            // A root element with any other name is ignored, leaving the same defaults as empty
            // XML.
            if (docElement.Name == "FieldData")
            {
                // Both flags are required. A missing attribute throws NullReferenceException, and
                // text other than true or false throws FormatException.
                IsUnitized = bool.Parse(docElement.Attributes["IsUnitized"].Value);
                IsChoiceList = bool.Parse(docElement.Attributes["IsChoiceList"].Value);
                
                ReadElementTypeNames(docElement);

                // When both flags are true, or both are false, neither the formatter and unit nor
                // the choices are read.
                if (IsUnitized && !IsChoiceList)
                {
                    ReadUnitizedAttribute(docElement);
                }
                else if (IsChoiceList && !IsUnitized)
                {
                    ReadChoiceAttribute(docElement);
                }
            }
        }

        /// <summary>
        /// A single name with no comma becomes a one-element array. No whitespace is trimmed around
        /// the split names.
        /// </summary>
        private void ReadElementTypeNames(XmlElement element)
        {
            string elementTypeNames = element.Attributes["ElementTypeNames"].Value;

            if (elementTypeNames.IndexOf(",") > 0)
            {
                ElementTypeNames = elementTypeNames.Split(new char[] { ',' });
            }
            else
            {
                ElementTypeNames = new string[] { elementTypeNames };
            }
        }

        private void ReadUnitizedAttribute(XmlElement element)
        {
            NumericFormatterName = element.Attributes["FormatterName"].Value;

            string storageUnit = element.Attributes["StorageUnit"].Value;
            // The unit is stored as a serialized string, so it must be in the form
            // Unit.FromSerializedString accepts.
            Unit unit = Unit.FromSerializedString(storageUnit);
            StorageUnitIndex = UnitConversionManager.Current.UnitIndexFor(unit);
        }

        /// <summary>
        /// Keys and values are split independently, so nothing here enforces equal counts. For
        /// example, "A,B" with "1,2" gives ChoiceValues {1, 2}.
        /// </summary>
        private void ReadChoiceAttribute(XmlElement element)
        {
            string choiceKeys = element.Attributes["ChoiceKeys"].Value;
            ChoiceKeys = choiceKeys.Split(new char[] { ',' });

            string choiceValues = element.Attributes["ChoiceValues"].Value;
            string[] choiceValuesStrings = choiceValues.Split(new char[] { ',' });

            ChoiceValues = new int[choiceValuesStrings.Length];
            for (int i = 0; i < choiceValuesStrings.Length; i++)
            {
                // Each value must parse as an int. An empty entry, such as one produced by a
                // trailing comma, throws FormatException.
                ChoiceValues[i] = int.Parse(choiceValuesStrings[i]);
            }

            // The default is parsed as its own int and is not checked against ChoiceValues.
            DefaultChoice = int.Parse(element.Attributes["Default"].Value);
        }
    }
}
