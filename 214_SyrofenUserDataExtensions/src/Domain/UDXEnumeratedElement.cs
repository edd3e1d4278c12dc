using System.Collections;
using Syrofen.Support.Storage;
using Syrofen.Support.User;

namespace Syrofen.UserDataExtensions.Domain
{
	/// <summary>
	/// One named value of an enumerated field: a name, a display label and the integer stored for
	/// it. Instances start as new and valid; reading or loading clears the new flag.
	/// </summary>
	public class UDXEnumeratedElement : IObjectValidater
	{
        private string m_name = null;
        private string m_label = null;
        private int    m_enumerationValue;
        private bool   m_boolIsValid = true;
        private bool m_boolIsNew = true;
        private IList m_listUserNotifications;
        private UDXEnumeratedElementManager m_manager = null;

        public UDXEnumeratedElement(UDXEnumeratedElementManager amanager)
		{
            m_manager = amanager;
        }

        #region Methods
        /// <summary>
        /// Performs no checks, so IsValid stays true and UserNotifications stays empty unless set
        /// from outside.
        /// </summary>
        public void Validate()
        {
        }

        /// <summary>
        /// Reads a UDXEnumeratedElement from the IStorageReadStream
        /// </summary>
        /// <param name="astream">The stream to read from</param>
        /// <param name="aversion">The stream version</param>
        public void Read(IStorageReadStream astream, int aversion)
        {
            IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;

            // Moves to this element's own node; the attributes below are read from that node, so
            // the stream must be positioned just before it.
            stream.NextContentNode();

            Name = stream.ReadStringAttribute(FieldNames.EnumeratedFieldName);
            Label = stream.ReadStringAttribute(FieldNames.EnumeratedFieldLabel);
            EnumerationValue = stream.ReadIntAttribute(FieldNames.EnumeratedFieldValue);

            // Anything read from storage already existed, so it is not new.
            IsNew = false;
        }

        /// <summary>
        /// Writes a UDXEnumeratedElement to the IStorageWriteStream
        /// </summary>
        /// <param name="astream">The IStorageWriteStream to write to</param>
        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;

            // The element name and attribute names here must match what Read expects, or saved
            // files will not read back.
            stream.WriteStartElement("UDXEnumeratedElement");
            stream.WriteAttribute(FieldNames.EnumeratedFieldName, Name);
            stream.WriteAttribute(FieldNames.EnumeratedFieldLabel, Label);
            stream.WriteAttribute(FieldNames.EnumeratedFieldValue, EnumerationValue);

            stream.WriteEndElement();
        }
        #endregion

        #region Attributes
        /// <summary>
        /// UserNotifications
        /// </summary>
        /// <value>Gets the IList of IUserNotifications associated with this object instance</value>
        public IList UserNotifications
        {
            get
            {
                if (m_listUserNotifications == null)
                {
                    // Created lazily so that elements which never report anything carry no list.
                    m_listUserNotifications = new ArrayList(10);
                }

                return m_listUserNotifications;
            }
        }

        /// <summary>
        /// IsValid
        /// </summary>
        /// <value>True or False based on the validation of this object instance</value>
        public bool IsValid
        {
            get
            {
                return m_boolIsValid;
            }
            set
            {
                m_boolIsValid = value;
            }
        }

        /// <summary>
        /// Get or Set the Name
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        /// <summary>
        /// Get or Set the Label
        /// </summary>
        public string Label
        {
            get
            {
                return m_label;
            }
            set
            {
                m_label = value;
            }
        }

        /// <summary>
        /// Get or Set the EnumerationValue
        /// </summary>
        public int EnumerationValue
        {
            get
            {
                return m_enumerationValue;
            }
            set
            {
                m_enumerationValue = value;
            }
        }

        /// <summary>
        /// Get or Set the IsNew
        /// </summary>
        public bool IsNew
        {
            get
            {
                return m_boolIsNew;
            }
            set
            {
                m_boolIsNew = value;
            }
        }
        #endregion
	}
}
