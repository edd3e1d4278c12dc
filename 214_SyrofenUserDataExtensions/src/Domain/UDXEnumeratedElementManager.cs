/*
 * Holds the enumeration rows (name, label, value) of one UDXElement and exposes them through three
 * editable fields. The fields and a name-to-index dictionary are built together on first use, so
 * Field and SupportedFields rely on the same order: name 0, label 1, value 2. Rows come from a
 * field type's members through Load, from XML through Read, or from the editor. NewElement and
 * SetDefaultValues cooperate through a flag: a passed-in element is kept as it is, while a newly
 * created one gets Enum_ defaults. Validate gathers row notifications into the manager's own list.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.UserDataExtensions.Support;
using Syrofen.Framework.Support;

namespace Syrofen.UserDataExtensions.Domain
{
	public class UDXEnumeratedElementManager : ObjectListManagerBase, IObjectValidater
	{
        private FieldCollection m_supportedFields;
        /// <summary>
        /// Filled only by PopulateSupportedFields, so it stays empty until then.
        /// </summary>
        private IDictionary m_hashtableFields = new Hashtable(3);  // Key field name, value field index
        private UDXElement m_element;
        private IList m_listUserNotifications;
        private bool m_boolIsValid = true;
        /// <summary>
        /// Set by NewElement to say whether the row it just produced should get default values;
        /// SetDefaultValues reads it and then sets it back to true.
        /// </summary>
        private bool m_boolSetDefaults = true;

		public UDXEnumeratedElementManager(UDXElement aelement)
		{
            m_element = aelement;
		}

        #region Methods
        /// <summary>
        /// Validate
        /// </summary>
        public void Validate()
        {
            // Each row validates itself, and its notifications are appended to this manager's
            // list; the cast works because UserNotifications creates an ArrayList.
            foreach(UDXEnumeratedElement element in Elements())
            {
                element.Validate();
                ((ArrayList)UserNotifications).AddRange(element.UserNotifications);
            }

            // IsValid is true only when the combined list ends up empty.
            IsValid = (UserNotifications.Count == 0);
        }

        /// <summary>
        /// Returns the field registered under the given name, or null for any other name. For
        /// example, the label field name maps to 1 in the dictionary, and so to the second entry of
        /// SupportedFields.
        /// </summary>
        public IField Field(string astringName)
        {
            // Populating here also fills the dictionary that the lookup below needs; without it,
            // every name would miss.
            if(m_supportedFields == null)
            {
                PopulateSupportedFields();
            }

            if(Fields.Contains(astringName))
            {
                return SupportedFields()[(int)Fields[astringName]];
            }

            return null;
        }

        /// <summary>
        /// Built once and then reused for every call.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if(m_supportedFields == null)
            {
                PopulateSupportedFields();
            }

            return m_supportedFields;
        }

        public UDXEnumeratedElement ElementAt(int aiIndex)
        {
            return (UDXEnumeratedElement)ListManager[aiIndex];
        }

        /// <summary>
        /// Adds a new UDXEnumeratedElement based on the given fieldtype
        /// </summary>
        public void Load(IFieldType afieldType)
        {
            IEnumeratedTypeMember[] members = afieldType.GetEnumeratedTypeMembers();

            foreach(IEnumeratedTypeMember type in members)
            {
                // Add creates a row and returns its position; the member's name, label and value
                // then overwrite any defaults the row received.
                int iAddedIndex = Add();
                UDXEnumeratedElement element = ElementAt(iAddedIndex);

                element.Name = type.Name;
                element.Label = type.Label;
                element.EnumerationValue = type.EnumerationValue;
 
                // Rows copied from an existing type are not treated as new.
                element.IsNew = false;
            }
        }

        /// <summary>
        /// Reads a UDXEnumeratedElementManager from the IStorageReadStream
        /// </summary>
        /// <param name="astream">The stream to read from</param>
        /// <param name="aversion">The stream version</param>
        public void Read(IStorageReadStream astream, int aversion)
        {
            IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;

            // Expects a start element named UDXEnumeratedElementManager that carries the row
            // count; any other name throws StorageException.
            stream.NextContentNode();
            if (stream.Name != "UDXEnumeratedElementManager")
            {
                throw new StorageException("Expecting: UDXEnumeratedElementManager");
            }

            int iCount = stream.ReadIntAttribute("UDXEnumeratedElementCount");

            // Each row is appended after any rows already present and is read by the element
            // itself, which also clears its IsNew flag.
            for (int i = 0; i < iCount; i++)
            {
                UDXEnumeratedElement element = ElementAt(Add());

                element.Read(astream, aversion);
            }

            // The closing tag is checked only when rows were read; with a count of zero, no
            // further node is consumed.
            if (iCount > 0)
            {
                stream.NextContentNode();
                if (stream.Name != "UDXEnumeratedElementManager" ||
                    stream.NodeType != XmlNodeType.EndElement)
                {
                    throw new StorageException("Expecting: UDXEnumeratedElementManager EndElement");
                }
            }
        }

        /// <summary>
        /// Writes a UDXEnumeratedElementManager to the IStorageWriteStream
        /// </summary>
        /// <param name="astream">The IStorageWriteStream to write to</param>
        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;

            stream.WriteStartElement("UDXEnumeratedElementManager");
            // The count is written first because Read uses it to know how many rows follow.
            stream.WriteAttribute("UDXEnumeratedElementCount", Count);

            for (int i = 0; i < Count; i++)
            {
                ElementAt(i).Write(astream);
            }

            stream.WriteEndElement();
        }
        #endregion

        #region Properties
        /// <summary>
        /// UserNotifications
        /// </summary>
        /// <value>Gets the IList of IUserNotifications associated with this object instance</value>
        public IList UserNotifications
        {
            get
            {
                // Created on first access, with room for the current number of rows.
                if (m_listUserNotifications == null)
                {
                    m_listUserNotifications = new ArrayList(Count);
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
        #endregion

        #region Overrides
        /// <summary>
        /// One argument means an existing element is being added: it becomes the row itself and
        /// defaults are turned off. No arguments, or any other count, create a fresh row owned by
        /// this manager with defaults on.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            if (aarrayArgs != null && aarrayArgs.Length == 1)
            {
                m_boolSetDefaults = false;

                return aarrayArgs[0];
            }
            else
            {
                m_boolSetDefaults = true;

                return new UDXEnumeratedElement(this);
            }
        }

        protected override void SetDefaultValues(int aiPosition)
        {
            // Writes defaults through the editable fields at the given position. For position 2,
            // the name and label become "Enum_2" and the value becomes 2; invariant culture keeps
            // the digits the same under any locale. Such rows are marked new, while rows that came
            // through NewElement's one-argument path are marked not new.
            if (m_boolSetDefaults)
            {
                ((IEditField)Field(FieldNames.EnumeratedFieldName)).SetValue(aiPosition, "Enum_" + aiPosition.ToString(CultureInfo.InvariantCulture));
                ((IEditField)Field(FieldNames.EnumeratedFieldLabel)).SetValue(aiPosition, "Enum_" + aiPosition.ToString(CultureInfo.InvariantCulture));
                ((IEditField)Field(FieldNames.EnumeratedFieldValue)).SetValue(aiPosition, aiPosition);

                ((UDXEnumeratedElement)(Elements()[aiPosition])).IsNew = true;
            }
            else
            {
                ((UDXEnumeratedElement)(Elements()[aiPosition])).IsNew = false;
            }

            // Reset so that the next row gets defaults unless NewElement turns them off again.
            m_boolSetDefaults = true;
        }

        public override Type ElementType
        {
            get { return typeof(UDXEnumeratedElement); }
        }
        #endregion

        #region Private Methods and Properties
        private UDXElement UDXElement
        {
            get
            {
                return m_element;
            }
        }

        private IDictionary Fields
        {
            get
            {
                return m_hashtableFields;
            }
        }

        private void PopulateSupportedFields()
        {
            // The collection order and the dictionary indices must match (name at 0, label at 1,
            // value at 2), because Field reads the collection by the index it finds.
            m_supportedFields = new FieldCollection();

            m_supportedFields.Add(new Syrofen.UserDataExtensions.Support.UDXEnumeratedFieldNameField(NewEnumeratedFieldNameAttribute(), this, FieldNames.EnumeratedFieldName));
            m_supportedFields.Add(new Syrofen.UserDataExtensions.Support.UDXEnumeratedFieldLabelField(NewEnumeratedFieldLabelAttribute(), this, FieldNames.EnumeratedFieldLabel));
            m_supportedFields.Add(new Syrofen.UserDataExtensions.Support.UDXEnumeratedFieldValueField(NewEnumeratedFieldValueAttribute(), this, FieldNames.EnumeratedFieldValue));

            Fields[FieldNames.EnumeratedFieldName] = 0;
            Fields[FieldNames.EnumeratedFieldLabel] = 1;
            Fields[FieldNames.EnumeratedFieldValue] = 2;
        }

        /// <summary>
        /// Factory for creating new field names that are not attached
        /// </summary>
        /// <returns>the newly created field</returns>
        private IAttributeDefinition NewEnumeratedFieldNameAttribute()
        {
            // Uses Unit.None and the None choice validater; the name and label definitions differ
            // only in the field name they pass.
            return new DisconnectedAttributeDefinition(FieldNames.EnumeratedFieldName,
                                                       typeof(string),
                                                       TextManager.Current["UnassignedTypeCategory"],
                                                       Unit.None, 
                                                       ChoiceValidaterFactory.Current.None(),
                                                       FieldNames.EnumeratedFieldName,
                                                       TextManager.Current["GeneralCategory"],
                                                       null, string.Empty);
    }

        /// <summary>
        /// Factory for creating new field labels that are not attached
        /// </summary>
        /// <returns>the newly created field</returns>
        private IAttributeDefinition NewEnumeratedFieldLabelAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.EnumeratedFieldLabel, 
                                                       typeof(string), 
                                                       TextManager.Current["UnassignedTypeCategory"], 
                                                       Unit.None, 
                                                       ChoiceValidaterFactory.Current.None(), 
                                                       FieldNames.EnumeratedFieldLabel, 
                                                       TextManager.Current["GeneralCategory"], 
                                                       null, string.Empty);
        }
        
        /// <summary>
        /// Factory for creating new field values that are not attached
        /// </summary>
        /// <returns>the newly created field</returns>
        private IAttributeDefinition NewEnumeratedFieldValueAttribute()
        {
            // Same shape as the name and label definitions, but typed int and passing 0 where they
            // pass an empty string.
            return new DisconnectedAttributeDefinition(FieldNames.EnumeratedFieldValue, 
                                                       typeof(int), 
                                                       TextManager.Current["UnassignedTypeCategory"],
                                                       Unit.None, 
                                                       ChoiceValidaterFactory.Current.None(), 
                                                       FieldNames.EnumeratedFieldValue, 
                                                       TextManager.Current["GeneralCategory"], 
                                                       null, 
                                                       0);
        }
        #endregion        
    }
}
