using System;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;

namespace Bentley.EngineeringContent.Utility.UI
    {
    public class ECUtility
        {
        /// <summary>
        /// Locates the property, searching on the first match using the first parameter, the 'canonical' property name, then for
        /// all of the following conditions: an EC-encoded external name, the property's ECName, or the external name as provided
        /// in the call.  If the property is not found, returns null.
        /// </summary>
        /// <param name="property">The external name of the property.</param>
        /// <param name="classDef">The class definition where we search for the property.  Note that the 'canonical' versions of
        /// the names are assumed to only exist in this immediate class,
        /// whereas the 'display' versions of the names are searched through the full inheritance hierarchy.</param>
        /// <returns>The IECProperty found, or null if it is not defined in the specified class definition.</returns>
        public static IECProperty FindProperty(string property, IECClass classDef)
            {
            if (classDef == null)
                return null;
            if (string.IsNullOrEmpty (property))
                return null;
            // The encoded and decoded forms are both computed up front so the loop below can
            // compare against whichever applies without re-encoding per property.
            string encodedName = property;
            bool needsEncoding = EncodeToValidName (ref encodedName);
            string decodedName = property;
            bool needsDecoding = ECNameValidation.DecodeFromValidName (ref decodedName);

            // look for the 'canonical' property name
            IECProperty prop = classDef[property];
            if (prop != null)
                return prop;

            // maybe the property has been encoded
            if (needsEncoding)
                {
                prop = classDef[encodedName];
                if (prop != null)
                    return prop;
                }

            // if we didn't get the property, look through the hierarchy for one with the right DisplayLabel
            foreach (IECProperty ecProp in classDef)
                {
                // Case-insensitive, unlike the indexer lookups above, so "width" finds a property
                // named "Width".
                if (string.Compare (ecProp.Name, needsEncoding ? encodedName : property, true) == 0)
                    return ecProp;
                if (string.Compare (ecProp.DisplayLabel, property, true) == 0)
                    return ecProp;
                // Lets an encoded input such as one containing _xHHHH_ escapes match a display
                // label that holds the plain characters.
                if (needsDecoding && string.Compare (ecProp.DisplayLabel, decodedName, true) == 0)
                    {
                    return ecProp;
                    }
                }

            return null;
            }

        /// <summary>
        /// Searches for a class that matches in the supplied schema.  See FindClass for details on matching.
        /// </summary>
        public static IECClass FindDomainClass(string className, IECSchema schema)
            {
            // Null or empty input returns null before any encoding, which also keeps
            // EncodeToValidName from being asked to encode nothing.
            if (schema == null || string.IsNullOrEmpty (className))
                return null;
            IECClass classDef = schema[className];
            // A class found by name but not a domain class is ignored here, and the search
            // continues with the encoded name and then the domain-class list.
            if (classDef != null && classDef.IsDomainClass)
                return classDef;
            string name = className;
            bool needsEncoded = EncodeToValidName (ref name);
            if (needsEncoded)
                {
                classDef = schema[name];
                if (classDef != null && classDef.IsDomainClass)
                    return classDef;
                }

            // The already-computed encoding is passed on so FindClass does not encode the name a
            // second time.
            return FindClass (className, schema.GetDomainClasses(), needsEncoded, name);
            }

        /// <summary>
        /// Searches for a class that matches the supplied name.  Searches through the list for a matching ECName, then
        /// if it is not found searches for a match of the DisplayLabel.  The search is first done accepting exact case
        /// matches, and then for a case-insensitive match.  Returns null if the class is not found.
        /// </summary>
        public static IECClass FindClass(string className, IECClass[] classes)
            {
            string encodedName = className;
            bool needsEncoding = ECUtility.EncodeToValidName (ref encodedName);
            return FindClass (className, classes, needsEncoding, encodedName);
            }

        /// <summary>
        /// The encoded flag decides whether names are compared against encodedName or the raw
        /// className; callers must pass a pair produced by EncodeToValidName on the same className.
        /// </summary>
        private static IECClass FindClass(string className, IECClass[] classes, bool encoded, string encodedName)
            {
            // look through the classes for one with the right name or DisplayLabel
            string decodedName = className;
            bool needsDecoding = ECNameValidation.DecodeFromValidName (ref decodedName);

            bool caseInsensitiveSearch = false;
            // The loop runs at most twice: a full case-sensitive pass over all classes, then a
            // case-insensitive pass, so an exact-case match anywhere beats an earlier case-only
            // match.
            while (true)  // using a "while true" block, so that the comparison defaults to case-sensitive
                {          // (NOTE: IECClass doesn't subclass IECNamedValueContainer, so we can't use that.
                foreach (IECClass classDef in classes) // but they both have Name and DisplayLabel properties.)
                    {
                    if (String.Compare (classDef.Name, encoded ? encodedName : className, caseInsensitiveSearch) == 0)
                        return classDef;
                    if (String.Compare (classDef.DisplayLabel, className, caseInsensitiveSearch) == 0)
                        return classDef;
                    if (needsDecoding && string.Compare (classDef.DisplayLabel, decodedName, caseInsensitiveSearch) == 0)
                        {
                        return classDef;
                        }
                    }
                // Reached after the second, case-insensitive pass, ending the search with no
                // match.
                if (caseInsensitiveSearch)
                    break;
                caseInsensitiveSearch = true;
                }

            return null;
            }

        /// <summary>
        /// Searches through supplied list of IECClasses for the first one to supply the property name supplied.
        /// Returns null if none of them provide a property with the specified name.
        /// </summary>
        public static IECClass FindClassByProperty(string property, IECClass[] classes)
            {
            // Order of the array matters: the first class exposing the property is returned, even
            // if later classes also have it. A null array throws here.
            foreach (IECClass classDef in classes)
                {
                IECProperty propDef = ECUtility.FindProperty (property, classDef);
                if (propDef != null)
                    return classDef;
                }

            return null;
            }

        /// <summary>
        /// Encodes the specified string into an EC-friendly name. If the names begins with an illegal character,
        /// a leading '_' is inserted. Illegal characters are replaced with _xHHHH_, where HHHH is the four digit
        /// hexadecimal representation of the character.  Underscores themselves are escaped in this manner - that is
        /// '_' becomes '_x005f_'.  The function does not check if the name is too long.
        /// </summary>
        /// <param name="name">The initial name, which, if it needs escpaing, will be changed by the function.</param>
        /// <returns>Flags whether the name was changed, and needed to be encoded.</returns>
        public static bool EncodeToValidName (ref string name)
            {
            // Null and empty names are left unchanged and reported as not encoded.
            if (string.IsNullOrEmpty(name))
                return false;

            return ECNameValidation.EncodeToValidName (ref name);
            }

        /// <summary>
        /// Converts the property name from its on-disk canonicalized value (x0020x592Fx65E5x672C) to a Unicode value,
        /// returning true if the property name was encoded and needed converting, false if no conversion was needed.
        /// </summary>
        /// <param name="name">The name to convert, it will be changed if conversion is needed.</param>
        /// <returns>Indicates whether the property name was encoded and needed conversion.</returns>
        public static bool DecodeFromValidName(ref string name)
            {
            // Null and empty names are left unchanged and reported as not decoded.
            if (string.IsNullOrEmpty(name))
                return false;

            return ECNameValidation.DecodeFromValidName (ref name);
            }

        /// <summary>
        /// Returns a ECName safe version of a given string by converting accented characters to ascii equivalents,
        /// punctuation and symbols to underscores, prepending a '_' to any a name that
        /// starts with a digit or encoding any other illegal characters using ECNameValidation.EncodeToValidName.
        /// </summary>
        /// <param name="name">A string to convert into a valid ECName.</param>
        /// <returns>A valid ECName form of the supplied string.</returns>
        public static string GetValidECName (string name)
            {
            // Null is returned as null and empty as empty, not turned into a valid name.
            if (string.IsNullOrEmpty (name))
                return name;
            // The underscore is added before the other steps, so "3D Size" becomes "_3D Size" and
            // then has its space replaced.
            if (Char.IsDigit (name[0]))
                name = "_" + name;
            name = Utility.StripAccents(name);
            // Punctuation and symbols become plain underscores here, before encoding, so they do
            // not end up as _xHHHH_ escapes.
            name = Utility.ReplacePunctuationAndSymbols(name, '_');
            // The return flag is ignored; the name is encoded in place whether or not it needed
            // it.
            EncodeToValidName(ref name);
            return name;
            }
        }
    }
