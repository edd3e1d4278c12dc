/*
 * Exposes the user-defined tailwater setting of a boundary condition as a typed double property,
 * read and written for this object's Id through a field looked up on the domain element manager.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    public class BoundaryConditionTypeObject_UserDefinedTwType : BoundaryConditionTypeObject
    {
        private IEditField userdefinedtwtype_userdefinedtailwaterfield;

        public BoundaryConditionTypeObject_UserDefinedTwType(IDomainElementManager manager, IEnumeratedMember member, int id)
            : base(manager, member, id)
        {
            // The field must be looked up before the property is used, because both accessors
            // dereference it.
            AssignFields();
        }

        public double UserDefinedTwType_UserDefinedTailwater
        {
            get
            {
                return (double)userdefinedtwtype_userdefinedtailwaterfield.GetValue(this.Id);
            }
            set
            {
                userdefinedtwtype_userdefinedtailwaterfield.SetValue(this.Id, value);
            }
        }

        protected override void AssignFields()
        {
            userdefinedtwtype_userdefinedtailwaterfield = (IEditField)((IDomainElementManager)this.Manager).DomainElementField("UserDefinedTwType_UserDefinedTailwater", "BoundaryCondition");
        }
    }
}
