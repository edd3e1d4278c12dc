/*
 * Base for the SCS dimensionless unit hydrograph variants. It keeps the manager, enumerated member
 * and Id. The constructor stores all three before calling the abstract AssignFields, so an
 * override can already use Manager and Id when it looks up its fields.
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
    public abstract class ScsDimensionlessUnitHydrographObject
    {
        private IModelingElementManager manager;
        private IEnumeratedMember member;
        protected abstract void AssignFields();
        /// <summary>
        /// Holds -1 only until the constructor assigns the given id.
        /// </summary>
        private int id = -1;
        public ScsDimensionlessUnitHydrographObject( IModelingElementManager manager, IEnumeratedMember member, int id )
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
