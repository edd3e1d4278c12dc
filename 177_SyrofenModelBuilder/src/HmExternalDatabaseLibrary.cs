using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace Syrofen.ModelBuilder
{
    /// <summary>
    /// Tells the localized special mapping choices apart from real database column names; every
    /// member is static and holds no state.
    /// </summary>
    public class HmExternalDatabaseLibrary
    {

        /// <summary>
        /// Checks if the field matches the none field local.
        /// </summary>
        /// <param name="astringfield">The astringfield.</param>
        /// <returns></returns>
        public static bool IsNoneField( string astringfield )
        {
            // The comparison is case-sensitive and culture-aware under the current culture, so a
            // field name matches only if it equals the localized text exactly in that culture's
            // ordering; a column whose name happens to equal this text is treated as the special
            // choice.
            return string.Compare( astringfield, NoneField, false,
                System.Globalization.CultureInfo.CurrentCulture ) == 0;
        }

        /// <summary>
        /// Determines whether [is automatic field] [the specified astringfield].
        /// </summary>
        /// <param name="astringfield">The astringfield.</param>
        /// <returns></returns>
        public static bool IsAutoField( string astringfield )
        {
            return string.Compare( astringfield, AutoField, false,
                System.Globalization.CultureInfo.CurrentCulture ) == 0;
        }

        /// <summary>
        /// Determines whether [is label field] [the specified astringfield].
        /// </summary>
        /// <param name="astringfield">The astringfield.</param>
        /// <returns></returns>
        public static bool IsLabelField( string astringfield )
        {
            return string.Compare( astringfield, LabelField, false,
                System.Globalization.CultureInfo.CurrentCulture ) == 0;
        }

        /// <summary>
        /// Determines whether [is EID field] [the specified astringfield].
        /// </summary>
        /// <param name="astringfield">The astringfield.</param>
        /// <returns></returns>
        public static bool IsEIDField( string astringfield )
        {
            return string.Compare( astringfield, EIDField, false,
                System.Globalization.CultureInfo.CurrentCulture ) == 0;
        }

        /// <summary>
        /// Determines whether [is Z field] [the specified astringfield].
        /// </summary>
        /// <param name="astringfield">The astringfield.</param>
        /// <returns></returns>
        public static bool IsZField( string astringfield )
        {
            return string.Compare( astringfield, ZField, false,
                System.Globalization.CultureInfo.CurrentCulture ) == 0;
        }

        /// <summary>
        /// Determines whether [is real field] [the specified astringfield].
        /// </summary>
        /// <param name="astringfield">The astringfield.</param>
        /// <returns></returns>
        public static bool IsRealField( string astringfield )
        {
            // A name is real only when it matches none of the five localized choices; these are
            // compared against text fetched on every call, so the answer can change if the current
            // text set changes between calls.
            if ( IsNoneField( astringfield ) || IsAutoField( astringfield ) || IsLabelField( astringfield )
                 || IsEIDField( astringfield ) || IsZField( astringfield ) )
                return false;
            else
                return true;
        }

        /// <summary>
        /// Gets the none field.
        /// </summary>
        /// <value>The none field.</value>
        public static string NoneField
        {
            get
            {
                // Each property looks up its text on every read rather than caching it, so the
                // special choices follow whichever text set TextManager.Current returns at that
                // moment.
                return Syrofen.Support.Support.TextManager.Current[ "MBFieldLabelNone" ];
            }
        }

        /// <summary>
        /// Gets the automatic field.
        /// </summary>
        /// <value>The automatic field.</value>
        public static string AutoField
        {
            get
            {
                return Syrofen.Support.Support.TextManager.Current[ "MBFieldLabelAuto" ];
            }
        }

        /// <summary>
        /// Gets the label field.
        /// </summary>
        /// <value>The label field.</value>
        public static string LabelField
        {
            get
            {
                return Syrofen.Support.Support.TextManager.Current[ "MBFieldLabelGeneratedLabel" ];
            }
        }

        /// <summary>
        /// Gets the Z field.
        /// </summary>
        /// <value>The Z field.</value>
        public static string ZField
        {
            get
            {
                // This key has a different prefix from the others; IsZField and IsRealField depend
                // on this exact key.
                return Syrofen.Support.Support.TextManager.Current[ "MDBFieldLabelZImplicit" ];
            }
        }

        /// <summary>
        /// Gets the EID field.
        /// </summary>
        /// <value>The EID field.</value>
        public static string EIDField
        {
            get
            {
                return Syrofen.Support.Support.TextManager.Current[ "MBFieldLabelID" ];
            }
        }
    }
}
