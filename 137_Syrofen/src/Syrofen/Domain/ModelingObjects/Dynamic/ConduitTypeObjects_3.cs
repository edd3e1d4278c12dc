/*
 * Typed objects for three conduit type members. Only the catalog type has a value of its own: a
 * catalog pipe id, read and written for the object's Id through a "Physical" field handle. As with
 * the shape objects, AssignFields runs from the base constructor and again from each subclass
 * constructor, so an override must give the same result when repeated.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	#region VirtualType

    public class ConduitTypeObject_VirtualType : ConduitTypeObject
    {
        public ConduitTypeObject_VirtualType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
        {
			AssignFields();
        }

        protected override void AssignFields()
        {
		}
	}

	#endregion

	#region UserDefinedConduitType

    public class ConduitTypeObject_UserDefinedConduitType : ConduitTypeObject
    {
        public ConduitTypeObject_UserDefinedConduitType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
        {
			AssignFields();
        }

        protected override void AssignFields()
        {
		}
	}

	#endregion

	#region CatalogConduitType

    public class ConduitTypeObject_CatalogConduitType : ConduitTypeObject
    {
		private IEditField catalogpipetype_catalogpipeidfield;

        public ConduitTypeObject_CatalogConduitType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
        {
			AssignFields();
        }

        public int CatalogPipeType_CatalogPipeID
        {
			get 
			{ 
				// A missing value reads as 0 instead of making the int cast throw. For example, a
				// null stored value returns 0 and a stored 42 returns 42. On the non-null path
				// GetValue is called twice.
				if (catalogpipetype_catalogpipeidfield.GetValue(Id) == null) 
				{
					return 0;
				}
				return (int)catalogpipetype_catalogpipeidfield.GetValue(Id); 
			}
			set { catalogpipetype_catalogpipeidfield.SetValue(Id, value); }
		}

        protected override void AssignFields()
        {
			catalogpipetype_catalogpipeidfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("CatalogPipeType_CatalogPipeID", "Physical");
		}
	}

	#endregion

}
