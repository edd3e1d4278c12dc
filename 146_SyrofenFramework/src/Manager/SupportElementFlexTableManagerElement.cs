/*
 * A flex table whose available columns are the supported fields of the support element manager
 * chosen by the table type id.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public class SupportElementFlexTableManagerElement : FlexTableManagerElement
    {
        #region Constructors

        public SupportElementFlexTableManagerElement(IDomainDataSet domainDataSet, IElementListManager manager, FlexTableManagerCache.FlexTableElementRow flexTableElementRow, IElementListManagerElement parentElement, bool isEditable) : base(domainDataSet, manager, flexTableElementRow, parentElement, isEditable)
        { }

        #endregion
        #region Methods

        public override FlexTableColumnDefinitionCollection GetAvailableFields(int tableTypeID)
        {
            ISupportElementManager supportElementManager = DomainDataSet.SupportElementManager(tableTypeID);
            FieldCollection fields = supportElementManager.SupportedFields();

            FlexTableColumnDefinitionCollection returnCollection = new FlexTableColumnDefinitionCollection(fields.Count);
            for (int i = 0; i < fields.Count; i++)
            {

                IField field = fields[i];

                // Fields that hold image file names are left out. Every other field becomes a
                // column 15 wide, captioned with its label, in the order the manager lists its
                // fields.
                if (field.FieldDataType != FieldDataType.BinaryImageFilename)
                {
                    returnCollection.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                }

            }

            return returnCollection;
        }

        #endregion

    }
}
