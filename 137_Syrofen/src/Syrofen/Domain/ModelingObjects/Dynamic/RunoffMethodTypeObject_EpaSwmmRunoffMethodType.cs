/*
 * Exposes the EPA SWMM runoff settings of one element as typed properties. Each property reads and
 * writes an edit field from the Hydrologic group, passing the object's Id. The fields are resolved
 * eagerly: AssignFields fetches all ten through the manager's DomainElementField and stores them,
 * and the constructor calls it so the properties can be used once the object exists. Reads cast
 * the stored value directly to double or to SubareaRoutingEnum and supply no default for a missing
 * value.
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
    /// <summary>
    /// Variant of RunoffMethodTypeObject for the EPA SWMM method. Manager and Id are inherited and
    /// used by every property and lookup below.
    /// </summary>
    public class RunoffMethodTypeObject_EpaSwmmRunoffMethodType : RunoffMethodTypeObject
    {
        /// <summary>
        /// Each of these fields stays null until AssignFields assigns it, so the properties depend
        /// on that call having run.
        /// </summary>
        private IEditField epaswmmrunoffmethodtype_characteristicwidthfield;
        private IEditField epaswmmrunoffmethodtype_depressionstorageimperviousfield;
        private IEditField epaswmmrunoffmethodtype_depressionstorageperviousfield;
        private IEditField epaswmmrunoffmethodtype_manningsnimperviousfield;
        private IEditField epaswmmrunoffmethodtype_manningsnperviousfield;
        private IEditField epaswmmrunoffmethodtype_percentimperviousfield;
        private IEditField epaswmmrunoffmethodtype_percentroutedfield;
        private IEditField epaswmmrunoffmethodtype_slopefield;
        private IEditField epaswmmrunoffmethodtype_zeropercentimperviousfield;
        private IEditField subarearoutingfield;
        public RunoffMethodTypeObject_EpaSwmmRunoffMethodType( IDomainElementManager manager, IEnumeratedMember member, int id ) 
            : base( manager, member, id )
        {
            // Fills every field reference. The properties below read through these fields and need
            // them set first.
            AssignFields();
        }
        /// <summary>
        /// The getter unboxes straight to double, so it needs a value stored for this Id. Setting
        /// writes through the same field for the same Id.
        /// </summary>
        public double EpaSwmmRunoffMethodType_CharacteristicWidth { get { return (double)epaswmmrunoffmethodtype_characteristicwidthfield.GetValue( Id ); } set { epaswmmrunoffmethodtype_characteristicwidthfield.SetValue( Id, value ); } }
        public double EpaSwmmRunoffMethodType_DepressionStorageImpervious { get { return (double)epaswmmrunoffmethodtype_depressionstorageimperviousfield.GetValue( Id ); } set { epaswmmrunoffmethodtype_depressionstorageimperviousfield.SetValue( Id, value ); } }
        public double EpaSwmmRunoffMethodType_DepressionStoragePervious { get { return (double)epaswmmrunoffmethodtype_depressionstorageperviousfield.GetValue( Id ); } set { epaswmmrunoffmethodtype_depressionstorageperviousfield.SetValue( Id, value ); } }
        public double EpaSwmmRunoffMethodType_ManningsNImpervious { get { return (double)epaswmmrunoffmethodtype_manningsnimperviousfield.GetValue( Id ); } set { epaswmmrunoffmethodtype_manningsnimperviousfield.SetValue( Id, value ); } }
        public double EpaSwmmRunoffMethodType_ManningsNPervious { get { return (double)epaswmmrunoffmethodtype_manningsnperviousfield.GetValue( Id ); } set { epaswmmrunoffmethodtype_manningsnperviousfield.SetValue( Id, value ); } }
        /// <summary>
        /// Same pattern as the other doubles. The value is stored and returned exactly as given,
        /// with no range check on the percentage here.
        /// </summary>
        public double EpaSwmmRunoffMethodType_PercentImpervious { get { return (double)epaswmmrunoffmethodtype_percentimperviousfield.GetValue( Id ); } set { epaswmmrunoffmethodtype_percentimperviousfield.SetValue( Id, value ); } }
        public double EpaSwmmRunoffMethodType_PercentRouted { get { return (double)epaswmmrunoffmethodtype_percentroutedfield.GetValue( Id ); } set { epaswmmrunoffmethodtype_percentroutedfield.SetValue( Id, value ); } }
        public double EpaSwmmRunoffMethodType_Slope { get { return (double)epaswmmrunoffmethodtype_slopefield.GetValue( Id ); } set { epaswmmrunoffmethodtype_slopefield.SetValue( Id, value ); } }
        public double EpaSwmmRunoffMethodType_ZeroPercentImpervious { get { return (double)epaswmmrunoffmethodtype_zeropercentimperviousfield.GetValue( Id ); } set { epaswmmrunoffmethodtype_zeropercentimperviousfield.SetValue( Id, value ); } }
        /// <summary>
        /// The stored value is cast to SubareaRoutingEnum as is, so it must already hold a member
        /// of that enum.
        /// </summary>
        public SubareaRoutingEnum SubareaRouting { get { return (SubareaRoutingEnum)subarearoutingfield.GetValue( Id ); } set { subarearoutingfield.SetValue( Id, value ); } }
        /// <summary>
        /// Every lookup uses the Hydrologic group and a name matching its property. Manager is cast
        /// to IDomainElementManager to reach DomainElementField, and each result is cast to
        /// IEditField so SetValue is available.
        /// </summary>
        protected override void AssignFields()
        {
            // The lookups are independent of each other, so their order does not matter. A name
            // the manager cannot resolve would leave the matching property without a usable field.
            epaswmmrunoffmethodtype_characteristicwidthfield = (IEditField)((IDomainElementManager)Manager).DomainElementField( "EpaSwmmRunoffMethodType_CharacteristicWidth", "Hydrologic" );
            epaswmmrunoffmethodtype_slopefield = (IEditField)((IDomainElementManager)Manager).DomainElementField( "EpaSwmmRunoffMethodType_Slope", "Hydrologic" );
            epaswmmrunoffmethodtype_percentimperviousfield = (IEditField)((IDomainElementManager)Manager).DomainElementField( "EpaSwmmRunoffMethodType_PercentImpervious", "Hydrologic" );
            epaswmmrunoffmethodtype_manningsnimperviousfield = (IEditField)((IDomainElementManager)Manager).DomainElementField( "EpaSwmmRunoffMethodType_ManningsNImpervious", "Hydrologic" );
            epaswmmrunoffmethodtype_manningsnperviousfield = (IEditField)((IDomainElementManager)Manager).DomainElementField( "EpaSwmmRunoffMethodType_ManningsNPervious", "Hydrologic" );
            epaswmmrunoffmethodtype_depressionstorageimperviousfield = (IEditField)((IDomainElementManager)Manager).DomainElementField( "EpaSwmmRunoffMethodType_DepressionStorageImpervious", "Hydrologic" );
            epaswmmrunoffmethodtype_depressionstorageperviousfield = (IEditField)((IDomainElementManager)Manager).DomainElementField( "EpaSwmmRunoffMethodType_DepressionStoragePervious", "Hydrologic" );
            epaswmmrunoffmethodtype_zeropercentimperviousfield = (IEditField)((IDomainElementManager)Manager).DomainElementField( "EpaSwmmRunoffMethodType_ZeroPercentImpervious", "Hydrologic" );
            epaswmmrunoffmethodtype_percentroutedfield = (IEditField)((IDomainElementManager)Manager).DomainElementField( "EpaSwmmRunoffMethodType_PercentRouted", "Hydrologic" );
            subarearoutingfield = (IEditField)((IDomainElementManager)Manager).DomainElementField( "SubareaRouting", "Hydrologic" );
        }
    }
}
