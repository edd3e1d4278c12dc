using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water.Library
{
    /// <summary>
    /// Computes the map rectangle a flushing event's report view shows and writes it into the
    /// event's PrimaryX1, PrimaryY1, PrimaryX2 and PrimaryY2 fields. Nothing is returned; every
    /// outcome is a field write, or no write at all.
    /// </summary>
    public static class FlushingReportViewLibrary
    {
        /// <summary>
        /// Support element manager ID under which flushing events and their fields are looked up by
        /// name. The string field names below must exist on this manager.
        /// </summary>
        private const int FlushingEventsElementManagerID = 67;
        /// <summary>
        /// Flushing type value that selects the single-element box. Any other value, including
        /// unknown ones, takes the extent path.
        /// </summary>
        private const int ConventionalFlushingType = 0;
        /// <summary>
        /// The box spans twice this value on each axis. An element at (1000, 2000) gives X from 700
        /// to 1300 and Y from 1700 to 2300.
        /// </summary>
        private const double ConventionalHalfBoxSize = 300d;
        /// <summary>
        /// Added outward on every side of the extent so that elements on the edge do not sit on the
        /// map border.
        /// </summary>
        private const double BoundaryPadding = 25d;
        /// <summary>
        /// Working unit applied to each geometry field in the extent path before any coordinate is
        /// read, so that all points come back in one length unit.
        /// </summary>
        private const UnitConversionManager.UnitIndex WorkingLengthUnitIndex = (UnitConversionManager.UnitIndex)63;

        /// <summary>
        /// Updates the flushing events' PrimaryX1, PrimaryY1, PrimaryX2 and PrimaryY2 fields
        /// for a particular <paramref name="flushingEventID">Flushing Event</paramref>.
        /// </summary>
        /// <param name="domainDataSet">The <see cref="IDomainDataSet"/></param>
        /// <param name="flushingEventID">The flushing event ID</param>
        public static void SetReportViewBounds(IDomainDataSet domainDataSet, int flushingEventID)
        {
            // Every field below is resolved per call from the manager. The event's own values are
            // read only for flushingEventID.
            ISupportElementManager sem = domainDataSet.SupportElementManager(FlushingEventsElementManagerID);
            IField flushingTypeField = sem.SupportElementField("FlushingType");
            IField flushingEventsCollectionField = sem.SupportElementField("FlushingEventsCollection");
            // The collection holds the event's element rows. Both paths read element IDs from it
            // by row index.
            ICollectionFieldListManager cflm = (ICollectionFieldListManager)flushingEventsCollectionField.GetValue(flushingEventID);
            IEditField primaryX1Field = sem.SupportElementField("FlushingEvent_PrimaryX1") as IEditField;
            IEditField primaryY1Field = sem.SupportElementField("FlushingEvent_PrimaryY1") as IEditField;
            IEditField primaryX2Field = sem.SupportElementField("FlushingEvent_PrimaryX2") as IEditField;
            IEditField primaryY2Field = sem.SupportElementField("FlushingEvent_PrimaryY2") as IEditField;

            // The stored flushing type is cast straight to int, so the field must hold a boxed int
            // for this event.
            if ((int)flushingTypeField.GetValue(flushingEventID) == ConventionalFlushingType)
            {
                // Fields are passed in X1, X2, Y1, Y2 order to match the min X, max X, min Y, max
                // Y parameter order of the callee.
                GetConventionalFlushingEventBounds(domainDataSet, flushingEventID, cflm, primaryX1Field, primaryX2Field, primaryY1Field, primaryY2Field);
            }
            else
            {
                GetUnidirectionalFlushingEventBounds(domainDataSet, flushingEventID, cflm, primaryX1Field, primaryY1Field, primaryX2Field, primaryY2Field);
            }
        }

        /// <summary>
        /// Updates the PrimaryX1, PrimaryY1, PrimaryX2, PrimaryY2 bounds of the flushing event
        /// for the Conventional Flushing Types.  (<paramref name="cflm"/> must have exactly 1 element in it.)
        /// </summary>
        /// <param name="domainDataSet">The <see cref="IDomainDataSet"/></param>
        /// <param name="flushingEventID">The flushing event.</param>
        /// <param name="cflm">The flushing event's elements collection</param>
        /// <param name="minXField">The <see cref="IField"/> of the Min X for this <paramref name="flushingEventID"/></param>
        /// <param name="maxXField">The <see cref="IField"/> of the Max X for this <paramref name="flushingEventID"/></param>
        /// <param name="minYField">The <see cref="IField"/> of the Min Y for this <paramref name="flushingEventID"/></param>
        /// <param name="maxYField">The <see cref="IField"/> of the Max Y for this <paramref name="flushingEventID"/></param>
        private static void GetConventionalFlushingEventBounds(IDomainDataSet domainDataSet, int flushingEventID, ICollectionFieldListManager cflm,
            IEditField minXField, IEditField maxXField, IEditField minYField, IEditField maxYField)
        {
            // Any count other than one, including an empty collection, leaves the four bounds
            // fields unchanged.
            if (cflm.Count != 1)
            {
                return; // Elements collection must have exactly 1 element.
            }

            IField elementIDField = cflm.Field("FlushingEventsCollection_ElementID");
            // Row 0 is the only row, because the count was checked above.
            int elementID = (int)elementIDField.GetValue(0);

            GetConventionalFlushingEventBounds(domainDataSet, flushingEventID, elementID, minXField, maxXField, minYField, maxYField);
        }

        /// <summary>
        /// Updates the PrimaryX1, PrimaryY1, PrimaryX2, PrimaryY2 bounds of the flushing event
        /// for Conventional Flushing Types.
        /// </summary>
        /// <param name="domainDataSet">The <see cref="IDomainDataSet"/></param>
        /// <param name="flushingEventID">The flushing event ID</param>
        /// <param name="elementID">The element of the flushing event's elements collection</param>
        /// <param name="minXField">The <see cref="IField"/> of the Min X for this <paramref name="flushingEventID"/></param>
        /// <param name="maxXField">The <see cref="IField"/> of the Max X for this <paramref name="flushingEventID"/></param>
        /// <param name="minYField">The <see cref="IField"/> of the Min Y for this <paramref name="flushingEventID"/></param>
        /// <param name="maxYField">The <see cref="IField"/> of the Max Y for this <paramref name="flushingEventID"/></param>
        private static void GetConventionalFlushingEventBounds(IDomainDataSet domainDataSet, int flushingEventID, int elementID,
            IEditField minXField, IEditField maxXField, IEditField minYField, IEditField maxYField)
        {

            IField baseNodeGeometryField = null;
            // The element's domain type decides which geometry field holds its single point.
            switch ((IdahoDomainElementTypes)domainDataSet.DomainElementTypeID(elementID))
            {
                case IdahoDomainElementTypes.IdahoHydrantElementManager:  // Idaho Hydrant Manager
                case IdahoDomainElementTypes.IdahoJunctionElementManager: // Idaho Junction Manager
                    // Base is a Node so all these are "Base Node"s
                    baseNodeGeometryField = domainDataSet.FieldManager.DomainElementField(
                        "HMIGeometry",
                        "HmiDataSetGeometry",
                        "BaseIdahoNode");
                    break;
                case IdahoDomainElementTypes.PressureIsolationValveElementManager: // PIV
                    // PIVs have their own geometry field
                    baseNodeGeometryField = domainDataSet.FieldManager.DomainElementField(
                        "HMIGeometry",
                        "HmiDataSetGeometry",
                        "PressureIsolationValve");
                    break;
                default:
                    // For any other type the method returns before the null geometry field is
                    // used, and the bounds stay unchanged.
                    return;  // Conventional Flushing Elements Are currently only these types...
            }

            // Basic Conventional Flushing Creates the Min & Max (X & Y) in a +300/-300 box around the element.
            GeometryPoint elementLocation = (GeometryPoint)baseNodeGeometryField.GetValue(elementID);

            // The box is square and centred on the element. Its size does not depend on the
            // network or on zoom.
            double halfBoxSize = ConventionalHalfBoxSize;

            // All four writes use the element's point as read, with no unit conversion set in this
            // path.
            minXField.SetValue(flushingEventID, elementLocation.X - halfBoxSize);
            minYField.SetValue(flushingEventID, elementLocation.Y - halfBoxSize);
            maxXField.SetValue(flushingEventID, elementLocation.X + halfBoxSize);
            maxYField.SetValue(flushingEventID, elementLocation.Y + halfBoxSize);
        }

        /// <summary>
        /// Updates the PrimaryX1, PrimaryY1, PrimaryX2, PrimaryY2 bounds of the flushing event for
        /// Unidirectional &amp; Uni-Dir Zonal Flushing Types.
        /// </summary>
        /// <param name="domainDataSet">The <see cref="IDomainDataSet"/></param>
        /// <param name="flushingEventID">The flushing event ID</param>
        /// <param name="cflm">The flushing event's elements collection</param>
        /// <param name="minXField">The <see cref="IField"/> of the Min X for this <paramref name="flushingEventID"/></param>
        /// <param name="maxXField">The <see cref="IField"/> of the Max X for this <paramref name="flushingEventID"/></param>
        /// <param name="minYField">The <see cref="IField"/> of the Min Y for this <paramref name="flushingEventID"/></param>
        /// <param name="maxYField">The <see cref="IField"/> of the Max Y for this <paramref name="flushingEventID"/></param>
        private static void GetUnidirectionalFlushingEventBounds(IDomainDataSet domainDataSet, int flushingEventID, ICollectionFieldListManager cflm,
            IEditField minXField, IEditField maxXField, IEditField minYField, IEditField maxYField)
        {
            IField elementIDField = cflm.Field("FlushingEventsCollection_ElementID");
            // Rows are copied in index order. Duplicates and unsupported types are kept here and
            // handled by the overload.
            HmIDCollection elementIDs = new HmIDCollection();
            for (int i = 0; i < cflm.Count; i++)
            {
                elementIDs.Add((int)elementIDField.GetValue(i));
            }
            GetUnidirectionalFlushingEventBounds(domainDataSet, flushingEventID, elementIDs, minXField, maxXField, minYField, maxYField);
        }

        /// <summary>
        /// Updates the PrimaryX1, PrimaryY1, PrimaryX2, PrimaryY2 bounds of the flushing event for
        /// Unidirectional &amp; Uni-Dir Zonal Flushing Types.
        /// </summary>
        /// <param name="domainDataSet">The <see cref="IDomainDataSet"/></param>
        /// <param name="flushingEventID">The flushing event ID</param>
        /// <param name="elementIDs">The IDs of the flushing event's elements</param>
        /// <param name="minXField">The <see cref="IField"/> of the Min X for this <paramref name="flushingEventID"/></param>
        /// <param name="maxXField">The <see cref="IField"/> of the Max X for this <paramref name="flushingEventID"/></param>
        /// <param name="minYField">The <see cref="IField"/> of the Min Y for this <paramref name="flushingEventID"/></param>
        /// <param name="maxYField">The <see cref="IField"/> of the Max Y for this <paramref name="flushingEventID"/></param>
        private static void GetUnidirectionalFlushingEventBounds(IDomainDataSet domainDataSet, int flushingEventID, HmIDCollection elementIDs,
            IEditField minXField, IEditField maxXField, IEditField minYField, IEditField maxYField)
        {
            // Per-type ID groups. They are filled here but not read after the loop.
            IDictionary<int, HmIDCollection> DomainTypeElementIDs = new Dictionary<int, HmIDCollection>(); //Grouping Element IDs by their DomainType while we're iterating through them
            // Tracks IDs already taken, so a repeated element ID adds its points only once.
            IDictionary<int, Boolean> ElementIDsInList = new Dictionary<int, Boolean>(); // To speed up checking to ensure we're not adding the same elementID more than once
            // Caches one geometry field per domain type. The lookup and the working unit setting
            // then happen once per type, not once per element.
            IDictionary<int, IField> DomainTypeToLocationFields = new Dictionary<int, IField>(); // A Collection of Location Fields by Element Type

            GeometryPointCollection ElementPoints = new GeometryPointCollection();

            for (int i = 0; i < elementIDs.Count; i++)
            {
                int elementID = elementIDs[i];
                // The type decides both whether the element counts and which geometry field it
                // uses.
                int domainTypeID = domainDataSet.DomainElementTypeID(elementID);
                // Get the elements static Geometry (Some elements are always a static point, or in the case of pipes, points)
                #region Determine Geometry Field of Element Type
                switch ((IdahoDomainElementTypes)domainTypeID)
                {
                    case IdahoDomainElementTypes.IdahoHydrantElementManager: // Idaho Hydrant Manager
                    case IdahoDomainElementTypes.IdahoJunctionElementManager: // Idaho Junction Manager
                        // The first element of a given type creates its field entry and sets its
                        // working unit. Later elements of that type reuse the cached entry.
                        if (!DomainTypeToLocationFields.ContainsKey(domainTypeID))
                        {
                            DomainTypeToLocationFields.Add(domainTypeID,
                                domainDataSet.FieldManager.DomainElementField(
                                    "HMIGeometry",
                                    "HmiDataSetGeometry",
                                    "BaseIdahoNode"));
                            ((IUnitizedField)DomainTypeToLocationFields[domainTypeID]).WorkingUnitIndex = WorkingLengthUnitIndex;
                        }
                        break;
                    // All six control valve kinds share the BaseValve geometry.
                    case IdahoDomainElementTypes.FCVElementManager:
                    case IdahoDomainElementTypes.TCVElementManager:
                    case IdahoDomainElementTypes.GPVElementManager:
                    case IdahoDomainElementTypes.PRVElementManager:
                    case IdahoDomainElementTypes.PSVElementManager:
                    case IdahoDomainElementTypes.PBVElementManager:
                        if (!DomainTypeToLocationFields.ContainsKey(domainTypeID))
                        {
                            DomainTypeToLocationFields.Add(domainTypeID,
                                domainDataSet.FieldManager.DomainElementField(
                                    "HMIGeometry",
                                    "HmiDataSetGeometry",
                                    "BaseValve"));
                            ((IUnitizedField)DomainTypeToLocationFields[domainTypeID]).WorkingUnitIndex = WorkingLengthUnitIndex;
                        }
                        break;
                    case IdahoDomainElementTypes.PressureIsolationValveElementManager: // PIV
                        if (!DomainTypeToLocationFields.ContainsKey(domainTypeID))
                        {
                            DomainTypeToLocationFields.Add(domainTypeID,
                                domainDataSet.FieldManager.DomainElementField(
                                    "HMIGeometry",
                                    "HmiDataSetGeometry",
                                    "PressureIsolationValve"));
                            ((IUnitizedField)DomainTypeToLocationFields[domainTypeID]).WorkingUnitIndex = WorkingLengthUnitIndex;
                        }
                        break;
                    // A pipe contributes every point of its polyline, not just its end nodes, so
                    // bends also widen the extent.
                    case IdahoDomainElementTypes.IdahoPipeElementManager:
                        // Idaho Pipe is only valid for Unidirectional, Uni-Dir Zonal Flushing
                        if (!DomainTypeToLocationFields.ContainsKey(domainTypeID))
                        {
                            DomainTypeToLocationFields.Add(domainTypeID,
                                domainDataSet.FieldManager.DomainElementField(
                                    "HMIGeometry",
                                    "HmiDataSetGeometry",
                                    "IdahoPipe"));
                            ((IUnitizedField)DomainTypeToLocationFields[domainTypeID]).WorkingUnitIndex = WorkingLengthUnitIndex;
                        }
                        break;
                    default:
                        // Unsupported types are skipped entirely and add no points. If every
                        // element is skipped, the extent is empty.
                        continue;  // Guard Clause - Not a valid element type for our Report View Bounds..
                }
                #endregion

                if (!DomainTypeElementIDs.ContainsKey(domainTypeID))
                {
                    DomainTypeElementIDs.Add(domainTypeID, new HmIDCollection());
                }

                // Only an ID seen for the first time adds its points.
                if (!ElementIDsInList.ContainsKey(elementID))
                {
                    DomainTypeElementIDs[domainTypeID].Add(elementID);
                    ElementIDsInList.Add(elementID, true);

                    IField elementLocationField = DomainTypeToLocationFields[domainTypeID];
                    // Point fields add one point. Polyline fields add all of their vertices. A
                    // field of any other kind adds nothing.
                    if (elementLocationField is IGeometryPointField)
                    {
                        ElementPoints.Add((GeometryPoint)elementLocationField.GetValue(elementID));
                    } else if (elementLocationField is IGeometryPolylineField)
                    {
                        IGeometryPolylineField polyLineField = (IGeometryPolylineField)DomainTypeToLocationFields[domainTypeID];
                        ElementPoints.AddRange(polyLineField.GetPoints(elementID));
                    }
                }
            }

            // Defaults just to _something_ that will get overwritten by real values in the below loop..
            double minVal = Double.MaxValue;
            // Double.MinValue is the most negative double, so the first point always replaces it.
            // With no points, no bounds are written.
            double maxVal = Double.MinValue;
            
            // Seeding each minimum high and each maximum low lets a single pass over the points
            // set all four values.
            double minXVal = minVal;
            double minYVal = minVal;
            double maxXVal = maxVal;
            double maxYVal = maxVal;
            
            // Each axis is tracked on its own, so the result is an axis-aligned box around all the
            // points.
            for (int i = 0; i < ElementPoints.Count; i++)
            {
                GeometryPoint point = ElementPoints[i];
                if (point.X < minXVal)
                {
                    minXVal = point.X;
                }
                if (point.Y < minYVal)
                {
                    minYVal = point.Y;
                }
                if (point.X > maxXVal)
                {
                    maxXVal = point.X;
                }
                if (point.Y > maxYVal)
                {
                    maxYVal = point.Y;
                }
            }

            if (ElementPoints.Count == 0)
            {
                return;
            }

            // Pad the bounds so the elements on the bounds are not right up against the edge of the map
            minXField.SetValue(flushingEventID, minXVal - BoundaryPadding);
            minYField.SetValue(flushingEventID, maxXVal + BoundaryPadding);
            maxXField.SetValue(flushingEventID, minYVal - BoundaryPadding);
            maxYField.SetValue(flushingEventID, maxYVal + BoundaryPadding);
        }
    }
}
