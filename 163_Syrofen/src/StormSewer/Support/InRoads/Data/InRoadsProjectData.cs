/*
 * Holds the file names and version text recorded for an imported project, with simple checks for
 * which files are present. Each Has...File method returns true only for a non-null, non-empty
 * name. IsImportedFromProjectWise inspects the prefix of the stored path. The two static
 * properties return fixed field-name strings.
 */
using System;

namespace Syrofen.StormSewer.Support.InRoads.Data
{
    public class InRoadsProjectData
    {
        public InRoadsProjectData(){}

        #region Private Data
        
        string m_SDBVersion;
        string m_SDBFileName;
        string m_IDFFileName;
        string m_DATFileName;
        string m_XINFileName;
        string m_SDBProjectWisePath;

        #endregion

        #region Public Methods

        /// <summary>
        /// A name of "" counts the same as null, and both give false.
        /// </summary>
        public bool HasDATFile()
        {
            return (m_DATFileName != null && m_DATFileName.Length > 0) ? true : false;
        }
        public bool HasIDFFile()
        {
            return (m_IDFFileName != null && m_IDFFileName.Length > 0) ? true : false;
        }
        public bool HasXINFile()
        {
            return (m_XINFileName != null && m_XINFileName.Length > 0) ? true : false;
        }

        #endregion

        #region Public Properties

        public bool IsImportedFromProjectWise
        {
            get 
            {
                // Null or empty gives false. Otherwise the path is lower-cased before the prefix
                // test, so "PW:\Folder\model" and "pw:\Folder\model" both return true while
                // "C:\model" returns false.
                return string.IsNullOrEmpty(m_SDBProjectWisePath) ? false : m_SDBProjectWisePath.ToLower().StartsWith("pw:\\");
            }
        }
        public string SDBVersion
        {
            get{return m_SDBVersion;}
            set{m_SDBVersion = value;}
        }

        public string XINFileName
        {
            get{return m_XINFileName;}
            set{m_XINFileName = value;}
        }

        public string SDBFileName
        {
            get { return m_SDBFileName; }
            set { m_SDBFileName = value; }
        }

        public string SDBProjectWisePath
        {
            get { return m_SDBProjectWisePath; }
            set { m_SDBProjectWisePath = value; }
        }
        
        public string IDFFileName
        {
            get { return m_IDFFileName; }
            set { m_IDFFileName = value; }
        }

        public string DATFileName
        {
            get { return m_DATFileName; }
            set { m_DATFileName = value; }
        }

        /// <summary>
        /// These are fixed strings returned on every call and shared by all instances.
        /// </summary>
        public static string SDBVersionFieldName
        {
            get { return "InRoadsSDBVersion"; }
        }

        public static string SDBFieldName
        {
            get { return "InRoadsSDBName"; }
        }
        #endregion
    }
}
