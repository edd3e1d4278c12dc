/*
 * Binds head loss parameters for one element id, with one subclass for each method type. The
 * abstract base stores the manager, enumerated member and id, then calls the virtual AssignFields.
 * In each subclass that call resolves IEditField objects through DomainElementField on the
 * manager. The subclass's double properties then read and write its value for Id. Each subclass
 * constructor calls AssignFields again after the base constructor, so the lookups run twice, and
 * the second one overwrites the same members.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic {
	public abstract class HeadlossMethodTypeObject {

		protected abstract void AssignFields();
		/// <summary>
		/// The id is -1 only until the constructor assigns the passed value.
		/// </summary>
		private int id = -1;
		private IModelingElementManager manager;
		private IEnumeratedMember member;

		/// <summary>
		/// Manager, member and id are stored before AssignFields runs, so an override can already
		/// use Manager and Id.
		/// </summary>
		public HeadlossMethodTypeObject(IModelingElementManager manager, IEnumeratedMember member, int id) {
				this.member = member;
				this.id = id;
				this.manager = manager;
				AssignFields();
		}

		public int Id { get { return id; } }

		protected IModelingElementManager Manager { get { return manager; } }

		protected IEnumeratedMember Member { get { return member; } }
	}

	public class HeadlossMethodTypeObject_AbsoluteHeadlossTypeType: HeadlossMethodTypeObject {

		private IEditField absoluteheadlosstypetype_absoluteheadlossfield;

		public HeadlossMethodTypeObject_AbsoluteHeadlossTypeType( IDomainElementManager manager, IEnumeratedMember member, int id ) : base( manager, member, id ) { AssignFields(); }

		/// <summary>
		/// The getter unboxes the stored value. A null value, or one that is not a boxed double,
		/// throws.
		/// </summary>
		public double AbsoluteHeadlossTypeType_AbsoluteHeadloss {
			set { absoluteheadlosstypetype_absoluteheadlossfield.SetValue( this.Id, value ); }
			get { return ( double ) absoluteheadlosstypetype_absoluteheadlossfield.GetValue( this.Id ); }
		}
		protected override void AssignFields() { 
			// The cast to IDomainElementManager holds because this subclass's constructor only
			// accepts an IDomainElementManager. The field name is "AbsoluteType_AbsoluteHeadloss"
			// in group "Headloss".
			absoluteheadlosstypetype_absoluteheadlossfield = ( IEditField ) ( ( IDomainElementManager ) this.Manager).DomainElementField( "AbsoluteType_AbsoluteHeadloss", "Headloss" );
		}
	} // Close Class

	public class HeadlossMethodTypeObject_GenericHeadlossTypeType: HeadlossMethodTypeObject {

		private IEditField genericheadlosstypetype_downstreamcoefficientfield;
		private IEditField genericheadlosstypetype_upstreamcoefficientfield;

		public HeadlossMethodTypeObject_GenericHeadlossTypeType( IDomainElementManager manager, IEnumeratedMember member, int id ) : base( manager, member, id ) { AssignFields(); }

		public double GenericHeadlossTypeType_DownstreamCoefficient {
			set { genericheadlosstypetype_downstreamcoefficientfield.SetValue( this.Id, value ); }
			get { return ( double ) genericheadlosstypetype_downstreamcoefficientfield.GetValue( this.Id ); }
		}
		public double GenericHeadlossTypeType_UpstreamCoefficient {
			set { genericheadlosstypetype_upstreamcoefficientfield.SetValue( this.Id, value ); }
			get { return ( double ) genericheadlosstypetype_upstreamcoefficientfield.GetValue( this.Id ); }
		}
		protected override void AssignFields() {
			// Both coefficients are resolved in group "Headloss", under the GenericType_ names
			// shown.
			genericheadlosstypetype_downstreamcoefficientfield = ( IEditField ) ( ( IDomainElementManager ) this.Manager).DomainElementField( "GenericType_DownstreamHeadlossCoefficient", "Headloss" );
			genericheadlosstypetype_upstreamcoefficientfield = ( IEditField ) ( ( IDomainElementManager ) this.Manager).DomainElementField( "GenericType_UpstreamHeadlossCoefficient", "Headloss" );
		}
	} // Close Class

	public class HeadlossMethodTypeObject_HEC22HeadlossTypeType: HeadlossMethodTypeObject {

		/// <summary>
		/// The HEC22 method has no parameter fields. Its AssignFields binds nothing, and the object
		/// only carries Id, Manager and Member.
		/// </summary>
		public HeadlossMethodTypeObject_HEC22HeadlossTypeType( IDomainElementManager manager, IEnumeratedMember member, int id ) : base( manager, member, id ) { AssignFields(); }

		protected override void AssignFields() {
		}
	} // Close Class

	public class HeadlossMethodTypeObject_StandardHeadlossType: HeadlossMethodTypeObject {

		private IEditField standardheadlosstype_headlosscoefficientfield;

		public HeadlossMethodTypeObject_StandardHeadlossType( IDomainElementManager manager, IEnumeratedMember member, int id ) : base( manager, member, id ) { AssignFields(); }

		public double StandardHeadlossType_HeadlossCoefficient {
			set { standardheadlosstype_headlosscoefficientfield.SetValue( this.Id, value ); }
			get { return ( double ) standardheadlosstype_headlosscoefficientfield.GetValue( this.Id ); }
		}
		protected override void AssignFields() {
			// This coefficient is resolved in group "Physical", unlike the other head loss
			// parameters, which use "Headloss".
			standardheadlosstype_headlosscoefficientfield = ( IEditField ) ( ( IDomainElementManager ) this.Manager).DomainElementField( "StandardType_StandardHeadlossCoefficient", "Physical" );
		}
	} // Close Class

} // Close NameSpace
