/*
 * Represents the unit-hydrograph method variants of an element with the same base-plus-subclass
 * pattern as the other type objects. The abstract base stores manager, enumerated member and Id
 * and calls AssignFields, and each subclass binds its fields through the manager in the
 * "Hydrologic" category. The generic variant exposes a curve list, its count and a convolution
 * time step. The RTK variant stores one integer documented as an RTKSetElement ID, and the SCS
 * variant has no fields.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    public abstract class UnitHydrographMethodTypeObject
    {
        private IModelingElementManager manager;
        private IEnumeratedMember member;
        private int id = -1;

        public UnitHydrographMethodTypeObject(IModelingElementManager manager, IEnumeratedMember member, int id)
        {
            this.member = member;
            this.id = id;
            this.manager = manager;
            // Calls the subclass override before the subclass constructor body, with manager,
            // member and id already set; each subclass constructor then repeats the call.
            AssignFields();
        }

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
                return manager;
            }
        }

        protected IEnumeratedMember Member
        {
            get
            {
                return member;
            }
        }

        #region Computed Properties

        #endregion
        protected abstract void AssignFields();
    }

    /// <summary>
    /// Holds the curve as a collection field list plus a read-only count, alongside one double time
    /// step.
    /// </summary>
    public class UnitHydrographMethodTypeObject_GenericUnitHydrographType : UnitHydrographMethodTypeObject
    {
        public UnitHydrographMethodTypeObject_GenericUnitHydrographType(IDomainElementManager manager, IEnumeratedMember member, int id)
            : base(manager, member, id)
        {
            AssignFields();
        }

        #region Computed Properties

        public ICollectionFieldListManager GenericUnitHydrographCurve
        {
            get
            {
                return (ICollectionFieldListManager)genericunithydrographcurvefield.GetValue(Id);
            }
            set
            {
                genericunithydrographcurvefield.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Read-only because the count field is a plain IField; it reports what that field stores
        /// for this Id.
        /// </summary>
        public int GenericUnitHydrographCurveCount
        {
            get
            {
                return (int)genericunithydrographcurvecountfield.GetValue(Id);
            }
        }

		private IEditField genericunithydrographtype_convolutiontimestepfield;
        public double GenericUnitHydrographType_ConvolutionTimeStep
        {
            get
            {
                return (double)genericunithydrographtype_convolutiontimestepfield.GetValue(Id);
            }
            set
            {
                genericunithydrographtype_convolutiontimestepfield.SetValue(Id, value);
            }
        } 

        #endregion

        IField genericunithydrographcurvecountfield;
        IEditField genericunithydrographcurvefield;
        protected override void AssignFields()
        {
          // The time step and curve fields are cast to IEditField so their setters work; the count
          // field is kept as an IField.
          genericunithydrographtype_convolutiontimestepfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("GenericUnitHydrographType_ConvolutionTimeStep", "Hydrologic");
          genericunithydrographcurvefield = (IEditField)((IDomainElementManager)Manager).DomainElementField("GenericUnitHydrographCurve", "Hydrologic");
          genericunithydrographcurvecountfield = ((IDomainElementManager)Manager).DomainElementField("GenericUnitHydrographCurveCount", "Hydrologic");
        }

    }
	public class UnitHydrographMethodTypeObject_RTKUnitHydrographType : UnitHydrographMethodTypeObject
	{
		public UnitHydrographMethodTypeObject_RTKUnitHydrographType(IDomainElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		#region Computed Properties

		private IEditField rtkunithydrographtype_rtksetidfield;

		/// <summary>
		/// Gets or sets an RTKSetElement ID
		/// </summary>
		public int RTKUnitHydrographType_RTKSetID
		{
			get
			{
				// A null stored value reads as 0 instead of failing the unboxing; otherwise the
				// value must be a boxed int. GetValue is called twice, once for the check and once
				// for the result.
				if (rtkunithydrographtype_rtksetidfield.GetValue(Id) == null)
				{
					return 0;
				}

				return (int)rtkunithydrographtype_rtksetidfield.GetValue(Id);
			}
			set
			{
				rtkunithydrographtype_rtksetidfield.SetValue(Id, value);
			}
		} 

		#endregion

		protected override void AssignFields()
		{
			rtkunithydrographtype_rtksetidfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("RTKUnitHydrographType_RTKSetID", "Hydrologic"); 

		}

	}
    /// <summary>
    /// No fields: the variant is identified by its type alone.
    /// </summary>
    public class UnitHydrographMethodTypeObject_ScsUnitHydrographType : UnitHydrographMethodTypeObject
    {
        public UnitHydrographMethodTypeObject_ScsUnitHydrographType(IDomainElementManager manager, IEnumeratedMember member, int id)
            : base(manager, member, id)
        {
            AssignFields();
        }
        #region Computed Properties

        #endregion

        protected override void AssignFields()
        {
        }

    }
}
