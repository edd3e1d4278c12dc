/*
 * Represents one conduit in the model as a thin view keyed by an integer Id: it stores no values
 * of its own, and every property reads or writes a per-field store on the conduit manager, passing
 * this element's Id. The three factory methods read the current shape, conduit type or roughness
 * type through those same properties and build a matching helper object bound to the manager and
 * Id. Nothing is cached, so every property read goes back to the field, and each factory call
 * builds a new helper from the values stored at that moment. All access runs through the private
 * ConduitElementManager cast, so the element must be created with a manager of that concrete type.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    #region using directives

    using System.Data.Common;

    using Syrofen.Support.Support;
    using Syrofen.Domain;
    
    #endregion

    /// <summary>
    /// Inherits Id and Manager from DomainElementBase; every member below combines those two, so
    /// two ConduitElement instances with the same Id and manager read and write the same stored
    /// values.
    /// </summary>
    public class ConduitElement : DomainElementBase
    {
        #region Constructors
        /// <summary>
        /// Only forwards to the base constructor. The manager passed here is later cast to
        /// ConduitElementManager on every property access, so a manager of another type is accepted
        /// here but fails with an InvalidCastException on the first property read or write.
        /// </summary>
        public ConduitElement(
            int id,
            IDomainElementManager manager,
            IDomainElementManagerDataBroker domainElementDataBroker)
            : base(id, manager, domainElementDataBroker) { }
        #endregion

        /// <summary>
        /// Gets conduit shape multiple values and field settable properties object.
        /// </summary>
        public ConduitShapeObject ConduitShapeObject()
        {
            // Checked before the switch because a catalog conduit with a triangular shape is
            // treated as an irregular channel. For example, ConduitType CatalogConduit with
            // ConduitShape TriangularChannelType returns the irregular-channel helper, while
            // UserDefined with the same shape falls through to the triangular case below. Placed
            // after the switch, this test would never be reached for that shape. Both properties
            // are read from their fields on each call.
            if (ConduitType == ConduitTypeEnum.CatalogConduit && ConduitShape == ConduitShapeEnum.TriangularChannelType)
            {
                return new ConduitShapeObject_IrregularChannelType((IDomainElementManager)this.Manager, this.Id);
            }
            // Each case pairs one shape value with its own helper type and passes the same manager
            // and Id. A shape value with no case here makes the method return null.
            switch (this.ConduitShape)
            {
                // The same helper type is also returned by the catalog-triangular test above, so a
                // change to that helper affects both paths.
                case ConduitShapeEnum.IrregularChannel:
                    return new ConduitShapeObject_IrregularChannelType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.TrapezoidalConduitType:
                    return new ConduitShapeObject_TrapezoidalChannelType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.CircularConduitType:
                    return new ConduitShapeObject_CircularPipeType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.BoxConduitType:
                    return new ConduitShapeObject_BoxPipeType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.BasketHandleConduitType:
                    return new ConduitShapeObject_BasketHandlePipeType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.EllipseConduitType:
                    return new ConduitShapeObject_EllipticalPipeType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.HorseshoeConduitType:
                    return new ConduitShapeObject_HorseshoePipeType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.EggConduitType:
                    return new ConduitShapeObject_EggPipeType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.SemiEllipseConduitType:
                    return new ConduitShapeObject_SemiEllipsePipeType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.PipeArchConduitType:
                    return new ConduitShapeObject_PipeArchType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.SemiCircularConduitType:
                    return new ConduitShapeObject_SemiCircularPipeType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.CatenaryConduitType:
                    return new ConduitShapeObject_CatenaryPipeType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.GothicConduitType:
                    return new ConduitShapeObject_GothicPipeType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.ModBasketHandleConduitType:
                    return new ConduitShapeObject_ModBasketHandlePipeType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.RectRoundChannelType:
                    return new ConduitShapeObject_RectRoundChannelType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.RectTriangleChannelType:
                    return new ConduitShapeObject_RectTriangleChannelType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.PowerChannelType:
                    return new ConduitShapeObject_PowerChannelType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.ParabolicChannelType:
                    return new ConduitShapeObject_ParabolicChannelType((IDomainElementManager)this.Manager, this.Id);
                // Reached only when the conduit type is not CatalogConduit, because a catalog
                // triangular conduit has already returned above.
                case ConduitShapeEnum.TriangularChannelType:
                    return new ConduitShapeObject_TriangularChannelType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.RectangularChannelType:
                    return new ConduitShapeObject_RectangularChannelType((IDomainElementManager)this.Manager, this.Id);
                case ConduitShapeEnum.IrregularClosedSectionType:
                    return new ConduitShapeObject_IrregularClosedSectionType((IDomainElementManager)this.Manager, this.Id);
            }
            // Reached for any shape value without a case. Callers get null rather than an
            // exception, so they must check the result before using it.
            return null;
        }
        /// <summary>
        /// Gets conduit type multiple values and field settable properties object.
        /// </summary>
        public ConduitTypeObject ConduitTypeObject()
        {
            // The second constructor argument is picked by position from the enumerated members of
            // the conduit-type field: UserDefined takes member 0 and CatalogConduit takes member
            // 1. The order of members in that field must match these cases. If the list held
            // catalog first, a user-defined conduit would be paired with the catalog member. An
            // index past the end of the list would throw.
            switch (this.ConduitType)
            {
                case ConduitTypeEnum.UserDefined:
                    // The members list is fetched from the field again on each call, so this
                    // helper always gets the list as it stands when the method runs.
                    return new ConduitTypeObject_UserDefinedConduitType((IDomainElementManager)this.Manager, ((IEnumeratedField)this.ConduitElementManager.ConduitTypeField).GetEnumeratedMembers()[0], this.Id);
                case ConduitTypeEnum.CatalogConduit:
                    return new ConduitTypeObject_CatalogConduitType((IDomainElementManager)this.Manager, ((IEnumeratedField)this.ConduitElementManager.ConduitTypeField).GetEnumeratedMembers()[1], this.Id);
            }
            // Any conduit type other than the two handled above yields null, so callers must check
            // the result.
            return null;
        }
        /// <summary>
        /// Gets roughness type multiple values and field settable properties object.
        /// </summary>
        public RoughnessTypeObject RoughnessTypeObject()
        {
            // Same position-based pairing as ConduitTypeObject, over five members: Single uses
            // index 0, RoughnessDepth 1, RoughnessFlow 2, HorizontalSegment 3 and BankChannel 4.
            // If the roughness-type field's members are reordered or fewer than five, the wrong
            // member is passed or the indexing throws.
            switch (this.RoughnessType)
            {
                case RoughnessTypeEnum.Single_RoughnessType:
                    return new RoughnessTypeObject_SingleRoughnessType((IDomainElementManager)this.Manager, ((IEnumeratedField)this.ConduitElementManager.RoughnessTypeField).GetEnumeratedMembers()[0], this.Id);
                case RoughnessTypeEnum.RoughnessDepth_RoughnessType:
                    // The depth-based helper is chosen here, while the depth curve itself lives in
                    // the RoughnessDepthCurve property below; the helper only reaches it through
                    // the same manager and Id.
                    return new RoughnessTypeObject_RoughnessDepthType((IDomainElementManager)this.Manager, ((IEnumeratedField)this.ConduitElementManager.RoughnessTypeField).GetEnumeratedMembers()[1], this.Id);
                case RoughnessTypeEnum.RoughnessFlow_RoughnessType:
                    return new RoughnessTypeObject_RoughnessFlowType((IDomainElementManager)this.Manager, ((IEnumeratedField)this.ConduitElementManager.RoughnessTypeField).GetEnumeratedMembers()[2], this.Id);
                case RoughnessTypeEnum.HorizontalSegment_RoughnessType:
                    return new RoughnessTypeObject_HorizontalSegmentType((IDomainElementManager)this.Manager, ((IEnumeratedField)this.ConduitElementManager.RoughnessTypeField).GetEnumeratedMembers()[3], this.Id);
                case RoughnessTypeEnum.BankChannel_RoughnessType:
                    return new RoughnessTypeObject_BankChannelType((IDomainElementManager)this.Manager, ((IEnumeratedField)this.ConduitElementManager.RoughnessTypeField).GetEnumeratedMembers()[4], this.Id);
            }
            // A roughness type outside the five cases gives null instead of a default helper.
            return null;
        }
        #region properties

        #region accessors

        /// <summary>
        /// Every accessor in this region has the same shape: the getter calls GetValue(Id) on one
        /// manager field and casts the result, and the setter passes the value to SetValue(Id,
        /// value). Nothing is kept on this object.
        /// </summary>
        public ArchDataTypeEnum ArchDataType
        {
            // The stored object is unboxed straight to the enum, so the field must hold this enum
            // or its underlying integer type. A null stored value throws instead of giving a
            // default.
            get { return (ArchDataTypeEnum)this.ConduitElementManager.ArchDataTypeField.GetValue(Id); }
            set { this.ConduitElementManager.ArchDataTypeField.SetValue(Id, value); }
        }

        public double ConduitDiameter
        {
            // Unboxing to double needs a boxed double exactly. A boxed int or float in the field
            // throws InvalidCastException, even though the number would convert.
            get { return (double)this.ConduitElementManager.ConduitDiameterField.GetValue(Id); }
            set { this.ConduitElementManager.ConduitDiameterField.SetValue(Id, value); }
        }

        public double ConduitRise
        {
            get { return (double)this.ConduitElementManager.ConduitRiseField.GetValue(Id); }
            set { this.ConduitElementManager.ConduitRiseField.SetValue(Id, value); }
        }

        /// <summary>
        /// Read by ConduitShapeObject. Setting it changes which helper type later calls to that
        /// method return.
        /// </summary>
        public ConduitShapeEnum ConduitShape
        {
            get { return (ConduitShapeEnum)this.ConduitElementManager.ConduitShapeField.GetValue(Id); }
            set { this.ConduitElementManager.ConduitShapeField.SetValue(Id, value); }
        }

        public double ConduitSpan
        {
            get { return (double)this.ConduitElementManager.ConduitSpanField.GetValue(Id); }
            set { this.ConduitElementManager.ConduitSpanField.SetValue(Id, value); }
        }

        /// <summary>
        /// Read by both ConduitShapeObject, for the catalog-triangular case, and ConduitTypeObject.
        /// Changing it can therefore change the result of both factories.
        /// </summary>
        public ConduitTypeEnum ConduitType
        {
            get { return (ConduitTypeEnum)this.ConduitElementManager.ConduitTypeField.GetValue(Id); }
            set { this.ConduitElementManager.ConduitTypeField.SetValue(Id, value); }
        }

        public double CulvertC
        {
            get { return (double)this.ConduitElementManager.CulvertCField.GetValue(Id); }
            set { this.ConduitElementManager.CulvertCField.SetValue(Id, value); }
        }

        public CulvertEquationFormEnum CulvertEquationForm
        {
            // Same unboxing rule as ArchDataType: the stored value must be this enum or its
            // underlying integer type, and null throws.
            get { return (CulvertEquationFormEnum)this.ConduitElementManager.CulvertEquationFormField.GetValue(Id); }
            set { this.ConduitElementManager.CulvertEquationFormField.SetValue(Id, value); }
        }

        public double CulvertK
        {
            get { return (double)this.ConduitElementManager.CulvertKField.GetValue(Id); }
            set { this.ConduitElementManager.CulvertKField.SetValue(Id, value); }
        }

        public double CulvertKe
        {
            get { return (double)this.ConduitElementManager.CulvertKeField.GetValue(Id); }
            set { this.ConduitElementManager.CulvertKeField.SetValue(Id, value); }
        }

        public double CulvertKr
        {
            get { return (double)this.ConduitElementManager.CulvertKrField.GetValue(Id); }
            set { this.ConduitElementManager.CulvertKrField.SetValue(Id, value); }
        }

        public double CulvertM
        {
            get { return (double)this.ConduitElementManager.CulvertMField.GetValue(Id); }
            set { this.ConduitElementManager.CulvertMField.SetValue(Id, value); }
        }

        public double CulvertSlopeCorrection
        {
            get { return (double)this.ConduitElementManager.CulvertSlopeCorrectionField.GetValue(Id); }
            set { this.ConduitElementManager.CulvertSlopeCorrectionField.SetValue(Id, value); }
        }

        public double CulvertY
        {
            get { return (double)this.ConduitElementManager.CulvertYField.GetValue(Id); }
            set { this.ConduitElementManager.CulvertYField.SetValue(Id, value); }
        }

        public ICollectionFieldListManager ElevationWidthCurve
        {
            // Returns the list-manager object stored in the field for this Id. The setter replaces
            // that object for the element instead of editing its rows.
            get { return (ICollectionFieldListManager)this.ConduitElementManager.ElevationWidthCurveField.GetValue(Id); }
            set { this.ConduitElementManager.ElevationWidthCurveField.SetValue(Id, value); }
        }

        public GeometryPoint[] Geometry
        {
            // Geometry uses the field's GetPoints and SetPoints instead of GetValue and SetValue,
            // so it works with a typed point array and needs no cast.
            get { return this.ConduitElementManager.GeometryField.GetPoints(Id); }
            set { this.ConduitElementManager.GeometryField.SetPoints(Id, value); }
        }

        public bool HMIActiveTopologyIsActive
        {
            // Unboxed to bool, so a null or non-bool stored value throws instead of reading as
            // false.
            get { return (bool)this.ConduitElementManager.HMIActiveTopologyIsActiveField.GetValue(Id); }
            set { this.ConduitElementManager.HMIActiveTopologyIsActiveField.SetValue(Id, value); }
        }

        public int HMIGeometryOpenNumberModified
        {
            // Read-only here, with no setter, so this element can report the value but not change
            // it.
            get { return (int)this.ConduitElementManager.HMIGeometryOpenNumberModifiedField.GetValue(Id); }
        }

        public double HMIGeometryScaledLength
        {
            // Also read-only. It is a separate stored field from the geometry points above, and
            // nothing in this class recomputes it when Geometry is set.
            get { return (double)this.ConduitElementManager.HMIGeometryScaledLengthField.GetValue(Id); }
        }

        public int HMITopologyStartNodeID
        {
            // A null stored value is reported as 0 instead of throwing. GetValue is called twice
            // on a non-null read. A stored 0 and no stored value both read as 0, so callers cannot
            // tell them apart. The setter always writes an int, never null, so after a set the
            // getter returns exactly what was written.
            get { return this.ConduitElementManager.HMITopologyStartNodeIDField.GetValue(Id) == null ? 0 : (int)this.ConduitElementManager.HMITopologyStartNodeIDField.GetValue(Id); }
            set { this.ConduitElementManager.HMITopologyStartNodeIDField.SetValue(Id, value); }
        }

        public int HMITopologyStopNodeID
        {
            // Same null-to-0 rule and double lookup as the start node ID above.
            get { return this.ConduitElementManager.HMITopologyStopNodeIDField.GetValue(Id) == null ? 0 : (int)this.ConduitElementManager.HMITopologyStopNodeIDField.GetValue(Id); }
            set { this.ConduitElementManager.HMITopologyStopNodeIDField.SetValue(Id, value); }
        }

        public string InletDescription
        {
            // A reference cast, so a null stored value comes back as null, while a non-string
            // value throws.
            get { return (string)this.ConduitElementManager.InletDescriptionField.GetValue(Id); }
            set { this.ConduitElementManager.InletDescriptionField.SetValue(Id, value); }
        }

        public ICollectionFieldListManager IrregularChannelCollection
        {
            // Like ElevationWidthCurve, this hands back the stored list manager for this Id. The
            // setter swaps the whole object for the element.
            get { return (ICollectionFieldListManager)this.ConduitElementManager.IrregularChannelCollectionField.GetValue(Id); }
            set { this.ConduitElementManager.IrregularChannelCollectionField.SetValue(Id, value); }
        }

        public bool isCulvert
        {
            // The lower-case name is kept as is and matches the field name on the manager. A null
            // stored value throws on the unboxing cast.
            get { return (bool)this.ConduitElementManager.isCulvertField.GetValue(Id); }
            set { this.ConduitElementManager.isCulvertField.SetValue(Id, value); }
        }

        public OutputOptionsTypeEnum OutputOptionsType
        {
            get { return (OutputOptionsTypeEnum)this.ConduitElementManager.OutputOptionsTypeField.GetValue(Id); }
            set { this.ConduitElementManager.OutputOptionsTypeField.SetValue(Id, value); }
        }

        public string Physical_ConduitShapeLabel
        {
            // Gives the stored label as is. This accessor does not consult
            // Physical_UseLocalConduitShapeLabel.
            get { return (string)this.ConduitElementManager.Physical_ConduitShapeLabelField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_ConduitShapeLabelField.SetValue(Id, value); }
        }

        public double Headloss_ContractionLossCoefficient
        {
            // Like the other double fields, the stored value must be boxed as a double, or the
            // getter throws.
            get { return (double)this.ConduitElementManager.Headloss_ContractionLossCoefficientField.GetValue(Id); }
            set { this.ConduitElementManager.Headloss_ContractionLossCoefficientField.SetValue(Id, value); }
        }

        public double Physical_CulvertDepthIncrement
        {
            get { return (double)this.ConduitElementManager.Physical_CulvertDepthIncrementField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_CulvertDepthIncrementField.SetValue(Id, value); }
        }

        public double Physical_DarcyWeisbachE
        {
            get { return (double)this.ConduitElementManager.Physical_DarcyWeisbachEField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_DarcyWeisbachEField.SetValue(Id, value); }
        }

        public double Physical_DownstreamInvert
        {
            get { return (double)this.ConduitElementManager.Physical_DownstreamInvertField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_DownstreamInvertField.SetValue(Id, value); }
        }

        public double Headloss_EntranceLossCoefficient
        {
            get { return (double)this.ConduitElementManager.Headloss_EntranceLossCoefficientField.GetValue(Id); }
            set { this.ConduitElementManager.Headloss_EntranceLossCoefficientField.SetValue(Id, value); }
        }

        public double Headloss_ExitLossCoefficient
        {
            get { return (double)this.ConduitElementManager.Headloss_ExitLossCoefficientField.GetValue(Id); }
            set { this.ConduitElementManager.Headloss_ExitLossCoefficientField.SetValue(Id, value); }
        }

        public double Headloss_ExpansionLossCoefficient
        {
            get { return (double)this.ConduitElementManager.Headloss_ExpansionLossCoefficientField.GetValue(Id); }
            set { this.ConduitElementManager.Headloss_ExpansionLossCoefficientField.SetValue(Id, value); }
        }

        public bool Physical_HasFlapGate
        {
            get { return (bool)this.ConduitElementManager.Physical_HasFlapGateField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_HasFlapGateField.SetValue(Id, value); }
        }

        public bool Physical_HasOvertoppingWeir
        {
            get { return (bool)this.ConduitElementManager.Physical_HasOvertoppingWeirField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_HasOvertoppingWeirField.SetValue(Id, value); }
        }

        public bool Physical_HasStartControlStructure
        {
            get { return (bool)this.ConduitElementManager.Physical_HasStartControlStructureField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_HasStartControlStructureField.SetValue(Id, value); }
        }

        public bool Physical_HasStopControlStructure
        {
            get { return (bool)this.ConduitElementManager.Physical_HasStopControlStructureField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_HasStopControlStructureField.SetValue(Id, value); }
        }

        public double Physical_HazenWilliamsC
        {
            get { return (double)this.ConduitElementManager.Physical_HazenWilliamsCField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_HazenWilliamsCField.SetValue(Id, value); }
        }

        public bool Physical_IsUserDefinedLength
        {
            // This flag and Physical_UserDefinedLength are stored separately. Setting one does not
            // change the other through this class.
            get { return (bool)this.ConduitElementManager.Physical_IsUserDefinedLengthField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_IsUserDefinedLengthField.SetValue(Id, value); }
        }

        public double Physical_KuttersN
        {
            get { return (double)this.ConduitElementManager.Physical_KuttersNField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_KuttersNField.SetValue(Id, value); }
        }

        public double Physical_ManningsN
        {
            get { return (double)this.ConduitElementManager.Physical_ManningsNField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_ManningsNField.SetValue(Id, value); }
        }

        public string Physical_Material
        {
            get { return (string)this.ConduitElementManager.Physical_MaterialField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_MaterialField.SetValue(Id, value); }
        }

        public double Physical_MaximumOvertoppingDepth
        {
            get { return (double)this.ConduitElementManager.Physical_MaximumOvertoppingDepthField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_MaximumOvertoppingDepthField.SetValue(Id, value); }
        }

        public double Physical_MaximumTailwaterElevation
        {
            get { return (double)this.ConduitElementManager.Physical_MaximumTailwaterElevationField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_MaximumTailwaterElevationField.SetValue(Id, value); }
        }

        public int Physical_NumberOfBarrels
        {
            // Unboxed to int, so a null stored value throws. The null-to-0 handling used by the ID
            // properties is not applied here.
            get { return (int)this.ConduitElementManager.Physical_NumberOfBarrelsField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_NumberOfBarrelsField.SetValue(Id, value); }
        }

        public double Physical_RoadwayCrestElevation
        {
            get { return (double)this.ConduitElementManager.Physical_RoadwayCrestElevationField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_RoadwayCrestElevationField.SetValue(Id, value); }
        }

        public double Physical_RoadwayCrossSectionLength
        {
            get { return (double)this.ConduitElementManager.Physical_RoadwayCrossSectionLengthField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_RoadwayCrossSectionLengthField.SetValue(Id, value); }
        }

        public double Physical_RoadwayWeirCoefficient
        {
            get { return (double)this.ConduitElementManager.Physical_RoadwayWeirCoefficientField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_RoadwayWeirCoefficientField.SetValue(Id, value); }
        }

        public bool Physical_SetInvertToDownstream
        {
            // Stored independently of Physical_SetInvertToUpstream. Nothing in this class stops
            // both flags from being true.
            get { return (bool)this.ConduitElementManager.Physical_SetInvertToDownstreamField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_SetInvertToDownstreamField.SetValue(Id, value); }
        }

        public bool Physical_SetInvertToUpstream
        {
            get { return (bool)this.ConduitElementManager.Physical_SetInvertToUpstreamField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_SetInvertToUpstreamField.SetValue(Id, value); }
        }

        public int Physical_StartControlStructureID
        {
            // Same pattern as the topology node IDs: null reads as 0 and GetValue runs twice on a
            // non-null read. 0 cannot be told apart from no start structure.
            get { return this.ConduitElementManager.Physical_StartControlStructureIDField.GetValue(Id) == null ? 0 : (int)this.ConduitElementManager.Physical_StartControlStructureIDField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_StartControlStructureIDField.SetValue(Id, value); }
        }

        public int Physical_StopControlStructure
        {
            // Also turns null into 0, although its name has no ID suffix. The stored value is
            // still an int identifier, read with the same double-lookup pattern.
            get { return this.ConduitElementManager.Physical_StopControlStructureField.GetValue(Id) == null ? 0 : (int)this.ConduitElementManager.Physical_StopControlStructureField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_StopControlStructureField.SetValue(Id, value); }
        }

        public double Physical_UpstreamInvert
        {
            get { return (double)this.ConduitElementManager.Physical_UpstreamInvertField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_UpstreamInvertField.SetValue(Id, value); }
        }

        public bool Physical_UseLocalConduitShapeLabel
        {
            get { return (bool)this.ConduitElementManager.Physical_UseLocalConduitShapeLabelField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_UseLocalConduitShapeLabelField.SetValue(Id, value); }
        }

        public double Physical_UserDefinedLength
        {
            // Stored whether or not Physical_IsUserDefinedLength is set. This class does not tie
            // the two together.
            get { return (double)this.ConduitElementManager.Physical_UserDefinedLengthField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_UserDefinedLengthField.SetValue(Id, value); }
        }

        public bool Physical_UserDefinedTailwater
        {
            get { return (bool)this.ConduitElementManager.Physical_UserDefinedTailwaterField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_UserDefinedTailwaterField.SetValue(Id, value); }
        }

        public bool Physical_UseWeirDepthTable
        {
            get { return (bool)this.ConduitElementManager.Physical_UseWeirDepthTableField.GetValue(Id); }
            set { this.ConduitElementManager.Physical_UseWeirDepthTableField.SetValue(Id, value); }
        }

        public ICollectionFieldListManager RoughnessDepthCurve
        {
            // The curve object is returned as stored. Which roughness helper uses it is decided by
            // RoughnessType in RoughnessTypeObject, not here.
            get { return (ICollectionFieldListManager)this.ConduitElementManager.RoughnessDepthCurveField.GetValue(Id); }
            set { this.ConduitElementManager.RoughnessDepthCurveField.SetValue(Id, value); }
        }

        public ICollectionFieldListManager RoughnessFlowCurve
        {
            get { return (ICollectionFieldListManager)this.ConduitElementManager.RoughnessFlowCurveField.GetValue(Id); }
            set { this.ConduitElementManager.RoughnessFlowCurveField.SetValue(Id, value); }
        }

        public RoughnessTypeEnum RoughnessType
        {
            // Drives the five-way choice in RoughnessTypeObject. Setting a value outside those
            // cases makes that method return null.
            get { return (RoughnessTypeEnum)this.ConduitElementManager.RoughnessTypeField.GetValue(Id); }
            set { this.ConduitElementManager.RoughnessTypeField.SetValue(Id, value); }
        }

        public int StandardArchCodeType_ArchCode
        {
            // Unboxed straight to int, so the field must hold a boxed int. A null stored value
            // throws.
            get { return (int)this.ConduitElementManager.StandardArchCodeType_ArchCodeField.GetValue(Id); }
            set { this.ConduitElementManager.StandardArchCodeType_ArchCodeField.SetValue(Id, value); }
        }

        public ICollectionFieldListManager WeirCDepthTable
        {
            // The table object is returned as stored. Its row count is exposed separately by
            // WeirCDepthTableCount.
            get { return (ICollectionFieldListManager)this.ConduitElementManager.WeirCDepthTableField.GetValue(Id); }
            set { this.ConduitElementManager.WeirCDepthTableField.SetValue(Id, value); }
        }

        public int WeirCDepthTableCount
        {
            // Read-only, and read from its own field rather than counted from WeirCDepthTable.
            // This class does not keep the two in step.
            get { return (int)this.ConduitElementManager.WeirCDepthTableCountField.GetValue(Id); }
        }
        #endregion accessors

        #endregion properties

        #region support functions

        /// <summary>
        /// Every accessor and factory above goes through this cast on each call. A manager of
        /// another type throws InvalidCastException, and a null manager makes the following field
        /// access throw.
        /// </summary>
        private ConduitElementManager ConduitElementManager
        {
            get { return (ConduitElementManager) this.Manager; }
        }

        #endregion
    }
}
