/*
 * Regenerates shape labels for the conduits named in an element-changed event. If the first
 * changed ID is a prototype element, the whole job is handed to
 * UpdatePrototypeConduitDescriptionAction. Otherwise the action selects the changed conduits whose
 * label-changed flag is true, or every conduit when OverrideFilter is set. For each one it picks a
 * data-set-level label format field by shape, formats the label with
 * StormSewerPipeInventoryCalculator and writes it unless the conduit uses a local label, then
 * clears the flag. An optional progress form lets the user stop partway after confirming, and an
 * optional refresh redraws the layout and notifies listeners. The IDs that were visited are
 * returned.
 */
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Drawing.Domain;

using TextManager = Syrofen.Support.Support.TextManager;
using Syrofen.Drawing.Control.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
    /// <summary>
    /// Returns the IDs of the conduits whose labels were processed, not only those whose label text
    /// changed.
    /// </summary>
    public class UpdateConduitDescriptionAction
        : ActionBase<HmIDCollection, IQueryGraphicalApplicationState>
    {
        /// <summary>
        /// e supplies the changed IDs. showProgress, overrideFilter and refresh choose the progress
        /// form, whether all conduits are taken, and whether the UI is redrawn at the end.
        /// </summary>
        public UpdateConduitDescriptionAction(IQueryGraphicalApplicationState queryApplicationState, DomainElementsChangedEventArgs e, bool showProgress, bool overrideFilter, bool refresh)
            : base("UpdateConduitDescriptionAction", queryApplicationState)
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

			// Only the first ID decides the path; the Count check avoids indexing an empty list.
			// If the first ID is a prototype, every ID in the event goes to the prototype action.
			if (EventArgs.ElementIds.Count > 0 && domainProject.DomainDataSet.ModelingElementType(EventArgs.ElementIds[0]).Equals(ModelingElementType.PrototypeDomainElement))
			{
				UpdatePrototypeConduitDescriptionAction action = new UpdatePrototypeConduitDescriptionAction(queryApplicationState, EventArgs, ShowProgress, OverrideFilter, RefreshUI);
				// Returns the prototype action's result directly, so nothing below runs on this
				// path.
				return action.Execute();
			}

            IDomainElementManager idem = domainProject.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            IField hasLabelField = idem.DomainElementField("Physical_HasConduitShapeLabelChanged", "Physical");
            IField localConduitLabelField = idem.DomainElementField("Physical_UseLocalConduitShapeLabel", "Physical");

            FilterContextCollection fcc = new FilterContextCollection();
            // IdsToFilter limits the selection to the event's IDs, and the condition keeps those
            // whose flag is true. For example, event IDs {10, 11, 12} with the flag set only on 11
            // select {11}.
            fcc.IdsToFilter = EventArgs.ElementIds;

            fcc.Add(hasLabelField, ComparisonOperator.EqualTo, true);
            // Stays empty when nothing is selected, so the action returns an empty collection
            // rather than null.
            HmIDCollection changedIDs = new HmIDCollection();

			// Stays null unless at least one conduit is selected; this gates the UI refresh
			// further down.
			IField conduitShapeField = null;
            
            // each ID will be added to IDs if it has HasConduitShapeLabelChanged == true (which is to say, if the
            // user wants to recompute the label).
            HmIDCollection IDs = null;

			IEditField labelField = (IEditField)idem.DomainElementField("Physical_ConduitShapeLabel", "Physical");

			using (IHmIDDelayedCollection idc = idem.SelectElementIDs(new SortContextCollection(), fcc))
			{
				// The selection is read inside the using block, while the delayed collection is
				// still undisposed.
				IDs = (HmIDCollection)idc;

				// With OverrideFilter set, both the event IDs and the flag are ignored, and every
				// conduit in the manager is processed.
				if (OverrideFilter)
					IDs = idem.ElementIDs();

				if (IDs.Count > 0)
				{
                    // Recreated with capacity for the selected count.
                    changedIDs = new HmIDCollection(IDs.Count);
                    conduitShapeField = idem.DomainElementField("ConduitShape", "Physical");

					IField conduitRiseArchField = idem.DomainElementField("ConduitRise", "Physical");
                    IField conduitDiameterField = idem.DomainElementField("ConduitDiameter", "Physical");
                    IField conduitThicknessField = idem.DomainElementField("ConduitThickness", "Physical");


					IField leftSideSlopeField = idem.DomainElementField("TrapezoidalChannelType_LeftSideSlope", "Physical");
					IField rightSideSlopeField = idem.DomainElementField("TrapezoidalChannelType_RightSideSlope", "Physical");
                    IField baseWidthField = idem.DomainElementField("TrapezoidalChannelType_BaseWidth", "Physical");

					IField conduitSpanField = idem.DomainElementField("ConduitSpan", "Physical");
					IField catalogPipeIDField = idem.DomainElementField("CatalogPipeType_CatalogPipeID", "Physical");

                    IField conduitTypeField = idem.DomainElementField("ConduitType", "Physical");

                    IField rectBotRadField = idem.DomainElementField("RectRoundChannelType_RectBottomRadius", "Physical");

                    IField rectTriHeightField = idem.DomainElementField("RectTriangleChannelType_RectTriangleTriangleHeight", "Physical");

                    IField powerField = idem.DomainElementField("PowerChannelType_PowerExponenet", "Physical");

                    ISupportElementManager catalogPipeMgr = idem.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);

                    IField localConduitShapeLabelField = idem.DomainElementField("Physical_UseLocalConduitShapeLabel", "Physical");

					// Display units from the project's numeric presentation manager, looked up by
					// standard formatter name. They are handed to the label formatter so that
					// dimensions appear in the project's display units.
					Unit ftUnit = domainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Feet)].DisplayUnit;
					Unit ulUnit = domainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TwoDecimalPlaces)].DisplayUnit;
					Unit inUnit = domainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Inches)].DisplayUnit;
					Unit ftPerFtUnit = domainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope)].DisplayUnit;
					Unit ftPerSecondUnit = domainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity)].DisplayUnit;
					Unit secUnit = domainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TimeInSeconds)].DisplayUnit;

					// Shapes for all selected IDs are read in one call and then indexed by ID
					// inside the loop.
					IHmIDToObjectDictionary shapes = (IHmIDToObjectDictionary)conduitShapeField.GetValues(IDs);

					IProgressIndicator progressIndicator = null;
					if (ShowProgress)
					{
						progressIndicator = new ProgressIndicatorForm(true, domainApplicationModel.UserInterface.OwnerWindow);
						progressIndicator.CanCancel = true;
						// A single task is added and entered, and its step count is then set to
						// the number of conduits.
						progressIndicator.AddTask(TextManager.Current["UpdatingConduitDescriptions"]);
						progressIndicator.IncrementTask();
						progressIndicator.BeginTask(IDs.Count);
					}

					string unformattedLabelContent = string.Empty;
					string format = string.Empty;

                    IEditField hasConduitLabelField = idem.DomainElementField("Physical_HasConduitShapeLabelChanged", "Physical") as IEditField;

					for (int i = 0; i < IDs.Count; i++)
					{
						// Only checked when a progress form exists. After an abort the user is
						// asked to confirm; Yes stops the loop, leaving the conduits already
						// handled relabelled and in changedIDs, and No carries on.
						if(ShowProgress && progressIndicator.IsAborted && StoredResponseMessageBox.Show(PromptKey.BatchUpdateConduitDescriptions, DialogResult.Yes,
							domainApplicationModel.UserInterface.OwnerWindow as IWin32Window,
							TextManager.Current["BatchUpdateConduitDescriptions_Prompt"],
							TextManager.Current["BatchUpdateConduitDescriptions_Title"],
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Asterisk) == DialogResult.Yes)
						{
							break;
						}

						int id = IDs[i];
					    // The ID is added before its shape is examined, so conduits whose shape
					    // has no format are still reported.
					    changedIDs.Add(id);

                        // Maps the shape to the name of a data set field that holds its label
                        // template. Arch and PipeArch share one template.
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
								format = "HmCatenaryPipeLabelFormat";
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

							default:
								// An unlisted shape gets no template, which sends it to the
								// clearing branch below.
								format = string.Empty;
								break;
						}

						if (!string.IsNullOrEmpty(format))
						{
							// The template is a data-set-level value, the same for every conduit
							// of this shape, and it is read again on each pass.
							unformattedLabelContent = (string)domainProject.DomainDataSet.FieldManager.DomainDataSetField(format).GetValue(domainProject.DomainDataSet.Id);

							
							// The formatter gets every dimension field, the catalog manager and
							// the display units; id picks out the conduit whose values fill the
							// template.
							string label = StormSewerPipeInventoryCalculator.FormatConduitShapeLabel(unformattedLabelContent,
								baseWidthField, catalogPipeIDField, catalogPipeMgr, conduitDiameterField,
								leftSideSlopeField, rightSideSlopeField, conduitShapeField, conduitSpanField, conduitRiseArchField,
								rectBotRadField, rectTriHeightField, powerField,
								ftUnit, ftPerFtUnit, ulUnit, inUnit, ftPerSecondUnit, secUnit,
								id, domainProject.NumericPresentationManager, conduitTypeField, conduitThicknessField);

							//if not explicitly overridden, set the label
							if (!(bool)localConduitShapeLabelField.GetValue(id))
							{
                                // Conduits that use a local label keep their text, but their
                                // changed flag is still cleared below.
                                labelField.SetValue(id, label);
							}
						}
						else if (!(bool)localConduitShapeLabelField.GetValue(id)) // if nothing is overridden, clear the label
						{
                            // A shape without a template gets an empty label, unless the conduit
                            // uses a local label.
                            labelField.SetValue(id, string.Empty);
						}

                        // turn the has changed flag off
                        hasConduitLabelField.SetValue(id, false);

						// One step per visited conduit, matching the count given to BeginTask.
						if (ShowProgress)
							progressIndicator.IncrementStep();
					}

					if (ShowProgress)
					{
						// Reached after a confirmed stop as well as after a full pass, so the form
						// is always finished once it has been shown.
						progressIndicator.EndTask();
						progressIndicator.Done();
					}

				}

				// With refresh set but no conduits selected, conduitShapeField is still null, so
				// nothing is redrawn.
				if (RefreshUI && conduitShapeField != null)
				{
                    LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
					layoutController.RefreshDrawing();
					// Tells listeners of the conduit manager that its elements should be
					// refreshed, after the drawing itself is redrawn.
					domainApplicationModel.DomainElementEventChannel.NotifyElementsRefresh((int)DomainElementType.ConduitElementManager, domainProject);
				}
			}

            return changedIDs;
        }
    }
}
