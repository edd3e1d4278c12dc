using System;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

using TextManager = Syrofen.Support.Support.TextManager;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines
{
    /// <summary>
    /// Manages the conduit DOT flex tables (and the folders that hold them), as the headloss
    /// managers beside it do: its tables are ConduitDOTFlexTableManagerElements, and a new table
    /// starts with all the columns such a table offers.
    /// </summary>
    public class ConduitDOTFlexTableManager : FlexTableManager
    {
        /// <summary>
        /// Passes a version of all zeros to the base manager.
        /// </summary>
        public ConduitDOTFlexTableManager( IDomainDataSet domainDataSet, FlexTableManagerCache flexTableManagerCache )
            : base( domainDataSet, flexTableManagerCache, false, true, new Version(0,0,0,0) )
        {
        }

        protected override IElementListManagerElement NewElement()
        {
            // The definition row belongs to the element row, so the element row is made first.
            FlexTableManagerCache.FlexTableElementRow flexTableElementRow =
                FlexTableManagerCache.FlexTableElement.AddFlexTableElementRow( string.Empty, 2, 0, true );
            FlexTableManagerCache.FlexTableDefinition.AddFlexTableDefinitionRow( flexTableElementRow, 400, 300, -1, -1, 0, 0, string.Empty );

            return new ConduitDOTFlexTableManagerElement( DomainDataSet, this, flexTableElementRow, null );
        }

        protected override void InitializeNewElement( int position )
        {
            IElementListManagerElement element = ElementAt( position );

            if( element is ConduitDOTFlexTableManagerElement )
            {
                ConduitDOTFlexTableManagerElement table = (ConduitDOTFlexTableManagerElement)element;
                table.Label = CalcNextUntitledName( TextManager.Current["hfm.FlexTableManagerNextUntitledTableName"] );
                table.SetSelectedFields( table.GetAvailableFields( table.GetTableType() ) );
            }
            else
            {
                element.Label =
                    CalcNextUntitledName( TextManager.Current["hfm.FlexTableManagerNexUntitledFolderName"] );
            }
        }

        protected override ElementListManagerElementBase NewElementListManagerElement( FlexTableManagerCache.FlexTableElementRow row )
        {
            // Folder rows stay folders; every table row is a conduit DOT table.
            if( row.ElementType == 1 )
                return base.NewElementListManagerElement( row );
            return new ConduitDOTFlexTableManagerElement( DomainDataSet, this, row, null );
        }
    }
}
