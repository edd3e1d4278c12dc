/*
 * Holds the data for editing an existing external reference: an id, a description, and a file
 * reference kept as a serialized string. As with the add case, the FileProxy setter serializes the
 * proxy into the string, or clears the string on null. The FileString setter deserializes and goes
 * through FileProxy. FullPath reads and writes the string alone and leaves the proxy unchanged.
 */
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Framework.Manager
{
    public class EditExternalReferenceData
    {
        int m_id;
        IFileProxy m_fileProxy;
        string m_description;
        /// <summary>
        /// Initialized to empty so that FullPath returns "" after the constructors that do not set
        /// it.
        /// </summary>
        string m_fileXMLString = string.Empty;

        public EditExternalReferenceData()
        {
            m_id = 0;
            m_description = string.Empty;
        }

        public EditExternalReferenceData(Int32 id)
        {
            m_id = id;
            m_description = string.Empty;
        }

        /// <summary>
        /// Stores the serialized string directly; no proxy is created, so FileString reads "" until
        /// one is set.
        /// </summary>
        public EditExternalReferenceData(Int32 id, string fileXMLString, string description)
        {
            m_id = id;
            m_fileXMLString = fileXMLString;
            m_description = description;
        }

        public Int32 Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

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


        public IFileProxy FileProxy
        {
            get
            {
                return m_fileProxy;
            }
            set
            {
                m_fileProxy = value;
                if (null != value)
                {
                    // Only non-null proxies are serialized; a null proxy resets the string to
                    // empty.
                    m_fileXMLString = m_fileProxy.Serialize();
                }
                else
                {
                    m_fileXMLString = string.Empty;
                }
            }
        }

        public string FileString
        {
            get
            {
                // Returns the proxy's ToString, which may differ from the serialized FullPath
                // text.
                if (null != FileProxy)
                {
                    return FileProxy.ToString();
                }
                return string.Empty;
            }
            set
            {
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
