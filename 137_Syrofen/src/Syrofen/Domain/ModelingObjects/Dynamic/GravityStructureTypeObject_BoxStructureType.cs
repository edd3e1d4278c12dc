/*
 * Exposes a box structure's length and width for one element id. Values are read and written
 * through edit fields that AssignFields resolves from the manager's Physical field group.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    public class GravityStructureTypeObject_BoxStructureType : GravityStructureTypeObject
    {
        IEditField boxstructuretype_lengthfield;
        IEditField boxstructuretype_widthfield;

        #region Constructors & Destructors
        /// <summary>
        /// The manager is accepted as IDomainElementManager because AssignFields casts Manager back
        /// to that type, while the base class stores it only as IModelingElementManager.
        /// </summary>
        public GravityStructureTypeObject_BoxStructureType(IDomainElementManager manager, IEnumeratedMember member, int id) :
            base(manager, member, id)
        {

        }
        #endregion

        #region Public Properties
        public double BoxStructureType_Length
        {
            get
            { 
                // Each get and set goes straight to the field for this.Id, so no value is cached
                // here, and the stored object must unbox to double.
                return (double) this.boxstructuretype_lengthfield.GetValue(this.Id);
            }
            set
            {
                this.boxstructuretype_lengthfield.SetValue(this.Id, value);
            }
        }
    
        public double BoxStructureType_Width
        {
            get
            {
                return (double) this.boxstructuretype_widthfield.GetValue(this.Id);
            }
            set
            {
                this.boxstructuretype_widthfield.SetValue(this.Id, value);
            }
        }
        #endregion

        #region Protected Methods
        protected override void AssignFields()
        {
            this.boxstructuretype_lengthfield =  (IEditField) ((IDomainElementManager) this.Manager).DomainElementField("BoxStructureType_Length", "Physical");
            this.boxstructuretype_widthfield =  (IEditField) ((IDomainElementManager) this.Manager).DomainElementField("BoxStructureType_Width", "Physical");
        }

        #endregion Protected Methods
    }
}
