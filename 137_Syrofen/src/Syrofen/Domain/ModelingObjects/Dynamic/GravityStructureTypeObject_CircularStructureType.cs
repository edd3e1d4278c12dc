/*
 * Exposes a circular structure's diameter for one element id, read and written through an edit
 * field that AssignFields resolves.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    public class GravityStructureTypeObject_CircularStructureType : GravityStructureTypeObject
    {
        IEditField circularstructuretype_diameterfield;

        #region Constructors & Destructors
        public GravityStructureTypeObject_CircularStructureType(IDomainElementManager manager, IEnumeratedMember member, int id) :
            base(manager, member, id)
        {

        }
        #endregion

        #region Public Properties
        public double CircularStructureType_Diameter
        {
            get
            {
                // No local copy is kept: every access goes to the Physical field for this.Id, and
                // the stored value must unbox to double or the cast throws.
                return (double) this.circularstructuretype_diameterfield.GetValue(this.Id);
            }

            set
            {
                this.circularstructuretype_diameterfield.SetValue(this.Id, value);
            }
        }
        #endregion

        #region Protected Methods
        protected override void AssignFields()
        {
            this.circularstructuretype_diameterfield =  (IEditField) ((IDomainElementManager) this.Manager).DomainElementField("CircularStructureType_Diameter", "Physical");
        }

        #endregion Protected Methods
    }
}
