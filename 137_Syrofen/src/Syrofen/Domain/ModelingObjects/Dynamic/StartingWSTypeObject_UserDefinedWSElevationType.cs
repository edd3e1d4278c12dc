/*
 * Holds the initial water surface elevation entered for one element. AssignFields looks up the
 * UserDefinedWSElevationType_InitialElevation edit field in the InitialSettings group. The base
 * constructor calls it and this constructor repeats the call, so the field is resolved before any
 * property access.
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
    public class StartingWSTypeObject_UserDefinedWSElevationType : StartingWSTypeObject
    {
        private IEditField userdefinedwselevationtype_initialelevationfield;
        public StartingWSTypeObject_UserDefinedWSElevationType( IDomainElementManager manager, IEnumeratedMember member, int id ) 
            : base( manager, member, id )
        {
            AssignFields();
        }
        /// <summary>
        /// The getter casts straight to double, so it needs a value stored for this Id. The setter
        /// writes the elevation as given.
        /// </summary>
        public double UserDefinedWSElevationType_InitialElevation { get { return (double)userdefinedwselevationtype_initialelevationfield.GetValue( Id ); } set { userdefinedwselevationtype_initialelevationfield.SetValue( Id, value ); } }
        protected override void AssignFields()
        {
            userdefinedwselevationtype_initialelevationfield = (IEditField)((IDomainElementManager)Manager).DomainElementField( "UserDefinedWSElevationType_InitialElevation", "InitialSettings" );
        }
    }
}
