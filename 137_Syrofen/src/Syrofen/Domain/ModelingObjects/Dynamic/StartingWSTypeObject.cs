/*
 * Base for the starting water surface variants. It keeps the manager, enumerated member and Id,
 * and the constructor stores all three before calling the abstract AssignFields, so overrides can
 * already use Manager and Id.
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
    public abstract class StartingWSTypeObject
    {
        private IModelingElementManager manager;
        private IEnumeratedMember member;
        protected abstract void AssignFields();
        private int id = -1;
        public StartingWSTypeObject( IModelingElementManager manager, IEnumeratedMember member, int id )
        {
            this.member = member;
            this.id = id;
            this.manager = manager;
            AssignFields();
        }

        public int Id { get { return id; } }
        protected IModelingElementManager Manager { get { return manager; } }
        protected IEnumeratedMember Member { get { return member; } }
    }
}
