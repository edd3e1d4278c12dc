/*
 * Saves and loads SandDockManager dock layouts as ASCII text files, switching the current thread
 * to the invariant culture around each file access and layout call so culture-sensitive formatting
 * inside them uses invariant rules. The base class holds the shared culture state and file
 * helpers, and the SandDock class builds on them. Each SetToInvariantCulture is paired with a
 * RestoreCulture in a finally block, so an exception cannot leave the thread in the invariant
 * culture.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Threading;
using System.Globalization;

using TD.SandDock;

using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Divil.Support;


namespace Syrofen.Framework.Windows.Forms.Divil.Library
{
	#region Base Library

    public abstract class DivilLibraryBase
    {
        #region Protected: Culture Methods
        /// <summary>
        /// Static and shared by every caller; each SetToInvariantCulture call overwrites it.
        /// </summary>
        static CultureInfo CultureInfo { get; set; }

        /// <summary>
        /// The saved culture comes from NumberFormatInfoLibrary rather than from the thread, so
        /// RestoreCulture returns the thread to that library's culture.
        /// </summary>
        protected static void SetToInvariantCulture()
        {
            
            CultureInfo = NumberFormatInfoLibrary.Current.CurrentCultureInfo;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        protected static void RestoreCulture()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo;
        }
        #endregion


        #region Protected: Save and Load Settings
        /// <summary>
        /// Returns an empty string when the file does not exist; read errors propagate after the
        /// culture is restored.
        /// </summary>
        protected static string ReadSettings( string astringPath )
        {
            string lstringSettings = String.Empty;
            if ( File.Exists( astringPath ) )
            {
                try
                {
                    SetToInvariantCulture();

                    StreamReader lsreader = new StreamReader( astringPath, Encoding.ASCII );
                    lstringSettings = lsreader.ReadToEnd();
                    lsreader.Close();
                }
                finally
                {
                    RestoreCulture();
                }
            }

            return lstringSettings;
        }

        /// <summary>
        /// If the old file cannot be deleted, the method returns without writing and without
        /// reporting it.
        /// </summary>
        protected static void SaveSettings( string astringPath, string astringSettings )
        {
            bool lboolWriteFailure = false;

            try
            {
                if ( File.Exists( astringPath ) )
                {
                    File.Delete( astringPath );
                }
            }
            catch
            {
                lboolWriteFailure = true;
            }

            if ( !lboolWriteFailure )
            {
                try
                {
                    SetToInvariantCulture();

                    StreamWriter lswriter = new StreamWriter( astringPath, false, Encoding.ASCII );
                    try
                    {
                        lswriter.WriteLine( astringSettings );
                    }
                    finally
                    {
                        lswriter.Close();
                    }
                }
                finally
                {
                    RestoreCulture();
                }
            }
        }
        #endregion
    }
	#endregion

	#region SandDock

	public class SandDockLibrary : DivilLibraryBase
	{
        #region Constructors
        private SandDockLibrary()
        {
        }
        #endregion

        #region Public: Methods
        /// <summary>
        /// An ArgumentException or NullReferenceException from SetLayout is swallowed; any other
        /// exception propagates after the culture is restored.
        /// </summary>
        public static void LoadLayout( SandDockManager amanagerSandDock, string astringLayout )
        {
            SetToInvariantCulture();

            try
            {
                amanagerSandDock.SetLayout( astringLayout );
            }
            catch ( ArgumentException )
            {
                // Ignore -- no valid layout
            }
            catch ( NullReferenceException )
            {
                // Ignore -- apparently SandDock tries to set
                // properties that are not initialized correctly
                // if the base layout does not exist.
            }
            finally
            {
                RestoreCulture();
            }
        }

        /// <summary>
        /// Returns true only when the file has content, the verifier accepts it and SetLayout
        /// completes; any exception clears the text so the result is false.
        /// </summary>
        public static bool LoadLayoutFromFile( SandDockManager amanagerSandDock, string astringPath )
        {
            string lstringSettings = ReadSettings( astringPath );
            if ( lstringSettings.Length > 0 )
            {
                try
                {
                    SetToInvariantCulture();

                    // The verifier rereads the file from disk rather than checking the text
                    // already read.
                    SandDockXMLVerifier verifier = new SandDockXMLVerifier( astringPath, amanagerSandDock );
                    if ( verifier.IsValid() )
                    {
                        amanagerSandDock.SetLayout( lstringSettings );
                    }
                    else
                    {
                        return false;
                    }
                }
                catch ( Exception )
                {
                    lstringSettings = String.Empty;
                }
                finally
                {
                    RestoreCulture();
                }
            }
            return lstringSettings.Length > 0;
        }

        public static void SaveLayoutToFile( SandDockManager amanagerSandDock, string astringPath )
        {
            try
            {
                SetToInvariantCulture();

                string lstringSettings = amanagerSandDock.GetLayout();
                // Rewrites every "utf-16" in the layout text, such as an encoding label in the XML
                // declaration, because the file is written as ASCII.
                string tmp = lstringSettings.Replace( "utf-16", "utf-8" );
                // Restored before SaveSettings because that method sets and restores the culture
                // itself; the finally block restores it again if GetLayout throws.
                RestoreCulture();
                SaveSettings( astringPath, tmp );
            }
            finally
            {
                RestoreCulture();
            }
        }
        #endregion
    }
	#endregion
}
