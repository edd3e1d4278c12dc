/*
 * Holds a read-only record of one project's details. An internal constructor fills it, so only
 * code in this assembly can create one, and getter-only properties expose it. No field changes
 * after construction. Nothing is checked, parsed or defaulted, so null or empty strings pass
 * straight through. The text asset type and industry are kept beside their numeric IDs, and
 * nothing checks that each pair agrees.
 */
using System;
using System.Xml.XPath;
using System.Runtime.InteropServices;


using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.ConnectClientIntegration
{
    /// <summary>
    /// Represents information about a project.
    /// </summary>
    public class ProjectInformation
    {
        private Guid    m_id;
        private string  m_name;
        private string  m_description;
        private string  m_assetType;
        private string  m_industry;
        /// <summary>
        /// Kept as the raw string given; no date parsing or format check happens here, so callers
        /// that compare or sort must parse it themselves.
        /// </summary>
        private string  m_lastModified;
        private string  m_location;
        private string  m_number;
        private string  m_status;
        private bool    m_isActive;
        private int     m_assetTypeID;
        private int     m_industryID;

        /// <summary>
        /// Arguments are stored in parameter order; MarshalAs U1 on active only changes how the
        /// bool is marshaled across an unmanaged boundary, not managed calls.
        /// </summary>
        internal ProjectInformation(Guid id, string name, string description, string assetType, string industry, string lastModified, string location, string number, string status, [MarshalAs(UnmanagedType.U1)] bool active, int assetTypeID, int industryID)
        {
            m_id            = id;
            m_name          = name;
            m_description   = description;
            m_assetType     = assetType;
            m_industry      = industry;
            m_lastModified  = lastModified;
            m_location      = location;
            m_number        = number;
            m_status        = status;
            m_isActive      = active;
            m_assetTypeID   = assetTypeID;
            m_industryID = industryID;           
        }

        public Guid ID
        {
            get { return m_id; }
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Description
        {
            get { return m_description; }
        }

        public string AssetType
        {
            get { return m_assetType; }
        }

        public string Industry
        {
            get { return m_industry; }
        }

        public string LastModified
        {
            get { return m_lastModified; }
        }

        public string Location
        {
            get { return m_location; }
        }

        public string Number
        {
            get { return m_number; }
        }

        public string Status
        {
            get { return m_status; }
        }

        public bool IsActive
        {
            // Matches the one-byte marshaling of the constructor's active argument when this
            // return value crosses an unmanaged boundary.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_isActive; }
        }

        public int AssetTypeID
        {
            get { return m_assetTypeID; }
        }

        public int IndustryID
        {
            get { return m_industryID; }
        }
    }
}
