using System;
using System.Collections;
using System.Text;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Mapping.Support {

    /// <summary>
    /// Given a specific template for display, format the string correctly.
    /// 
    /// Various fields can be displayed.
    /// </summary>
    public class TooltipDefinitionFieldFormatter : IFieldFormatter {

        /// <summary>
        /// Numeric formatters are looked up here by the field type's formatter name when a units
        /// placeholder is met, so its unit label can be written into the template.
        /// </summary>
        private NumericPresentationManager m_npm;
        private IDomainElementManager m_domainElementManager;
        /// <summary>
        /// Starts as a copy of the definition's template text; Initialize rewrites it once so that
        /// each valid units placeholder holds its unit label, while field placeholders stay until
        /// GetFullDisplayValue.
        /// </summary>
        private string m_templateText = string.Empty;  // This class will hack up the original tooltip string
        private TooltipsDefinition m_ttDefinition;
        private ValuesForFields m_valuesForFields = null;
        private IField[] m_fieldsUsedInTemplate;
        private FieldLookupMap m_fieldMap;
        private IDomainDataSet m_domainDataSet;


        /// <summary>
        /// Object to generate formatted strings
        /// for use as Tooltips in the mapping view.
        /// </summary>
        public TooltipDefinitionFieldFormatter(IDomainElementManager manager, NumericPresentationManager anpm, TooltipsDefinition attDefinition) {

            m_domainElementManager = manager;
            m_npm = anpm;
            m_ttDefinition = attDefinition;
            // The manager must also be an IModelingElementManager, or this cast throws; the data
            // set it yields is used to swap override fields for their general field.
            m_domainDataSet = ((IModelingElementManager)manager).DomainDataSet;
            m_fieldMap = new FieldLookupMap(manager);

            m_templateText = m_ttDefinition.TemplateText;

            // Must run after the template text is copied, because Initialize both reads and
            // rewrites m_templateText.
            Initialize();
        }


        /// <summary>
        /// The character that starts a field in the template text.
        /// </summary>
        public static string TooltipFieldStartCharacter {
            get {
                // The delimiters are set lazily on first use of either property; both properties
                // share one loaded flag, so they are always filled together.
                if (!m_tooltipFieldCharactersLoaded)
                    CacheTooltipDefinitionCharacters();
                return m_tooltipFieldStartCharacter;
            }
        }
        private static string m_tooltipFieldStartCharacter = string.Empty;


        /// <summary>
        /// The character that ends a field in the template text.
        /// </summary>
        public static string TooltipFieldEndCharacter {
            get {
                if (!m_tooltipFieldCharactersLoaded)
                    CacheTooltipDefinitionCharacters();

                return m_tooltipFieldEndCharacter;
            }
        }
        private static string m_tooltipFieldEndCharacter = string.Empty;


        /// <summary>
        /// Used to preload the fields being used by the formatter.
        /// This is particuarly useful if/when the cache value for
        /// the mapping object will use this object to generate a string.
        /// </summary>
        public IField[] GetFieldsBeingUsed() {
            // This returns the array held by the formatter, so changes made by a caller are seen
            // by later calls to GetFullDisplayValue.
            return m_fieldsUsedInTemplate;
        }


        /// <summary>
        /// Pass in the value to use.
        /// </summary>
        public ValuesForFields ValuesForFields {
            set {
                // Must be set before GetFullDisplayValue is called for any template with fields,
                // since that method reads values through it without a null check.
                m_valuesForFields = value;
            }
        }


        /// <summary>
        /// A description of the fields that will be used in the display is provided by the user in the TooltipDefinition type.
        /// Collect the fields used in the Template Text string and substitute the unit labels.
        /// 
        /// Note that the supplied "m_templateText" field is a copy of the passed in TemplateText,
        /// with the unit replacements hacked into it once during initialization.
        /// </summary>
        private void Initialize() {

            ArrayList fieldList = new ArrayList();
            ArrayList unitSubstituionText = new ArrayList();
            ArrayList unitSubstituionIndex = new ArrayList();

            // This loops through the supplied TemplateText string, looking for fields.
            // The fields found are collected so their values can be filled in later.
            IField curField = null;

            int startStrIndex = 0;

            // The units placeholder name is a localized text resource, so the same template
            // matches it only if the current text set holds the same string.
            String unitsLabelSpecialString = TextManager.Current["hms.AnnotationPropertiesFormatterDisplayUnitLabelSpecialReplacementCharacter"];

            int currentFieldBracket = m_templateText.IndexOf(TooltipFieldStartCharacter, startStrIndex);

            while (currentFieldBracket >= 0) {

                // The search for the closing delimiter starts at the opening one, so the first end
                // delimiter after it is taken even if another start delimiter comes between.
                int closingFieldBracket = m_templateText.IndexOf(TooltipFieldEndCharacter, currentFieldBracket);
                if (closingFieldBracket >= 0) {
                    // This could be as short as two brackets {}
                    string fieldStr = m_templateText.Substring(currentFieldBracket + 1, closingFieldBracket - currentFieldBracket - 1);

                    // If we are at a units placeholder, then give the current fieldtype as the currentunit for the result
                    // of this method.  This is because the units label display is familiar to GUI/Mapping Designers, and
                    // still enough in the spirit of tooltip fields as a placeholder for something to be replaceed later.
                    if (string.Compare(fieldStr, unitsLabelSpecialString) == 0) {
                        // Before we can extract the units being used for this field, we need to make sure that there is a field.
                        // This could happen, for example, when the user puts {units} as the first characters in the string.
                        if (curField != null && curField is IUnitizedField) {
                            // A units placeholder takes its unit from the nearest field named
                            // before it, so "<Diameter> <units>" shows the diameter's display
                            // unit. The cast assumes every IUnitizedField found here is also an
                            // IDomainField.
                            NumericFormatter numFormatter = m_npm[((IDomainField)curField).FieldType.NumericFormatterName];

                            unitSubstituionText.Add(numFormatter.DisplayUnit.Label);
                            // The stored index is the start delimiter's position in the unmodified
                            // template; the substitution pass relies on these being in ascending
                            // order.
                            unitSubstituionIndex.Add(currentFieldBracket);
                            // The next search resumes at the closing delimiter, which cannot match
                            // a start delimiter, so scanning moves past this placeholder.
                            startStrIndex = closingFieldBracket;
                        } else {
                            // An invalid field name could have been provied in the template.
                            // Or, this could have been the first word in the template.
                            startStrIndex++;
                        }
                    } else {

                        // This is a particular field we might want to add to our tooltip.
                        // FieldType returned here will be the regular field.
                        curField = m_fieldMap.GetFieldByName(fieldStr);
                        // An unknown name, or a units placeholder with no unitized field before
                        // it, only moves the search on by one character. Its text is then left in
                        // the output as written.
                        if (curField != null) {
                            if (curField is IDomainElementField) {
                                //  If we are looking at an override field, then substitute the general field here.
                                IDomainElementField merf = (IDomainElementField)curField;
                                // The alternative field replaces the override field both in the
                                // list and as the field a later units placeholder reads its unit
                                // from.
                                curField = m_domainDataSet.FieldManager.AlternativeField(merf.Name, merf.AlternativeType.Id, merf.DomainElementType.Id, 0);
                            }

                            // A field named twice is added twice; later replacement passes are
                            // harmless because the first pass has already replaced every
                            // occurrence.
                            fieldList.Add(curField);

                            startStrIndex = closingFieldBracket;
                        } else {
                            // Hit a dead end.   Recover!
                            startStrIndex++;
                        }
                    }
                } else {
                    // Hit a dead end.   Recover!
                    startStrIndex++;
                }
                // The search always starts at or after the previous start delimiter, so the loop
                // ends once no start delimiter remains.
                currentFieldBracket = m_templateText.IndexOf(TooltipFieldStartCharacter, startStrIndex);

            }

            IField[] fieldArr = (IField[])fieldList.ToArray(typeof(IField));

            // The field list is cloned before it is stored, so the formatter keeps its own array.
            CacheFieldsBeingUsed(fieldArr);

            // Unit labels are spliced in only after scanning ends, because the stored indexes
            // refer to the text as it was before any change.
            SubstituteUnitsInTemplateString(unitSubstituionText, unitSubstituionIndex);

        }


        /// <summary>
        /// Substitute the unit labels in the template text.
        /// </summary>
        /// <param name="unitSubstituionText">Expect this to have the same size as the index, below</param>
        /// <param name="unitSubstituionIndex">Expect this to have the same size as the text, above</param>
        private void SubstituteUnitsInTemplateString(ArrayList unitSubstituionText, ArrayList unitSubstituionIndex) {

            int startStrIndex = 0;

            String unitsLabelSpecialString = TextManager.Current["hms.AnnotationPropertiesFormatterDisplayUnitLabelSpecialReplacementCharacter"];

            StringBuilder templateStr = new StringBuilder(m_templateText.Length);

            // Loop through the found units, placing the string from the last index
            // to the current found index on the m_templateString.
            for (int i = 0; i < unitSubstituionText.Count; i++) {

                // Each unit label replaces the whole placeholder. For example, with "<" and ">"
                // and a placeholder name of length 5, the placeholder spans 7 characters from its
                // stored index.
                templateStr.Append(m_templateText.Substring(startStrIndex, (int)unitSubstituionIndex[i] - startStrIndex));
                templateStr.Append((string)unitSubstituionText[i]);
                // The skip length is rebuilt from the delimiters and the localized name; it
                // matches the span of the placeholder the scan found, because that text compared
                // equal.
                startStrIndex = (int)unitSubstituionIndex[i] + EnclosedTextForField(unitsLabelSpecialString).Length;

            }
            // The substring after the final unit I found, but if there are no units, just include
            // the entire string.
            templateStr.Append(m_templateText.Substring(startStrIndex));

            // After this the template holds literal unit labels. Initialize runs only once, from
            // the constructor, so they are not substituted again.
            m_templateText = templateStr.ToString();

        }


        /// <summary>
        /// Prefix and Suffix each display field string with the configuration provided characters.
        /// </summary>
        public static string EnclosedTextForField(string fieldName) {
            return TooltipFieldStartCharacter + fieldName + TooltipFieldEndCharacter;
        }


        /// <summary>
        /// Cache the fields we found in the template text so that they can
        /// be retreived later by the mapping layer.
        /// </summary>
        private void CacheFieldsBeingUsed(IField[] fieldList) {
            // Clone makes a shallow copy of the array; the field objects themselves are shared.
            m_fieldsUsedInTemplate = (IField[])fieldList.Clone();
        }


        /// <summary>
        /// Determine the characters used to enclose the fields in the template text.
        /// </summary>
        private static void CacheTooltipDefinitionCharacters() {
            // The delimiters are fixed here, so a field is written as "<FieldName>" in the
            // template text.
            m_tooltipFieldStartCharacter = "<";
            m_tooltipFieldEndCharacter = ">";

            // The flag is set only after both strings are assigned. Without it, each property
            // getter would reassign the delimiters on every call.
            m_tooltipFieldCharactersLoaded = true;
        }
        private static bool m_tooltipFieldCharactersLoaded = false;


        /// <summary>
        /// Create the full visible display value
        /// </summary>
        public string GetFullDisplayValue(int elementId) {

            string fullDisplayValueString = m_templateText;
            // Each field is replaced by its full name in delimiters; after the alternative-field
            // swap, this is the swapped field's name, which is what must appear in the template
            // for the value to show.
            for (int fld = 0; fld < m_fieldsUsedInTemplate.Length; fld++) {

                IField curField = m_fieldsUsedInTemplate[fld];
                String actualFieldName = curField.Name;
                // A fresh field formatter is built for every field on every call, using the values
                // set through ValuesForFields.
                IFieldFormatter fieldFormatter = FieldFormatter.New(curField, m_valuesForFields.ValuesForField(actualFieldName), m_npm, m_ttDefinition, null);

                String findStr = EnclosedTextForField(actualFieldName);
                // The replacement is literal and replaces every occurrence. A value containing
                // another field's placeholder text would be replaced again by a later field.
                fullDisplayValueString = fullDisplayValueString.Replace(findStr, fieldFormatter.GetFullDisplayValue(elementId));
            }

            // Lets a template write a tab as the two characters backslash and t; this runs after
            // field values are inserted, so the same sequence inside a value also becomes a tab.
            fullDisplayValueString = fullDisplayValueString.Replace("\\t", "\t");

            return fullDisplayValueString;
        }
    }
}
