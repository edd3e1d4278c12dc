/*
 * Imports LandXML pipe rows as storm sewer conduits, extending the link importer with
 * conduit-specific fields. Field setup registers the conduit fields from the active scenario's
 * physical alternative in the shared field dictionary. Unit setup gives diameter, rise and span
 * working units taken from the LandXML units element. Lateral pipes are rejected before creation.
 * The shape override writes shape attributes and stores the rise in feet on the current link data,
 * and the MX override adds barrel count and the culvert flag.
 */
using System.Collections.Generic;
using Syrofen.Support.LandXML.Data;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.LandXml.Import
{
    public class StormSewerLandXmlConduitImporter : StormSewerLandXmlLinkImporter
    {
        #region Constructors

        /// <summary>
        /// Passes the node importer and product beta through to the link importer and holds no
        /// conduit state of its own.
        /// </summary>
        public StormSewerLandXmlConduitImporter(
            IDomainDataSet dataSet,
            List<IUserNotification> notificationList,
            StormSewerLandXmlNodeImporter nodeImporter,
            HmiProductBeta productBeta)
            : base(dataSet, notificationList, nodeImporter, productBeta)
        {
        }

        #endregion // Constructors

        #region Protected Methods

        /// <summary>
        /// Runs from the base constructor. Every conduit field is taken from the physical
        /// alternative that the active scenario uses, and each label must be new to the dictionary
        /// because Dictionary.Add throws on a duplicate key.
        /// </summary>
        protected override void InitializeFields()
        {
            base.InitializeFields();
            int conduitAlternativeID = GetAlternativeID(AlternativeType.PhysicalAlternative);
            AddField("ConduitShape", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, conduitAlternativeID);
            AddField("Physical_ManningsN", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, conduitAlternativeID);
            AddField("Physical_UpstreamInvert", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, conduitAlternativeID);
            AddField("Physical_DownstreamInvert", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, conduitAlternativeID);
            AddField("Physical_SetInvertToUpstream", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, conduitAlternativeID);
            AddField("Physical_SetInvertToDownstream", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, conduitAlternativeID);
            AddField("ConduitDiameter", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, conduitAlternativeID);
            AddField("ConduitRise", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, conduitAlternativeID);
            AddField("ConduitSpan", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, conduitAlternativeID);
            AddField("TrapezoidalChannelType_BaseWidth", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, conduitAlternativeID);
            AddField("TrapezoidalChannelType_RightSideSlope", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, conduitAlternativeID);
            AddField("TrapezoidalChannelType_LeftSideSlope", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, conduitAlternativeID);
            AddField("isCulvert", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, conduitAlternativeID);
            AddField("Physical_Material", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, conduitAlternativeID);
            AddField("Physical_NumberOfBarrels", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, conduitAlternativeID);
            AddField("Physical_HazenWilliamsC", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, conduitAlternativeID);
        }

        /// <summary>
        /// Writes shape fields from the row's pipeShape attribute and records the rise on
        /// CurrentLinkData. Circle stores the diameter as the rise. Ellipse and egg read the height
        /// attribute and take span from width or span. Trapezoid derives its fields from the top
        /// and bottom widths. Arch sets only the shape code, so its height stays 0 and the rise is
        /// 0, and any shape not listed also leaves the rise at 0.
        /// </summary>
        protected override void SetShapeData()
        {
            PipeLandXmlElement.PipeShape pipeShape = (PipeLandXmlElement.PipeShape)LandXmlElement.GetValue("pipeShape");
            double height = 0;
            // Default unit for the zero height when no case supplies one; converting 0 from feet
            // to feet stays 0.
            Unit heightUnit = Unit.Feet;

            switch (pipeShape)
            {
                case PipeLandXmlElement.PipeShape.Circle:
                    AlternativeFields["ConduitShape"].SetValue(CurrentID, (int)ConduitShapeEnum.CircularConduitType);
                    // SetValue returns the raw attribute object, which is unboxed here as the
                    // height.
                    height = (double)SetValue("ConduitDiameter", "diameter");
                    heightUnit = UnitConversionManager.Current.UnitAt(Units.DiameterUnit);
                    break;
                case PipeLandXmlElement.PipeShape.Ellipse:
                    AlternativeFields["ConduitShape"].SetValue(CurrentID, (int)ConduitShapeEnum.EllipseConduitType);
                    height = (double)SetValue("ConduitRise", "height");
                    SetValue("ConduitSpan", "width");
                    heightUnit = UnitConversionManager.Current.UnitAt(Units.HeightUnit);
                    break;
                case PipeLandXmlElement.PipeShape.Arch:
                    AlternativeFields["ConduitShape"].SetValue(CurrentID, (int)ConduitShapeEnum.Arch);
                    break;
                case PipeLandXmlElement.PipeShape.Egg:
                    AlternativeFields["ConduitShape"].SetValue(CurrentID, (int)ConduitShapeEnum.Arch);
                    height = (double)SetValue("ConduitRise", "height");
                    SetValue("ConduitSpan", "span");
                    heightUnit = UnitConversionManager.Current.UnitAt(Units.HeightUnit);
                    break;
                case PipeLandXmlElement.PipeShape.Trapezoid:
                    AlternativeFields["ConduitShape"].SetValue(CurrentID, (int)ConduitShapeEnum.TrapezoidalConduitType);
                    height = CalcTrapezoidDataReturningHeight();
                    heightUnit = UnitConversionManager.Current.UnitAt(Units.HeightUnit);
                    break;
            }

            // Converts from the unit picked by the case into feet; for example, a diameter of 24
            // in inches would give a rise of 2.
            CurrentLinkData.Rise = Syrofen.Support.Units.Unit.Feet.ConvertFrom(height, heightUnit);
        }

        /// <summary>
        /// Derives trapezoid fields from the height and the top and bottom widths. Both side slopes
        /// are half the width difference over the height: top 10, bottom 4 and height 3 give (10 -
        /// 4) / 2 = 3, then 3 / 3 = 1. When the bottom is as wide as the top or wider, both slopes
        /// stay 0. Base width takes the bottom width, and rise takes the height, which is also
        /// returned.
        /// </summary>
        private double CalcTrapezoidDataReturningHeight()
        {
            double height = (double)LandXmlElement.GetValue("height");
            double widthTop = (double)LandXmlElement.GetValue("widthTop");
            double widthBottom = (double)LandXmlElement.GetValue("widthBottom");

            double ySlope = 0d;
            double xSlope = 0;

            if (widthBottom < widthTop)
            {
                double halfWidthDif = (widthTop - widthBottom) / 2d;
                ySlope = halfWidthDif / height;
                xSlope = ySlope;
            }

            AlternativeFields["TrapezoidalChannelType_BaseWidth"].SetValue(CurrentID, widthBottom);
            AlternativeFields["TrapezoidalChannelType_LeftSideSlope"].SetValue(CurrentID, xSlope);
            AlternativeFields["TrapezoidalChannelType_RightSideSlope"].SetValue(CurrentID, ySlope);
            AlternativeFields["ConduitRise"].SetValue(CurrentID, height);

            return height;

        }

        /// <summary>
        /// Tells the link importer which conduit field holds Manning's n.
        /// </summary>
        protected override string ManningsFieldLabel
        {
            get { return "Physical_ManningsN"; }
        }

        /// <summary>
        /// Label of the conduit material field in the physical alternative.
        /// </summary>
        protected override string MaterialFieldLabel
        {
            get { return "Physical_Material"; }
        }

        /// <summary>
        /// Returns false and adds a duplicate warning when the row's name is already mapped in its
        /// network.
        /// </summary>
        protected override bool CreateElement()
        {
            return CreateDomainElement(DomainElementType.ConduitElementManager);
        }

        /// <summary>
        /// Because &amp;&amp; short-circuits, base.IsValid is never called for laterals.
        /// </summary>
        protected override bool IsValid()
        {
            return !IsLateral() && base.IsValid();
        }

        /// <summary>
        /// SetUnit ignores any label that is not in the field dictionary.
        /// </summary>
        protected override void EstablishUnits()
        {
            base.EstablishUnits();
            SetUnit("ConduitDiameter", Units.DiameterUnit);
            SetUnit("ConduitRise", Units.HeightUnit);
            SetUnit("ConduitSpan", Units.WidthUnit);
        }

        /// <summary>
        /// Adds the barrel count and culvert flag after the base data; both attributes are unboxed
        /// directly, so the row needs them as int and bool values.
        /// </summary>
        protected override void SetMXData()
        {
            base.SetMXData();
            int barrels = (int)LandXmlElement.GetValue("numberofbarrels");
            AlternativeFields["Physical_NumberOfBarrels"].SetValue(CurrentID, barrels);
            AlternativeFields["isCulvert"].SetValue(CurrentID, (bool)LandXmlElement.GetValue("isculvert"));
        }
        #endregion
    }
}
