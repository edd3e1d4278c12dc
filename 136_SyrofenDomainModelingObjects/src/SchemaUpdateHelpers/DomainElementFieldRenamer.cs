/*
 * Renames one field type in the dataset schema. Update finds the alternative type by its number,
 * looks up the field type under the old name and sets the new name through the updatable
 * interface.
 */
namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
    public class DomainElementFieldRenamer
    {
        #region fields

        private AlternativeType _AltType;
        private string _OldName;
        private string _NewName;

        #endregion

        #region constructors

        public DomainElementFieldRenamer( string oldName, string newName, AlternativeType altType )
        {
            _OldName = oldName;
            _NewName = newName;
            _AltType = altType;
        }

        #endregion

        #region public methods

        public void Update( IDomainDataSetType datasetType )
        {
            IAlternativeType altType = datasetType.AlternativeType( ( int ) _AltType );
            IDomainElementFieldType fieldType = altType.FieldType( _OldName ); 
            ( ( IElementTypeUpdatable ) fieldType ).SetName( _NewName );
        }

        #endregion
    }
}
