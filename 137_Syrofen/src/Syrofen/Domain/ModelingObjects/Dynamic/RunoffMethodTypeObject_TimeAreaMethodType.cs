/*
 * Represents the time-area runoff method. It defines no fields or properties of its own, and its
 * AssignFields is empty, so construction only hands the manager, member and Id to the base
 * constructor.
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
    public class RunoffMethodTypeObject_TimeAreaMethodType : RunoffMethodTypeObject
    {
        public RunoffMethodTypeObject_TimeAreaMethodType( IDomainElementManager manager, IEnumeratedMember member, int id ) 
            : base( manager, member, id )
        {
            AssignFields();
        }
        protected override void AssignFields()
        {
        }
    }
}
