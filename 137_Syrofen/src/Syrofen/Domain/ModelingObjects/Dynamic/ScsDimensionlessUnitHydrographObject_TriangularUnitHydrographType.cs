/*
 * Holds the shape factor of the triangular SCS unit hydrograph. AssignFields looks the edit field
 * up under the name TriangularType_ShapeFactor in the Hydrologic group. The base constructor calls
 * it and this constructor calls it again, and each call repeats the lookup and overwrites the
 * field.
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
    public class ScsDimensionlessUnitHydrographObject_TriangularUnitHydrographType : ScsDimensionlessUnitHydrographObject
    {
        private IEditField triangularunithydrographtype_shapefactorfield;
        public ScsDimensionlessUnitHydrographObject_TriangularUnitHydrographType( IDomainElementManager manager, IEnumeratedMember member, int id ) 
            : base( manager, member, id )
        {
            AssignFields();
        }
        /// <summary>
        /// The getter casts straight to double with no null check, so it needs a stored value for
        /// this Id.
        /// </summary>
        public double TriangularUnitHydrographType_ShapeFactor { get { return (double)triangularunithydrographtype_shapefactorfield.GetValue( Id ); } set { triangularunithydrographtype_shapefactorfield.SetValue( Id, value ); } }
        protected override void AssignFields()
        {
            triangularunithydrographtype_shapefactorfield = (IEditField)((IDomainElementManager)Manager).DomainElementField( "TriangularType_ShapeFactor", "Hydrologic" );
        }
    }
}
