/*
 * Abstract base for pump definition variants. It holds the manager, the enumerated member and the
 * element id that a subclass uses to reach its fields. Subclasses supply AssignFields to look up
 * their own fields through the manager.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public abstract class PumpDefinitionTypeObject {
        private readonly IModelingElementManager manager;

        private readonly IEnumeratedMember member;

        private int id = -1;

        public PumpDefinitionTypeObject(IModelingElementManager manager, IEnumeratedMember member, int id) {
            this.member = member;
            this.id = id;
            this.manager = manager;
            // AssignFields is virtual and runs after manager, member and id are set, so an
            // override can already use Manager and Id. It runs before the derived constructor
            // body.
            AssignFields();
        }

        public int Id {
            get {
                return id;
            }
        }

        protected IModelingElementManager Manager {
            get {
                return manager;
            }
        }

        protected IEnumeratedMember Member {
            get {
                return member;
            }
        }

        protected abstract void AssignFields();
    }
}
