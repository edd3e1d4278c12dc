/*
 * Regenerates shape labels for prototype conduits named in an element-changed event. It uses the
 * same shape-to-template mapping and the same StormSewerPipeInventoryCalculator formatting as
 * UpdateConduitDescriptionAction, but reads its fields from the prototype conduit manager. Every
 * ID carried by the event is processed; there is no selection by the label-changed flag, no
 * progress form and no redraw. A conduit that uses a local label keeps its text. The IDs visited
 * are returned.
 */
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Support;

using TextManager = Syrofen.Support.Support.TextManager;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
    /// <summary>
    /// Reached from UpdateConduitDescriptionAction when the first changed ID is a prototype
    /// element; it can also be built directly.
    /// </summary>
    public class UpdatePrototypeConduitDescriptionAction
		: ActionBase<HmIDCollection, IQueryGraphicalApplicationState>
    {
        /// <summary>
        /// Stores the event and the three flags in the same shape as
        /// UpdateConduitDescriptionAction, so the caller can pass its own arguments straight
        /// through.
        /// </summary>
        public UpdatePrototypeConduitDescriptionAction(IQueryGraphicalApplicationState queryApplicationState, DomainElementsChangedEventArgs e, bool showProgress, bool overrideFilter, bool refresh)
            : base("UpdatePrototypeConduitDescriptionAction", queryApplicationState)
        {
            EventArgs = e;
            ShowProgress = showProgress;
            OverrideFilter = overrideFilter;
            RefreshUI = refresh;
		}

        private DomainElementsChangedEventArgs EventArgs { get; set; }
        private bool ShowProgress { get; set; }
        private bool OverrideFilter { get; set; }
        private bool RefreshUI { get; set; }

        protected override HmIDCollection ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
            IDomainApplicationModel domainApplicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();

            // The prototype manager is looked up with the conduit modeling element type cast to
            // int.
            IPrototypeDomainElementManager ipdem = domainProject.DomainDataSet.PrototypeDomainElementManager((int)ModelingElementType.Conduit);
            // Every field here comes from the prototype manager, so the reads and writes act on
            // prototype elements and not on model conduits.
            IEditField labelField = (IEditField)ipdem.PrototypeDomainElementField("Physical_ConduitShapeLabel", "Physical");

            HmIDCollection changedIDs = new HmIDCollection();
                
            // Taken directly from the event with no filtering. If it is empty, the method returns
            // an empty collection.
            HmIDCollection IDs = EventArgs.ElementIds;

            if (IDs.Count > 0)
            {
                changedIDs = new HmIDCollection(IDs.Count);

				// Used both to read every conduit's shape and as an input to the label formatter.
				IField conduitShapeField = ipdem.PrototypeDomainElementField("ConduitShape", "Physical");

                IField conduitRiseArchField = ipdem.PrototypeDomainElementField("ConduitRise", "Physical");
                IField conduitDiameterField = ipdem.PrototypeDomainElementField("ConduitDiameter", "Physical");
				IField conduitThicknessField = ipdem.PrototypeDomainElementField("ConduitThickness", "Physical");


				IField leftSideSlopeField = ipdem.PrototypeDomainElementField("TrapezoidalChannelType_LeftSideSlope", "Physical");
				IField rightSideSlopeField = ipdem.PrototypeDomainElementField("TrapezoidalChannelType_RightSideSlope", "Physical");
                IField baseWidthField = ipdem.PrototypeDomainElementField("TrapezoidalChannelType_BaseWidth", "Physical");

				IField conduitSpanField = ipdem.PrototypeDomainElementField("ConduitSpan", "Physical");
				IField catalogPipeIDField = ipdem.PrototypeDomainElementField("CatalogPipeType_CatalogPipeID", "Physical");

                IField conduitTypeField = ipdem.PrototypeDomainElementField("ConduitType", "Physical");

                IField rectBotRadField = ipdem.PrototypeDomainElementField("RectRoundChannelType_RectBottomRadius", "Physical");

                IField rectTriHeightField = ipdem.PrototypeDomainElementField("RectTriangleChannelType_RectTriangleTriangleHeight", "Physical");

                IField powerField = ipdem.PrototypeDomainElementField("PowerChannelType_PowerExponenet", "Physical");

                // The catalog manager comes from the same data set as the prototype manager and is
                // passed to the formatter with the catalog pipe ID field.
                ISupportElementManager catalogPipeMgr = ipdem.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);

                // Tells whether a prototype conduit keeps its own label text; it is checked before
                // any label is written or cleared.
                IField localConduitLabelField = ipdem.PrototypeDomainElementField("Physical_UseLocalConduitShapeLabel", "Physical");

				// Display units from the project's numeric presentation manager, the same set that
				// UpdateConduitDescriptionAction uses, so prototype labels are formatted alike.
				Unit ftUnit = domainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Feet)].DisplayUnit;
				Unit ulUnit = domainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TwoDecimalPlaces)].DisplayUnit;
				Unit inUnit = domainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Inches)].DisplayUnit;
				Unit ftPerFtUnit = domainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope)].DisplayUnit;
				Unit ftPerSecondUnit = domainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity)].DisplayUnit;
				Unit secUnit = domainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TimeInSeconds)].DisplayUnit;

				// Shapes for every event ID are read in one call and then indexed by ID inside the
				// loop.
				IHmIDToObjectDictionary shapes = (IHmIDToObjectDictionary)conduitShapeField.GetValues(IDs);

                string unformattedLabelContent = string.Empty;
                string format = string.Empty;

                // Each ID is added to changedIDs before its shape is examined, so every event ID
                // is reported whatever its shape.
                for (int i = 0; i < IDs.Count; i++)
				{
					int id = IDs[i];
                    changedIDs.Add(id);

                    // This mapping matches the one in UpdateConduitDescriptionAction; if the two
                    // differ, prototype and model conduits of one shape get different labels.
                    switch ((ConduitShapeEnum)shapes[id])
					{
						case ConduitShapeEnum.CircularConduitType:
							format = "HmCircularPipeLabelFormat";
							break;
                        case ConduitShapeEnum.BoxConduitType:
                            format = "HmBoxPipeLabelFormat";
							break;

						case ConduitShapeEnum.Elliptical:

							format = "HmEllipticalPipeLabelFormat";
							break;

                        case ConduitShapeEnum.Irregular:
                            format = "HmIrregularChannelLabelFormat";
                            break;

                        case ConduitShapeEnum.TrapezoidalConduitType:
							format = "HmTrapezoidalChannelLabelFormat";
							break;

                        case ConduitShapeEnum.TriangularChannelType:
							format = "HmTriangularChannelLabelFormat";
							break;

                        case ConduitShapeEnum.RectangularChannelType:
							format = "HmRectangularChannelLabelFormat";
							break;
                        
                        // Both arch shapes share one label template.
                        case ConduitShapeEnum.Arch:
						case ConduitShapeEnum.PipeArchConduitType:
                            format = "HmArchPipeLabelFormat";
							break;

						case ConduitShapeEnum.BasketHandleConduitType:			
							format = "HmBasketHandlePipeLabelFormat";
							break;

                        
                        case ConduitShapeEnum.EggConduitType:
							format = "HmEggPipeLabelFormat";
							break;

						case ConduitShapeEnum.SemiEllipseConduitType:
							format = "HmSemiEllipsePipeLabelFormat";
							break;

						case ConduitShapeEnum.SemiCircularConduitType:
							format = "HmSemiCircularPipeLabelFormat";
							break;

						case ConduitShapeEnum.CatenaryConduitType:
							format =  "HmCatenaryPipeLabelFormat";
							break;

						case ConduitShapeEnum.GothicConduitType:
							format = "HmGothicPipeLabelFormat";
							break;

						case ConduitShapeEnum.ModBasketHandleConduitType:
							format = "HmModBasketHandlePipeLabelFormat";
							break;

						case ConduitShapeEnum.RectRoundChannelType:
							format = "HmRectRoundChannelLabelFormat";
							break;

						case ConduitShapeEnum.RectTriangleChannelType:
							format = "HmRectTriangleChannelLabelFormat";
							break;

						case ConduitShapeEnum.PowerChannelType:
							format = "HmPowerChannelLabelFormat";
							break;

                        case ConduitShapeEnum.ParabolicChannelType:
							format = "HmParabolicChannelLabelFormat";
							break;

                        case ConduitShapeEnum.IrregularClosedSectionType:
							format = "HmIrregularClosedSectionLabelFormat";
							break;

                        case ConduitShapeEnum.HorseshoeConduitType:
							format = "HmHorseshoePipeLabelFormat";
							break;

						// An unlisted shape gets no template and falls to the clearing branch
						// below.
						default:
							format = string.Empty;
							break;

					

					}

					if (!string.IsNullOrEmpty(format))
					{
						// The template is read from the data set, not from the prototype, so all
						// conduits of one shape share it.
						unformattedLabelContent = (string)domainProject.DomainDataSet.FieldManager.DomainDataSetField(format).GetValue(domainProject.DomainDataSet.Id);
						// id picks out the prototype conduit whose field values fill the template;
						// the units and formatter match those used for model conduits.
						string label = StormSewerPipeInventoryCalculator.FormatConduitShapeLabel(unformattedLabelContent,
							baseWidthField, catalogPipeIDField, catalogPipeMgr, conduitDiameterField,
							leftSideSlopeField, rightSideSlopeField, conduitShapeField, conduitSpanField, conduitRiseArchField,
							rectBotRadField, rectTriHeightField, powerField,
							ftUnit, ftPerFtUnit, ulUnit, inUnit, ftPerSecondUnit, secUnit,
							id, domainProject.NumericPresentationManager, conduitTypeField, conduitThicknessField);
                        
                        //if not explicitly overridden, set the label
                        if (!(bool)localConduitLabelField.GetValue(id))
						{
                            // Written only when the prototype does not use a local label.
                            labelField.SetValue(id, label);
						}
					}
                    else if (!(bool) localConduitLabelField.GetValue(id)) // if nothing is overridden, clear the label
					{
						// A shape without a template gets an empty label unless a local label is
						// used. No changed flag is reset on this path.
						labelField.SetValue(id, string.Empty);
					}
				}
			}

            // Holds every event ID visited, in event order.
            return changedIDs;
        }
    }
}
