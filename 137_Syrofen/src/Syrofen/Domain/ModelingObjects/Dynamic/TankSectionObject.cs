/*
 * Represents the tank-section variants of an element with the same base-plus-subclass pattern as
 * the other type objects here. An abstract base stores manager, enumerated member and Id and calls
 * AssignFields, and each subclass binds its own field objects. Four variants (circular,
 * depth–area, non-circular, variable-area) bind nothing. Only the volume-function variant exposes
 * values: three doubles (coefficient, exponent, constant), read and written per Id through fields
 * looked up in the "Physical" category.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    /// <summary>
    /// Base for all tank-section variants; it only keeps what each subclass needs to find and use
    /// its fields.
    /// </summary>
    public abstract class TankSectionObject
    {
        private IModelingElementManager manager;
        private IEnumeratedMember member;
        /// <summary>
        /// -1 until the constructor stores the real id; every property reads and writes under this
        /// key.
        /// </summary>
        private int id = -1;

        public TankSectionObject(IModelingElementManager manager, IEnumeratedMember member, int id)
        {
            this.member = member;
            this.id = id;
            this.manager = manager;
            // Runs the subclass override before the subclass constructor body, so it depends on
            // manager being set on the line above. The subclass constructors then call
            // AssignFields a second time.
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
        /// <summary>
        /// Binds the variant's field objects. It runs twice per object, so it must give the same
        /// result when repeated.
        /// </summary>
        protected abstract void AssignFields();
    }

    /// <summary>
    /// No fields: the variant is identified by its type alone, and its AssignFields does nothing.
    /// </summary>
    public class TankSectionObject_CircularTankSectionType : TankSectionObject
    {
        public TankSectionObject_CircularTankSectionType(IDomainElementManager manager, IEnumeratedMember member, int id)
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
    public class TankSectionObject_DepthAreaTankSectionType : TankSectionObject
    {
        public TankSectionObject_DepthAreaTankSectionType(IDomainElementManager manager, IEnumeratedMember member, int id)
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
    public class TankSectionObject_NonCircularTankSectionType : TankSectionObject
    {
        public TankSectionObject_NonCircularTankSectionType(IDomainElementManager manager, IEnumeratedMember member, int id)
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
    public class TankSectionObject_VariableAreaTankSectionType : TankSectionObject
    {
        public TankSectionObject_VariableAreaTankSectionType(IDomainElementManager manager, IEnumeratedMember member, int id)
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
    /// <summary>
    /// The only tank-section variant with values; all three properties unbox, so each stored value
    /// must be a boxed double.
    /// </summary>
    public class TankSectionObject_VolumeFunctionTankSectionType : TankSectionObject
    {
        public TankSectionObject_VolumeFunctionTankSectionType(IDomainElementManager manager, IEnumeratedMember member, int id)
            : base(manager, member, id)
        {
            AssignFields();
        }

        #region Computed Properties

		/// <summary>
		/// Bound in AssignFields; all reads and writes for this property use this element's Id as
		/// the key.
		/// </summary>
		private IEditField volumefunctiontanksectiontype_coefficientfield;
        public double VolumeFunctionTankSectionType_Coefficient
        {
            get
            {
                return (double)volumefunctiontanksectiontype_coefficientfield.GetValue(Id);
            }
            set
            {
                volumefunctiontanksectiontype_coefficientfield.SetValue(Id, value);
            }
        }

		private IEditField volumefunctiontanksectiontype_constantfield;
        public double VolumeFunctionTankSectionType_Constant
        {
            get
            {
                return (double)volumefunctiontanksectiontype_constantfield.GetValue(Id);
            }
            set
            {
                volumefunctiontanksectiontype_constantfield.SetValue(Id, value);
            }
        }

		private IEditField volumefunctiontanksectiontype_exponentfield;
        public double VolumeFunctionTankSectionType_Exponent
        {
            get
            {
                return (double)volumefunctiontanksectiontype_exponentfield.GetValue(Id);
            }
            set
            {
                volumefunctiontanksectiontype_exponentfield.SetValue(Id, value);
            }
        } 

        #endregion

        protected override void AssignFields()
        {
          // Each lookup casts the IField returned by DomainElementField to IEditField so that the
          // property can be written. The cast to IDomainElementManager holds because the
          // constructor only accepts that type.
          volumefunctiontanksectiontype_coefficientfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("VolumeFunctionTankSectionType_Coefficient", "Physical"); 
          volumefunctiontanksectiontype_exponentfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("VolumeFunctionTankSectionType_Exponent", "Physical"); 
          volumefunctiontanksectiontype_constantfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("VolumeFunctionTankSectionType_Constant", "Physical"); 

        }

    }
}
