/*
 * Represents the unit hydrograph runoff method for one element and records which unit hydrograph
 * method it uses. AssignFields fetches the UnitHydrographMethodType edit field from the Hydrologic
 * group. The enum property reads and writes that field with Id, and UnitHydrographMethodTypeObject
 * turns the current value into a matching sub-object built on the same manager and Id.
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
    public class RunoffMethodTypeObject_UnitHydrographTypeType : RunoffMethodTypeObject
    {
        private IEditField unithydrographmethodtypefield;
        public RunoffMethodTypeObject_UnitHydrographTypeType( IDomainElementManager manager, IEnumeratedMember member, int id ) 
            : base( manager, member, id )
        {
            AssignFields();
        }
        public UnitHydrographMethodTypeObject UnitHydrographMethodTypeObject()
        {
            // Builds a new object on every call from the current stored value. The Generic case
            // passes the field's enumerated member at index 0 and the SCS case the member at index
            // 1, so the member list order must match these cases. Any other value returns null.
            switch( UnitHydrographMethodType )
            {
            case UnitHydrographMethodTypeEnum.GenericUnitHydrographType:
                return new UnitHydrographMethodTypeObject_GenericUnitHydrographType((IDomainElementManager)Manager, ((IEnumeratedField)unithydrographmethodtypefield).GetEnumeratedMembers()[0], Id );
            case UnitHydrographMethodTypeEnum.ScsUnitHydrographType:
                return new UnitHydrographMethodTypeObject_ScsUnitHydrographType((IDomainElementManager)Manager, ((IEnumeratedField)unithydrographmethodtypefield).GetEnumeratedMembers()[1], Id );
              default:
                  return null;
            }
        }
        public UnitHydrographMethodTypeEnum UnitHydrographMethodType { get { return (UnitHydrographMethodTypeEnum)unithydrographmethodtypefield.GetValue( Id ); } set { unithydrographmethodtypefield.SetValue( Id, value ); } }
        protected override void AssignFields()
        {
            unithydrographmethodtypefield = (IEditField)((IDomainElementManager)Manager).DomainElementField( "UnitHydrographMethodType", "Hydrologic" );
        }
    }
}
