/*
 * The default curvilinear variant adds no fields. Its AssignFields is empty, so both the base
 * constructor's call and this constructor's call do nothing.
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
    public class ScsDimensionlessUnitHydrographObject_DefaultCurvilinearType : ScsDimensionlessUnitHydrographObject
    {
        public ScsDimensionlessUnitHydrographObject_DefaultCurvilinearType( IDomainElementManager manager, IEnumeratedMember member, int id ) 
            : base( manager, member, id )
        {
            AssignFields();
        }
        protected override void AssignFields()
        {
        }
    }
}
