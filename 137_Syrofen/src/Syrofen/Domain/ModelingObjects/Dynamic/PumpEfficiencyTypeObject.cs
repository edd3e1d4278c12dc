/*
 * Abstract base for pump efficiency variants. It stores the manager, the enumerated member and the
 * element id, then calls the subclass's AssignFields so the subclass can look up its own fields by
 * name.
 */
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
    public abstract class PumpEfficiencyTypeObject {
        private readonly IModelingElementManager manager;

        private readonly IEnumeratedMember member;

        private int id = -1;

        public PumpEfficiencyTypeObject(IModelingElementManager manager, IEnumeratedMember member, int id) {
            this.member = member;
            this.id = id;
            this.manager = manager;
            // Runs after all three values are set, so an override can use Manager and Id; it runs
            // before the derived constructor body.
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
