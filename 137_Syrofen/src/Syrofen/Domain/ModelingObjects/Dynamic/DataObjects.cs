/*
 * Wraps one enumerated choice of a cross-section's data type or roughness type as an object that
 * reads and writes that choice's values for a single element id. Two abstract bases keep the
 * manager, enumerated member and id. Each subclass resolves its field handles by name and Physical
 * category in AssignFields, and every property forwards to GetValue(Id) or SetValue(Id, value) on
 * a handle. AssignFields runs twice per object: the base constructor calls it virtually and the
 * subclass constructor calls it again, each time overwriting the handles with fresh lookups. Some
 * lookups use the same name and category as CrossSectionNodeElementManager's lazy properties, so
 * both reach the same field.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    using Syrofen.Support.Support;
    using System.Data.SqlTypes;

#region CxDataTypeObject
    /// <summary>
    /// Base for data type objects. It only stores the context; all value access is in the
    /// subclasses.
    /// </summary>
    public abstract class CxDataTypeObject 
    {
        private IModelingElementManager manager;
        private IEnumeratedMember member;
        /// <summary>
        /// The -1 initializer is always replaced by the constructor argument before any property
        /// can read it.
        /// </summary>
        private int id = -1;

        public CxDataTypeObject(IModelingElementManager manager, IEnumeratedMember member, int id) 
        {
            this.member = member;
            this.id = id;
            this.manager = manager;
            // This virtual call runs the subclass override before the subclass constructor body.
            // Overrides may use Manager, which is set just above, but nothing that the subclass
            // constructor assigns.
            AssignFields();
        }

        /// <summary>
        /// Overrides resolve field handles from Manager and store them. Properties use those
        /// handles without a null check, so if an override leaves one unset, that property throws
        /// NullReferenceException.
        /// </summary>
        protected abstract void AssignFields();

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
    }

    public class CxDataTypeObject_GenericCxType : CxDataTypeObject 
    {

        /// <summary>
        /// The base constructor has already run AssignFields; this second call repeats every lookup
        /// and overwrites the same handles.
        /// </summary>
        public CxDataTypeObject_GenericCxType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id) 
        {
            AssignFields();
        }

        IEditField genericcxlistfield;
        IField genericcxlistcountfield;
        IEditField genericcxtype_cxelevationsmodifierfield;
        IEditField genericcxtype_cxleftbankstationfield;
        IEditField genericcxtype_cxrightbankstationfield;
        IEditField genericcxtype_cxstationsmodifierfield;

        /// <summary>
        /// Returns the collection stored for Id. A null value passes the reference cast as null,
        /// while a value of another type throws InvalidCastException.
        /// </summary>
        public ICollectionFieldListManager GenericCxList 
        {
            get 
            {
                return (ICollectionFieldListManager) genericcxlistfield.GetValue(Id);
            }
            set 
            {
                genericcxlistfield.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Read-only, because the handle is a plain IField. The value must be a boxed int: a null
        /// value throws NullReferenceException on unboxing, and a boxed long, for example, throws
        /// InvalidCastException.
        /// </summary>
        public int GenericCxListCount 
        {
            get 
            {
                return (int) genericcxlistcountfield.GetValue(Id);
            }
        }

        /// <summary>
        /// Unboxing to double needs a boxed double exactly. A stored int such as 3 throws
        /// InvalidCastException rather than converting to 3.0, and the same applies to every double
        /// property in this file.
        /// </summary>
        public double GenericCxType_CxElevationsModifier 
        {
            get 
            {
                return (double) genericcxtype_cxelevationsmodifierfield.GetValue(Id);
            }
            set 
            {
                genericcxtype_cxelevationsmodifierfield.SetValue(Id, value);
            }
        }

        public double GenericCxType_CxLeftBankStation 
        {
            get 
            {
                return (double) genericcxtype_cxleftbankstationfield.GetValue(Id);
            }
            set 
            {
                genericcxtype_cxleftbankstationfield.SetValue(Id, value);
            }
        }

        public double GenericCxType_CxRightBankStation 
        {
            get 
            {
                return (double) genericcxtype_cxrightbankstationfield.GetValue(Id);
            }
            set 
            {
                genericcxtype_cxrightbankstationfield.SetValue(Id, value);
            }
        }

        public double GenericCxType_CxStationsModifier 
        {
            get 
            {
                return (double) genericcxtype_cxstationsmodifierfield.GetValue(Id);
            }
            set 
            {
                genericcxtype_cxstationsmodifierfield.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Uses the same IrregularChannelCollection and Physical pair as
        /// CrossSectionNodeElementManager.GenericCxListField, so the manager and this object edit
        /// one field. The count handle is kept as IField without a cast because it is only read.
        /// </summary>
        protected override void AssignFields() 
        {
            this.genericcxtype_cxleftbankstationfield = (IEditField) ((IDomainElementManager) Manager).DomainElementField("IrregularChannelType_LeftBankStation", "Physical");
            this.genericcxtype_cxrightbankstationfield = (IEditField) ((IDomainElementManager) Manager).DomainElementField("IrregularChannelType_RightBankStation", "Physical");
            this.genericcxtype_cxstationsmodifierfield = (IEditField) ((IDomainElementManager) Manager).DomainElementField("IrregularChannelType_StationsModifier", "Physical");
            this.genericcxtype_cxelevationsmodifierfield = (IEditField) ((IDomainElementManager) Manager).DomainElementField("IrregularChannelType_ElevationsModifier", "Physical");
            this.genericcxlistfield = (IEditField) ((IDomainElementManager) Manager).DomainElementField("IrregularChannelCollection", "Physical");
            this.genericcxlistcountfield = ((IDomainElementManager) Manager).DomainElementField("IrregularChannelCollectionCount", "Physical");
        }
    }

    /// <summary>
    /// Holds bottom width, channel depth, invert elevation and left and right side slopes, each
    /// read and written for Id.
    /// </summary>
    public class CxDataTypeObject_TrapizoidalCxType : CxDataTypeObject 
    {

        public CxDataTypeObject_TrapizoidalCxType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id) 
        {
            // As in the generic subclass, this repeats the lookups that the base constructor
            // already made.
            AssignFields();
        }

        IEditField trapizoidalcxtype_cxbottomwidthfield;
        IEditField trapizoidalcxtype_cxchanneldepthfield;
        IEditField trapizoidalcxtype_cxinvertelevationfield;
        IEditField trapizoidalcxtype_cxleftsideslopefield;
        IEditField trapizoidalcxtype_cxrightsideslopefield;

        public double TrapizoidalCxType_CxBottomWidth 
        {
            get 
            {
                return (double) trapizoidalcxtype_cxbottomwidthfield.GetValue(Id);
            }
            set 
            {
                trapizoidalcxtype_cxbottomwidthfield.SetValue(Id, value);
            }
        }

        public double TrapizoidalCxType_CxChannelDepth 
        {
            get 
            {
                return (double) trapizoidalcxtype_cxchanneldepthfield.GetValue(Id);
            }
            set 
            {
                trapizoidalcxtype_cxchanneldepthfield.SetValue(Id, value);
            }
        }

        public double TrapizoidalCxType_CxInvertElevation
        {
            get 
            {
                return (double) trapizoidalcxtype_cxinvertelevationfield.GetValue(Id);
            }
            set 
            {
                trapizoidalcxtype_cxinvertelevationfield.SetValue(Id, value);
            }
        }

        public double TrapizoidalCxType_CxLeftSideSlope 
        {
            get 
            {
                return (double) trapizoidalcxtype_cxleftsideslopefield.GetValue(Id);
            }
            set 
            {
                trapizoidalcxtype_cxleftsideslopefield.SetValue(Id, value);
            }
        }

        public double TrapizoidalCxType_CxRightSideSlope 
        {
            get 
            {
                return (double) trapizoidalcxtype_cxrightsideslopefield.GetValue(Id);
            }
            set 
            {
                trapizoidalcxtype_cxrightsideslopefield.SetValue(Id, value);
            }
        }

        protected override void AssignFields() 
        {
            this.trapizoidalcxtype_cxchanneldepthfield = (IEditField) ((IDomainElementManager) Manager).DomainElementField("TrapizoidalCxType_CxChannelDepth", "Physical");
            this.trapizoidalcxtype_cxrightsideslopefield = (IEditField) ((IDomainElementManager) Manager).DomainElementField("TrapizoidalCxType_CxRightSideSlope", "Physical");
            this.trapizoidalcxtype_cxleftsideslopefield = (IEditField) ((IDomainElementManager) Manager).DomainElementField("TrapizoidalCxType_CxLeftSideSlope", "Physical");
            // Invert elevation uses the name Physical_InvertElevation rather than a
            // TrapizoidalCxType_ name like the other four handles.
            this.trapizoidalcxtype_cxinvertelevationfield = (IEditField) ((IDomainElementManager) Manager).DomainElementField("Physical_InvertElevation", "Physical");
            this.trapizoidalcxtype_cxbottomwidthfield = (IEditField) ((IDomainElementManager) Manager).DomainElementField("TrapizoidalCxType_CxBottomWidth", "Physical");
        }
    }
#endregion

#region CxPhys_RoughnessTypeObject
    /// <summary>
    /// Base for roughness type objects, built the same way as CxDataTypeObject: it stores manager,
    /// member and id before its constructor calls the virtual AssignFields.
    /// </summary>
    public abstract class CxPhys_RoughnessTypeObject 
    {
        private IModelingElementManager manager;
        private IEnumeratedMember member;
        private int id = -1;

        public CxPhys_RoughnessTypeObject(IModelingElementManager manager, IEnumeratedMember member, int id) 
        {
            this.member = member;
            this.id = id;
            this.manager = manager;
            AssignFields();
        }

        protected abstract void AssignFields();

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
    }

    /// <summary>
    /// Holds three values, left, right and channel, each a separate Physical field read and written
    /// for Id.
    /// </summary>
    public class CxPhys_RoughnessTypeObject_CxPhys_BankChannelType : CxPhys_RoughnessTypeObject 
    {

        public CxPhys_RoughnessTypeObject_CxPhys_BankChannelType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id) 
        {
            AssignFields();
        }

        IEditField cxphys_bankchanneltype_cxphys_chanmannsnfield;
        IEditField cxphys_bankchanneltype_cxphys_leftmannnfield;
        IEditField cxphys_bankchanneltype_cxphys_rightmannnfield;

        public double CxPhys_BankChannelType_CxPhys_ChanMannsN 
        {
            get 
            {
                return (double) cxphys_bankchanneltype_cxphys_chanmannsnfield.GetValue(Id);
            }
            set 
            {
                cxphys_bankchanneltype_cxphys_chanmannsnfield.SetValue(Id, value);
            }
        }

        public double CxPhys_BankChannelType_CxPhys_LeftMannN 
        {
            get 
            {
                return (double) cxphys_bankchanneltype_cxphys_leftmannnfield.GetValue(Id);
            }
            set 
            {
                cxphys_bankchanneltype_cxphys_leftmannnfield.SetValue(Id, value);
            }
        }

        public double CxPhys_BankChannelType_CxPhys_RightMannN 
        {
            get 
            {
                return (double) cxphys_bankchanneltype_cxphys_rightmannnfield.GetValue(Id);
            }
            set 
            {
                cxphys_bankchanneltype_cxphys_rightmannnfield.SetValue(Id, value);
            }
        }

        protected override void AssignFields() 
        {
            this.cxphys_bankchanneltype_cxphys_leftmannnfield = (IEditField) ((IDomainElementManager) Manager).DomainElementField("CxPhys_BankChannelType_CxPhys_LeftMannN", "Physical");
            this.cxphys_bankchanneltype_cxphys_rightmannnfield = (IEditField) ((IDomainElementManager) Manager).DomainElementField("CxPhys_BankChannelType_CxPhys_RightMannN", "Physical");
            this.cxphys_bankchanneltype_cxphys_chanmannsnfield = (IEditField) ((IDomainElementManager) Manager).DomainElementField("CxPhys_BankChannelType_CxPhys_ChanMannsN", "Physical");
        }
    }

    /// <summary>
    /// Declares no fields, so an instance only carries Id, Manager and Member.
    /// </summary>
    public class CxPhys_RoughnessTypeObject_CxPhys_HorizontalSegmentType : CxPhys_RoughnessTypeObject 
    {

        public CxPhys_RoughnessTypeObject_CxPhys_HorizontalSegmentType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id) 
        {
            AssignFields();
        }

        /// <summary>
        /// Nothing to resolve; the override exists because the base method is abstract.
        /// </summary>
        protected override void AssignFields() 
        {
        }
    }

    /// <summary>
    /// Uses RoughnessDepthCurve and its count field; the list has the same name and category as
    /// CrossSectionNodeElementManager.CxPhys_ManningsNDepthListField.
    /// </summary>
    public class CxPhys_RoughnessTypeObject_CxPhys_NdepthType : CxPhys_RoughnessTypeObject 
    {

        public CxPhys_RoughnessTypeObject_CxPhys_NdepthType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id) 
        {
            AssignFields();
        }

        IEditField cxphys_manningsndepthlistfield;
        IField cxphys_manningsndepthlistcountfield;

        public ICollectionFieldListManager CxPhys_ManningsNDepthList 
        {
            get 
            {
                return (ICollectionFieldListManager) cxphys_manningsndepthlistfield.GetValue(Id);
            }
            set 
            {
                cxphys_manningsndepthlistfield.SetValue(Id, value);
            }
        }

        /// <summary>
        /// The count is a separate read-only field, read independently of
        /// CxPhys_ManningsNDepthList, so nothing here keeps the two in step.
        /// </summary>
        public int CxPhys_ManningsNDepthListCount 
        {
            get 
            {
                return (int) cxphys_manningsndepthlistcountfield.GetValue(Id);
            }
        }

        protected override void AssignFields() 
        {
            this.cxphys_manningsndepthlistfield = (IEditField) ((IDomainElementManager) Manager).DomainElementField("RoughnessDepthCurve", "Physical");
            this.cxphys_manningsndepthlistcountfield = ((IDomainElementManager) Manager).DomainElementField("RoughnessDepthCurveCount", "Physical");
        }
    }

    /// <summary>
    /// Uses RoughnessFlowCurve and RoughnessFlowCurveCount; the list matches
    /// CrossSectionNodeElementManager.CxPhys_ManningsNFlowListField.
    /// </summary>
    public class CxPhys_RoughnessTypeObject_CxPhys_NflowType : CxPhys_RoughnessTypeObject 
    {

        public CxPhys_RoughnessTypeObject_CxPhys_NflowType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id) 
        {
            AssignFields();
        }

        IEditField cxphys_manningsnflowlistfield;

        IField cxphys_manningsnflowlistcountfield;

        public ICollectionFieldListManager CxPhys_ManningsNFlowList 
        {
            get 
            {
                return (ICollectionFieldListManager) cxphys_manningsnflowlistfield.GetValue(Id);
            }
            set 
            {
                cxphys_manningsnflowlistfield.SetValue(Id, value);
            }
        }

        public int CxPhys_ManningsNFlowListCount 
        {
            get 
            {
                return (int) cxphys_manningsnflowlistcountfield.GetValue(Id);
            }
        }

        protected override void AssignFields() 
        {
            this.cxphys_manningsnflowlistfield = (IEditField) ((IDomainElementManager) Manager).DomainElementField("RoughnessFlowCurve", "Physical");
            this.cxphys_manningsnflowlistcountfield = ((IDomainElementManager) Manager).DomainElementField("RoughnessFlowCurveCount", "Physical");
        }
    }

    /// <summary>
    /// Holds a single value read and written through one handle for Id.
    /// </summary>
    public class CxPhys_RoughnessTypeObject_CxPhys_SingleNType : CxPhys_RoughnessTypeObject 
    {

        public CxPhys_RoughnessTypeObject_CxPhys_SingleNType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id) 
        {
            AssignFields();
        }

        IEditField cxphys_singlentype_cxphys_manningsnfield;

        public double CxPhys_SingleNType_CxPhys_ManningsN 
        {
            get 
            {
                return (double) cxphys_singlentype_cxphys_manningsnfield.GetValue(Id);
            }
            set 
            {
                cxphys_singlentype_cxphys_manningsnfield.SetValue(Id, value);
            }
        }

        protected override void AssignFields() 
        {
            this.cxphys_singlentype_cxphys_manningsnfield = (IEditField) ((IDomainElementManager) Manager).DomainElementField("CxPhys_SingleNType_CxPhys_ManningsN", "Physical");
        }
    }
#endregion
}
