/*
 * Represents the user-defined hydrograph runoff method. It adds no fields or properties, and its
 * AssignFields is empty, so construction only passes the manager, member and Id to the base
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
    public class RunoffMethodTypeObject_UserDefinedHydrographType : RunoffMethodTypeObject
    {
        public RunoffMethodTypeObject_UserDefinedHydrographType( IDomainElementManager manager, IEnumeratedMember member, int id ) 
            : base( manager, member, id )
        {
            AssignFields();
        }
        protected override void AssignFields()
        {
        }
    }
}
