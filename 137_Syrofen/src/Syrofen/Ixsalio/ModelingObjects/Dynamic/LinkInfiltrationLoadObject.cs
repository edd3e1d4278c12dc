/*
 * Gives typed access to one link's infiltration load settings, with one concrete class for each
 * load method. The abstract base keeps the element manager, the enumerated member that picked the
 * method, and the element Id. Each subclass resolves its own edit fields from the
 * "InfiltrationAndInflow" category in AssignFields, and its properties then read and write those
 * fields for that Id. The link-length variant resolves no fields and exposes no properties.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	/// <summary>
	/// Holds the values shared by all load variants and requires each subclass to resolve its
	/// fields in AssignFields.
	/// </summary>
	public abstract class LinkInfiltrationLoadObject
	{
		#region Fields
		private IModelingElementManager manager;
		private IEnumeratedMember member;
		#endregion 

		#region Constructor
		public LinkInfiltrationLoadObject(IModelingElementManager manager, IEnumeratedMember member, int id)
		{
			this.member = member;
			this.id = id;
			this.manager = manager;
			// The call dispatches to the subclass override while the base constructor is still
			// running, so the override can use Manager and Id, which are set just before it, but
			// not any state that the subclass constructor body sets.
			AssignFields();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Starts at -1 and is replaced by the constructor argument before AssignFields runs.
		/// </summary>
		private int id = -1;
		public int Id
		{
			get
			{
				return id;
			}
		}
		protected IModelingElementManager Manager
		{
			get
			{
				return this.manager;
			}
		}
		protected IEnumeratedMember Member
		{
			get
			{
				return this.member;
			}
		}
		#endregion
		#region Methods
		protected abstract void AssignFields();
		#endregion
	}
	/// <summary>
	/// Exposes the infiltration unit count as a double for the count-based method.
	/// </summary>
	public class LinkInfiltrationLoadObject_CountBasedType : LinkInfiltrationLoadObject
	{
		#region Fields
		private IEditField m_CountBasedType_InfiltrationUnitCountField;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="LinkInfiltrationLoadObject_CountBasedType"/> class.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <param name="member">The member.</param>
		/// <param name="id">The id.</param>
		public LinkInfiltrationLoadObject_CountBasedType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			// The base constructor has already called this override once; calling it again fetches
			// the same field and assigns it again.
			AssignFields();
		}
		#endregion
	
		#region Properties
		public double CountBasedType_InfiltrationUnitCount
		{
			get
			{
				// The getter casts the stored value directly to double, so the field must hold a
				// boxed double.
				return (double)this.m_CountBasedType_InfiltrationUnitCountField.GetValue(this.Id);
			}
			set
			{
				this.m_CountBasedType_InfiltrationUnitCountField.SetValue(this.Id, value);
			}
		}
		#endregion

		#region Methods
		protected override void AssignFields()
		{
			// The manager comes in as IDomainElementManager and is stored as
			// IModelingElementManager, so it is cast back here to reach DomainElementField.
			this.m_CountBasedType_InfiltrationUnitCountField = (IEditField)((IDomainElementManager)this.Manager).DomainElementField("InfCountBasedType_InfiltrationUnitNumber", "InfiltrationAndInflow");
		}
		#endregion
	}
	/// <summary>
	/// Exposes the infiltration hydrograph curve, which is stored as a collection list manager and
	/// not as a scalar value.
	/// </summary>
	public class LinkInfiltrationLoadObject_HydrographType : LinkInfiltrationLoadObject
	{
		#region Fields
		private IEditField m_InfiltrationHydrographCurve;
		#endregion
		
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="LinkInfiltrationLoadObject_HydrographType"/> class.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <param name="member">The member.</param>
		/// <param name="id">The id.</param>
		public LinkInfiltrationLoadObject_HydrographType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}
		#endregion
	
		#region Properties
		public ICollectionFieldListManager InfiltrationHydrographCurve
		{
			get
			{
				return (ICollectionFieldListManager)this.m_InfiltrationHydrographCurve.GetValue(base.Id);
			}
			set
			{
				this.m_InfiltrationHydrographCurve.SetValue(this.Id, value);
			}
		}
		#endregion
		#region Methods
		protected override void AssignFields()
		{
			this.m_InfiltrationHydrographCurve = (IEditField)((IDomainElementManager)this.Manager).DomainElementField("infHydrographCurve", "InfiltrationAndInflow");
		}
		#endregion
	}
	/// <summary>
	/// Resolves no fields, so this variant carries only the manager, member and Id from the base
	/// class.
	/// </summary>
	public class LinkInfiltrationLoadObject_LinkLengthType : LinkInfiltrationLoadObject
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="LinkInfiltrationLoadObject_LinkLengthType"/> class.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <param name="member">The member.</param>
		/// <param name="id">The id.</param>
		public LinkInfiltrationLoadObject_LinkLengthType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}
		#endregion
		#region Methods
		protected override void AssignFields()
		{
		}
		#endregion
	}
	/// <summary>
	/// Exposes a base flow and a pattern value, both read as doubles, for the pattern-based method.
	/// </summary>
	public class LinkInfiltrationLoadObject_PatternType : LinkInfiltrationLoadObject
	{
		#region Fields
		private IEditField m_PatternType_InfiltrationBaseFlowField;
		private IEditField m_PatternType_InfiltrationPatternField;
		#endregion
		
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="LinkInfiltrationLoadObject_PatternType"/> class.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <param name="member">The member.</param>
		/// <param name="id">The id.</param>
		public LinkInfiltrationLoadObject_PatternType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}
		#endregion
	
		#region Properties
		public double PatternType_InfiltrationBaseFlow
		{
			get
			{
				return (double)this.m_PatternType_InfiltrationBaseFlowField.GetValue(this.Id);
			}
			set
			{
				this.m_PatternType_InfiltrationBaseFlowField.SetValue(this.Id, value);
			}
		}

		public double PatternType_InfiltrationPattern
		{
			get
			{
				return (double)this.m_PatternType_InfiltrationPatternField.GetValue(this.Id);
			}
			set
			{
				this.m_PatternType_InfiltrationPatternField.SetValue(this.Id, value);
			}
		}
		#endregion
		#region Methods
		protected override void AssignFields()
		{
			// Both fields come from the same category and are looked up by their
			// "InfPatternLoadType_" names.
			this.m_PatternType_InfiltrationBaseFlowField = (IEditField)((IDomainElementManager)this.Manager).DomainElementField("InfPatternLoadType_infBaseFlow", "InfiltrationAndInflow");
			this.m_PatternType_InfiltrationPatternField = (IEditField)((IDomainElementManager)this.Manager).DomainElementField("InfPatternLoadType_infPattern", "InfiltrationAndInflow");
		}
		#endregion
	}
}
