/*
 * Holds the data for adding an external reference: an id, an owner type, an owner, a description,
 * and a file reference kept as a serialized string. The string and the file proxy are kept in step
 * only through the FileProxy and FileString setters. Setting FileProxy stores its Serialize
 * output, or clears the string on null. Setting FileString deserializes through FileProxyFactory
 * and then goes through the FileProxy setter, so it refreshes the string as well. FullPath reads
 * and writes the raw string only, so writing it leaves any stored proxy as it was.
 */
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Framework.Manager
{
    public class AddExternalReferenceData
    {
        int m_id;
        int m_ownerType;
        int m_owner;
        IFileProxy m_fileProxy;
        string m_description;
        /// <summary>
        /// Starts empty rather than null so that FullPath returns "" after the parameterless and
        /// id-only constructors, which never assign it.
        /// </summary>
        string m_fileXMLString = string.Empty;

        public AddExternalReferenceData()
        {
            m_id = 0;
            m_ownerType = 0;
            m_owner = 0;
            m_description = string.Empty;
        }

        public AddExternalReferenceData(Int32 id)
        {
            m_id = id;
            m_ownerType = 0;
            m_owner = 0;
            m_description = string.Empty;
        }

        /// <summary>
        /// Takes an already serialized file string; the proxy stays null, so FileString returns ""
        /// until a proxy is assigned.
        /// </summary>
        public AddExternalReferenceData(Int32 id, Int32 ownerType, Int32 owner, string fileXMLString, string description)
        {
            m_id = id;
            m_ownerType = ownerType;
            m_owner = owner;
            m_fileXMLString = fileXMLString;
            m_description = description;
        }

        public Int32 Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public Int32 OwnerType
        {
            get { return m_ownerType; }
            set { m_ownerType = value; }
        }

        public Int32 Owner
        {
            get { return m_owner; }
            set { m_owner = value; }
        }

        public IFileProxy FileProxy
        {
            get
            {
                return m_fileProxy;
            }
            set
            {
                m_fileProxy = value;
                // A null proxy also clears the serialized string, so FullPath never keeps text for
                // a proxy that has been removed.
                if (null != value)
                {
                    m_fileXMLString = m_fileProxy.Serialize();
                }
                else
                {
                    m_fileXMLString = string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the stored serialized string, not a path computed from the proxy.
        /// </summary>
        public string FullPath
        {
            get
            {
                return m_fileXMLString;
            }
            set
            {
                m_fileXMLString = value;
            }
        }


        public string FileString
        {
            get
            {
                // The getter uses the proxy's ToString, which need not equal the serialized text
                // held in FullPath.
                if (null != FileProxy)
                {
                    return FileProxy.ToString();
                }
                return string.Empty;
            }
            set
            {
                // Assigning through the FileProxy property rather than the field makes the
                // serialized string follow the newly deserialized proxy.
                FileProxy = FileProxyFactory.CreateAndDeserialize(value,true);
            }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }
    }
}
