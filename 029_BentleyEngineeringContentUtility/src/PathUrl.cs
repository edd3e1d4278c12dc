using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Text.RegularExpressions;
using System.Web;  
using Bentley.Geospatial.Support;

namespace Bentley.EngineeringContent.Utility
    {
    /// <summary>
    /// Class containing Path/URL abstractions and utilites related to paths and URLs as well as text preprocessing utilities.
    /// @ingroup UtilityModule
    /// @seemore ResourceNameSpaceMap
    /// </summary>                                                                                
    public static class PathUrl
        {
        #region Private Methods
        // NOTE: do NOT make this a member variable or it will serialize the ResourceManager.
        internal static ResourceManager RM
            {
            get { return ms_oRM; }
            }
        #endregion  // Private Methods
        #region Const Fields

        /// <summary>
        /// Default Namespace name for this Newton version assembly.  This name needs to be changed when Newton is versioned.
        /// </summary>
        /// <seealso cref="ResourceNameSpaceMap"/>
        private const string m_csDEFAULT_ASSEMBLY_NAMESPACE = "Bentley.EngineeringContent.Utility";
        private const string m_csFILE_URL_PREFIX            = "file://";
        #endregion  // Const Fields
        #region Static Fields

        private static ResourceManager ms_oRM = new ResourceManager (m_csDEFAULT_ASSEMBLY_NAMESPACE + ".Messages", System.Reflection.Assembly.GetExecutingAssembly(),  null);
        /// <summary>
        /// Matches a drive prefix only, such as "C:"; the absolute-path pattern below also requires
        /// a slash or backslash after it.
        /// </summary>
        private static readonly Regex ms_reDRIVE            = new Regex( @"^[a-zA-Z]\:" );
        private static readonly Regex ms_reABSOLUTEPATHNAME = new Regex( @"^[a-zA-Z]\:[\\\/]" );
        /// <summary>
        /// Any alphabetic scheme followed by "://" counts, so http URLs match as well as file URLs.
        /// </summary>
        private static readonly Regex ms_reABSOLUTEURL      = new Regex( @"^[a-zA-Z]+\:\/\/" );
        /// <summary>
        /// Recognises a UNC server prefix made only of letters, digits and underscores; a server
        /// name containing a dash or dot does not match.
        /// </summary>
        private static readonly Regex ms_reUNCPATH          = new Regex( @"^\\\\[a-zA-Z0-9_]+\\" );
        private static readonly Regex ms_reUNCURL           = new Regex( @"^file://[a-zA-Z0-9_]+/" );
        private static readonly Regex ms_reUNCURL_ALT       = new Regex( @"^file://///" );
        #endregion  // Static Fields

        #region Public Methods
        /// <summary>
        /// Gets a unique temporary file name.
        /// </summary>
        /// <returns>an absolute path name</returns>
        /// <exception cref="System.IO.IOException">In the rare case a temporary file cannot be created.</exception>
        public static string GetUniqueFileName( string partialPathName, string threeCharPrefixString )
            {
            string uniqueFileName   = Bentley.FileLocations.TempGenerator.GetUniqueFileName( partialPathName, threeCharPrefixString );

            // Sometimes GetTempFileName() returns a double slash somewhere in the fileName
            // there's nothing wrong with the double slashes, but it makes for ugly listings 
            // since some of the people calling this will cache the results for later compares.
            // I suspect this is a bug in the underling GetTempFileName() code rather than in our code.
            // However, by removing these doubles, we not only clean them up, but also make it
            // much more likely that we will get matches when needed.
            while (uniqueFileName.IndexOf( @"\\" ) != -1)
                {
                uniqueFileName  = uniqueFileName.Replace( @"\\", @"\" );
                }
            return uniqueFileName;
            }
        /// <summary>
        /// Converts a file path name to a url.
        /// </summary>
        /// <param name="pathName">An absolute path name</param>
        /// <returns>a url</returns>
        /// <exception cref="ArgumentNullException"><paramref name="pathName"/>is a NULL reference.</exception>
        /// <exception cref="ArgumentException"><paramref name="pathName"/>is not an absolute path name.</exception>
        /// <exception cref="System.NotSupportedException"><paramref name="pathName"/>is a UNC path</exception>
        public static string PathNameToUrl( string pathName )
            {
            return PathNameToUrl( pathName, true );
            }
        /// <summary>
        /// Converts a file path name to a url.
        /// </summary>
        /// <param name="pathName">An absolute path name</param>
        /// <param name="applyUrlEncoding">if <c>true</c> then enocding is applied.</param>
        /// <returns>a url</returns>
        /// <exception cref="ArgumentNullException"><paramref name="pathName"/>is a NULL reference.</exception>
        /// <exception cref="ArgumentException"><paramref name="pathName"/>is not an absolute path name.</exception>
        /// <exception cref="System.NotSupportedException"><paramref name="pathName"/>is a UNC path</exception>
        public static string PathNameToUrl( string pathName, bool applyUrlEncoding )
            {
            if( pathName == null )
                {
                throw new ArgumentNullException( "pathName" );
                }
            if( pathName == String.Empty )
                {
                return String.Empty;
                }
            // A string that is already a file URL is returned unchanged and is never re-encoded.
            if( pathName.StartsWith( m_csFILE_URL_PREFIX ) )
                { 
                return pathName;
                }

            // check to see if we have a UNC path name.
            if( ms_reUNCPATH.IsMatch( pathName ) )
                {
                throw new NotSupportedException( RM.GetString( "Exc_Utils_UNCPath" ) );
                }

            if( !ms_reABSOLUTEPATHNAME.IsMatch( pathName ) )
                {
                throw new ArgumentException( RM.GetString( "Exc_Utils_PathNameNotAbsolute" ) );
                }

            string url  = pathName.Replace( @"\", "/" );
            string[] pathParts  = url.Split( new string[]{"/"}, StringSplitOptions.RemoveEmptyEntries);             
            if (applyUrlEncoding)
                {
                for( int i = 0; i < pathParts.Length; i++ )
                    {
                    pathParts[i]    = HttpUtility.UrlEncode( pathParts[i] );
                    }
                // UrlEncode turns the drive colon into %3a, which is put back so "C:" survives.
                // This relies on the lowercase hex that HttpUtility produces.
                pathParts[0]    = pathParts[0].Replace( "%3a", ":" );
                }
            url = "file:///" + String.Join( "/", pathParts);
            if (applyUrlEncoding)
                {
                // UrlEncode writes spaces as '+', which is not a space in a file URL path. Real
                // plus signs are already %2b at this point, so only spaces are affected.
                url = url.Replace( "+", "%20" );                
                }

            return url;
            }
        /// <summary>
        /// Converts a url to a file path name.
        /// </summary>
        /// <param name="url">A url</param>
        /// <returns>an absolute path name</returns>
        /// <exception cref="ArgumentNullException"><paramref name="url"/>is a NULL reference.</exception>
        /// <exception cref="ArgumentException"><paramref name="url"/>is not a valid url.</exception>
        /// <exception cref="System.NotSupportedException"><paramref name="url"/>is a UNC path</exception>
        public static string UrlToPathName( string url )
            {
            if( url == null )
                {
                throw new ArgumentNullException( "url" );
                }
            if( url == String.Empty )
                {
                throw new ArgumentException( RM.GetString( "Exc_Utils_UrlEmpty" ) ); 
                }
            
            // A string that is already an absolute Windows path is returned unchanged, so calling
            // this twice does no harm.
            if( ms_reABSOLUTEPATHNAME.IsMatch( url ) )
                { 
                return url;
                }

            if( ms_reUNCURL.IsMatch( url ) )
                {
                throw new NotSupportedException( RM.GetString( "Exc_Utils_UNCUrl" ) );
                }

            if( ms_reUNCURL_ALT.IsMatch( url ) )
                {
                throw new NotSupportedException( RM.GetString( "Exc_Utils_UNCUrl" ) );
                }

            if( !url.StartsWith( m_csFILE_URL_PREFIX ) )
                {
                throw new NotSupportedException( RM.GetString( "Exc_Utils_UrlNotRecognized" ) );
                }

            string pathName = url.Substring( m_csFILE_URL_PREFIX.Length + 1 );

            if (pathName[0] == '/')
                {
                throw new ArgumentException(RM.GetString("Exc_Utils_UrlInvalidFormat"));
                }

            string[] pathParts = pathName.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < pathParts.Length; i++)
                {
                pathParts[i] = HttpUtility.UrlDecode(pathParts[i].Replace("+", "%2b"));
                }

            // The older "C|" drive spelling is turned back into "C:"; UrlDecode does not do this.
            pathParts[0] = pathParts[0].Replace("|", ":");
            pathName = String.Join(@"\", pathParts);

            return pathName;
            }
        /// <summary> 
        /// Combines an absolute base path with a relative path.
        /// </summary>
        /// <param name="startPath">The absolute base path</param>
        /// <param name="endPath">The relative path</param>
        /// <param name="stripFileName">
        /// Set to <c>true</c> if the <paramref name="startPath"/> should be stripped 
        /// of its name and just the directory portion be used.
        /// </param>
        /// <returns>an absolute path</returns>
        /// <exception cref="ArgumentNullException"><paramref name="startPath"/>is a NULL reference.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="endPath"/>is a NULL reference.</exception>
        /// <exception cref="ApplicationException"><paramref name="endPath"/> is not a relative path.</exception>
        /// <exception cref="ApplicationException"><paramref name="endPath"/> references higher level than <paramref name="startPath"/>.</exception>
        public static string ComposePath( string startPath, string endPath, bool stripFileName )
            {
            if( startPath == null )
                {
                throw new ArgumentNullException( "startPath" );
                }
            if( endPath == null )
                {
                throw new ArgumentNullException( "endPath" );
                } 
     
            char[] pathDelimiters   = {'/', '\\'};
            if (IsAbsoluteLocation( endPath ))
                {
                throw new ApplicationException( RM.GetString( "Exc_Utils_AppendPath" ) );
                }
            // Trim off trailing delimiters if they exist.
            // Can't do this if it's the base of our path eg. $ON_My_Computer/
            if( ( startPath.EndsWith( "/" ) ) || ( startPath.EndsWith( @"\" ) ) )
                {
                startPath   = startPath.Substring( 0, startPath.Length-1 );
                }
            // remove filename so we just have raw path information.
            else if( stripFileName )
                {
                int idx = startPath.LastIndexOfAny(pathDelimiters);
                if( idx == -1 )
                    {
                    // A start path with no delimiter is taken to be a bare file name, so only the
                    // end path is left.
                    startPath = "";
                    }
                else
                    {
                    startPath = startPath.Substring( 0, idx );
                    }
                }

            // check to see if we have some kind of absolute path.
            string driveLetter  = "";
            if( ms_reABSOLUTEURL.IsMatch( startPath ) )
                {
                driveLetter = ms_reABSOLUTEURL.Match( startPath ).Groups[0].Value;
                int idxDelim = startPath.IndexOf( '/', driveLetter.Length ); // example: try to find the third slash in "file://"
                if( idxDelim != -1 )
                    {
                    driveLetter = startPath.Substring( 0, idxDelim + 1 );
                    }
                startPath   = startPath.Substring( driveLetter.Length );
                }
            else if( ms_reDRIVE.IsMatch( startPath ) )
                {
                driveLetter = ms_reDRIVE.Match( startPath ).Groups[0].Value;
                startPath   = startPath.Substring( driveLetter.Length );
                // The backslash is added after the cut so the root is "C:\", and the separator
                // chosen below is a backslash.
                driveLetter += '\\';
                }

            List<string> pathParts  = new List<string>( startPath.Split( new char[]{'/', '\\'}, StringSplitOptions.RemoveEmptyEntries ));
            pathParts.AddRange( endPath.Split( new char[]{'/', '\\'}, StringSplitOptions.RemoveEmptyEntries ) );
            // collapse out denotations to the current path if any
            pathParts.RemoveAll(new EqualsComparer<string>(".").Compare);
            // collapse out embedded appearences of "reverse" denotations eg. "/Dont Care/../"
            int idxCurrent = pathParts.IndexOf( ".." );
            while( idxCurrent != -1 )
                {
                // A ".." with nothing before it would climb above the root, so it is rejected
                // instead of being dropped. For example, "a" combined with "../../b" throws.
                if( idxCurrent == 0 )
                    {
                    throw new ApplicationException( RM.GetString( "Exc_Utils_StripPath" ) );
                    }
                // Each ".." removes itself together with the segment just before it. For example,
                // [x, y, .., z] becomes [x, z].
                pathParts.RemoveRange( idxCurrent - 1, 2 ); 
                idxCurrent  = pathParts.IndexOf( ".." );
                }

            // The separator follows the root: backslash for a drive root, slash for URLs and
            // rootless paths, whichever form the inputs used.
            string separator    = ms_reDRIVE.IsMatch( driveLetter ) ? @"\" : "/";
            string[] arrayPathParts = new string[pathParts.Count];
            pathParts.CopyTo( arrayPathParts );
            return driveLetter + String.Join( separator, arrayPathParts );
            }
        /// <summary>
        /// Determines if a location is a valid absolute pathname or url.
        /// </summary>
        /// <param name="location">The file location</param>
        /// <returns><c>true</c> if the location is an absolute pathname or url, <c>false</c> otherwise.</returns>
        public static bool IsAbsoluteLocation( string location )
            {
            return IsAbsolutePathName( location ) || IsAbsoluteUrl( location );
            }
        /// <summary>
        /// Determines if a location is a valid absolute pathname.
        /// </summary>
        /// <param name="pathName">A pathname</param>
        /// <returns><c>true</c> if the path is an absolute pathname, <c>false</c> otherwise.</returns>
        public static bool IsAbsolutePathName( string pathName )
            {
            return ms_reABSOLUTEPATHNAME.IsMatch( pathName );
            }
        /// <summary>
        /// Determines if a location is a valid absolute url.
        /// </summary>
        /// <param name="url">A url</param>
        /// <returns><c>true</c> if the url is an absolute url, <c>false</c> otherwise.</returns>
        public static bool IsAbsoluteUrl( string url )
            {
            return ms_reABSOLUTEURL.IsMatch( url );
            }
        /// <summary>
        /// Removes name/value pair params from a url.
        /// </summary>
        /// <param name="url">A url</param>
        /// <param name="paramList">Array of strings containing parameter names.</param>
        /// <exception cref="ArgumentNullException">If url is null</exception>
        /// <exception cref="ArgumentNullException">If paramList is null</exception>
        /// <returns>an absolute url</returns>
        public static string RemoveParamsFromUrl( string url, string[] paramList )
            {
            if( url == null )
                {
                throw new ArgumentNullException( "url" );
                }
            if( paramList == null )
                {
                throw new ArgumentNullException( "paramList" );
                }

            foreach( string param in paramList )
                {
                // assumes a single parameter.
                string pattern              = String.Format("(?<=^|[\\?\\&]){0}=[^\\&]*\\&?", param);
                Regex reParam               = new Regex( pattern, RegexOptions.IgnoreCase );
                url                         = reParam.Replace( url, "" );
                }

            // remove trailing '&' if exists
            if (url.Length > 0 && url[url.Length-1] == '&')
                {
                url = url.Substring(0, url.Length-1);
                }

            // remove trailing '?' if exists
            if( url.Length > 0 && url[url.Length-1] == '?' )
                {
                url = url.Substring(0, url.Length-1);
                }
            return url;
            }
        #endregion  // Public Methods

        #region Nested Classes
        /// <summary>
        /// Delegate to be used as predicate in the RemoveAll method of List;  It determines if the compared items equals the current one.
        /// </summary>
        /// <typeparam name="T">The Type being compared.</typeparam>
        private class EqualsComparer<T>
            {
            private T m_currValue = default(T);

            /// <summary>
            /// Initializes a new instance of the EqualsComparer class.
            /// </summary>
            /// <param name="currValue">The value being used for comparison.</param>
            public EqualsComparer(T currValue)
                {
                m_currValue = currValue;
                }

            /// <summary>
            /// Compares the items.
            /// </summary>
            /// <param name="other">The other item being compared.</param>
            /// <returns>Returns true if the items are equal, false otherwise.</returns>
            public bool Compare(T other)
                {
                return m_currValue.Equals(other);
                }
            }
        #endregion  // Nested Classes
        // End of PathUrl Class
        }
    // End of Bentley.EngineeringContent.Utility namespace 
    }
