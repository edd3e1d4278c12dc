/*
 * Holds a read-only record of a user's account details. An internal constructor sets it once, and
 * getter-only properties read it afterwards. Nothing is validated or normalized, so any string may
 * be null or empty exactly as supplied. Besides strings it keeps three flags and an identifier
 * whose concrete value type is left open.
 */
using System;
using System.Xml.XPath;
using System.Runtime.InteropServices;


using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.ConnectClientIntegration
{
    /// <summary>
    /// Represents information about the user.
    /// </summary>
    public class UserInformation
    {
        private string      m_fullName;
        private string      m_email;
        private string      m_bpID;
        private string      m_name;
        private string      m_country;
        private string      m_language;
        private string      m_ultimateID;
        /// <summary>
        /// Typed as ValueType, so whatever struct is supplied is held boxed; callers must know its
        /// concrete type and cast to read it.
        /// </summary>
        private ValueType   m_id;
        private bool        m_isMarketingProspect;
        private bool        m_isBentleyEmployee;
        private bool        m_hasSelected;
        private string      m_organization;

        /// <summary>
        /// Each bool parameter carries MarshalAs U1 so it crosses an unmanaged boundary as one
        /// byte; managed callers see no difference.
        /// </summary>
        internal UserInformation(string fullName, string email, string bpID, string name, string country, string language, string ultimateID, ValueType id, [MarshalAs(UnmanagedType.U1)] bool isMarketingProspect, [MarshalAs(UnmanagedType.U1)] bool isBentleyEmployee, [MarshalAs(UnmanagedType.U1)] bool hasSelected, string organization)
        {
            m_fullName  = fullName;
            m_email     = email;
            m_bpID      = bpID;
            m_name      = name;
            m_country   = country; 
            m_language  = language;
            m_ultimateID = ultimateID;
            m_id = id;
            m_isMarketingProspect = isMarketingProspect;
            m_isBentleyEmployee = isBentleyEmployee;
            m_hasSelected = hasSelected;
            m_organization = organization;
        }

        public string FullName
        {
            get { return m_fullName; }
        }

        public string Email
        {
            get { return m_email; }
        }

        public string BPID
        {
            get { return m_bpID; }
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Country
        {
            get { return m_country; }
        }

        public string Language
        {
            get { return m_language; }
        }

        public string UltimateID
        {
            get { return m_ultimateID; }
        }

        public ValueType ID
        {
            // Returns the same boxed object stored at construction; == on two ValueType references
            // compares references, so compare IDs with Equals.
            get { return m_id; }
        }

        public bool IsMarketingProspect
        {
            // One-byte return marshaling mirrors the matching constructor argument; the next two
            // flag getters do the same.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_isMarketingProspect; }
        }

        public bool IsBentleyEmployee
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_isBentleyEmployee; }
        }

        public bool HasSelected
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_hasSelected; }
        }

        public string Organization
        {
            get { return m_organization; }
        }
    }
}
