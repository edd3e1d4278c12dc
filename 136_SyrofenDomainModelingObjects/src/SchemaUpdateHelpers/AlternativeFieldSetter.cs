/*
 * Writes one fixed value into an alternative field across all alternatives of one type. It does
 * this only for domain elements whose record is local to each alternative. The constructor stores
 * its arguments and resolves the field at once through the dataset's field manager. SetValues then
 * walks every alternative ID of the type, and within it every element ID of the domain element
 * type.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
    public class AlternativeFieldSetter
    {
        #region fields

        private DomainElementType _DomType;
        private IAlternativeField _AltField;
        private IDomainDataSet _DataSet;
        private string _Field;
        private object _value;
        private AlternativeType _Alternative;

        #endregion

        #region constructors

        public AlternativeFieldSetter( IDomainDataSet dataSet, string field, AlternativeType altType, DomainElementType domType, object value )
        {
            _DataSet = dataSet;
            _Field = field;
            _Alternative = altType;
            _value = value;
            _DomType = domType;
            InitializeField();
        }

        #endregion

        #region private methods

        private void InitializeField()
        {
            _AltField = ( IAlternativeField ) _DataSet.FieldManager.AlternativeField( _Field, ( int ) _Alternative, ( int ) _DomType , 0 );
            
        }

        #endregion

        #region public methods

        public void SetValues()
        {
            HmIDCollection altIDs = _DataSet.AlternativeManager( ( int ) _Alternative ).ElementIDs();
            HmIDCollection domainIDs = _DataSet.DomainElementManager( ( int ) _DomType ).ElementIDs();

            foreach ( int altID in altIDs )
            {
                // Set before the inner loop so that the local-record check and the write below act
                // on this alternative.
                _AltField.ActiveAlternativeID = altID;

                foreach ( int domID in domainIDs )
                {
                    // Elements whose record is not local to the current alternative are skipped
                    // and keep what they had.
                    if ( _AltField.AlternativeRecord().IsLocal( domID ) )
                        ((IEditField)_AltField).SetValue( domID, _value );
                }
            }
        }

        #endregion
    }
}
