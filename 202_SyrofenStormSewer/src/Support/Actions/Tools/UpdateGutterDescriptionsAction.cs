/*
 * Copies gutter geometry from each element's referenced catalog gutter into the element's own
 * physical fields; gutter links also get the catalog's material and Manning's n. The constructor
 * sets the element type and the filter mode. With filtering on, only elements whose changed flag
 * is true are selected, and gutter links and catch basins must also have the catalog gutter type;
 * with it off, every element of the type is visited. For each element with a nonzero integer
 * catalog gutter ID, the shape is written first and then the fields for that shape. Before each
 * unitized write, the target field takes the source field's working unit, so the number keeps its
 * meaning. One notification at the end lists the visited element IDs and the field IDs that were
 * written.
 */
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.Support.Actions.Tools
{
    public class UpdateGutterDescriptionsAction : Framework.Support.Actions.ActionBase<bool, IQueryGraphicalApplicationState>
    {
        /// <summary>
        /// Chooses between the filtered selection and all elements of the type; set only in the
        /// constructor.
        /// </summary>
        private bool m_boolFilter;
        /// <summary>
        /// Domain element manager ID; gutter links and catch basins get the gutter-type filter, and
        /// only gutter links get material and Manning's n written.
        /// </summary>
        private int m_elementTypeID;

        /// <summary>
        /// When filter is true, only elements with a catalog gutter type whose catalog gutter has
        /// changed are updated; otherwise every element of the type is visited.
        /// </summary>
        public UpdateGutterDescriptionsAction(IQueryGraphicalApplicationState queryApplicationState, bool filter, int elementTypeID) :
            base("UpdateGutterDescriptionsAction", queryApplicationState)
        {
            this.m_boolFilter = filter;
            this.m_elementTypeID = elementTypeID;
        }

        protected override bool  ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
            IDomainDataSet domainDataSet = domainProject.DomainDataSet;
            // Every element field read or written below comes from this manager, so all of them
            // refer to the chosen element type.
            IDomainElementManager domainElementManager = domainDataSet.DomainElementManager(ElementTypeID);
            FilterContextCollection filterContextCollection = new FilterContextCollection();
            IField hasGutterCatalogChanged = domainElementManager.DomainElementField("Physical_HasGutterCatalogChanged", "Physical") ;
            
            // The gutter-type field has a different name on gutter links and catch basins, so the
            // filter is built per type; any other type gets only the changed-flag condition.
            if (ElementTypeID == (int)DomainElementType.GutterLinkElementManager)
            {
                IField gutterType = domainElementManager.DomainElementField("GutterLinkGutterType", "Physical");
                filterContextCollection.Add(gutterType, ComparisonOperator.EqualTo, (int)InletGutterTypeEnum.CatalogGutter);
            }
            else if (ElementTypeID == (int)DomainElementType.CatchBasinElementManager)
            {
                IField gutterType = domainElementManager.DomainElementField("InletGutterType", "Physical");
                filterContextCollection.Add(gutterType, ComparisonOperator.EqualTo, (int)InletGutterTypeEnum.CatalogGutter);
            }

            // The changed-flag condition is added for every type, but the filter collection is
            // used only when Filter is true.
            filterContextCollection.Add(hasGutterCatalogChanged, ComparisonOperator.EqualTo, true);
            
            HmIDCollection filteredElementIDs = null;
            HmIDCollection elementIDs = null;
            if (Filter == true)
            {
                try
                {
                    // The selected IDs are copied into a new collection before the original is
                    // disposed in finally, so elementIDs stays usable afterwards.
                    filteredElementIDs = (HmIDCollection)domainElementManager.SelectElementIDs(new SortContextCollection(), filterContextCollection);
                    elementIDs = new HmIDCollection(filteredElementIDs); 
                }
                finally
                {
                    DisposeLibrary.SafeDispose(ref filteredElementIDs);
                }
            }
            else
            {
                // The unfiltered path takes every element ID of the type, whether or not its
                // catalog has changed.
                elementIDs = domainElementManager.ElementIDs();
            }

            // An empty selection skips all reads, writes and the notification, and the action
            // still returns true.
            if (elementIDs.Count > 0)
            {
                //Get catalog gutter IDs
                IField catalogGutterIDField = domainElementManager.DomainElementField("CatalogGutterType_CatalogGutterID", "Physical");
                // One bulk read gives each element's catalog gutter ID, keyed by element ID, for
                // lookup inside the loop.
                IHmIDToObjectDictionary elementsCatalogGutterIDCollection = (IHmIDToObjectDictionary)catalogGutterIDField.GetValues(elementIDs);

                //Get catalog gutter info
                ISupportElementManager catalogGutterManager = domainDataSet.SupportElementManager((int)SupportElementType.CatalogGutter);
                // Catalog gutter fields are read with the catalog gutter ID, while the edit fields
                // below are written with the element ID.
                IField catalogGutterShapeField = catalogGutterManager.SupportElementField("GutterShape");
                IUnitizedField rightSideSlopeField = catalogGutterManager.SupportElementField("GutterShapeType_RightSideSlope") as IUnitizedField;
                IUnitizedField leftSideSlopeField = catalogGutterManager.SupportElementField("GutterShapeType_LeftSideSlope") as IUnitizedField;
                IUnitizedField curbCrossSlopeField = catalogGutterManager.SupportElementField("VShapedGutterType_CurbCrossSlope") as IUnitizedField;
                IField gutterDepressionField = catalogGutterManager.SupportElementField("ConventionalGutterType_GutterDepression");
                IUnitizedField gutterCrossSlopeField = catalogGutterManager.SupportElementField("ConventionalGutterType_GutterCrossSlope") as IUnitizedField;
                IUnitizedField roadCrossSlopeField = catalogGutterManager.SupportElementField("ConventionalGutterType_RoadCrossSlope") as IUnitizedField;
                IUnitizedField gutterWidthField = catalogGutterManager.SupportElementField("ConventionalGutterType_GutterWidth") as IUnitizedField;
                IUnitizedField parabolicHeightField = catalogGutterManager.SupportElementField("ParabolicGutterType_Height") as IUnitizedField;
                IUnitizedField parabolicWidthField = catalogGutterManager.SupportElementField("ParabolicGutterType_Width") as IUnitizedField;
                IUnitizedField ditchBottomWidthField = catalogGutterManager.SupportElementField("TrapezoidalGutterType_BottomWidth") as IUnitizedField;
                IField materialField = catalogGutterManager.SupportElementField("CatalogGutter_Material");
                IUnitizedField manningsNField = catalogGutterManager.SupportElementField("CatalogGutter_ManningsN") as IUnitizedField;

                //write gutters
                IEditField gutterShapeField = domainElementManager.DomainElementField("GutterShape", "Physical") as IEditField;
                // Reads the same element field as the line above.
                IEditField gutterShapeTypeField = domainElementManager.DomainElementField("GutterShape", "Physical") as IEditField;
                IEditField gutterShapeTypeRightSideSlopeField = domainElementManager.DomainElementField("GutterShapeType_RightSideSlope", "Physical") as IEditField;
                IEditField gutterShapeTypeLeftSideSlopeField = domainElementManager.DomainElementField("GutterShapeType_LeftSideSlope", "Physical") as IEditField;
                IEditField curbCrossSlopeEditField = domainElementManager.DomainElementField("VShapedGutterType_CurbCrossSlope", "Physical") as IEditField;
                IEditField ditchBottomWidthEditField = domainElementManager.DomainElementField("Physical_DitchBottomWidth", "Physical") as IEditField;
                IEditField roadCrossSlopeEditField = domainElementManager.DomainElementField("Physical_RoadCrossSlope", "Physical") as IEditField;
                IEditField gutterDepressionEditField = domainElementManager.DomainElementField("Physical_DepressedGutter", "Physical") as IEditField;
                IEditField gutterCrossSlopeEditField = domainElementManager.DomainElementField("Physical_GutterCrossSlope", "Physical") as IEditField;
                IEditField gutterWidthEditField = domainElementManager.DomainElementField("Physical_GutterWidth", "Physical") as IEditField;
                IEditField parabolicHeightEditField = domainElementManager.DomainElementField("ParabolicGutterType_Height", "Physical") as IEditField;
                IEditField parabolicWidthEditField = domainElementManager.DomainElementField("ParabolicGutterType_Width", "Physical") as IEditField;
                IEditField materialEditField = domainElementManager.DomainElementField("Physical_GutterMaterial", "Physical") as IEditField;
                IEditField manningsNEditField = domainElementManager.DomainElementField("Physical_GutterManningsN", "Physical") as IEditField;
                // Field IDs are added once per written element, so two conventional gutters add
                // the road cross slope field ID twice unless the collection drops duplicates.
                HmIDCollection fieldIDsModified = new HmIDCollection(elementIDs.Count);

                for (int i = 0; i < elementIDs.Count; i++)
                {
                    int elementID = elementIDs[i];
                    // A value that is not a boxed int, such as DBNull, leaves catalogGutterID at
                    // 0, and the element is skipped.
                    object catalogID = elementsCatalogGutterIDCollection[elementID];
                    int catalogGutterID = 0;
                    if (catalogID is int)
                    {
                        catalogGutterID = (int)catalogID;
                    }
                    if (catalogGutterID != 0)
                    {
                        // The shape is copied for every element with a catalog gutter before the
                        // switch picks which shape-specific fields to copy.
                        gutterShapeField.SetValue(elementID, catalogGutterShapeField.GetValue(catalogGutterID));

                        // A shape outside the four cases below gets only the shape value written.
                        switch ((GutterShapeTypeEnum)catalogGutterShapeField.GetValue(catalogGutterID)) 
                        {
                            // Conventional gutters copy road cross slope, gutter depression,
                            // gutter cross slope and gutter width.
                            case GutterShapeTypeEnum.ConventionalGutter:

                                ((IUnitizedField)roadCrossSlopeEditField).WorkingUnitIndex = roadCrossSlopeField.WorkingUnitIndex;
                                // Setting the target's working unit first means a value of 2 read
                                // in the source's unit is stored as 2 in that same unit, not as 2
                                // in whatever unit the target had.
                                roadCrossSlopeEditField.SetValue(elementID, roadCrossSlopeField.GetDoubleValue(catalogGutterID));

                                // Depression is copied as a raw object without unit handling,
                                // since its source is a plain field.
                                gutterDepressionEditField.SetValue(elementID, gutterDepressionField.GetValue(catalogGutterID));

                                ((IUnitizedField)gutterCrossSlopeEditField).WorkingUnitIndex = gutterCrossSlopeField.WorkingUnitIndex;
                                gutterCrossSlopeEditField.SetValue(elementID, gutterCrossSlopeField.GetDoubleValue(catalogGutterID));

                                ((IUnitizedField)gutterWidthEditField).WorkingUnitIndex = gutterWidthField.WorkingUnitIndex;
                                gutterWidthEditField.SetValue(elementID, gutterWidthField.GetDoubleValue(catalogGutterID));

                                fieldIDsModified.Add(roadCrossSlopeEditField.Id);
                                fieldIDsModified.Add(gutterDepressionEditField.Id);
                                fieldIDsModified.Add(gutterCrossSlopeEditField.Id);
                                fieldIDsModified.Add(gutterWidthEditField.Id);

                                break;
                            // Parabolic gutters copy only height and width.
                            case GutterShapeTypeEnum.ParabolicGutter:

                                ((IUnitizedField)parabolicHeightEditField).WorkingUnitIndex = parabolicHeightField.WorkingUnitIndex;
                                parabolicHeightEditField.SetValue(elementID, parabolicHeightField.GetDoubleValue(catalogGutterID));

                                ((IUnitizedField)parabolicWidthEditField).WorkingUnitIndex = parabolicWidthField.WorkingUnitIndex;
                                parabolicWidthEditField.SetValue(elementID, parabolicWidthField.GetDoubleValue(catalogGutterID));

                                fieldIDsModified.Add(parabolicHeightEditField.Id);
                                fieldIDsModified.Add(parabolicWidthEditField.Id);
                                break;
                            // Trapezoidal gutters copy both side slopes and the ditch bottom
                            // width.
                            case GutterShapeTypeEnum.TrapezoidalGutter:

                                ((IUnitizedField)gutterShapeTypeRightSideSlopeField).WorkingUnitIndex = rightSideSlopeField.WorkingUnitIndex;
                                gutterShapeTypeRightSideSlopeField.SetValue(elementID, rightSideSlopeField.GetDoubleValue(catalogGutterID));

                                ((IUnitizedField)gutterShapeTypeLeftSideSlopeField).WorkingUnitIndex = leftSideSlopeField.WorkingUnitIndex;
                                gutterShapeTypeLeftSideSlopeField.SetValue(elementID, leftSideSlopeField.GetDoubleValue(catalogGutterID));

                                ((IUnitizedField)ditchBottomWidthEditField).WorkingUnitIndex = ditchBottomWidthField.WorkingUnitIndex;
                                ditchBottomWidthEditField.SetValue(elementID, ditchBottomWidthField.GetDoubleValue(catalogGutterID));

                                fieldIDsModified.Add(gutterShapeTypeRightSideSlopeField.Id);
                                fieldIDsModified.Add(gutterShapeTypeLeftSideSlopeField.Id);
                                fieldIDsModified.Add(ditchBottomWidthEditField.Id);
                                break;
                            // V-shaped gutters copy the conventional set plus the curb cross
                            // slope.
                            case GutterShapeTypeEnum.VShapedGutter:

                                ((IUnitizedField)curbCrossSlopeEditField).WorkingUnitIndex = curbCrossSlopeField.WorkingUnitIndex;
                                curbCrossSlopeEditField.SetValue(elementID, curbCrossSlopeField.GetDoubleValue(catalogGutterID));

                                gutterDepressionEditField.SetValue(elementID, gutterDepressionField.GetValue(catalogGutterID));

                                ((IUnitizedField)gutterCrossSlopeEditField).WorkingUnitIndex = gutterCrossSlopeField.WorkingUnitIndex;
                                gutterCrossSlopeEditField.SetValue(elementID, gutterCrossSlopeField.GetDoubleValue(catalogGutterID));

                                ((IUnitizedField)gutterWidthEditField).WorkingUnitIndex = gutterWidthField.WorkingUnitIndex;
                                gutterWidthEditField.SetValue(elementID, gutterWidthField.GetDoubleValue(catalogGutterID));

                                ((IUnitizedField)roadCrossSlopeEditField).WorkingUnitIndex = roadCrossSlopeField.WorkingUnitIndex;
                                roadCrossSlopeEditField.SetValue(elementID, roadCrossSlopeField.GetDoubleValue(catalogGutterID));

                                fieldIDsModified.Add(curbCrossSlopeEditField.Id);
                                fieldIDsModified.Add(gutterDepressionEditField.Id);
                                fieldIDsModified.Add(gutterCrossSlopeEditField.Id);
                                fieldIDsModified.Add(gutterWidthEditField.Id);
                                fieldIDsModified.Add(roadCrossSlopeEditField.Id);

                                break;
                        }

                        //write gutter link data
                        if (ElementTypeID == (int)DomainElementType.GutterLinkElementManager) 
                        {
                            // Only gutter links receive material and Manning's n; catch basins
                            // skip these two writes.
                            materialEditField.SetValue(elementID, materialField.GetValue(catalogGutterID));
                            manningsNEditField.SetValue(elementID, manningsNField.GetDoubleValue(catalogGutterID));
                        }
                    }
                }

                //notify listeners of the modified fields
                IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
                // Sent once after all writes; the ID list includes elements skipped because their
                // catalog gutter ID was 0.
                applicationModel.DomainElementEventChannel.NotifyElementsModified((int)DomainElementType.GutterLinkElementManager, elementIDs, fieldIDsModified, domainProject);
            }

            // The action returns true on every path that does not throw.
            return true;
        }

        //Properties
        private bool Filter
        {
            get
            {
                return m_boolFilter;
            }
        }

        /// <summary>
        /// Read-only access to the element type chosen in the constructor.
        /// </summary>
        private int ElementTypeID
        {
            get 
            {
                return m_elementTypeID;
            }
        }
    }
}
