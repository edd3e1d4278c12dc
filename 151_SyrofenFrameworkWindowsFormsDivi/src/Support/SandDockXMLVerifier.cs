/*
 * Checks a saved SandDock layout file against the dock controls a manager holds, by streaming the
 * XML and looking up each Window element's Guid attribute among the controls' Guids. Write stores
 * layout text to the same file as UTF-8.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using TD.SandDock;

using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Divil.Support
{
    public class SandDockXMLVerifier
    {
        #region Fields
        private string m_filename;
        private SandDockManager m_sandDockManager;
        #endregion

        #region Constructors

        public SandDockXMLVerifier( string filename, SandDockManager sandDockManager)
        {
            m_filename = filename;
            m_sandDockManager = sandDockManager;

        }
        #endregion //Constructors


        #region Methods

        /// <summary>
        /// Verify that the underlying filename is valid and that
        /// all of the guids are "registered"
        /// (i.e. there are existing dock contols with those guids)
        /// </summary>
        public bool IsValid()
        {
            if ( !File.Exists( Filename ) )
            {
                return false;
            }
            // Becomes false on an unknown Guid or malformed XML, which also ends the read loop
            // early.
            bool validCandidate = true;    
            using ( FileStream fileStream = new FileStream( Filename, FileMode.Open ) )
            {
                XmlTextReader txtReader = new XmlTextReader( fileStream );
                // A null resolver stops the reader from fetching external DTDs or entities the
                // file references.
                txtReader.XmlResolver = null;
                DockControl[] dockControls = SandDockManager.GetDockControls();
                IDictionary dictionary = new Hashtable(dockControls.Length);
                // The increment clause adds each control keyed by Guid.ToString(), the lowercase
                // hyphenated form the attribute must match exactly. Two controls sharing a Guid
                // make Add throw outside the try below.
                for ( int i =0; i < dockControls.Length ; dictionary.Add( dockControls[i].Guid.ToString(), dockControls[i]),i++ ) { }
                try
                {
                    while ( txtReader.Read() && validCandidate )
                    {
                        switch (txtReader.LocalName)
                        {
                            case "Window":
                                // The return value is ignored, so Value is read from whichever
                                // node the reader is left on.
                                txtReader.MoveToAttribute( "Guid" );
                                validCandidate =  dictionary.Contains( txtReader.Value );
                                break;
                        }
                    }
                }
                catch( XmlException )
                {
                    validCandidate = false;
                }
                finally
                {
                    txtReader.Close();
                }
            }
            return validCandidate;
        }


        public void Write( string xmlSettings )
        {
            // The same rewrite SaveLayoutToFile does, so the text's own encoding label matches the
            // UTF-8 writer.
            string tmp = xmlSettings.Replace( "utf-16", "utf-8");
            XmlTextWriter writer = new XmlTextWriter( Filename, Encoding.UTF8 );
            try
            {
                writer.WriteRaw( tmp );
            }
            finally
            {
                writer.Close();
            }
        }
        #endregion // Methods
        #region Properties

        private string Filename
        {
            get{ return m_filename; }
        }
        private SandDockManager SandDockManager
        {
            get { return m_sandDockManager; }
        }
        #endregion // Properties

    }
}
