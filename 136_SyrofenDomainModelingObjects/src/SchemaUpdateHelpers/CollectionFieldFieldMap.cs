/*
 * Copies one column of a source DataRow into a target collection field, with the column and the
 * field each matched by label. InitializeFields must run first, because it resolves the target
 * field from the manager. SetValueForIndex then writes the row's value at the given index.
 */
using System.Data;

using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
    public class CollectionFieldFieldMap
    {
        #region fields

        private IEditField _Field;
        private string _SourceFieldLabel;
        private string _FieldLabel;

        #endregion

        #region constructors

        public CollectionFieldFieldMap( string sourceFieldLabel, string fieldLabel )
        {
            _SourceFieldLabel = sourceFieldLabel;
            _FieldLabel = fieldLabel;
        }

        #endregion

        #region public methods

        public void InitializeFields( 
            ICollectionFieldListManager sourceManager,
            ICollectionFieldListManager manager 
        )
        {
            _Field = ( IEditField ) manager.Field( _FieldLabel );
        }

        public void SetValueForIndex( int index, DataRow row )
        {
            // The DataRow indexer throws ArgumentException when no column has the source label.
            _Field.SetValue( index, row[ _SourceFieldLabel ] );
        }

        #endregion
    }
}
