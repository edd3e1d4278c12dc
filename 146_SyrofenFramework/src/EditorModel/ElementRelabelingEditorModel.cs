/*
 * Builds new id-to-label dictionaries for three relabeling operations: find and replace, adding a
 * prefix and suffix, and renumbering. Each operation walks the given id collection in order,
 * writes one entry per id into a new hashtable, and returns it, leaving the input dictionary
 * unchanged. The field definitions provide a pick-only choice of operation, a read-only Preview
 * field, and the parameters for each operation.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.EditorModel
{
    public class ElementRelabelingEditorModel : DisconnectedObjectEditorModelBase
    {
        public ElementRelabelingEditorModel(ElementRelabelingElementManager amanager) : 
            base("ElementRelabelingEditorModel", amanager, null)
        {

        }

        public IHmIDToObjectDictionary ReplaceString(HmIDCollection sortedIds, IHmIDToObjectDictionary astring,
        String afromstring, String atostring, Boolean amatchcase)
        {
            IHmIDToObjectDictionaryEnumerator dictionaryEnumerator = astring.GetEnumerator();
            // Only ids that appear in sortedIds end up in the result, even though the table is
            // sized to the full input.
            IHmIDToObjectDictionary hashtabletoret = new HmIDToObjectHashtable(astring.Count);

            for (int i = 0; i < sortedIds.Count; i++)
            {
                int id = sortedIds[i];
                String stringOriginal = (String)astring[id];

                // A missing label is treated as empty, so it comes back as an empty string.
                if (stringOriginal == null)
                {
                    stringOriginal = String.Empty;
                }

                String stringToReturn = stringOriginal;

                // An empty find string leaves every label unchanged; String.Replace would throw on
                // an empty search value, and ReplaceEx would divide by zero.
                if (afromstring.Length > 0)
                {
                    if (!amatchcase)
                    {
                        stringToReturn = ReplaceEx(stringToReturn, afromstring, atostring);
                    }
                    else
                    {
                        // String.Replace is an ordinal, case-sensitive match.
                        stringToReturn = stringToReturn.Replace(afromstring, atostring);
                    }
                }

                hashtabletoret[id] = stringToReturn;
            }

            return hashtabletoret;
        }

        /// <summary>
        /// Replaces every match of pattern without regard to case by searching an upper-cased copy
        /// of original and copying characters from original itself, which keeps the original casing
        /// of the text outside the matches. pattern must be non-empty.
        /// </summary>
        private static String ReplaceEx(String original, String pattern, String replacement)
        {
            var count = 0;
            var position0 = 0;

            int position1 = position0;
            count = position0;

            // Extra room needed in the worst case, when the whole string is matches. Example:
            // original "abab", pattern "ab" and replacement "xyz" give 4/2*(3-2)=2, so the buffer
            // is 6, which fits "xyzxyz". A shorter replacement gives a negative offset, and the
            // buffer stays at the original length.
            int offset = original.Length/pattern.Length*(replacement.Length - pattern.Length);

            var upperCase = original.ToUpper();
            var upperPattern = pattern.ToUpper();

            var inc = offset > 0 ? offset : 0;

            var chars = new char[original.Length + Math.Max(0, inc)];

            // The search restarts at the end of the previous match, so matches never overlap; for
            // "aaa" with pattern "aa" only the first two characters are replaced.
            while ((position0 = upperCase.IndexOf(upperPattern, count)) != -1)
            {
                for (int i = count; i < position0; ++i)
                {
                    chars[position1++] = original[i];
                }

                for (int i = 0; i < replacement.Length; ++i)
                {
                    chars[position1++] = replacement[i];
                }

                count = position0 + pattern.Length;
            }

            // count stays 0 only when nothing matched, because any match moves it past the
            // pattern.
            if (count == 0)
            {
                return original;
            }

            for (int i = count; i < original.Length; ++i)
            {
                chars[position1++] = original[i];
            }

            // position1 is the number of characters written, so any unused buffer space is
            // dropped.
            return new string(chars, 0, position1);  
        }

        public IHmIDToObjectDictionary AppendString(HmIDCollection sortedIds, IHmIDToObjectDictionary oldLabels,
        String aprefix, String asuffix)
        {
            IHmIDToObjectDictionaryEnumerator hashEnum = oldLabels.GetEnumerator();
            IHmIDToObjectDictionary hashtabletoret = new HmIDToObjectHashtable(oldLabels.Count);

            for (int i = 0; i < sortedIds.Count; i++)
            {
                int id = sortedIds[i];
                // A missing label is null, and string concatenation treats null as empty, so the
                // result is just prefix plus suffix.
                String stringToReturn = (String)oldLabels[id];

                // Set new, relabeled value
                stringToReturn = aprefix + stringToReturn + asuffix;

                hashtabletoret[id] = stringToReturn;
            }

            return hashtabletoret;
        }

        /// <summary>
        /// Ignores the existing labels and gives each id a new label in id order. Example: prefix
        /// "P-", next "5", increment "5", digits "3" and an empty suffix give "P-005", "P-010",
        /// "P-015". Non-numeric input makes int.Parse throw FormatException, and a negative digit
        /// count makes PadLeft throw. PadLeft never shortens, so numbers longer than digits stay in
        /// full.
        /// </summary>
        public IHmIDToObjectDictionary RenumberString(HmIDCollection ids, IHmIDToObjectDictionary astring, 
        String anext, String aincrement, String aprefix, String adigits, String asuffix)
        {
            // Initialize
            int next = int.Parse(anext);
            int increment = int.Parse(aincrement);
            int digitsIn = int.Parse(adigits);
            int digits = digitsIn;

            next = int.Parse(anext);
            increment = int.Parse(aincrement);

            IHmIDToObjectDictionaryEnumerator hashEnum = astring.GetEnumerator();
            IHmIDToObjectDictionary hashtabletoret = new HmIDToObjectHashtable(astring.Count);

            for (int i = 0; i < ids.Count; i++)
            {
                String stringToReturn = (String)astring[ids[i]];

                // Set new, relabeled value
                stringToReturn = aprefix + next.ToString(CultureInfo.InvariantCulture).PadLeft(digits, '0') + asuffix;
                next += increment;

                hashtabletoret[ids[i]] = stringToReturn;
            }

            return hashtabletoret;
        }

        protected override void InitializeFieldDefinitions()
        {
            IField field;
            IFieldDefinition fieldDefinition;

            IDictionary supportedAttributeMap = SupportedAttributeMap();

            field = (IField)supportedAttributeMap["RelabelOperation"];
            // Pick-only, so the user can choose only from the list; the Key text is displayed and
            // the integer Value is stored.
            fieldDefinition = ChoiceFieldDefinitionFactory.New(
                field.Name, this, field, HandleRelabelOperationList, true);
            ((ChoiceFieldDefinition)fieldDefinition).PickOnly = true;
            ((ChoiceFieldDefinition)fieldDefinition).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)fieldDefinition).ChoiceValueMember = "Value";
            FieldDefinitions.Add(fieldDefinition);

            field = (IField)supportedAttributeMap["Preview"];
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
            ((FieldDefinitionBase)fieldDefinition).ReadOnly = true;
            FieldDefinitions.Add(fieldDefinition);

            field = (IField)supportedAttributeMap["AppendPrefix"];
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
            FieldDefinitions.Add(fieldDefinition);

            field = (IField)supportedAttributeMap["AppendSuffix"];
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
            FieldDefinitions.Add(fieldDefinition);

            field = (IField)supportedAttributeMap["ReplaceFind"];
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
            FieldDefinitions.Add(fieldDefinition);

            field = (IField)supportedAttributeMap["ReplaceReplaceWith"];
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
            FieldDefinitions.Add(fieldDefinition);

            field = (IField)supportedAttributeMap["ReplaceMatchCase"];
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
            FieldDefinitions.Add(fieldDefinition);

            field = (IField)supportedAttributeMap["RenumberNext"];
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
            FieldDefinitions.Add(fieldDefinition);

            field = (IField)supportedAttributeMap["RenumberIncrement"];
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
            FieldDefinitions.Add(fieldDefinition);

            field = (IField)supportedAttributeMap["RenumberPrefix"];
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
            FieldDefinitions.Add(fieldDefinition);

            field = (IField)supportedAttributeMap["RenumberDigits"];
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
            FieldDefinitions.Add(fieldDefinition);

            field = (IField)supportedAttributeMap["RenumberSuffix"];
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
            FieldDefinitions.Add(fieldDefinition);
        }

        private IList HandleRelabelOperationList(IFieldDefinition afd, Int32 aintId)
        {
            // Built again on each call, so the texts are translated in the current language.
            return NewRelabelOperationChoiceList();
        }

        private Object NewFactoryChoiceListElement(Object aoKey, Object aoValue)
        {
            return new DictionaryEntryEx(aoKey, aoValue, DictionaryEntryExStringType.Key);
        }

        private IList NewRelabelOperationChoiceList()
        {
            IList ret = new ArrayList(3);

            // The stored operation values are 0 for replace, 1 for append and 2 for renumber.
            ret.Add(NewFactoryChoiceListElement(TextManager.Current["RelabelReplace"], 0));
            ret.Add(NewFactoryChoiceListElement(TextManager.Current["RelabelAppend"], 1));
            ret.Add(NewFactoryChoiceListElement(TextManager.Current["RelabelRenumber"], 2));

            return ret;
        }

        private ElementRelabelingElementManager ElementRelabelingElementManager
        {
            get
            {
                return (ElementRelabelingElementManager)ElementManager;
            }
        }

        private ElementRelabelingElement ElementRelabelingElement
        {
            get
            {
                // Casts the manager's element at the current row position; the manager has to be
                // the ElementRelabelingElementManager passed to the constructor.
                return (ElementRelabelingElement)ElementRelabelingElementManager.ElementAt(Position);
            }
        }
    }
}
