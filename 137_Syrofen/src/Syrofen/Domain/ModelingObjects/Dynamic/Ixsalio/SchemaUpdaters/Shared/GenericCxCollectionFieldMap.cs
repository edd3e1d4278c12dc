/*
 * Converts a generic cross-section point list into the target element's irregular channel
 * collection. Station and Manning's n are copied row by row, but each elevation is stored relative
 * to the lowest elevation in the list. The lowest elevation is then written to the invert field
 * and the highest to the ground field. SetInvertFieldAndGroundFields must run before
 * SetCollection, because SetCollection writes through both fields.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared
{
    public class GenericCxCollectionFieldMap : DynamicAlternatorCollectionFieldMap
    {
        private IAlternativeField _InvertField;
        private IAlternativeField _GroundField;
        public GenericCxCollectionFieldMap() : base("GenericCxList", "IrregularChannelCollection") { }

        /// <summary>
        /// Keeps both fields for later SetCollection calls, which write the invert and ground
        /// elevations through them.
        /// </summary>
        public void SetInvertFieldAndGroundFields(IAlternativeField invertField, IAlternativeField groundField)
        {
            _InvertField = invertField;
            _GroundField = groundField;
        }

        public override void SetCollection(ICollectionFieldListManager fromCollection, IField collectionField, int toElementID)
        {
            int count = fromCollection.Count;
            // An empty source list leaves the target collection, the invert and the ground
            // untouched.
            if (count > 0)
            {
                ICollectionFieldListManager irregularChannelCollection = (ICollectionFieldListManager)collectionField.GetValue(toElementID);
                IEditField irregularChannelCollectionStation = (IEditField)irregularChannelCollection.Field("IrregularChannelCollection_Station");
                IEditField irregularChannelCollectionElevation = (IEditField)irregularChannelCollection.Field("IrregularChannelCollection_Elevation");
                IEditField irregularChannelCollectionManningsN = (IEditField)irregularChannelCollection.Field("IrregularChannelCollection_ManningsN");
                if (irregularChannelCollection.Count > 0)
                {
                    // Clearing first keeps the rows of an earlier collection out of the rebuilt
                    // one.
                    irregularChannelCollection.Clear();
                }
                DataTable dataTable = ((InMemoryCollectionFieldListManagerBase)fromCollection).DataTable;
                // These start values make the first row's elevation become both the minimum and
                // the maximum.
                double elevationOffset = double.MaxValue;
                double maxElevation = double.MinValue;
                List<double> elevations = new List<double>();
                foreach (DataRow row in dataTable.Rows)
                {
                    int rowID = irregularChannelCollection.Add();
                    double station = (double)row["GenericCxList_Station"];
                    double elevation = (double)row["GenericCxList_Elevation"];
                    double manningsN = (double)row["GenericCxList_ManningsN"];
                    elevationOffset = Math.Min(elevation, elevationOffset);
                    maxElevation = Math.Max(elevation, maxElevation);
                    irregularChannelCollectionStation.SetValue(rowID, station);
                    irregularChannelCollectionManningsN.SetValue(rowID, manningsN);
                    elevations.Add(elevation);
                }
                // Elevations are written only after the loop, once the minimum is known. For
                // example, rows at 102.5, 100 and 101 store 2.5, 0 and 1, with invert 100 and
                // ground 102.5.
                for (int i = 0; i < elevations.Count; i++)
                {
                    irregularChannelCollectionElevation.SetValue(i, elevations[i] - elevationOffset);
                }
                // Both target fields are switched to the collection field's active alternative, so
                // their values go to the same alternative as the collection.
                _InvertField.ActiveAlternativeID = ((IAlternativeField)collectionField).ActiveAlternativeID;
                _GroundField.ActiveAlternativeID = ((IAlternativeField)collectionField).ActiveAlternativeID;
                ((IEditField)_GroundField).SetValue(toElementID, maxElevation);
                ((IEditField)_InvertField).SetValue(toElementID, elevationOffset);
                ((IEditField)collectionField).SetValue(toElementID, irregularChannelCollection);
            }
        }
    }
}
