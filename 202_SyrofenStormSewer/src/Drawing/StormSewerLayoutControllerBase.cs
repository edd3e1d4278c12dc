/*
 * Rebuilds the conduit shape label text for a set of storm sewer conduits and then refreshes
 * drawing symbology, and after a compute it refreshes symbology for the fields a design run set.
 * HandleConduitShapeLabel reads each conduit's shape, picks a per-shape label format stored on the
 * domain data set, has StormSewerPipeInventoryCalculator fill it in, and writes the result unless
 * the conduit keeps a local label. Derived controllers can hook in through
 * PostHandleConduitShapeLabel, which runs after the label loop but before the progress form closes
 * and before symbology is updated. HandleComputed lets the base class handle the compute first,
 * then updates symbology once for each element type the parent UI model reports.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Syrofen.Calculations;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.StormSewer.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Drawing.Domain;
using Syrofen.StormSewer.Drawing;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.Drawing
{
	public abstract class StormSewerLayoutControllerBase : LayoutControllerBase
	{
		#region Constructors

        public StormSewerLayoutControllerBase(IDomainApplicationModel aapplicationModel, IGraphicalParentFormUIModel parentFormUIModel)
            : base(aapplicationModel, parentFormUIModel)
		{
        }

		#endregion

        #region Event Handlers

        public void HandleConduitShapeLabel(IDomainElementManager conduitElementManager, HmIDCollection elementIds)
        {
            // Convenience overload with no progress form and no owner window.
            HandleConduitShapeLabel(conduitElementManager, elementIds, false, null, true);
        }

        /// <summary>
        /// Sets the conduit shape label.
        /// </summary>
        public virtual void HandleConduitShapeLabel(IDomainElementManager conduitElementManager, HmIDCollection elementIds, bool showProgress, IWin32Window ownerWindow, bool refresh)
        {
            // Field handles for every input the formatter may need are looked up once here and
            // reused for each element id in the loop.
            IField diameterHeightField = conduitElementManager.DomainElementField("ConduitRise", "Physical");
            IField shapeField = conduitElementManager.DomainElementField("ConduitShape", "Physical");
            IField diameterField = conduitElementManager.DomainElementField("ConduitDiameter", "Physical");
            IField leftSideSlopeField = conduitElementManager.DomainElementField("TrapezoidalChannelType_LeftSideSlope", "Physical");
            IField rightSideSlopeField = conduitElementManager.DomainElementField("TrapezoidalChannelType_RightSideSlope", "Physical");
            IField baseWidthField = conduitElementManager.DomainElementField("TrapezoidalChannelType_BaseWidth", "Physical");
            IField spanField = conduitElementManager.DomainElementField("ConduitSpan", "Physical");
            IField catalogPipeField = conduitElementManager.DomainElementField("CatalogPipeType_CatalogPipeID", "Physical");
            IField designTypeField = conduitElementManager.DomainElementField("ConduitType", "Physical");

            // The catalog conduit manager is passed to the formatter together with the catalog
            // pipe id field.
            ISupportElementManager pipeCatalogManager = conduitElementManager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);

            // Cast to IEditField because this is the only field the method writes.
            IEditField shapeLabelField = (IEditField)conduitElementManager.DomainElementField("Physical_ConduitShapeLabel", "Physical");

            // Per-element flag: when it is true, the element keeps its existing label and is not
            // overwritten.
            IField useLocalLabelField = conduitElementManager.DomainElementField("Physical_UseLocalConduitShapeLabel", "Physical");

            // Display units come from the project's numeric presentation manager, so labels show
            // values in the project's chosen units. The first three use each field's own
            // formatter; the last three use standard formatter names.
            Unit diameterHeightUnit = CurrentProject.NumericPresentationManager[((IDomainField)diameterHeightField).FieldType.NumericFormatterName].DisplayUnit;
            Unit trapezoidalChannelSlopeUnit = CurrentProject.NumericPresentationManager[((IDomainField)leftSideSlopeField).FieldType.NumericFormatterName].DisplayUnit;
            Unit baseWidthUnit = CurrentProject.NumericPresentationManager[((IDomainField)baseWidthField).FieldType.NumericFormatterName].DisplayUnit;
            Unit spanUnit = CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ConduitSpan)].DisplayUnit;
            Unit diameterUnit = CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Diameter)].DisplayUnit;
            Unit diameterHeightFootUnit = CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FootDecimal2)].DisplayUnit;

            // Shapes for all ids are fetched in one call, then looked up per id inside the loop.
            IHmIDToObjectDictionary shapeDictionary = (IHmIDToObjectDictionary)shapeField.GetValues(elementIds);
            // progress stays null unless showProgress is set, which is why every use below is
            // guarded by showProgress.
            IProgressIndicator progress = null;
            if (showProgress)
            {
                progress = new ProgressIndicatorForm(true, CurrentProject.ProjectManager.ApplicationModel.UserInterface.OwnerWindow);
                progress.CanCancel = true;
                progress.AddTask(TextManager.Current["UpdatingConduitDescriptions"]);
                progress.IncrementTask();
                // One progress step is counted for each element id.
                progress.BeginTask(elementIds.Count);
            }

            string formatString = string.Empty;
            string formatStringId = string.Empty;

            for (int idIndex = 0; idIndex < elementIds.Count; idIndex++)
            {
                // On cancel the user is asked to confirm. Yes stops the loop, so conduits already
                // handled keep their new labels and the rest stay unchanged. Any other answer
                // continues with the current element.
                if (showProgress && (progress.IsAborted))
                {
                    if (StoredResponseMessageBox.Show(PromptKey.BatchUpdateConduitDescriptions, DialogResult.Yes, ownerWindow, TextManager.Current["BatchUpdateConduitDescriptions_Prompt"], TextManager.Current["BatchUpdateConduitDescriptions_Title"],
                        MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                    {
                        break;
                    }
                }

                int id = elementIds[idIndex];
                // Reset for each element so that a shape without a format cannot reuse the
                // previous element's format id.
                formatStringId = string.Empty;

                // Maps the shape to the id of its label format field. Arch and HorizontalEllipse
                // share the arch format, while GenericConduitType and any shape not listed leave
                // the id empty, so the label is left alone. For example, a circular pipe selects
                // HmCircularPipeLabelFormat.
                switch ((ConduitShapeEnum)shapeDictionary[id])
                {
                    case ConduitShapeEnum.IrregularChannel:
                        formatStringId = "HmIrregularChannelLabelFormat";
                        break;

                    case ConduitShapeEnum.TrapezoidalConduitType:
                        formatStringId = "HmTrapezoidalChannelLabelFormat";
                        break;

                    case ConduitShapeEnum.CircularConduitType:
                        formatStringId = "HmCircularPipeLabelFormat";
                        break;

                    case ConduitShapeEnum.BoxConduitType:
                        formatStringId = "HmBoxPipeLabelFormat";
                        break;

                    case ConduitShapeEnum.Elliptical:
                        formatStringId = "HmEllipticalPipeLabelFormat";
                        break;

                    case ConduitShapeEnum.PipeCatalogConduitType:
                        formatStringId = "HmCatalogPipeLabelFormat";
                        break;

                    case ConduitShapeEnum.Arch:
                    case ConduitShapeEnum.HorizontalEllipse:

                        formatStringId = "HmArchPipeLabelFormat";
                        break;

                    case ConduitShapeEnum.Virtual:
                        formatStringId = "HmVirtualLabelFormat";
                        break;

                    case ConduitShapeEnum.TriangularChannelType:
                        formatStringId = "HmTriangularChannelLabelFormat";
                        break;
                    case ConduitShapeEnum.RectangularChannelType:
                        formatStringId = "HmRectangularChannelLabelFormat";
                        break;
                    case ConduitShapeEnum.ParabolicChannelType:
                        formatStringId = "HmParabolicChannelLabelFormat";
                        break;
                    case ConduitShapeEnum.GenericConduitType:
                        break;

                }

                // Only shapes that selected a format id get a label.
                if (formatStringId != string.Empty && formatStringId != "" )
                {
                    // The format is a data set-level field, read using the data set's own id, so
                    // all conduits of the same shape share one format string.
                    formatString = (string)conduitElementManager.DomainDataSet.FieldManager.DomainDataSetField(formatStringId).GetValue(conduitElementManager.DomainDataSet.Id);
                    // The formatter gets the field handles, the display units, the presentation
                    // manager and the element id, and returns the finished label text for that one
                    // conduit.
                    string labelValue = StormSewerPipeInventoryCalculator.FormatConduitShapeLabel(formatString, baseWidthField, catalogPipeField, pipeCatalogManager, diameterField, leftSideSlopeField, rightSideSlopeField, shapeField, spanField, diameterHeightField, null, null, null,
                                                                                                  diameterHeightUnit, spanUnit, trapezoidalChannelSlopeUnit, baseWidthUnit, diameterUnit, diameterHeightFootUnit, id, CurrentProject.NumericPresentationManager, designTypeField);
                    //evaluate the useLocalConduitShapeLabelField - if it evaluates to true then don't do anything...  we will not be updating the shape label field
                    if (!((bool)useLocalLabelField.GetValue(id)))
                    {
                        // Written only for elements that do not use a local label.
                        shapeLabelField.SetValue(id, labelValue);
                    }

                }
                if (showProgress)
                {
                    progress.IncrementStep();
                }
            }
            // The hook is called with the full id list even if the loop stopped early after a
            // cancel.
            PostHandleConduitShapeLabel(conduitElementManager, elementIds);

            if (showProgress)
            {
                // The progress form closes only after the hook, so any work done in an override
                // happens while the form is still open.
                progress.EndTask();
                progress.Done();
            }

            // The changed-field list has the label field plus every input the formatter reads, so
            // symbology that depends on any of them is redrawn.
            HmIDCollection changedFields = new HmIDCollection();

            changedFields.Add(shapeLabelField.Id);
            changedFields.Add(catalogPipeField.Id);
            changedFields.Add(baseWidthField.Id);
            changedFields.Add(diameterField.Id);
            changedFields.Add(leftSideSlopeField.Id);
            changedFields.Add(rightSideSlopeField.Id);
            changedFields.Add(shapeField.Id);
            changedFields.Add(spanField.Id);
            changedFields.Add(diameterHeightField.Id);
            changedFields.Add(designTypeField.Id);

            // All requested ids are reported as modified, including ones whose label was skipped
            // or not reached.
            UpdateSymbology(new DomainElementsChangedEventArgs(conduitElementManager.DomainElementType().Id, ElementChangeType.ElementsModified, elementIds, changedFields, CurrentProject), conduitElementManager);
        }

        /// <summary>
        /// Empty by default; it runs after the label loop and before the progress form closes and
        /// symbology is updated.
        /// </summary>
        protected virtual void PostHandleConduitShapeLabel(IDomainElementManager conduitElementManager, HmIDCollection ids)
        {
            //Override this method if something needs to happen after the shape label is handled
        }

        protected override void HandleComputed(int scenarioId, TimeStepIdentifier timeStepIdentifier)
        {
           base.HandleComputed(scenarioId, timeStepIdentifier);


           // Cast through object to StormSewerParentFormUIModelBase; any other parent model type
           // throws InvalidCastException. Each entry maps an element type id to an HmIDCollection
           // of field ids.
           IHmIDToObjectDictionary elementIdDictionary = ((StormSewerParentFormUIModelBase)(object)ParentFormUIModel).GetFieldsSetDuringDesignRunByElementType();

           // A null or empty dictionary means there is nothing to refresh.
           if (elementIdDictionary != null && elementIdDictionary.Count > 0)
           {
              IHmIDToObjectDictionaryEnumerator enumerator = elementIdDictionary.GetEnumerator();
              while (enumerator.MoveNext())
              {
                 // The entry key is the element type id, used here to find that type's element
                 // manager.
                 IDomainElementManager elementManager = CurrentProject.DomainDataSet.DomainElementManager((int) ((DictionaryEntry) enumerator.Current).Key);
                 // All elements of the type are refreshed, not only the elements the design run
                 // changed.
                 HmIDCollection elementIDs = elementManager.ElementIDs();
                 HmIDCollection fieldIDs = (HmIDCollection) ((DictionaryEntry) enumerator.Current).Value;

                 // One symbology update per element type, limited to the fields the design run set
                 // for that type.
                 UpdateSymbology(new DomainElementsChangedEventArgs((int) ((DictionaryEntry) enumerator.Current).Key, ElementChangeType.ElementsModified, elementIDs, fieldIDs, CurrentProject), elementManager);
              }
           }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Auto-implemented flag that starts out false.
        /// </summary>
        public bool OverrideFilter
        {
            get;
            set;
        }

        #endregion
    }
}
