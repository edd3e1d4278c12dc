/*
 * Wraps boundary condition types as objects whose properties read and write per-element values
 * through fields looked up from a domain element manager. The abstract base stores the manager,
 * the enumerated type member and the element id, then calls AssignFields, which each subclass
 * overrides to fetch its fields by name under "BoundaryCondition". Property getters and setters
 * pass Id to the field's GetValue and SetValue. The normal and free outfall types fetch no fields.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    using Syrofen.Support.Support;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Any type of Boundary Condition (BC)
    /// </summary>
    public abstract class BoundaryConditionTypeObject
    {
        private IModelingElementManager manager;
        private IEnumeratedMember member;
        /// <summary>
        /// The -1 default is replaced by the constructor argument before any field is read.
        /// </summary>
        private int id = -1;

        /// <summary>
        /// Assigns all BC type fields.  Intended for internal use only.
        /// </summary>
        protected abstract void AssignFields();

        #region Constructor

        /// <summary>
        /// base constructor
        /// </summary>
        /// <param name="manager">The BC manager</param>
        /// <param name="member">The BC type member</param>
        /// <param name="id">The BC type ID</param>
        public BoundaryConditionTypeObject(IModelingElementManager manager, IEnumeratedMember member, int id)
        {
            // The three values are stored before AssignFields runs. Overrides run at that point,
            // before the derived constructor body, and may use Manager, Member and Id but nothing
            // the derived constructor sets.
            this.member = member;
            this.id = id;
            this.manager = manager;

            AssignFields();
        }
        #endregion

        #region Public Properties

        public int Id { get { return id; } }

        #endregion

        #region Protected Properties
        /// <summary>
        /// Typed as IModelingElementManager, but the subclasses cast it to IDomainElementManager.
        /// Their constructors only accept that type, so the cast succeeds for them.
        /// </summary>
        protected IModelingElementManager Manager
        {
            get { return manager; }
        }
        protected IEnumeratedMember Member
        {
            get { return member; }
        }
        #endregion        
    }
    /// <summary>
    /// BoundaryConditionType_BoundaryElementTypeObject
    /// </summary>
    public class BoundaryConditionTypeObject_BoundaryElementType : BoundaryConditionTypeObject
    {
        /// <summary>
        /// Editable field holding the element id; it is set by AssignFields.
        /// </summary>
        private IEditField boundaryelementtype_elementidfield;

        #region Constructor
        public BoundaryConditionTypeObject_BoundaryElementType(IDomainElementManager manager, IEnumeratedMember member, int id)
            : base(manager, member, id)
        {
            AssignFields();
        }
        #endregion


        #region Properties

        public int BoundaryElementType_ElementID
        {
            get
            {
                // A null stored value is reported as 0, so an unset element id and an id of 0 look
                // the same to callers.
                if (boundaryelementtype_elementidfield.GetValue(Id) == null)
                {
                    return 0;
                }
                else
                {
                    return (int)boundaryelementtype_elementidfield.GetValue(Id);
                }
            }
            set { boundaryelementtype_elementidfield.SetValue(Id, value); }
        }




        #endregion

        #region Protected Methods
        protected override void AssignFields()
        {
            boundaryelementtype_elementidfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
        }
        #endregion
    }


    /// <summary>
    /// BoundaryConditionType_BoundaryNormalTypeObject
    /// </summary>
    public class BoundaryConditionTypeObject_BoundaryNormalType : BoundaryConditionTypeObject
    {
        #region Constructor
        public BoundaryConditionTypeObject_BoundaryNormalType(IDomainElementManager manager, IEnumeratedMember member, int id)
            : base(manager, member, id)
        {

            AssignFields();
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// The normal type has no fields of its own, so there is nothing to assign.
        /// </summary>
        protected override void AssignFields()
        {

        }
        #endregion

    }

    /// <summary>
    /// Tidal Type - Cyclic time elevation curve
    /// </summary>
    public class BoundaryConditionTypeObject_BoundaryTidalType : BoundaryConditionTypeObject
    {
        /// <summary>
        /// The count is read-only (IField) while the curve itself is editable (IEditField); both
        /// are fetched in AssignFields.
        /// </summary>
        private IField cyclictimeelevationcurvecountfield;
        private IEditField cyclictimeelevationcurvefield;

        #region Constructor
        public BoundaryConditionTypeObject_BoundaryTidalType(IDomainElementManager manager, IEnumeratedMember member, int id)
            : base(manager, member, id)
        {

            AssignFields();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Cyclic Time Elevation Curve
        /// </summary>
        public ICollectionFieldListManager CyclicTimeElevationCurve
        {
            get { return (ICollectionFieldListManager)cyclictimeelevationcurvefield.GetValue(Id); }
            set { cyclictimeelevationcurvefield.SetValue(Id, value); }
        }

        /// <summary>
        /// Count Cyclic Time Elevation Curve
        /// </summary>
        public int CyclicTimeElevationCurveCount
        {
            // Unboxes the stored value without a null check, unlike BoundaryElementType_ElementID,
            // so the field must hold a boxed int or the cast throws.
            get { return (int)cyclictimeelevationcurvecountfield.GetValue(Id); }
        }

        #endregion

        #region Protected Methods
        protected override void AssignFields()
        {
            //Cyclic Time Elevation Curve
            cyclictimeelevationcurvefield = (IEditField)((IDomainElementManager)Manager).DomainElementField("CyclicTimeElevationCurve", "BoundaryCondition");
            cyclictimeelevationcurvecountfield = ((IDomainElementManager)Manager).DomainElementField("CyclicTimeElevationCurveCount", "BoundaryCondition");
        }
        #endregion
    }


    /// <summary>
    /// Elevation Flow Curve Type
    /// </summary>
    public class BoundaryConditionTypeObject_ElevationFlowCurveType : BoundaryConditionTypeObject
    {
        /// <summary>
        /// Read-only count field and editable list field for the elevation-flow curve, both set by
        /// AssignFields.
        /// </summary>
        private IField elevationflowcurvelistcountfield;
        private IEditField elevationflowcurvelistfield;

        #region Constructor
        public BoundaryConditionTypeObject_ElevationFlowCurveType(IDomainElementManager manager, IEnumeratedMember member, int id)
            : base(manager, member, id)
        {

            AssignFields();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Elevation Flow Curve List
        /// </summary>
        public ICollectionFieldListManager ElevationFlowCurveList
        {
            get { return (ICollectionFieldListManager)elevationflowcurvelistfield.GetValue(Id); }
            set { elevationflowcurvelistfield.SetValue(Id, value); }
        }

        /// <summary>
        /// Count Elevation Flow Curve List
        /// </summary>
        public int ElevationFlowCurveListCount
        {
            // Same as the other count properties: the value must be a boxed int, because a null or
            // another type makes the unboxing cast throw.
            get { return (int)elevationflowcurvelistcountfield.GetValue(Id); }
        }

        #endregion

        #region Protected Methods
        protected override void AssignFields()
        {

            //Elevation Flow Curve List
            elevationflowcurvelistfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("ElevationFlowCurveList", "BoundaryCondition");
            elevationflowcurvelistcountfield = ((IDomainElementManager)Manager).DomainElementField("ElevationFlowCurveListCount", "BoundaryCondition");
        }
        #endregion
    }

    /// <summary>
    /// BoundaryConditionType_FreeOutfallTypeObject
    /// </summary>
    public class BoundaryConditionTypeObject_FreeOutfallType : BoundaryConditionTypeObject
    {
        #region Constructor
        public BoundaryConditionTypeObject_FreeOutfallType(IDomainElementManager manager, IEnumeratedMember member, int id)
            : base(manager, member, id)
        {

            AssignFields();
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// The free outfall type stores no fields, so the override is left empty.
        /// </summary>
        protected override void AssignFields()
        {
        }
        #endregion
    }

    /// <summary>
    /// Time Elevation Curve Type
    /// </summary>
    public class BoundaryConditionTypeObject_TimeElevationType : BoundaryConditionTypeObject
    {
        /// <summary>
        /// Read-only count field and editable curve field for the time-elevation curve, both set by
        /// AssignFields.
        /// </summary>
        private IField timeelevationcurvecountfield;
        private IEditField timeelevationcurvefield;


        #region Constructor
        public BoundaryConditionTypeObject_TimeElevationType(IDomainElementManager manager, IEnumeratedMember member, int id)
            : base(manager, member, id)
        {

            AssignFields();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Time Elevation Curve
        /// </summary>
        public ICollectionFieldListManager TimeElevationCurve
        {
            get { return (ICollectionFieldListManager)timeelevationcurvefield.GetValue(Id); }
            set { timeelevationcurvefield.SetValue(Id, value); }
        }

        /// <summary>
        /// Count Time Elevation Curve
        /// </summary>
        public int TimeElevationCurveCount
        {
            // Unboxes directly, so the count field must return a boxed int for this element.
            get { return (int)timeelevationcurvecountfield.GetValue(Id); }
        }
        #endregion                

        #region Protected Methods
        protected override void AssignFields()
        {
            //Time Elevation Curve
            timeelevationcurvefield = (IEditField)((IDomainElementManager)Manager).DomainElementField("TimeElevationCurve", "BoundaryCondition");
            timeelevationcurvecountfield = ((IDomainElementManager)Manager).DomainElementField("TimeElevationCurveCount", "BoundaryCondition");
        }
        #endregion
    }
}
