/*
 * Binds inlet parameters for one element id, with one subclass for each inlet type. The abstract
 * base stores the manager, member and id, then calls the virtual AssignFields. Each subclass
 * constructor calls AssignFields again, so the lookups through DomainElementField run twice. Each
 * property reads or writes its field's value for Id.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
	public abstract class InletTypeObject {

		protected abstract void AssignFields();
		/// <summary>
		/// The id is -1 only until the constructor assigns it. AssignFields runs after all three
		/// members are set.
		/// </summary>
		private int id = -1;
		private IModelingElementManager manager;
		private IEnumeratedMember member;

		public InletTypeObject(IModelingElementManager manager, IEnumeratedMember member, int id) {
				this.member = member;
				this.id = id;
				this.manager = manager;
				AssignFields();
		}

		public int Id { get { return id; } }

		protected IModelingElementManager Manager { get { return manager; } }

		protected IEnumeratedMember Member { get { return member; } }
	}

	public class InletTypeObject_FullCaptureType: InletTypeObject {

		/// <summary>
		/// The full capture type binds no fields, so it exposes only Id.
		/// </summary>
		public InletTypeObject_FullCaptureType( IDomainElementManager manager, IEnumeratedMember member, int id ) : base( manager, member, id ) { AssignFields(); }

		protected override void AssignFields() {
		}
	} // Close Class

	public class InletTypeObject_HydrologicRatingCurveType: InletTypeObject {

		/// <summary>
		/// The count field is a read-only IField, so its property has a getter only.
		/// </summary>
		private IField hydologicratingcurvelistitemcountfield;
		private IEditField hydologicratingcurvelistitemfield;

		public InletTypeObject_HydrologicRatingCurveType( IDomainElementManager manager, IEnumeratedMember member, int id ) : base( manager, member, id ) { AssignFields(); }

		/// <summary>
		/// The value is handled as an ICollectionFieldListManager. The getter casts whatever the
		/// field holds for Id to that type.
		/// </summary>
		public ICollectionFieldListManager HydologicRatingCurveListItem {
			set { hydologicratingcurvelistitemfield.SetValue( this.Id, value ); }
			get { return ( ICollectionFieldListManager ) hydologicratingcurvelistitemfield.GetValue( this.Id ); }
		}
		public int HydologicRatingCurveListItemCount {
			// The count is unboxed to int, so a null or non-int value throws.
			get { return ( int ) hydologicratingcurvelistitemcountfield.GetValue( this.Id ); }
		}
		protected override void AssignFields() {
			// Both rating-curve fields are resolved in "Physical" under the spelling "Hydologic"
			// used throughout.
			hydologicratingcurvelistitemfield = ( IEditField ) ( ( IDomainElementManager ) this.Manager).DomainElementField( "HydologicRatingCurveListItem", "Physical" );
			hydologicratingcurvelistitemcountfield = ( ( IDomainElementManager ) this.Manager).DomainElementField( "HydologicRatingCurveListItemCount", "Physical" );
		}
	} // Close Class

	public class InletTypeObject_MaximumCapacityType: InletTypeObject {

		private IEditField maximumcapacitytype_maximuminflowfield;

		public InletTypeObject_MaximumCapacityType( IDomainElementManager manager, IEnumeratedMember member, int id ) : base( manager, member, id ) { AssignFields(); }

		/// <summary>
		/// The maximum inflow is read and written as a double for this Id, through
		/// "MaximumCapacityType_MaximumInflow" in "Physical".
		/// </summary>
		public double MaximumCapacityType_MaximumInflow {
			set { maximumcapacitytype_maximuminflowfield.SetValue( this.Id, value ); }
			get { return ( double ) maximumcapacitytype_maximuminflowfield.GetValue( this.Id ); }
		}
		protected override void AssignFields() {
			maximumcapacitytype_maximuminflowfield = ( IEditField ) ( ( IDomainElementManager ) this.Manager).DomainElementField( "MaximumCapacityType_MaximumInflow", "Physical" );
		}
	} // Close Class

} // Close NameSpace
