/*
 * Specializes the flex table manager so that its tables are support element tables. NewElement
 * adds the backing element row and definition row to the cache, and InitializeNewElement then
 * names the new entry and gives a table a single Label column. NewElementListManagerElement wraps
 * an existing row as either a folder or a support element table, depending on the row's stored
 * element type.
 */
using Syrofen.Domain;
using System;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public class SupportElementFlexTableManager : FlexTableManager
    {
        #region Constructors

        public SupportElementFlexTableManager(IDomainDataSet domainDataSet, FlexTableManagerCache flexTableManagerCache, bool isPredefined, bool isEditable, Version versionLastModified)
            : base(domainDataSet, flexTableManagerCache, isPredefined, isEditable, versionLastModified)
        { }

        #endregion
        #region ElementListManagerBase Members

        protected override IElementListManagerElement NewElement()
        {
            // The element row is created as a flex table with an empty name, so an element made
            // here is never a folder; the definition row is then tied to that element row.
            FlexTableManagerCache.FlexTableElementRow newFlexTableElementRow = FlexTableManagerCache.FlexTableElement.AddFlexTableElementRow(String.Empty, (int)FlexTableElementType.FlexTable, 0, true);
            FlexTableManagerCache.FlexTableDefinition.AddFlexTableDefinitionRow(newFlexTableElementRow, 400, 300, -1, -1, 0, 0, "");

            return new SupportElementFlexTableManagerElement(DomainDataSet, this, newFlexTableElementRow, null, IsEditable);
        }

        protected override void InitializeNewElement(int position)
        {
            IElementListManagerElement newFlexTable = ElementAt(position);

            // Anything other than a support element table skips column setup and only gets an
            // untitled folder name.
            if (newFlexTable is SupportElementFlexTableManagerElement)
            {
                SupportElementFlexTableManagerElement supportElementFlexTableManagerElement = (SupportElementFlexTableManagerElement)newFlexTable;

                supportElementFlexTableManagerElement.Label = CalcNextUntitledName(TextManager.Current["hfm.FlexTableManagerNextUntitledTableName"]);
                FlexTableColumnDefinitionCollection selectedFields = new FlexTableColumnDefinitionCollection(1);
                // The only default column is the generic Label field, 15 wide, captioned with that
                // field's own label.
                IField labelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0);
                selectedFields.Add(new FlexTableColumnDefinition(labelField, 15, labelField.Label));

                supportElementFlexTableManagerElement.SetSelectedFields(selectedFields);
            }
            else
            {
                newFlexTable.Label = CalcNextUntitledName(TextManager.Current["hfm.FlexTableManagerNexUntitledFolderName"]);
            }
        }

        protected override ElementListManagerElementBase NewElementListManagerElement(FlexTableManagerCache.FlexTableElementRow row)
        {
            ElementListManagerElementBase elementListManagerElement;

            // Rows whose stored type is Folder become folders. Every other type becomes a support
            // element table with no parent element.
            if (row.ElementType == (int)FlexTableElementType.Folder)
            {
                elementListManagerElement = new FlexTableManagerFolder(this, row, DomainDataSet, IsEditable);
            }
            else
            {
                elementListManagerElement = new SupportElementFlexTableManagerElement(DomainDataSet, this, row, null, IsEditable);
            }

            return elementListManagerElement;
        }
        #endregion
    }
}
