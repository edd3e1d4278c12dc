/*
 * The pond invert variant carries no extra fields. Its AssignFields is empty, so construction only
 * stores the manager, member and Id through the base.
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
    public class StartingWSTypeObject_PondInvertType : StartingWSTypeObject
    {
        public StartingWSTypeObject_PondInvertType( IDomainElementManager manager, IEnumeratedMember member, int id ) 
            : base( manager, member, id )
        {
            AssignFields();
        }
        protected override void AssignFields()
        {
        }
    }
}
