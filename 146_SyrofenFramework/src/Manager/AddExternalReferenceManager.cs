using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;


namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// Supplies the four editable fields OwnerType, Owner, FileString and Description for external
    /// reference records.
    /// </summary>
    public class AddExternalReferenceManager : ObjectListManagerBase
    {
        private FieldCollection m_supportedFieldCollection;
        private IDomainDataSet m_domainDataSet;

        public AddExternalReferenceManager(IDomainDataSet domainDataSet) : base()
        {
            m_domainDataSet = domainDataSet;
        }

        public override System.Type ElementType
        {
            get { return typeof(AddExternalReferenceData); }
        }

        public override  FieldCollection SupportedFields()
        {
            return SupportedFieldCollection;
        }

        protected override object NewElement(object[] aarrayArgs)
        {
            // Only 0, 1 or 5 arguments are accepted, and any other count returns null; the casts
            // throw if types differ from int or string.
            switch (aarrayArgs.Length)
            {
                case 0:
                    return new AddExternalReferenceData();
                case 1:
                    return new AddExternalReferenceData((int)aarrayArgs[0]);
                case 5:
                    return new AddExternalReferenceData((int)aarrayArgs[0], (int)aarrayArgs[1], (int)aarrayArgs[2], (string)aarrayArgs[3], (string)aarrayArgs[4]);
                default:
                    return null;
            }
        }

        ////////////////////////////////////////////////////////////////////////////////
        // Helper Methods
        ///////////////////////////////////////////////////////////////////////////////

        #region Helper Methods

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        private FieldCollection SupportedFieldCollection
        {
            get
            {
                // The field list is built on first use and cached, so every caller shares the same
                // instances.
                if ( m_supportedFieldCollection == null )
				{
					m_supportedFieldCollection = NewSupportedFieldCollection();
				}

            	return m_supportedFieldCollection;
            }
        }

        private IField NewOwnerTypeAttributeModel()
        {
            // The default owner type is the Id of the first domain element type, so the data set
            // must have at least one.
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("AddExternalReferenceData.OwnerType", typeof(int), "ownerType", Unit.None, ChoiceValidaterFactory.Current.FromChoiceDelegate(null), "ownerType", "OwnerType", null, DomainDataSet.DomainDataSetType().DomainElementTypes()[0].Id), this, "OwnerType");
        }

        private IField NewOwnerAttributeModel()
        {
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("AddExternalReferenceData.Owner", typeof (int), "owner", Unit.None, ChoiceValidaterFactory.Current.FromChoiceDelegate(null), "owner", "Owner", null, 0), this, "Owner");
        }

        private IField NewFileStringAttributeModel()
        {
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("AddExternalReferenceData.FileString", typeof (string), "fileString", Unit.None, ChoiceValidaterFactory.Current.None(), "link", "FileString", null, string.Empty), this, "FileString");
        }

        private IField NewDescriptionAttributeModel()
        {
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("AddExternalReferenceData.Description", typeof (string), "description", Unit.None, ChoiceValidaterFactory.Current.None(), "description", "Description", null, string.Empty), this, "Description");
        }


        private FieldCollection NewSupportedFieldCollection()
        {
            // The capacity of 4 matches the four fields added below; their order is the order they
            // are shown.
            FieldCollection aFieldCollection = new FieldCollection(4);

            aFieldCollection.Add(NewOwnerTypeAttributeModel());
            aFieldCollection.Add(NewOwnerAttributeModel());
            aFieldCollection.Add(NewFileStringAttributeModel());
            aFieldCollection.Add(NewDescriptionAttributeModel());
            
            return aFieldCollection;
        }
        #endregion Helpers
    }
}
