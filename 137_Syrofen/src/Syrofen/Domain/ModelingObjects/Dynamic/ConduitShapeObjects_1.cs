/*
 * Wraps one conduit shape, identified by Id, in a typed object for each shape kind, and reads and
 * writes that shape's own values through field handles supplied by the domain element manager.
 * Each class that has values resolves its handles by name in the "Physical" category inside
 * AssignFields. Its properties then call GetValue or SetValue on a handle with the object's Id, so
 * the object stores no values itself. Kinds with no shape-specific values have an empty
 * AssignFields and expose only Id, and each collection-valued field comes with a separate
 * read-only count field.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    #region CircularPipeType

    public class ConduitShapeObject_CircularPipeType : ConduitShapeObject
    {
	    /// <summary>
	    /// Handle resolved in AssignFields; it holds no value itself, and every read or write
	    /// passes this object's Id to it.
	    /// </summary>
	    private IEditField circularpipetype_circularfilldepthfield;

        /// <summary>
        /// The base constructor stores the manager and Id and calls AssignFields before this body
        /// runs, and this body calls it again, so handles are resolved twice. An override can rely
        /// on Manager and Id but on no state set in a subclass constructor, and it must give the
        /// same result when repeated. The parameter is an IDomainElementManager, so the cast back
        /// from Manager in AssignFields succeeds for objects built here.
        /// </summary>
        public ConduitShapeObject_CircularPipeType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        public double CircularPipeType_CircularFillDepth
        {
		    // The cast does not convert: the stored value must already be a double. The catalog
		    // pipe id getter is different, because it maps a missing value to 0.
		    get { return (double)circularpipetype_circularfilldepthfield.GetValue(Id); }
		    // The setter passes the value on with no check in this class.
		    set { circularpipetype_circularfilldepthfield.SetValue(Id, value); }
	    }

        protected override void AssignFields()
        {
		    // The name must match the manager's field name exactly, and casting to IEditField
		    // makes construction throw if the returned field is a non-editable one.
		    circularpipetype_circularfilldepthfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("CircularPipeType_CircularFillDepth", "Physical");
	    }
    }

    #endregion

    #region RectangularChannelType

    public class ConduitShapeObject_RectangularChannelType : ConduitShapeObject
    {
        public ConduitShapeObject_RectangularChannelType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        /// <summary>
        /// No rectangular-specific field is resolved, so this object gives access to Id only.
        /// </summary>
        protected override void AssignFields()
        {
	    }
    }

    #endregion

    #region RectRoundChannelType

    public class ConduitShapeObject_RectRoundChannelType : ConduitShapeObject
    {
	    private IEditField rectroundchanneltype_rectbottomradiusfield;

        public ConduitShapeObject_RectRoundChannelType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        public double RectRoundChannelType_RectBottomRadius
        {
		    get { return (double)rectroundchanneltype_rectbottomradiusfield.GetValue(Id); }
		    set { rectroundchanneltype_rectbottomradiusfield.SetValue(Id, value); }
	    }

        protected override void AssignFields()
        {
		    rectroundchanneltype_rectbottomradiusfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("RectRoundChannelType_RectBottomRadius", "Physical");
	    }
    }

    #endregion

    #region TrapezoidalChannelType

    /// <summary>
    /// Trapezoidal channel with three values, a base width and a slope for each side, each on its
    /// own handle.
    /// </summary>
    public class ConduitShapeObject_TrapezoidalChannelType : ConduitShapeObject
    {
	    private IEditField trapezoidalchanneltype_basewidthfield;
	    private IEditField trapezoidalchanneltype_leftsideslopefield;
	    private IEditField trapezoidalchanneltype_rightsideslopefield;

        public ConduitShapeObject_TrapezoidalChannelType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        /// <summary>
        /// Getter and setter each make one call to the handle with Id, and nothing is cached
        /// between calls, so each read sees the value the field holds at that moment.
        /// </summary>
        public double TrapezoidalChannelType_BaseWidth
        {
		    get { return (double)trapezoidalchanneltype_basewidthfield.GetValue(Id); }
		    set { trapezoidalchanneltype_basewidthfield.SetValue(Id, value); }
	    }

        public double TrapezoidalChannelType_LeftSideSlope
        {
		    get { return (double)trapezoidalchanneltype_leftsideslopefield.GetValue(Id); }
		    set { trapezoidalchanneltype_leftsideslopefield.SetValue(Id, value); }
	    }

        public double TrapezoidalChannelType_RightSideSlope
        {
		    get { return (double)trapezoidalchanneltype_rightsideslopefield.GetValue(Id); }
		    set { trapezoidalchanneltype_rightsideslopefield.SetValue(Id, value); }
	    }

        protected override void AssignFields()
        {
		    // Each handle is looked up on its own, so the lookup order here need not follow the
		    // property order.
		    trapezoidalchanneltype_basewidthfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("TrapezoidalChannelType_BaseWidth", "Physical");
		    trapezoidalchanneltype_rightsideslopefield = (IEditField)((IDomainElementManager)Manager).DomainElementField("TrapezoidalChannelType_RightSideSlope", "Physical");
		    trapezoidalchanneltype_leftsideslopefield = (IEditField)((IDomainElementManager)Manager).DomainElementField("TrapezoidalChannelType_LeftSideSlope", "Physical");
	    }
    }

    #endregion

    #region TriangularChannelType

    public class ConduitShapeObject_TriangularChannelType : ConduitShapeObject
    {
        public ConduitShapeObject_TriangularChannelType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        /// <summary>
        /// No triangular-specific field is resolved, so, like the other empty overrides, this
        /// object carries only Id.
        /// </summary>
        protected override void AssignFields()
        {
	    }
    }

    #endregion

    #region PowerChannelType

    public class ConduitShapeObject_PowerChannelType : ConduitShapeObject
    {
	    private IEditField powerchanneltype_powerexponenetfield;

        public ConduitShapeObject_PowerChannelType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        public double PowerChannelType_PowerExponenet
        {
		    get { return (double)powerchanneltype_powerexponenetfield.GetValue(Id); }
		    set { powerchanneltype_powerexponenetfield.SetValue(Id, value); }
	    }

        protected override void AssignFields()
        {
		    powerchanneltype_powerexponenetfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("PowerChannelType_PowerExponenet", "Physical");
	    }
    }

    #endregion

    #region ParabolicChannelType

    public class ConduitShapeObject_ParabolicChannelType : ConduitShapeObject
    {
        public ConduitShapeObject_ParabolicChannelType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        protected override void AssignFields()
        {
	    }
    }

    #endregion

    #region RectTriangleChannelType

    public class ConduitShapeObject_RectTriangleChannelType : ConduitShapeObject
    {
	    private IEditField recttrianglechanneltype_recttriangletriangleheightfield;

        public ConduitShapeObject_RectTriangleChannelType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        public double RectTriangleChannelType_RectTriangleTriangleHeight
        {
		    get { return (double)recttrianglechanneltype_recttriangletriangleheightfield.GetValue(Id); }
		    set { recttrianglechanneltype_recttriangletriangleheightfield.SetValue(Id, value); }
	    }

        protected override void AssignFields()
        {
		    recttrianglechanneltype_recttriangletriangleheightfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("RectTriangleChannelType_RectTriangleTriangleHeight", "Physical");
	    }
    }

    #endregion

    #region IrregularChannelType

    /// <summary>
    /// Irregular channel with four scalar values, plus a collection and that collection's count.
    /// </summary>
    public class ConduitShapeObject_IrregularChannelType : ConduitShapeObject
    {
	    /// <summary>
	    /// Read-only handle: it is kept as IField without the IEditField cast, so
	    /// IrregularChannelCollectionCount has a getter only.
	    /// </summary>
	    private IField irregularchannelcollectioncountfield;
	    private IEditField irregularchannelcollectionfield;
	    private IEditField irregularchanneltype_elevationsmodifierfield;
	    private IEditField irregularchanneltype_leftbankstationfield;
	    private IEditField irregularchanneltype_rightbankstationfield;
	    private IEditField irregularchanneltype_stationsmodifierfield;

        public ConduitShapeObject_IrregularChannelType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        public ICollectionFieldListManager IrregularChannelCollection
        {
		    // The getter returns whatever list manager the field holds for this Id, and the setter
		    // replaces it as a whole through one SetValue call.
		    get { return (ICollectionFieldListManager)irregularchannelcollectionfield.GetValue(Id); }
		    set { irregularchannelcollectionfield.SetValue(Id, value); }
	    }

        public int IrregularChannelCollectionCount
        {
		    // The count comes from its own field rather than from the collection, so reading it
		    // does not fetch the list manager.
		    get { return (int)irregularchannelcollectioncountfield.GetValue(Id); }
	    }

        public double IrregularChannelType_ElevationsModifier
        {
		    get { return (double)irregularchanneltype_elevationsmodifierfield.GetValue(Id); }
		    set { irregularchanneltype_elevationsmodifierfield.SetValue(Id, value); }
	    }

        public double IrregularChannelType_LeftBankStation
        {
		    get { return (double)irregularchanneltype_leftbankstationfield.GetValue(Id); }
		    set { irregularchanneltype_leftbankstationfield.SetValue(Id, value); }
	    }

        public double IrregularChannelType_RightBankStation
        {
		    get { return (double)irregularchanneltype_rightbankstationfield.GetValue(Id); }
		    set { irregularchanneltype_rightbankstationfield.SetValue(Id, value); }
	    }

        public double IrregularChannelType_StationsModifier
        {
		    get { return (double)irregularchanneltype_stationsmodifierfield.GetValue(Id); }
		    set { irregularchanneltype_stationsmodifierfield.SetValue(Id, value); }
	    }

        /// <summary>
        /// Every lookup here runs during construction. A field that is not an IEditField makes its
        /// cast throw and stops the object from being built.
        /// </summary>
        protected override void AssignFields()
        {
		    irregularchanneltype_leftbankstationfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("IrregularChannelType_LeftBankStation", "Physical");
		    irregularchanneltype_rightbankstationfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("IrregularChannelType_RightBankStation", "Physical");
		    irregularchanneltype_stationsmodifierfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("IrregularChannelType_StationsModifier", "Physical");
		    irregularchanneltype_elevationsmodifierfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("IrregularChannelType_ElevationsModifier", "Physical");
		    irregularchannelcollectionfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("IrregularChannelCollection", "Physical");
		    // No IEditField cast here, so this lookup does not require the count field to be
		    // editable.
		    irregularchannelcollectioncountfield = ((IDomainElementManager)Manager).DomainElementField("IrregularChannelCollectionCount", "Physical");
	    }
    }

    #endregion

    #region BoxPipeType

    public class ConduitShapeObject_BoxPipeType : ConduitShapeObject
    {
        public ConduitShapeObject_BoxPipeType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        /// <summary>
        /// This class and the pipe classes below, through SemiEllipsePipeType, resolve no fields
        /// and give access to Id only. Adding a value to one of them needs a handle field, a
        /// property and a lookup in its AssignFields.
        /// </summary>
        protected override void AssignFields()
        {
	    }
    }

    #endregion

    #region BasketHandlePipeType

    public class ConduitShapeObject_BasketHandlePipeType : ConduitShapeObject
    {
        public ConduitShapeObject_BasketHandlePipeType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        protected override void AssignFields()
        {
	    }
    }

    #endregion

    #region CatenaryPipeType

    public class ConduitShapeObject_CatenaryPipeType : ConduitShapeObject
    {
        public ConduitShapeObject_CatenaryPipeType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        protected override void AssignFields()
        {
	    }
    }

    #endregion

    #region EggPipeType

    public class ConduitShapeObject_EggPipeType : ConduitShapeObject
    {
        public ConduitShapeObject_EggPipeType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        protected override void AssignFields()
        {
	    }
    }

    #endregion

    #region EllipticalPipeType

    public class ConduitShapeObject_EllipticalPipeType : ConduitShapeObject
    {
        public ConduitShapeObject_EllipticalPipeType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        protected override void AssignFields()
        {
	    }
    }

    #endregion

    #region GothicPipeType

    public class ConduitShapeObject_GothicPipeType : ConduitShapeObject
    {
        public ConduitShapeObject_GothicPipeType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        protected override void AssignFields()
        {
	    }
    }

    #endregion

    #region HorseshoePipeType

    public class ConduitShapeObject_HorseshoePipeType : ConduitShapeObject
    {
        public ConduitShapeObject_HorseshoePipeType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        protected override void AssignFields()
        {
	    }
    }

    #endregion

    #region ModBasketHandlePipeType

    public class ConduitShapeObject_ModBasketHandlePipeType : ConduitShapeObject
    {
        public ConduitShapeObject_ModBasketHandlePipeType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        protected override void AssignFields()
        {
	    }
    }

    #endregion

    #region PipeArchType

    public class ConduitShapeObject_PipeArchType : ConduitShapeObject
    {
        public ConduitShapeObject_PipeArchType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        protected override void AssignFields()
        {
	    }
    }

    #endregion

    #region SemiCircularPipeType

    public class ConduitShapeObject_SemiCircularPipeType : ConduitShapeObject
    {
        public ConduitShapeObject_SemiCircularPipeType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        protected override void AssignFields()
        {
	    }
    }

    #endregion

    #region SemiEllipsePipeType

    public class ConduitShapeObject_SemiEllipsePipeType : ConduitShapeObject
    {
        public ConduitShapeObject_SemiEllipsePipeType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        protected override void AssignFields()
        {
	    }
    }

    #endregion

    #region IrregularClosedSectionType

    /// <summary>
    /// Closed irregular section described by an elevation-width curve collection and its count.
    /// </summary>
    public class ConduitShapeObject_IrregularClosedSectionType : ConduitShapeObject
    {
	    private IField elevationwidthcurvecountfield;
	    private IEditField elevationwidthcurvefield;

        public ConduitShapeObject_IrregularClosedSectionType(IDomainElementManager manager, int id) : base(manager, id)
        {
		    AssignFields();
        }

        public ICollectionFieldListManager ElevationWidthCurve
        {
		    // Same collection pattern as the irregular channel: the whole list manager is returned
		    // and replaced through one field.
		    get { return (ICollectionFieldListManager)elevationwidthcurvefield.GetValue(Id); }
		    set { elevationwidthcurvefield.SetValue(Id, value); }
	    }

        public int ElevationWidthCurveCount
        {
		    // Read through the uncast IField handle, so there is no setter, and the count is
		    // fetched separately from the curve itself.
		    get { return (int)elevationwidthcurvecountfield.GetValue(Id); }
	    }

        protected override void AssignFields()
        {
		    elevationwidthcurvefield = (IEditField)((IDomainElementManager)Manager).DomainElementField("ElevationWidthCurve", "Physical");
		    // The count field is not cast to IEditField, unlike the curve field above it.
		    elevationwidthcurvecountfield = ((IDomainElementManager)Manager).DomainElementField("ElevationWidthCurveCount", "Physical");
	    }
    }

    #endregion
}
