/*
 * Base for structure-type objects that read and write one element's values through edit fields. It
 * stores the manager, enumerated member and element id, and each subclass then resolves its fields
 * in AssignFields.
 */
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    public abstract class GravityStructureTypeObject
    {
        private IModelingElementManager manager;
        private IEnumeratedMember member;

        /// <summary>
        /// Starts at -1, but the constructor always overwrites it.
        /// </summary>
        private int id = -1;

        #region Constructors & Destructors
        public GravityStructureTypeObject(IModelingElementManager manager, IEnumeratedMember member, int id)
        {
            this.member = member;
            this.id = id;
            this.manager = manager;
            // Runs after all three fields are set, so AssignFields can use Manager and Id; it
            // executes before the subclass constructor body.
            this.AssignFields();
        }
        #endregion Constructors & Destructors

        #region Abstract Methods
        protected abstract void AssignFields();
        #endregion Abstract Methods

        #region Public Properties
        public int Id
        {
            get { return id; }
        }
        #endregion Public Properties

        #region Protected Properties
        protected IModelingElementManager Manager
        {
            get { return manager; }
        }

        protected IEnumeratedMember Member
        {
            get { return member; }
        }
        #endregion Protected Properties
    }
}
