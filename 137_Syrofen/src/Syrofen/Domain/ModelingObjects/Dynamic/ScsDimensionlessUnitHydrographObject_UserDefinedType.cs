/*
 * Links the user-defined SCS dimensionless unit hydrograph variant to an integer ID. The ID is
 * read through the edit field named DimensionlessUnitHydrographType_DimensionlessUnitHydrographID
 * in the Hydrologic group, which AssignFields resolves during construction through the manager's
 * DomainElementField.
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
    public class ScsDimensionlessUnitHydrographObject_UserDefinedType : ScsDimensionlessUnitHydrographObject
    {
        private IEditField userdefinedtype_dimensionlessunithydrographfield;
        public ScsDimensionlessUnitHydrographObject_UserDefinedType( IDomainElementManager manager, IEnumeratedMember member, int id ) 
            : base( manager, member, id )
        {
            AssignFields();
        }
        /// <summary>
        /// A null stored value reads as 0, so callers see 0 both for an unset ID and for a stored
        /// 0. GetValue runs twice when a value is present.
        /// </summary>
        public int UserDefinedType_DimensionlessUnitHydrograph { get { if( userdefinedtype_dimensionlessunithydrographfield.GetValue( Id ) == null ) { return 0; } return (int)userdefinedtype_dimensionlessunithydrographfield.GetValue( Id ); } set { userdefinedtype_dimensionlessunithydrographfield.SetValue( Id, value ); } }
        protected override void AssignFields()
        {
            userdefinedtype_dimensionlessunithydrographfield = (IEditField)((IDomainElementManager)Manager).DomainElementField( "DimensionlessUnitHydrographType_DimensionlessUnitHydrographID", "Hydrologic" );
        }
    }
}
