using System;
using System.Linq;
using System.Text;

using Syrofen.Domain;
using Syrofen.Support.Support;
using System.Runtime.InteropServices;

namespace Syrofen.TerrainExtractor.Support
{
    /// <summary>
    /// This class has many simple methods/functions that assist 
    /// with the all phases of the terrain extractor tool.
    /// </summary>
    public class SupportLibrary
    {
        #region Constructors

        /// <summary>
        /// Private constructor; every member is static and the class is never instantiated.
        /// </summary>
        private SupportLibrary()
        {

        }

        #endregion

        #region Path Methods

        /// <summary>
        /// Ensure the path ends in a backslash, add one if it doesn't yet exist.
        /// </summary>
        /// <param name="path">The path to ensure a backslash on.</param>
        /// <returns>Path that ends in a back slash.</returns>
        public static string EnsureBackslash(string path)
        {
            //Determine if the last character is a backslash.
            if (path[path.Length - 1] != '\\')
            {
                // A null or empty path throws here, because the last character is read before this
                // check.
                return path + "\\";
            }

            return path;
        }

        #endregion

        #region DateTime Methods

        /// <summary>
        /// Create a string based on the date and time.
        /// </summary>
        /// <param name="time">The DateTime object to create a string from.</param>
        /// <returns>A string based on time.</returns>
        public static string CreateDateTimeBasedLabel(DateTime time)
        {
            // Fields are appended without padding or separators. For 2021-03-04 05:06:07.008 the
            // result is "2021345678", so different times can produce the same label and labels do
            // not sort by time.
            StringBuilder labelBuilder = new StringBuilder();

            // Message based on the date and time.
            labelBuilder.Append(time.Year.ToString(System.Globalization.CultureInfo.InvariantCulture));
            labelBuilder.Append(time.Month.ToString(System.Globalization.CultureInfo.InvariantCulture));
            labelBuilder.Append(time.Day.ToString(System.Globalization.CultureInfo.InvariantCulture));
            labelBuilder.Append(time.Hour.ToString(System.Globalization.CultureInfo.InvariantCulture));
            labelBuilder.Append(time.Minute.ToString(System.Globalization.CultureInfo.InvariantCulture));
            labelBuilder.Append(time.Second.ToString(System.Globalization.CultureInfo.InvariantCulture));
            labelBuilder.Append(time.Millisecond.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return labelBuilder.ToString();
        }

        /// <summary>
        /// Create a unique date and time based label.
        /// </summary>
        /// <returns>A string based on the curent DateTime.</returns>
        public static string CreateUniqueDateTimeBasedLabel()
        {
            return CreateDateTimeBasedLabel(DateTime.Now);
        }
        #endregion

        #region General Element Methods

        /// <summary>
        /// Determines if a given alternative type allows the alternative type set as holding values to be set.
        /// </summary>
        /// <param name="dataSet">Domain Data Set.</param>
        /// <param name="elementTypeId">Domain Element Type</param>
        /// <param name="fieldName">The key field name.</param>
        /// <param name="alternativeTypeId">Alternative Type Id.</param>
        /// <returns>True if the field element does not have object type
        /// options set and can hence hold values.</returns>
        /// <remarks>The functionality of field elements changes based on the object
        /// type options. If object type options are set, we cannot directly
        /// set a value.</remarks>
        public static bool DoesElementTypeSupportAlternativeField(IDomainDataSet dataSet, int elementTypeId, string fieldName, int alternativeTypeId)
        {
            // Throws if the data set has no manager for alternativeTypeId; only a missing field
            // name returns false.
            IAlternativeType stringAlternativeType = dataSet.AlternativeManager(alternativeTypeId).AlternativeType();
            if (stringAlternativeType.FieldTypeExists(fieldName))
            {
                Int32 fieldTypeId = stringAlternativeType.FieldType(fieldName).Id;
                // A field type is found first through the alternative type, and then the element
                // type is asked whether it supports it.
                return dataSet.DomainElementManager(elementTypeId).DomainElementType().SupportsFieldType(fieldTypeId, true);
            }

            return false;

        }
        #endregion

        #region Releasing Objects

        /// <summary>
        /// Ensures the object is released properly.
        /// </summary>
        public static void ReleaseComObject(object pComObject)
        {
            // Loops until the runtime callable wrapper count reaches zero. The object is then
            // unusable by any other holder of the same wrapper. Only COM objects have a wrapper to
            // release (the GIS host's stand-in objects are in-process ones).
            if (pComObject != null && Marshal.IsComObject(pComObject))
            {
                while (Marshal.ReleaseComObject(pComObject) > 0);
            }
        }
        #endregion

        #region File Dialogs

        public static string FileDialogFilterExtensionString(string fileExtension)
        {
            // For "*.tin" this gives " (*.tin)|*.tin". Callers prepend the description, and
            // several entries are joined with '|'.
            return " (" + fileExtension + ")|" + fileExtension;
        }
        #endregion

        /// <summary>
        /// Generate the stirng used to describe a specific type of element
        /// </summary>
        /// <param name="elementType">id number representing element type</param>
        /// <returns>text string which best describes the role of the element type</returns>
        public static string GetNameOfElementType(int elementType)
        {
            // The standard element type name is used as the key into TextManager, so the returned
            // text is localized.
            return TextManager.Current[Domain.StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementType)];
        }
    }
}
