/*
 * Turns native drainage-library records, reached through unsafe pointers, into rows of the
 * project's domain data set. Each rainfall method adds a storm-event group and fills its
 * per-return-period collection with either IDF table rows or equation coefficients. Every period
 * row is tagged with a new Guid, and the map from row index to Guid is stored in StormLibraryMap
 * under the item's name. The inlet methods add a catalog inlet row and pass it to SetCurbData,
 * SetGrateData or both. AddConduitItem converts a pipe record into a SizeData grouped by shape and
 * material, and AddSize, createSizeLabel, setUnitsAndValue and FindSize write such SizeData into a
 * conduit class's size collection with explicit units.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Support.StormEvents;

namespace Zalveria.MicroStation.Telremex.Import
{
    public partial class DrainageLibraryImporter : DrainageLibrary
    {
        /// <summary>
        /// Stride, in doubles, between consecutive periods in the intensities block. The row for
        /// period i starts at element i * 500, so period 2 starts at element 1000, and only its
        /// first durationSize entries are read.
        /// </summary>
        private const int IntensityRowLength = 500;
        /// <summary>
        /// Number of doubles per equation record in the periods array: the return period followed
        /// by up to four coefficients. Record 1 spans elements 5 to 9.
        /// </summary>
        private const int EquationRecordLength = 5;

        /// <summary>
        /// Passes the project straight to the base class; no state of its own is set up here.
        /// </summary>
        public DrainageLibraryImporter(DrainageProjectBase drainageProject)
            : base(drainageProject) { }

        /// <summary>
        /// Maps a pipe record's numeric material code to a name that is used as a key into
        /// MaterialsMap and catalogClassMap. Only codes 0 to 3 have names; any other code yields an
        /// empty string, which AddConduitItem later files under "&lt;unknown&gt;".
        /// </summary>
        public static string MaterialName(Int32 material)
        {
            switch (material)
            {
                case 0:
                    return "Aluminum";
                case 1:
                    return "Concrete";
                case 2:
                    return "Steel";
                case 3:
                    return "Plastic";
            }
            return string.Empty;
        }

        /// <summary>
        /// Imports a rainfall item whose intensities form a user table. It creates one storm-event
        /// row per return period, and each row holds a nested IDF curve with one duration/intensity
        /// point per duration. It reads periodSize periods and durationSize durations from the
        /// record. It returns the Guid given to the last period row, or null when periodSize is
        /// zero or negative.
        /// </summary>
        protected unsafe ValueType AddRainfallUserTable(RAINFALL_LIBRARY_ITEM* pLibraryItem,
            sbyte* rainfallId)
        {
            #region Part I

            int recordId;
            Int32 i;
            double* pIntensities;
            Int32 durationCount;
            Syrofen.Domain.ICollectionFieldListManager stormIdf;
            Syrofen.Domain.ICollectionFieldListManager subLookupTable;
            Int32 stormIdfRow, subLookupTableRow;
            ValueType stormEventTreeNodeGuid = null;
            Syrofen.Domain.ISupportElementManager pStormEventsManager = ProjectData.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            // Each call adds a new storm-event group record; recordId is the row that every
            // group-level field below is written to.
            recordId = pStormEventsManager.Add();

            ((IEditField)pStormEventsManager.ModelingElementField("Label")).SetValue(recordId, new string(rainfallId));

            ((IEditField)pStormEventsManager.SupportElementField("StormEventGroupType")).SetValue(recordId,
                Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.IdfTable);
            ((IEditField)pStormEventsManager.SupportElementField("TableEquationType_DurationUnit")).SetValue(recordId,
                (int)UnitConversionManager.UnitIndex.Hours);
            ((IEditField)pStormEventsManager.SupportElementField("TableEquationType_IntensityUnit")).SetValue(recordId,
                (int)ProjectData.Units.IntensityUnit);
            // The group's period collection is read out, filled through stormIdf, and written back
            // at the end of the method.
            var setLookupTable = (IEditField)pStormEventsManager.SupportElementField("StormEventsCollection");
            stormIdf = setLookupTable.GetValue(recordId) as Syrofen.Domain.ICollectionFieldListManager;

            // Field handles are fetched once outside the loop. Setting the working unit to years
            // means the raw period values are taken as years.
            var edPeriod = (IEditField)stormIdf.Field("StormEventsCollection_ReturnEvent");
            (edPeriod as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
            var edStormIdentifier = (IEditField)stormIdf.Field("StormEventsCollection_StormIdentifier");
            var edStormEventType = (IEditField)stormIdf.Field("StormEventType");
            var idfCurveField = (IEditField)stormIdf.Field("IDFCurve");

            // Maps the zero-based period index (a boxed int) to the Guid of that period's row, so
            // a period can later be found by its position in the library item.
            var stdStormEventMap = new Hashtable();

            for (i = 0; i < pLibraryItem->periodSize; i++)
            {
                // Period i's intensities start IntensityRowLength doubles after those of period
                // i-1; for example, i = 3 points at element 1500.
                pIntensities = pLibraryItem->intensities + i * IntensityRowLength;

                stormIdfRow = stormIdf.Add();

                edPeriod.SetValue(stormIdfRow, pLibraryItem->periods[i]);

                // A fresh Guid is made for each period row. The variable keeps only the latest
                // one, and that is the value the method returns.
                stormEventTreeNodeGuid = Guid.NewGuid();
                edStormIdentifier.SetValue(stormIdfRow, stormEventTreeNodeGuid);
                stdStormEventMap[i] = stormEventTreeNodeGuid;

                // Every period row gets the event type value 2 in all four rainfall methods.
                edStormEventType.SetValue(stormIdfRow, 2);
                // Units are set on this row's nested collection before any values go in, so
                // durations are read as minutes and intensities in the project's intensity unit.
                subLookupTable = idfCurveField.GetValue(stormIdfRow) as Syrofen.Domain.ICollectionFieldListManager;

                var subEdDuration = (IEditField)subLookupTable.Field("IDFCurve_IDFTime");
                (subEdDuration as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
                var subEdIntensity = (IEditField)subLookupTable.Field("IDFCurve_IDFIntensity");
                (subEdIntensity as IUnitizedField).WorkingUnitIndex = ProjectData.Units.IntensityUnit;

                // Adds one curve point per duration. Durations are shared by all periods, while
                // intensities come from this period's row, so point (i, d) pairs durations[d] with
                // intensities[i * 500 + d].
                for (durationCount = 0; durationCount < pLibraryItem->durationSize; durationCount++)
                {
                    subLookupTableRow = subLookupTable.Add();
                    subEdDuration.SetValue(subLookupTableRow, pLibraryItem->durations[durationCount]);
                    subEdIntensity.SetValue(subLookupTableRow, pIntensities[durationCount]);
                }
            }


            // Writes the filled collection back into the group record's StormEventsCollection
            // field.
            setLookupTable.SetValue(recordId, stormIdf);

            // The library item's name, read as a null-terminated byte string, is the key for
            // StormLibraryMap. The label stored above comes from rainfallId instead.
            var packedString = new string(pLibraryItem->name);
            StormLibraryMap[packedString] = stdStormEventMap;

            #endregion

            return stormEventTreeNodeGuid;
        }

        /// <summary>
        /// Imports a rainfall item described by a four-coefficient table equation. The periods
        /// array holds durationSize records of five doubles each: return period, A, B, M and N.
        /// Each record becomes one period row with its coefficients stored on that row. Returns the
        /// Guid of the last row, or null if durationSize is zero or negative.
        /// </summary>
        protected unsafe ValueType AddRainfallItemTypeI(RAINFALL_LIBRARY_ITEM* pLibraryItem,
            sbyte* rainfallId)
        {
            #region Part I

            int recordId;
            Int32 i;
            double* pItem;
            Syrofen.Domain.ICollectionFieldListManager stormIdf;
            Syrofen.Domain.ICollectionFieldListManager subLookupTable;
            Int32 stormIdfRow;
            ValueType stormEventTreeNodeGuid = null;

            Syrofen.Domain.ISupportElementManager pStormEventsManager = ProjectData.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

            recordId = pStormEventsManager.Add();

            ((IEditField)pStormEventsManager.ModelingElementField("Label")).SetValue(recordId, new string(rainfallId));

            ((IEditField)pStormEventsManager.SupportElementField("StormEventGroupType")).SetValue(recordId,
                Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.TableEquation);
            ((IEditField)pStormEventsManager.SupportElementField("TableEquationType_DurationUnit")).SetValue(recordId,
                (int)UnitConversionManager.UnitIndex.Hours);
            ((IEditField)pStormEventsManager.SupportElementField("TableEquationType_IntensityUnit")).SetValue(recordId,
                (int)ProjectData.Units.IntensityUnit);
            var setLookupTable = (IEditField)pStormEventsManager.SupportElementField("StormEventsCollection");
            stormIdf = setLookupTable.GetValue(recordId) as Syrofen.Domain.ICollectionFieldListManager;

            var edPeriod = (IEditField)stormIdf.Field("StormEventsCollection_ReturnEvent");
            (edPeriod as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
            var edStormIdentifier = (IEditField)stormIdf.Field("StormEventsCollection_StormIdentifier");
            var stormEventType = (IEditField)stormIdf.Field("StormEventType");
            var idfCurveField = (IEditField)stormIdf.Field("IDFCurve");

            var coeffA = (IEditField)stormIdf.Field("TableEquationType_CoeffA");
            var coeffB = (IEditField)stormIdf.Field("TableEquationType_CoeffB");
            var exponM = (IEditField)stormIdf.Field("TableEquationType_ExponM");
            var exponN = (IEditField)stormIdf.Field("TableEquationType_ExponN");

            var stdStormEventMap = new Hashtable();

            // The loop count is durationSize; each pass consumes one five-double equation record
            // from the periods array.
            for (i = 0; i < pLibraryItem->durationSize; i++)
            {
                // pItem points one past the record start, so pItem[-1] is the return period and
                // pItem[0..3] are the coefficients. For i = 2 the record is elements 10 to 14:
                // pItem[-1] is element 10 and pItem[3] is element 14.
                pItem = pLibraryItem->periods + i * EquationRecordLength + 1;

                stormIdfRow = stormIdf.Add();

                edPeriod.SetValue(stormIdfRow, pItem[-1]);

                stormEventTreeNodeGuid = Guid.NewGuid();
                edStormIdentifier.SetValue(stormIdfRow, stormEventTreeNodeGuid);
                stdStormEventMap[i] = stormEventTreeNodeGuid;

                stormEventType.SetValue(stormIdfRow, 2);
                // The nested curve collection gets no points here. Only its time unit is set to
                // minutes before it is written back onto the row.
                subLookupTable = idfCurveField.GetValue(stormIdfRow) as Syrofen.Domain.ICollectionFieldListManager;

                (subLookupTable.Field("IDFCurve_IDFTime") as IEditField as IUnitizedField).WorkingUnitIndex =
                    UnitConversionManager.UnitIndex.Minutes;
                // Coefficients go onto the period row itself, not into the nested curve.
                coeffA.SetValue(stormIdfRow, pItem[0]);
                coeffB.SetValue(stormIdfRow, pItem[1]);
                exponM.SetValue(stormIdfRow, pItem[2]);
                exponN.SetValue(stormIdfRow, pItem[3]);

                idfCurveField.SetValue(stormIdfRow, subLookupTable);
            }

            // Writes the filled collection back into the group record.
            setLookupTable.SetValue(recordId, stormIdf);

            var packedString = new string(pLibraryItem->name);
            StormLibraryMap[packedString] = stdStormEventMap;

            #endregion

            return stormEventTreeNodeGuid;
        }

        /// <summary>
        /// Follows the same pattern as AddRainfallItemTypeI, but the group is an IDF curve equation
        /// with durations in minutes and three coefficients per record (A, B, N). Records keep the
        /// five-double stride, so the fifth double of each record is not read.
        /// </summary>
        protected unsafe ValueType AddRainfallItemTypeII(RAINFALL_LIBRARY_ITEM* pLibraryItem,
            sbyte* rainfallId)
        {
            #region Part II

            Int32 recordId;
            Int32 i;
            double* pItem;
            Syrofen.Domain.ICollectionFieldListManager stormIdf;
            Syrofen.Domain.ICollectionFieldListManager subLookupTable;
            Int32 stormIdfRow;
            ValueType stormEventTreeNodeGuid = null;
            Syrofen.Domain.ISupportElementManager pStormEventsManager = ProjectData.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

            recordId = pStormEventsManager.Add();

            ((IEditField)pStormEventsManager.ModelingElementField("Label")).SetValue(recordId, new string(rainfallId));

            ((IEditField)pStormEventsManager.SupportElementField("StormEventGroupType")).SetValue(recordId,
                Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.IdfCurveEquation);
            ((IEditField)pStormEventsManager.SupportElementField("TableEquationType_DurationUnit")).SetValue(recordId,
                (int)UnitConversionManager.UnitIndex.Minutes);
            ((IEditField)pStormEventsManager.SupportElementField("TableEquationType_IntensityUnit")).SetValue(recordId,
                (int)ProjectData.Units.IntensityUnit);
            var setLookupTable = (IEditField)pStormEventsManager.SupportElementField("StormEventsCollection");
            stormIdf = setLookupTable.GetValue(recordId) as Syrofen.Domain.ICollectionFieldListManager;

            var edPeriod = (IEditField)stormIdf.Field("StormEventsCollection_ReturnEvent");
            (edPeriod as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
            var edStormIdentifier = (IEditField)stormIdf.Field("StormEventsCollection_StormIdentifier");
            var stormEventType = (IEditField)stormIdf.Field("StormEventType");
            var idfCurveField = (IEditField)stormIdf.Field("IDFCurve");

            var coeffA = (IEditField)stormIdf.Field("IdfCurveEquationType_CoeffA");
            var coeffB = (IEditField)stormIdf.Field("IdfCurveEquationType_CoeffB");
            var exponN = (IEditField)stormIdf.Field("IdfCurveEquationType_ExponN");

            var stdStormEventMap = new Hashtable();

            // The loop count is durationSize, one equation record per period row.
            for (i = 0; i < pLibraryItem->durationSize; i++)
            {
                pItem = pLibraryItem->periods + i * EquationRecordLength + 1;

                stormIdfRow = stormIdf.Add();

                edPeriod.SetValue(stormIdfRow, pItem[-1]);

                stormEventTreeNodeGuid = Guid.NewGuid();
                edStormIdentifier.SetValue(stormIdfRow, stormEventTreeNodeGuid);
                stdStormEventMap[i] = stormEventTreeNodeGuid;

                stormEventType.SetValue(stormIdfRow, 2);
                subLookupTable = idfCurveField.GetValue(stormIdfRow) as Syrofen.Domain.ICollectionFieldListManager;

                (subLookupTable.Field("IDFCurve_IDFTime") as IEditField as IUnitizedField).WorkingUnitIndex =
                    UnitConversionManager.UnitIndex.Minutes;
                // Only pItem[0..2] are used. For record i = 1 (elements 5 to 9), A, B and N come
                // from elements 6, 7 and 8.
                coeffA.SetValue(stormIdfRow, pItem[0]);
                coeffB.SetValue(stormIdfRow, pItem[1]);
                exponN.SetValue(stormIdfRow, pItem[2]);

                idfCurveField.SetValue(stormIdfRow, subLookupTable);
            }

            setLookupTable.SetValue(recordId, stormIdf);

            var packedString = new string(pLibraryItem->name);
            StormLibraryMap[packedString] = stdStormEventMap;

            #endregion

            return stormEventTreeNodeGuid;
        }

        /// <summary>
        /// Follows the same pattern for a log-polynomial group with durations in minutes. All four
        /// doubles after the return period become coefficients A to D.
        /// </summary>
        protected unsafe ValueType AddRainfallItemTypeIII(RAINFALL_LIBRARY_ITEM* pLibraryItem,
            sbyte* rainfallId)
        {
            #region Part III

            int recordId;
            Int32 i;
            double* pItem;
            Syrofen.Domain.ICollectionFieldListManager stormIdf;
            Syrofen.Domain.ICollectionFieldListManager subLookupTable;
            Int32 stormIdfRow;
            ValueType stormEventTreeNodeGuid = null;

            Syrofen.Domain.ISupportElementManager pStormEventsManager = ProjectData.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

            recordId = pStormEventsManager.Add();

            ((IEditField)pStormEventsManager.ModelingElementField("Label")).SetValue(recordId, new string(rainfallId));

            ((IEditField)pStormEventsManager.SupportElementField("StormEventGroupType")).SetValue(recordId,
                Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.IdfLogPolynomial);
            ((IEditField)pStormEventsManager.SupportElementField("TableEquationType_DurationUnit")).SetValue(recordId,
                (int)UnitConversionManager.UnitIndex.Minutes);
            ((IEditField)pStormEventsManager.SupportElementField("TableEquationType_IntensityUnit")).SetValue(recordId,
                (int)ProjectData.Units.IntensityUnit);
            var setLookupTable = (IEditField)pStormEventsManager.SupportElementField("StormEventsCollection");
            stormIdf = setLookupTable.GetValue(recordId) as Syrofen.Domain.ICollectionFieldListManager;

            var edPeriod = (IEditField)stormIdf.Field("StormEventsCollection_ReturnEvent");
            (edPeriod as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
            var edStormIdentifier = (IEditField)stormIdf.Field("StormEventsCollection_StormIdentifier");
            var stormEventType = (IEditField)stormIdf.Field("StormEventType");
            var idfCurveField = (IEditField)stormIdf.Field("IDFCurve");

            var coeffA = (IEditField)stormIdf.Field("IdfPolynomialLogType_CoeffA");
            var coeffB = (IEditField)stormIdf.Field("IdfPolynomialLogType_CoeffB");
            var coeffC = (IEditField)stormIdf.Field("IdfPolynomialLogType_CoeffC");
            var coeffD = (IEditField)stormIdf.Field("IdfPolynomialLogType_CoeffD");

            var stdStormEventMap = new Hashtable();

            for (i = 0; i < pLibraryItem->durationSize; i++)
            {
                // For record i the return period is element i * 5 and coefficients A to D are
                // elements i * 5 + 1 to i * 5 + 4.
                pItem = pLibraryItem->periods + i * EquationRecordLength + 1;

                stormIdfRow = stormIdf.Add();

                edPeriod.SetValue(stormIdfRow, pItem[-1]);

                stormEventTreeNodeGuid = Guid.NewGuid();
                edStormIdentifier.SetValue(stormIdfRow, stormEventTreeNodeGuid);
                stdStormEventMap[i] = stormEventTreeNodeGuid;

                stormEventType.SetValue(stormIdfRow, 2);
                subLookupTable = idfCurveField.GetValue(stormIdfRow) as Syrofen.Domain.ICollectionFieldListManager;

                (subLookupTable.Field("IDFCurve_IDFTime") as IEditField as IUnitizedField).WorkingUnitIndex =
                    UnitConversionManager.UnitIndex.Minutes;
                coeffA.SetValue(stormIdfRow, pItem[0]);
                coeffB.SetValue(stormIdfRow, pItem[1]);
                coeffC.SetValue(stormIdfRow, pItem[2]);
                coeffD.SetValue(stormIdfRow, pItem[3]);

                idfCurveField.SetValue(stormIdfRow, subLookupTable);
            }

            setLookupTable.SetValue(recordId, stormIdf);

            var packedString = new string(pLibraryItem->name);
            StormLibraryMap[packedString] = stdStormEventMap;

            #endregion

            return stormEventTreeNodeGuid;
        }

        /// <summary>
        /// Adds one curb inlet to the inlet catalog: a new row labelled from inletId and typed
        /// Curb, with its remaining fields filled by SetCurbData. Returns the new row index so the
        /// caller can refer to the entry.
        /// </summary>
        protected unsafe int AddCurbItem(INLET_LIBRARY_ITEM* pInletItem,
            sbyte* inletId)
        {
            Int32 pos;

            Syrofen.Domain.ISupportElementManager pCatalogInletManager = ProjectData.DomainDataSet.SupportElementManager((int)SupportElementType.InletElementManager);
            pos = pCatalogInletManager.Add();

            ((IEditField)pCatalogInletManager.ModelingElementField("Label")).SetValue(pos, new string(inletId));

            ((IEditField)pCatalogInletManager.SupportElementField("InletType")).SetValue(pos, InletType.Curb);

            SetCurbData(pCatalogInletManager, pInletItem, pos);

            return pos;
        }

        /// <summary>
        /// Adds a grate inlet the same way, filling its fields through SetGrateData, and returns
        /// the new row index.
        /// </summary>
        protected unsafe int AddGrateItem(INLET_LIBRARY_ITEM* pInletItem,
            sbyte* inletId)
        {
            Int32 nIndex;

            Syrofen.Domain.ISupportElementManager pCatalogInletManager = ProjectData.DomainDataSet.SupportElementManager((int)SupportElementType.InletElementManager);
            nIndex = pCatalogInletManager.Add();

            ((IEditField)pCatalogInletManager.ModelingElementField("Label")).SetValue(nIndex, new string(inletId));

            ((IEditField)pCatalogInletManager.SupportElementField("InletType")).SetValue(nIndex, InletType.Grate);

            SetGrateData(pCatalogInletManager, pInletItem, nIndex);

            return nIndex;
        }

        /// <summary>
        /// Adds a combination inlet row and returns its index.
        /// </summary>
        protected unsafe int AddCombinationItem(INLET_LIBRARY_ITEM* pInletItem,
            sbyte* inletId)
        {
            Int32 nIndex;

            Syrofen.Domain.ISupportElementManager pCatalogInletManager = ProjectData.DomainDataSet.SupportElementManager((int)SupportElementType.InletElementManager);
            nIndex = pCatalogInletManager.Add();

            ((IEditField)pCatalogInletManager.ModelingElementField("Label")).SetValue(nIndex, new string(inletId));

            ((IEditField)pCatalogInletManager.SupportElementField("InletType")).SetValue(nIndex,
                InletType.Combination);

            // A combination inlet receives both curb and grate data on the same row. SetGrateData
            // runs second, so if both helpers write a common field, the grate value is the one
            // left.
            SetCurbData(pCatalogInletManager, pInletItem, nIndex);
            SetGrateData(pCatalogInletManager, pInletItem, nIndex);

            return nIndex;
        }

        /// <summary>
        /// Builds a SizeData from a pipe library record and files it in catalogClassMap under its
        /// shape and material name, creating the inner dictionary and list on first use. Returns
        /// the SizeData, or null for featureType 5, which adds nothing to the map. Nothing is
        /// deduplicated: the same size imported twice is appended twice.
        /// </summary>
        protected unsafe SizeData AddConduitItem(PIPE_LIBRARY_ITEM* pPipeLibraryItem,
            sbyte* pipeId,
            Dictionary<CatalogConduitShapeEnum, Dictionary<string, List<SizeData>>> catalogClassMap)
        {
            if (pPipeLibraryItem->featureType == 5)
            {
                return null;
            }

            var sizeData = new SizeData();
            // Starts from initialized defaults, so any field the switch below does not set keeps
            // its default value. For example, the bottom radius of a featureType 0 arch is never
            // set here.
            ImportFunctions.initializeSizeData(sizeData);
            sizeData.id = pipeId;

            CatalogConduitShapeEnum shape = 0;

            var material = MaterialName(pPipeLibraryItem->material);

            // Plastic is renamed PVC before both the MaterialsMap lookup and the catalogClassMap
            // key.
            if (material == "Plastic")
            {
                material = "PVC";
            }

            // Roughness values come from the material's row only when MaterialsMap exists;
            // otherwise they stay at the initialized defaults.
            if (MaterialsMap != null)
            {
                var materialRow = (int)MaterialsMap[material];
                sizeData.kutters = (double)KuttersField.GetValue(materialRow);
                sizeData.darcy = (double)DarcyField.GetValue(materialRow);
                sizeData.hazen = (double)HazenField.GetValue(materialRow);
                sizeData.mannings = (double)ManningsField.GetValue(materialRow);
                // The record's own Manning value replaces the material default whenever the two
                // differ, so after this block mannings always equals the record's value.
                if (sizeData.mannings != pPipeLibraryItem->manning)
                {
                    sizeData.mannings = pPipeLibraryItem->manning;
                }
            }

            // Any featureType outside 0 to 4 leaves shape as enum value 0 and sets no dimensions.
            switch (pPipeLibraryItem->featureType)
            {
                case 0:
                case 4:
                    shape = CatalogConduitShapeEnum.PipeArch;
                    sizeData.rise = pPipeLibraryItem->vertical;
                    sizeData.span = pPipeLibraryItem->span;
                    sizeData.topRadius = pPipeLibraryItem->topRadius;
                    // Type 4 also copies the bottom and corner radii and the bottom distance; type
                    // 0 does not. ComputeArchArea still reads those same values straight from the
                    // record for both types.
                    if (pPipeLibraryItem->featureType == 4)
                    {
                        sizeData.topRadius = pPipeLibraryItem->topRadius;
                        sizeData.bottomRadius = pPipeLibraryItem->bottomRadius;
                        sizeData.cornerRadius = pPipeLibraryItem->cornerRadius;
                        sizeData.bottomDistance = pPipeLibraryItem->bottomDistance;
                    }
                    // arch area
                    sizeData.fullArea = ComputeArchArea(pPipeLibraryItem);
                    break;
                case 1:
                    shape = CatalogConduitShapeEnum.BoxPipe;
                    sizeData.rise = pPipeLibraryItem->vertical;
                    sizeData.span = pPipeLibraryItem->span;
                    break;
                case 2:
                    shape = CatalogConduitShapeEnum.CircularPipe;
                    sizeData.rise = pPipeLibraryItem->vertical;
                    // A span of 0 marks a single-dimension size, which createSizeLabel turns into
                    // a one-number label.
                    sizeData.span = 0;
                    break;
                case 3:
                    shape = CatalogConduitShapeEnum.EllipticalPipe;
                    sizeData.rise = pPipeLibraryItem->vertical;
                    sizeData.span = pPipeLibraryItem->span;
                    break;
            }

            if (!catalogClassMap.ContainsKey(shape))
            {
                catalogClassMap.Add(shape, new Dictionary<string, List<SizeData>>());
            }
            // Empty material names from unmapped codes are grouped under "<unknown>". This
            // renaming happens after the MaterialsMap lookup.
            if (String.IsNullOrEmpty(material))
            {
                material = "<unknown>";
            }
            if (!catalogClassMap[shape].ContainsKey(material))
            {
                catalogClassMap[shape].Add(material, new List<SizeData>());
            }
            // For example, a circular concrete record ends up in
            // catalogClassMap[CircularPipe]["Concrete"].
            catalogClassMap[shape][material].Add(sizeData);

            return sizeData;
        }

        /// <summary>
        /// Adds one size row to the size collection of conduit class catalogConduitClassID. It
        /// writes roughness, shape-specific dimensions, the label and design availability, then
        /// links sizeData to the row through the class id and a new Guid. The Guid is stored in the
        /// row as a string and is also returned.
        /// </summary>
        protected Guid AddSize(
            Syrofen.Domain.ICrossElementFieldListManager xcflm, Syrofen.Domain.ISupportElementManager catalogConduitManager,
            CatalogConduitShapeEnum shape, int catalogConduitClassID, string label, SizeData sizeData,
            [MarshalAs(UnmanagedType.U1)] bool isMetric, [MarshalAs(UnmanagedType.U1)] bool isSurveyFeet
            )
        {
            // Set before Add so that the new size row is created for this class.
            xcflm.ActiveElementID = catalogConduitClassID;
            var sizeID = xcflm.Add();
            var guid = Guid.NewGuid();
            ((IEditField)xcflm.Field("ClassSizeCollection_Guid")).SetValue(sizeID, guid.ToString());

            sizeData.CatalogConduitClassID = catalogConduitClassID;
            sizeData.Size = guid;

            // Indices 0 to 3 hold the roughness fields. Shape-specific fields are appended from
            // index 4, so each case's indices follow the order of its Add calls.
            var fields = new FieldCollection();
            fields.Add(xcflm.Field("ClassSizeCollection_ManningsN"));
            fields.Add(xcflm.Field("ClassSizeCollection_KuttersN"));
            fields.Add(xcflm.Field("ClassSizeCollection_DarcyWeisbachE"));
            fields.Add(xcflm.Field("ClassSizeCollection_HazenWilliamsC"));
            ((IEditField)fields[0]).SetValue(sizeID, sizeData.mannings);
            ((IEditField)fields[1]).SetValue(sizeID, sizeData.kutters);
            // Of the roughness values, only the Darcy-Weisbach value goes through unit handling,
            // as a length. Manning, Kutter and Hazen-Williams values are written as they are.
            setUnitsAndValue((IEditField)fields[2], sizeID, sizeData.darcy, isMetric, isSurveyFeet, true);
            ((IEditField)fields[3]).SetValue(sizeID, sizeData.hazen);
            
            // Shapes without a case here get only roughness, label and design availability.
            switch (shape)
            {
                case CatalogConduitShapeEnum.CircularPipe:
                    fields.Add(xcflm.Field("ClassSizeCollection_InsideDiameter"));
                    setUnitsAndValue((IEditField)fields[4], sizeID, sizeData.rise, isMetric, isSurveyFeet, true);
                    break;
                case CatalogConduitShapeEnum.PipeArch:
                    fields.Add(xcflm.Field("ClassSizeCollection_Rise"));
                    fields.Add(xcflm.Field("ClassSizeCollection_Span"));
                    fields.Add(xcflm.Field("ClassSizeCollection_FullArea"));
                    fields.Add(xcflm.Field("ClassSizeCollection_BottomRadius"));
                    fields.Add(xcflm.Field("ClassSizeCollection_CornerRadius"));
                    fields.Add(xcflm.Field("ClassSizeCollection_TopRadius"));
                    fields.Add(xcflm.Field("ClassSizeCollection_BottomDistance"));
                    
                    setUnitsAndValue((IEditField)fields[4], sizeID, sizeData.rise, isMetric, isSurveyFeet, true);
                    setUnitsAndValue((IEditField)fields[5], sizeID, sizeData.span, isMetric, isSurveyFeet, true);
                    // Full area is the only non-linear value, so it is written in square meters or
                    // square feet.
                    setUnitsAndValue((IEditField)fields[6], sizeID, sizeData.fullArea, isMetric, isSurveyFeet, false);
                    setUnitsAndValue((IEditField)fields[7], sizeID, sizeData.bottomRadius, isMetric, isSurveyFeet, true);
                    setUnitsAndValue((IEditField)fields[8], sizeID, sizeData.cornerRadius, isMetric, isSurveyFeet, true);
                    setUnitsAndValue((IEditField)fields[9], sizeID, sizeData.topRadius, isMetric, isSurveyFeet, true);
                    setUnitsAndValue((IEditField)fields[10], sizeID, sizeData.bottomDistance, isMetric, isSurveyFeet, true);
                    
                    break;
                case CatalogConduitShapeEnum.EllipticalPipe:
                case CatalogConduitShapeEnum.BoxPipe:
                    fields.Add(xcflm.Field("ClassSizeCollection_Rise"));
                    fields.Add(xcflm.Field("ClassSizeCollection_Span"));

                    setUnitsAndValue((IEditField)fields[4], sizeID, sizeData.rise, isMetric, isSurveyFeet, true);
                    setUnitsAndValue((IEditField)fields[5], sizeID, sizeData.span, isMetric, isSurveyFeet, true);
                    break;
            }
                
            ((IEditField)xcflm.Field("ClassSizeCollection_Label")).SetValue(sizeID, label);
            ((IEditField)xcflm.Field("ClassSizeCollection_AvailableForDesign")).SetValue(sizeID, true);          
            
            return guid;
        }

        /// <summary>
        /// Formats a size as rise alone when span is below 0.001, otherwise as rise x span. Values
        /// use two decimals in the current culture with an m or ft suffix. For example, rise 1.5,
        /// span 0, metric gives "1.50 m"; rise 0.9, span 1.2, imperial gives "0.90 x 1.20 ft".
        /// </summary>
        protected string createSizeLabel(SizeData sizeData, [MarshalAs(UnmanagedType.U1)] bool isMetric)
        {
            var result = string.Empty;
            if (isMetric)
            {
                if (sizeData.span < 0.001)
                {
                    result = sizeData.rise.ToString("0.00") + " m";
                }
                else
                {
                    var width = sizeData.span;
                    var height = sizeData.rise;
                    result = height.ToString("0.00") + " x " + width.ToString("0.00") + " m";
                }
            }
            else
            {
                if (sizeData.span < 0.001)
                {
                    result = sizeData.rise.ToString("0.00") + " ft";
                }
                else
                {
                    var width = sizeData.span;
                    var height = sizeData.rise;
                    result = height.ToString("0.00") + " x " + width.ToString("0.00") + " ft";
                }
            }
            return result;
        }

        /// <summary>
        /// Applies a unit only to Real fields; other field types get the raw value with no unit
        /// set. Linear values are in meters when isMetric, US survey feet when isSurveyFeet, and
        /// inches otherwise. Area values are square meters or square feet, ignoring isSurveyFeet.
        /// For example, 36 with both flags false is stored as 36 inches.
        /// </summary>
        protected void setUnitsAndValue(IEditField field, int rowID, double value,
            [MarshalAs(UnmanagedType.U1)] bool isMetric, [MarshalAs(UnmanagedType.U1)] bool isSurveyFeet, [MarshalAs(UnmanagedType.U1)] bool isLinear)
        {
            if (field.FieldDataType == FieldDataType.Real)
            {
                if (isLinear)
                {
                    if (isMetric)
                    {
                        UpdateField(field, rowID, value, UnitConversionManager.UnitIndex.Meters);
                    }
                    else if (isSurveyFeet)
                    {
                        UpdateField(field, rowID, value, UnitConversionManager.UnitIndex.USSurveyFoot);
                    }
                    else
                    {
                        UpdateField(field, rowID, value, UnitConversionManager.UnitIndex.Inches);
                    }
                }
                else //area
                {
                    if (isMetric)
                    {
                        UpdateField(field, rowID, value, UnitConversionManager.UnitIndex.SquareMeters);
                    }
                    else
                    {
                        UpdateField(field, rowID, value, UnitConversionManager.UnitIndex.SquareFeet);
                    }
                }
            }
            else
            {
                field.SetValue(rowID, value);
            }
        }

        /// <summary>
        /// Linear search for the first entry whose shapeType, material and label all match.
        /// Material and label are compared by ordinal string equality, so case matters. On a hit,
        /// index is set to that position and true is returned. On a miss, including an empty list,
        /// index is left as it was and false is returned.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool FindSize(List<SizeData> catalogConduitItems, ref Int32 index,
            Int32 shape, string material, string Label)
        {
            if (catalogConduitItems.Count > 0)
            {
                for (var i = 0; i < catalogConduitItems.Count; i++)
                {
                    if (catalogConduitItems[i].shapeType == shape &&
                        catalogConduitItems[i].material == material && catalogConduitItems[i].label == Label)
                    {
                        index = i;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Computes a pipe-arch cross-section area from the record's rise, span and top, bottom and
        /// corner radii. It sums circular-segment terms of the form (2θ − sin 2θ)·R²/2 with
        /// straight-sided parts between them. alpha and beta are half-angles, and radiusCornerL and
        /// radiusBottomL hold angles, not lengths. A NaN result, for example from an acos or asin
        /// argument outside [-1, 1], returns 0.
        /// </summary>
        protected static unsafe double ComputeArchArea(PIPE_LIBRARY_ITEM* pPipeLibraryItem)
        {
            double result_d;
            double alpha;
            double radiusCornerL;
            double radiusBottomL;
            double radiusTop = pPipeLibraryItem->topRadius;
            double radiusBottom = pPipeLibraryItem->bottomRadius;
            double radiusCorner = pPipeLibraryItem->cornerRadius;
            double distBottom = pPipeLibraryItem->bottomDistance;

            // If radiusBottom equals radiusCorner the divisor is zero, which gives an infinite or
            // NaN argument and so a NaN alpha.
            alpha = Math.Acos((radiusBottom - distBottom) / (radiusBottom - radiusCorner));
            var pValue0 = pPipeLibraryItem->vertical - radiusTop;
            // When the rise is below the top radius the offset would be negative, so half the rise
            // is used instead.
            if (pValue0 < 0)
            {
                pValue0 = pPipeLibraryItem->vertical * 0.5;
            }
            var beta = Math.Asin(pValue0 / (radiusTop - radiusCorner));
            // With no bottom distance, the bottom angle is fixed at 80° and the acos result for
            // alpha is discarded. The other two angles are derived so that all three sum to 180°;
            // for example, beta = 30° gives alpha = 40° and radiusCornerL = 60°.
            if (distBottom == 0)
            {
                radiusBottomL = 1.3962634015954636 /*80°*/;
                alpha = 1.5707963267948966 /*90°*/- (1.3962634015954636 /*80°*/- beta);
                radiusCornerL = 3.141592653589793 - alpha - 1.3962634015954636 /*80°*/;
            }
            else
            {
                // Otherwise alpha keeps the acos value, the corner angle complements beta to 90°,
                // and radiusBottomL takes whatever remains of 180°.
                radiusCornerL = 1.5707963267948966 /*90°*/- beta;
                radiusBottomL = 3.141592653589793 - alpha - radiusCornerL;
            }

            var radiusCornerSquared = Math.Pow(radiusCorner, 2);

            var alpha_2 = alpha * 2;
            var beta_2 = beta * 2;
            var radiusCornerL_2 = radiusCornerL * 2;
            // compute area
            var pValue4 = (alpha_2 - Math.Sin(alpha_2)) * (Math.Pow(radiusBottom, 2) * 0.5)
                          + ((Math.Sin(alpha) * radiusBottom * 2 + (pPipeLibraryItem->span - radiusCorner * 2))
                             * (Math.Cos(alpha) * radiusCorner * 0.5)
                             + (radiusBottomL - beta) * radiusCornerSquared)
                          + (Math.Sin(radiusCornerL) * radiusTop * radiusCorner * Math.Sin(beta)
                             + (beta_2 - Math.Sin(beta_2)) * (radiusCornerSquared * 0.25)) * 2
                          + (radiusCornerL_2 - Math.Sin(radiusCornerL_2)) * (Math.Pow(radiusTop, 2) * 0.5);
            result_d = !double.IsNaN(pValue4) ? pValue4 : 0;
            return result_d;
        }

        /// <summary>
        /// Sets the field's working unit before writing, so value is taken in uIndex.
        /// </summary>
        protected static void UpdateField(IField pField, int id, object value,
            UnitConversionManager.UnitIndex uIndex)
        {
            var pEdField = pField as IEditField;
            (pEdField as IUnitizedField).WorkingUnitIndex = uIndex;
            pEdField.SetValue(id, value);
        }

        /// <summary>
        /// Writes without touching the working unit, so value is read in whatever unit the field
        /// currently has.
        /// </summary>
        protected static void UpdateField(IField pField, int id, object value)
        {
            var pEdField = pField as IEditField;
            pEdField.SetValue(id, value);
        }


        /// <summary>
        /// Looks the field up by name on the manager, then sets the working unit and writes, like
        /// UpdateField.
        /// </summary>
        protected static void UpdateSupportElementField(Syrofen.Domain.ISupportElementManager pMgr, int id, string fieldName,
                                                        object value,
                                                        UnitConversionManager.UnitIndex uIndex)
        {
            var pEdField = pMgr.SupportElementField(fieldName) as IEditField;
            (pEdField as IUnitizedField).WorkingUnitIndex = uIndex;
            pEdField.SetValue(id, value);
        }

        /// <summary>
        /// Looks the field up by name and writes the value with no unit change.
        /// </summary>
        protected static void UpdateSupportElementField(Syrofen.Domain.ISupportElementManager pMgr, int id, string fieldName,
                                                        object value)
        {
            var pEdField = pMgr.SupportElementField(fieldName) as IEditField;
            pEdField.SetValue(id, value);
        }
    }
}
