/*
 * Manages a list whose elements are EditExternalReferenceData objects. It reports that type,
 * builds each new element through a constructor picked by argument count, and exposes two string
 * fields, FileString and Description, as its supported fields. The field collection is built on
 * the first request and then cached, so every later SupportedFields call returns the same
 * instance. Each field model is bound to this manager and to a property name of the element.
 */
using System;
using System.Data.Common;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Manager
{
    public class EditExternalReferenceManager : ObjectListManagerBase
    {
        public EditExternalReferenceManager()			: base()
        {
        }

        /// <summary>
        /// Matches the type of the objects that NewElement below creates.
        /// </summary>
        public override Type ElementType
        {
            get { return typeof(EditExternalReferenceData); }
        }

        /// <summary>
        /// Cache behind SupportedFieldCollection; it stays null until that property is first read.
        /// </summary>
        FieldCollection m_supportedFieldCollection;
        private FieldCollection SupportedFieldCollection
        {
            get
            {
                // Built on first access only, so both field models are created once per manager
                // and shared by every later caller.
                if(null == m_supportedFieldCollection)
                {
                    m_supportedFieldCollection = NewSupportedFieldCollection();
                }
                return m_supportedFieldCollection;
            }
        }

        #region IManager
        public override FieldCollection SupportedFields()
        {
            return SupportedFieldCollection;
        }
        #endregion

        #region IObjectListManagerFactory
        /// <summary>
        /// Picks a constructor by argument count. No arguments gives a default element, one int
        /// builds from that value, and an int followed by two strings uses the three-argument
        /// constructor; e.g. {5, "a", "b"} calls new EditExternalReferenceData(5, "a", "b").
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            switch(aarrayArgs.Length)
            {
                case 0:
                    return new EditExternalReferenceData();
                case 1:
                    return new EditExternalReferenceData((int)aarrayArgs[0]);
                case 3:
                    return new EditExternalReferenceData((int)aarrayArgs[0], (string)aarrayArgs[1], (string)aarrayArgs[2]);
                // Two arguments, or more than three, return null instead of throwing; arguments of
                // the wrong type throw InvalidCastException at the casts above.
                default:
                    return null;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Field model for the element's FileString property, registered as
        /// EditExternalReferenceData.FileString with type string, Unit.None and the None choice
        /// validator.
        /// </summary>
        private IField NewFileStringAttributeModel()
        {
            return new ObjectListAttributeModel(
                                        new DisconnectedAttributeDefinition(
                                            "EditExternalReferenceData.FileString",
                                            typeof(string),
                                            "fileString",
                                             Unit.None,
                                             ChoiceValidaterFactory.Current.None(),
                                             "link",
                                             "FileString",
                                             null,
                                             string.Empty),
                                         this,
                                         "FileString");
        }

        /// <summary>
        /// Same shape as the FileString field, but for the Description property; the two differ
        /// only in their name strings.
        /// </summary>
        private IField NewDescriptionAttributeModel()
        {
            return new ObjectListAttributeModel(
                                        new DisconnectedAttributeDefinition(
                                            "EditExternalReferenceData.Description",
                                            typeof(string),
                                            "description",
                                             Unit.None,
                                             ChoiceValidaterFactory.Current.None(),
                                             "description",
                                             "Description",
                                             null,
                                             string.Empty),
                                         this,
                                         "Description");
        }

        /// <summary>
        /// The capacity of two matches the two fields added, and the order of the Add calls fixes
        /// their order in the collection.
        /// </summary>
        private FieldCollection NewSupportedFieldCollection()
        {
            FieldCollection fieldCollectionLocal = new FieldCollection(2);
            fieldCollectionLocal.Add(NewFileStringAttributeModel());
            fieldCollectionLocal.Add(NewDescriptionAttributeModel());
            return fieldCollectionLocal;
        }
        #endregion
    }
}
