/*
 * Keeps a profile's stationing rows in step with an engineering profile builder and checks their
 * order. UpdateProfileStationData rebuilds the list from the builder's valid element IDs.
 * UpdateStationData refreshes an existing list in place: it drops rows whose elements the builder
 * no longer lists and shifts computed stations by the offset of the nearest earlier user-defined
 * row. ValidateProfile then returns an error text when stations don't rise or fall consistently
 * along the row order. Link rows hold NaN throughout, and the check skips them along with rows
 * whose element is missing, negative, or neither a point nor a polyline.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer
{
    public static class ProfileStationDataLibrary
    {
        /// <summary>
        /// Rebuilds the profile's StationingData list from scratch, with one row per valid element
        /// in builder order and none marked user-defined. Returns null when the profile type
        /// has no StationingData field, so callers must handle null.
        /// </summary>
        public static ICollectionFieldListManager UpdateProfileStationData(
            int profileID,
            IDomainDataSet domainDataSet,
            IEngineeringProfileBuilder profileBuilder)
        {
            ISelectionSetManager pssm = domainDataSet.ProfileManager;
            IField f_selectionSetElementIDs = pssm.SelectionSetField("SelectionSetElementIDs");

            // The builder's valid IDs decide both which rows exist and their order; IsLinkType
            // later splits them into links and non-links.
            HmIDCollection validIDs = profileBuilder.ValidElementIDs;

            // Check for StationingData field.
            if (!pssm.DomainDataSet
                .DomainDataSetType()
                .ModelingElementType(Syrofen.Domain.ModelingElementType.Profile)
                .ModelingElementFieldTypeExists("StationingData", 0))
            {
                // When the field type is absent, nothing is cleared or written.
                return null;
            }

            IField f_stationingData = pssm.SelectionSetField("StationingData");
            // The list manager is the profile's current StationingData value; it is edited in
            // place and stored back on the profile before returning.
            ICollectionFieldListManager cflm = (ICollectionFieldListManager)f_stationingData.GetValue(profileID);
            IEditField f_stationingData_ElementID = cflm.Field("StationingData_ElementID") as IEditField;
            IEditField f_stationingData_UserDefinedStation = cflm.Field("StationingData_UserDefinedStation") as IEditField;
            IEditField f_stationingData_Station = cflm.Field("StationingData_Station") as IEditField;

            // Deleting row 0 until none remain drops every old row, including user-defined
            // stations, so each row below is new.
            while (cflm.Count > 0)
            {
                cflm.Delete(0);
            }

            int scenarioID = domainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = domainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
            string stormScenarioResultRecordString = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            IDictionary<int, IUnitizedField> unitizedFieldsDictionary = new Dictionary<int, IUnitizedField>();

            for (int i = 0; i < validIDs.Count; i++)
            {
                int nodeID = validIDs[i];
                // Add appends a row and returns its index, which the SetValue calls below address.
                int index = cflm.Add();

                f_stationingData_ElementID.SetValue(index, nodeID);
                f_stationingData_UserDefinedStation.SetValue(index, false);

                // Non-links get the builder's center station; links get NaN, which ValidateProfile
                // treats as no station and leaves out of the order check.
                if (!profileBuilder.IsLinkType(nodeID))
                {
                    double centerStation = profileBuilder.GetValue(ProfileFieldType.CenterStation, nodeID);
                    f_stationingData_Station.SetValue(index, centerStation);
                }
                else
                {
                    f_stationingData_Station.SetValue(index, Double.NaN);
                }
            }

            ((IEditField)f_stationingData).SetValue(profileID, cflm);

            return cflm;
        }

        /// <summary>
        /// Refreshes an existing stationing list against the builder without adding rows, keeping
        /// row order and removing rows whose element is no longer in ValidElementIDs. Unlike
        /// UpdateProfileStationData, it doesn't store the list on a profile field, so the caller
        /// must save the returned list.
        /// </summary>
        public static ICollectionFieldListManager UpdateStationData(ICollectionFieldListManager cflm, IDomainDataSet domainDataSet, IEngineeringProfileBuilder profileBuilder)
        {
            IEditField f_stationingData_ElementID = cflm.Field("StationingData_ElementID") as IEditField;
            IEditField f_stationingData_UserDefinedStation = cflm.Field("StationingData_UserDefinedStation") as IEditField;
            IEditField f_stationingData_Station = cflm.Field("StationingData_Station") as IEditField;

            int scenarioID = domainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = domainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
            string stormScenarioResultRecordString = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            IDictionary<int, IUnitizedField> unitizedFieldsDictionary = new Dictionary<int, IUnitizedField>();

            // Offset from the most recent user-defined row, added to every later computed row; it
            // is 0 until such a row appears. Example: builder center 100 with user station 110
            // gives offset 10, so a later computed node at 150 is stored as 160.
            double offset = 0;
            HmIDCollection indicesToDelete = new HmIDCollection(cflm.Count);

            for (int i = 0; i < cflm.Count; i++)
            {
                int index = i;
                int id = 0;
                object o = null;

                o = f_stationingData_ElementID.GetValue(index);
                // A row whose element ID isn't a boxed int is looked up as ID 0.
                if (o != null && o is int) { id = (int)o; }

                // Deletion waits until after the loop, so the loop's row indices keep pointing at
                // the same rows while it runs.
                if (profileBuilder.ValidElementIDs.IndexOf(id) == -1)
                {
                    indicesToDelete.Add(index);
                }
                else if (!profileBuilder.IsLinkType(id))
                {
                    // User-defined rows keep their own station and only reset the offset,
                    // replacing rather than adding to any earlier one.
                    if ((bool)f_stationingData_UserDefinedStation.GetValue(index))
                    {
                        double oldCenterStation = profileBuilder.GetValue(ProfileFieldType.CenterStation, id);
                        double newCenterStation = ((IUnitizedField)f_stationingData_Station).GetDoubleValue(index);

                        double offsetDelta = newCenterStation - oldCenterStation;

                        offset = offsetDelta;
                    }
                    else
                    {
                        double newCenterStation = profileBuilder.GetValue(ProfileFieldType.CenterStation, id) + offset;
                        f_stationingData_Station.SetValue(index, newCenterStation);
                    }
                }
                else
                {
                    // Link rows are set back to NaN on every refresh, whatever they held.
                    f_stationingData_Station.SetValue(index, Double.NaN);
                }
            }

            indicesToDelete.Sort();

            // Deleting from the highest index down keeps the lower pending indices pointing at the
            // same rows.
            for (int i = indicesToDelete.Count - 1; i > -1; i--)
            {
                cflm.Delete(indicesToDelete[i]);
            }

            return cflm;
        }

        /// <summary>
        /// Returns null when the stationing is acceptable (including an empty list), or the
        /// localized ProfileNotInAscendingOrDescendingOrder text when the remaining rows, in list
        /// order, don't run consistently up or down in station.
        /// </summary>
        public static string ValidateProfile(ICollectionFieldListManager cflm, IDomainDataSet domainDataSet)
        {
            if (cflm.Count == 0) { return null; }

            IField f_elementID = cflm.Field("StationingData_ElementID");
            IUnitizedField f_station = cflm.Field("StationingData_Station") as IUnitizedField;

            SortContextCollection scc = new SortContextCollection();
            scc.Add(f_station, SortOrder.Ascending);

            // Row indices come back sorted by station, so the check becomes whether those row
            // indices are themselves monotonic. Example: stations 10, 20, 15 on rows 0, 1, 2 sort
            // to rows [0, 2, 1]; the step 0→2 sets ascending, then row 1 after row 2 fails.
            using (HmIDCollection indices = (HmIDCollection)((ISelectableManager)cflm).SelectElementIDs(scc, new FilterContextCollection()))
            {
                // badElementIndices holds positions within indices, not row numbers; NaN rows are
                // added below only if not already listed.
                HmIDCollection badElementIndices = DetermineLinksToRemove(indices, f_elementID, domainDataSet);
                // Rows with no station (the links') sort first and are left out too, so the direction and first station are a node's.
                for (int i = 0; i < indices.Count; i++)
                {
                    if (Double.IsNaN(f_station.GetDoubleValue(indices[i])) && badElementIndices.IndexOf(i) == -1) { badElementIndices.Add(i); }
                }

                // A single row that is itself excluded leaves nothing to check.
                if (indices.Count == 1 && badElementIndices.Count == 1) { return null; }

                badElementIndices.Sort();

                // Removing from the highest position down keeps the lower positions valid.
                for (int i = badElementIndices.Count - 1; i > -1; i--)
                {
                    indices.RemoveAt(badElementIndices[i]);
                }

                // The direction comes from the first two remaining rows: ascending when the second
                // station-sorted row lies later in the list. With fewer than two rows, either
                // value passes.
                bool validateAcending = indices.Count < 2 || !((indices[1] - indices[0]) < 0);

                // Reached when every row was excluded.
                if (indices.Count == 0)
                {
                    return null;
                }

                int lastStationIndex = indices[0];

                for (int i = 1; i < indices.Count; i++)
                {
                    if (!Double.IsNaN(f_station.GetDoubleValue(indices[i])))
                    {
                        if (validateAcending)
                        {
                            if (indices[i] < lastStationIndex)
                            {
                                return TextManager.Current["ProfileNotInAscendingOrDescendingOrder"];
                            }
                        }
                        else
                        {
                            if (indices[i] > lastStationIndex)
                            {
                                return TextManager.Current["ProfileNotInAscendingOrDescendingOrder"];
                            }
                        }

                        lastStationIndex = indices[i];
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Marks, by position in indices, each row whose element ID doesn't exist in the data set
        /// or is negative, and each row whose element's shape type is neither Polyline nor Point; a
        /// non-int value is checked as ID 0.
        /// </summary>
        private static HmIDCollection DetermineLinksToRemove(
            HmIDCollection indices,
            IField elementIdField,
            IDomainDataSet domainDataSet)
        {
            HmIDCollection badElementIndices = new HmIDCollection(indices.Count);

            for (int i = 0; i < indices.Count; i++)
            {
                object o = null;
                int elementID = 0;

                o = elementIdField.GetValue(indices[i]);
                if (o != null && o is int) { elementID = (int)o; }

                if (!domainDataSet.Exists(elementID) || elementID < 0)
                {
                    badElementIndices.Add(i);
                    continue;
                }

                int elementTypeID = domainDataSet.DomainElementTypeID(elementID);
                switch (domainDataSet.DomainDataSetType().DomainElementType(elementTypeID).DomainElementShapeType())
                {
                    case DomainElementShapeType.Polyline:
                    case DomainElementShapeType.Point:
                        continue;
                    default:
                        badElementIndices.Add(i);
                        break;
                }
            }

            return badElementIndices;
        }
    }
}
