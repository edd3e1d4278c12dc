/*
 * Holds the rational method's runoff coefficient for one element. AssignFields, called from the
 * constructor, looks up the RationalMethodType_RationalCCoefficient edit field in the Hydrologic
 * group, and the single property reads and writes it with the object's Id.
 */
#region Using Directives

using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.DataObjects;

#endregion

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    public class RunoffMethodTypeObject_RationalMethodType : RunoffMethodTypeObject
    {
        private IEditField rationalmethodtype_rationalccoefficientfield;
        public RunoffMethodTypeObject_RationalMethodType( IDomainElementManager manager, IEnumeratedMember member, int id ) 
            : base( manager, member, id )
        {
            AssignFields();
        }
        /// <summary>
        /// The getter casts straight to double, so it relies on a value being stored for this Id.
        /// The setter writes the value as given.
        /// </summary>
        public double RationalMethodType_RationalCCoefficient { get { return (double)rationalmethodtype_rationalccoefficientfield.GetValue( Id ); } set { rationalmethodtype_rationalccoefficientfield.SetValue( Id, value ); } }
        protected override void AssignFields()
        {
            rationalmethodtype_rationalccoefficientfield = (IEditField)((IDomainElementManager)Manager).DomainElementField( "RationalMethodType_RationalCCoefficient", "Hydrologic" );
        }
    }
}
