/*
 * Reads time-varying results stored as 4-byte floats in a grid of fixed-size time-step blocks. A
 * value's position is the sum of four parts: the time-step block (index times the header's
 * stride), the element type's area inside the block, the field's slice inside that area, and the
 * element's slot inside the slice. The ITimeVariantHeader passed in supplies the stride, the
 * per-type id lists whose order fixes slot positions, and the per-type field counts. Single-value,
 * time-series and whole-type reads build their position from the same offset helpers and seek
 * before reading, so they do not depend on where the stream was left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Common
{
    public class TimeVariantFileSectionReader : FileSectionReaderBase, ITimeVariantFileSectionReader
    {
        private long m_sectionSize;
        /// <summary>
        /// Data starts after an int32 version and an int64 size, 4 + 8 = 12 bytes into the section.
        /// </summary>
        private const long DATASTARTOFFSET = 12;
        private const int ZEROOFFSET = 0;
        /// <summary>
        /// Field indices within an element type's area. A field's slice begins at index * element
        /// count * 4 bytes.
        /// </summary>
        private const int HYDROGRAPH = 0;
        private const int POND_OUTFLOW = 1;
        private const int POND_INF = 2;
        private const int POND_ELEV = 3;
        private const int POND_VOL = 4;
        private const int POND_ST2POS = 5;
        private const int POND_ST2NEG = 6;
        private const int POND_TOTAL = 7;
        private const int CHANNEL_INF = 1;
        private const int CHANNEL_ELEV = 2;
        private const int CHANNEL_VOL = 3;
        private const int CHANNEL_ST2POS = 4;
        private const int CHANNEL_ST2NEG = 5;
        private const int LID_TOTAL_INFLOW = 0;
        private const int LID_TOTAL_EVAP = 1;
        private const int LID_SURF_INFIL = 2;
        private const int LID_PAVE_PERC = 3;
        private const int LID_SOIL_PERC = 4;
        private const int LID_STOR_EXFIL = 5;
        private const int LID_SURF_RUNOFF = 6;
        private const int LID_DRAIN_OUTFLOW = 7;
        private const int LID_SURF_LEVEL = 8;
        private const int LID_PAVE_LEVEL = 9;
        private const int LID_SOIL_MOIST = 10;
        private const int LID_STOR_LEVEL = 11;
        private const int OUTFALL_ELEV = 1;
        public TimeVariantFileSectionReader(long sectionOffset, System.IO.BinaryReader reader, ITimeVariantHeader header)
        :base(OutputSectionType.TimeVariantResults, sectionOffset, reader)
        {
            Header = header;
        }
        /// <summary>
        /// Reads from the current position without seeking, so the reader must already be at the
        /// section start.
        /// </summary>
        public override void InitializeSection()
        {
            int version = Reader.ReadInt32();
            m_sectionSize = Reader.ReadInt64();
        }
        #region ITimeVariantFileSectionReader Members
        /// <summary>
        /// Adds the time-step, type-area, field-slice and element-slot offsets for one value. An
        /// element type without an area throws IndexOutOfRangeException from GetElementTypeOffset.
        /// </summary>
        public double GetValueAt(int elementId, int elementTypeId, 
            int timeStepIndex, TimeVariantFieldType fieldType)
        {
            // Find Time Step offset
            long offset = GetTimeStepOffset(timeStepIndex);
            // add element type area offset       
            offset += GetElementTypeOffset(elementTypeId);
            // add field offset
            offset += GetFieldTypeOffset(elementTypeId, fieldType);
            // add elementID offset.
            long elementOffset = GetElementIdOffset(elementTypeId, elementId);
            offset += elementOffset;
            // Return the value that is stored at this offset.
            double value = double.NaN;
            // GetElementIdOffset returns -1 for an id absent from its type's list. In that case
            // the summed offset is not used, and NaN is returned without a read.
            if (elementOffset > -1)
            {
                Seek(SectionOffset + DATASTARTOFFSET + offset);
                // Stored values are single precision and are widened to double, which is exact.
                value = (double)Reader.ReadSingle();
            }
            return value;
        }
        public double[] GetValuesOverTime(int elementId,
            int elementTypeId, TimeVariantFieldType fieldType)
        {
            // The array length follows the header's time-step count, so zero steps give an empty
            // result.
            double[] values = new double[Header.NumberOfTimeSteps];
            // work out the offset of this data based on the input.
            // work out all the offsets using time step 0, but then apply the
            // over time to that offset as we go through the loop.

            long offset = GetTimeStepOffset(0);
            offset += GetElementTypeOffset(elementTypeId);
            offset += GetFieldTypeOffset(elementTypeId, fieldType);
            long elementOffset = GetElementIdOffset(elementTypeId, elementId);
            offset += elementOffset;
            // An id missing from the header fills every step with NaN instead of throwing.
            if (elementOffset < 0)
            {
                for (int i = 0; i < Header.NumberOfTimeSteps; i++)
                {
                    values[i] = double.NaN;
                }
            }
            else
            {
                //At this offset we can grab the first value and then move
                //over by the over time Offset for grabbing the other data points
                long overTimeOffset = Header.GetValuesOverTimeOffset;

                // Each step lies exactly one stride further on. With a 400-byte stride, step 3 of
                // a value at offset 56 is read 12 + 56 + 1200 bytes into the section.
                for (int i = 0; i < Header.NumberOfTimeSteps; i++)
                {
                    // Seeks on every pass, because each read advances the stream by only 4 bytes,
                    // not by the full stride.
                    Seek(SectionOffset + DATASTARTOFFSET + offset);
                    float data = Reader.ReadSingle();
                    values[i] = data;
                    offset += overTimeOffset;
                }
            }
            return values;
        }
        /// <summary>
        /// Merges every element of each listed type into one dictionary, reading all of a type's
        /// values in one sequential pass per type.
        /// </summary>
        public IHmIDToDoubleDictionary GetValuesAt(HmIDCollection domainElementTypeIds, 
            int timeStepIndex, TimeVariantFieldType fieldType)
        {
            IHmIDToDoubleDictionary results = new HmIDToDoubleHashtable();
            for (
                int elementTypeIndex = 0;
                elementTypeIndex < domainElementTypeIds.Count;
                elementTypeIndex++)
            {
                GetValuesForElementType(results,
                    domainElementTypeIds[elementTypeIndex],
                    timeStepIndex, fieldType);
            }

            return results;
        }
        /// <summary>
        /// Groups the requested ids by element type, then visits types in the header's order. For
        /// each needed type it reads all of that type's values and keeps only the requested ids.
        /// Ids whose type is not among Header.OrderedElementTypeIDs are left out of the result.
        /// </summary>
        public IHmIDToDoubleDictionary GetValuesForElementIds(HmIDCollection elementIds, 
            int timeStepIndex, TimeVariantFieldType fieldType)
        {
            IHmIDToDoubleDictionary results = new HmIDToDoubleHashtable();
            IList<int> elementTypeIds =
                new List<int>(Header.OrderedElementTypeIDs);
            IDictionary<int, IList<int>> elementIdsForElementTypes =
                new Dictionary<int, IList<int>>(elementTypeIds.Count);
            for (int i = 0; i < elementIds.Count; i++)
            {
                int elementTypeId = Header.DomainElementTypeID(
                    elementIds[i]);
                // The group lists only decide which types get read; the filtering further down
                // scans the full request.
                if (!elementIdsForElementTypes.ContainsKey(elementTypeId))
                {
                    elementIdsForElementTypes.Add(elementTypeId,
                        new List<int>());
                }
                elementIdsForElementTypes[elementTypeId].Add(
                    elementIds[i]);
            }
            for (int i = 0; i < elementTypeIds.Count; i++)
            {
                int currentElementTypeId = elementTypeIds[i];
                if (elementIdsForElementTypes.ContainsKey(
                    currentElementTypeId))
                {
                    IHmIDToDoubleDictionary elementIdResult =
                        new HmIDToDoubleHashtable();
                    // Reads the whole type into a scratch dictionary so the requested ids can be
                    // picked out of it by membership.
                    GetValuesForElementType(elementIdResult, currentElementTypeId,
                        timeStepIndex, fieldType);
                    for (int elementIndex = 0; elementIndex < elementIds.Count;
                        elementIndex++)
                    {
                        int elementId = elementIds[elementIndex];
                        if (elementIdResult.Contains(elementId))
                        {
                            results.Add(elementId, elementIdResult[elementId]);
                        }
                    }
                }
            }
            return results;
        }
        #endregion
        #region IFileSection Members
        public override long SectionSize
        {
            get { return m_sectionSize; }
        }
        #endregion
        #region Data Reading Methods
        /// <summary>
        /// Seeks once to the start of the field slice, then reads consecutive floats. The i-th
        /// float is paired with the i-th id from Header.ElementIDsFor, so that list must match the
        /// stored slot order.
        /// </summary>
        private void GetValuesForElementType(IHmIDToDoubleDictionary results, 
            int elementTypeID, 
            int timeStepIndex,
            TimeVariantFieldType fieldType)
        {
            long offset = 0;
            IList<int> elementIDs = Header.ElementIDsFor(elementTypeID);
            // find the element type offset
            offset += GetTimeStepOffset(timeStepIndex);
            offset += GetElementTypeOffset(elementTypeID);
            offset += GetFieldTypeOffset(elementTypeID, fieldType);
            Seek(SectionOffset + DATASTARTOFFSET + offset);
            for (int i = 0; i < elementIDs.Count; i++)
            {
                float value = Reader.ReadSingle();
                results.Add(elementIDs[i], value);
            }
        }
        #endregion
        #region Offset Methods
        /// <summary>
        /// Stride times index: step 0 starts at 0, and step 2 with a 400-byte stride starts at 800.
        /// </summary>
        private long GetTimeStepOffset(int timeStepIndex)
        {
            return Header.GetValuesOverTimeOffset * timeStepIndex;
        }
        /// <summary>
        /// Type areas follow a fixed order: junction-like types, outfalls, pond routes, conduits,
        /// catchments, ponds, then LIDs. Each area starts after the bytes of all the areas before
        /// it. Junctions, pond routes and catchments take one float per element; the other types
        /// take their header field count per element. Example: 10 junctions and 2 outfalls with 2
        /// fields each put the pond-route area at (10 + 2 * 2) * 4 = 56.
        /// </summary>
        private long GetElementTypeOffset(int elementTypeId)
        {
            switch ((DomainElementType)elementTypeId)
            {
                case DomainElementType.IdahoJunctionElementManager:
                case DomainElementType.UnitHydrograph:
                case DomainElementType.RunoffHydrograph:
                case DomainElementType.CatchBasinElementManager:
                case DomainElementType.StructureInlet:
                case DomainElementType.Weir:
                case DomainElementType.CurbInlet:
                // A storm manhole is stored among the junctions (086's TimeVariantHeader).
                case DomainElementType.ManholeElementManager:
                    return 0;
                // The junction area holds one float per junction, so outfalls start right after
                // it.
                case DomainElementType.OutfallElementManager:
                    return Header.JunctionIDs.Count * 4;
                case DomainElementType.PondRouteElementManager:
                    return (Header.JunctionIDs.Count
                        + Header.OutfallIDs.Count * Header.FieldCountFor((int)DomainElementType.OutfallElementManager))
                        * 4;
                case DomainElementType.ConduitElementManager:
                    return (Header.JunctionIDs.Count
                        + Header.OutfallIDs.Count * Header.FieldCountFor((int)DomainElementType.OutfallElementManager)
                        + Header.PondRouteIDs.Count)
                        * 4;
                case DomainElementType.CatchmentElementManager:
                    return (Header.JunctionIDs.Count
                        + Header.OutfallIDs.Count * Header.FieldCountFor((int)DomainElementType.OutfallElementManager)
                        + Header.PondRouteIDs.Count + Header.ConduitIDs.Count * Header.FieldCountFor((int)DomainElementType.ConduitElementManager))
                        * 4;
                case DomainElementType.PondElementManager:
                    return (Header.JunctionIDs.Count
                        + Header.OutfallIDs.Count * Header.FieldCountFor((int)DomainElementType.OutfallElementManager)
                        + Header.PondRouteIDs.Count
                        + Header.ConduitIDs.Count * Header.FieldCountFor((int)DomainElementType.ConduitElementManager)
                        + Header.CatchmentIDs.Count)
                        * 4;
                case DomainElementType.LIDElementManager:
                    return (Header.JunctionIDs.Count
                        + Header.OutfallIDs.Count * Header.FieldCountFor((int)DomainElementType.OutfallElementManager)
                        + Header.PondRouteIDs.Count
                        + Header.ConduitIDs.Count * Header.FieldCountFor((int)DomainElementType.ConduitElementManager)
                        + Header.CatchmentIDs.Count
                        + Header.PondIDs.Count * Header.FieldCountFor((int)DomainElementType.PondElementManager))
                        * 4;
                // Any other element type has no area in the block and throws.
                default:
                    throw new IndexOutOfRangeException();
            }
        }
        /// <summary>
        /// Returns where a field's slice starts within the type's area. Each field occupies one
        /// contiguous slice holding one float per element of that type. Types and fields not listed
        /// here return 0, which is the first slice.
        /// </summary>
        private long GetFieldTypeOffset(int elementTypeId,
            TimeVariantFieldType fieldType)
        {
            switch ((DomainElementType)elementTypeId)
            {
                case DomainElementType.ConduitElementManager:
                    switch (fieldType)
                    {
                        // Infiltration and Outflow both map to slice 1. With 5 conduits, Elevation
                        // starts at 8 * 5 = 40 bytes.
                        case TimeVariantFieldType.Infiltration:
                        case TimeVariantFieldType.Outflow:
                            return 4 * Header.ConduitIDs.Count;
                        case TimeVariantFieldType.Elevation:
                            return (8 * Header.ConduitIDs.Count);
                        case TimeVariantFieldType.Volume:
                            return (12 * Header.ConduitIDs.Count);
                        case TimeVariantFieldType.St2Pos:
                            return (16 * Header.ConduitIDs.Count);
                        case TimeVariantFieldType.St2Neg:
                            return (20 * Header.ConduitIDs.Count);
                        default:
                            return 0;
                    }
                case DomainElementType.OutfallElementManager:
                    // Outfalls have a second slice for elevation; every other field reads the
                    // first slice.
                    if (fieldType == TimeVariantFieldType.Elevation)
                    {
                        return 4 * Header.OutfallIDs.Count;
                    }
                    return 0;
                case DomainElementType.PondElementManager:
                    switch (fieldType)
                    {
                        // Flow is slice 0. With 3 ponds, Volume starts at 4 * 3 * 4 = 48 bytes.
                        case TimeVariantFieldType.Flow:
                            return HYDROGRAPH;
                        case TimeVariantFieldType.Outflow:
                            return POND_OUTFLOW * Header.PondIDs.Count * 4;
                        case TimeVariantFieldType.Infiltration:
                            return POND_INF * Header.PondIDs.Count * 4;
                        case TimeVariantFieldType.Elevation:
                            return POND_ELEV * Header.PondIDs.Count * 4;
                        case TimeVariantFieldType.Volume:
                            return POND_VOL * (Header.PondIDs.Count * 4);
                        case TimeVariantFieldType.St2Pos:
                            return POND_ST2POS * (Header.PondIDs.Count * 4);
                        case TimeVariantFieldType.St2Neg:
                            return POND_ST2NEG * (Header.PondIDs.Count * 4);
                        case TimeVariantFieldType.Total:
                            return POND_TOTAL * (Header.PondIDs.Count * 4);
                        default:
                            return 0;
                    }
                case DomainElementType.LIDElementManager:
                    switch (fieldType)
                    {
                        // LID slices follow the same rule across twelve fields. With 4 LIDs, drain
                        // outflow starts at 4 * 7 * 4 = 112 bytes.
                        case TimeVariantFieldType.LID_TOTAL_INFLOW:
                            return LID_TOTAL_INFLOW;
                        case TimeVariantFieldType.LID_TOTAL_EVAP:
                            return 4 * (LID_TOTAL_EVAP * Header.LIDIDs.Count);
                        case TimeVariantFieldType.LID_SURF_INFIL:
                            return 4 * (LID_SURF_INFIL * Header.LIDIDs.Count);
                        case TimeVariantFieldType.LID_PAVE_PERC:
                            return 4 * (LID_PAVE_PERC * Header.LIDIDs.Count);
                        case TimeVariantFieldType.LID_SOIL_PERC:
                            return 4 * (LID_SOIL_PERC * Header.LIDIDs.Count);
                        case TimeVariantFieldType.LID_STOR_EXFIL:
                            return 4 * (LID_STOR_EXFIL * Header.LIDIDs.Count);
                        case TimeVariantFieldType.LID_SURF_RUNOFF:
                            return 4 * (LID_SURF_RUNOFF * Header.LIDIDs.Count);
                        case TimeVariantFieldType.LID_DRAIN_OUTFLOW:
                            return 4 * (LID_DRAIN_OUTFLOW * Header.LIDIDs.Count);
                        case TimeVariantFieldType.LID_SURF_LEVEL:
                            return 4 * (LID_SURF_LEVEL * Header.LIDIDs.Count);
                        case TimeVariantFieldType.LID_PAVE_LEVEL:
                            return 4 * (LID_PAVE_LEVEL * Header.LIDIDs.Count);
                        case TimeVariantFieldType.LID_SOIL_MOIST:
                            return 4 * (LID_SOIL_MOIST * Header.LIDIDs.Count);
                        case TimeVariantFieldType.LID_STOR_LEVEL:
                            return 4 * (LID_STOR_LEVEL * Header.LIDIDs.Count);
                        default:
                            return 0;
                    }
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Gives the element's position inside one field slice: its index in the header's id list
        /// times 4. IndexOf gives -1 for a missing id, which yields -4; that is normalised to -1 so
        /// callers can test for a negative result.
        /// </summary>
        private long GetElementIdOffset(int elementTypeId, int elementId)
        {
            long offset = -1;
            switch ((DomainElementType)elementTypeId)
            {
                case DomainElementType.IdahoJunctionElementManager:
                case DomainElementType.UnitHydrograph:
                case DomainElementType.RunoffHydrograph:
                case DomainElementType.CatchBasinElementManager:
                case DomainElementType.StructureInlet:
                case DomainElementType.Weir:
                case DomainElementType.CurbInlet:
                case DomainElementType.ManholeElementManager:
                    offset = Header.JunctionIDs.IndexOf(elementId) * 4;
                    break;
                case DomainElementType.OutfallElementManager:
                    offset = Header.OutfallIDs.IndexOf(elementId) * 4;
                    break;
                case DomainElementType.PondRouteElementManager:
                    offset = Header.PondRouteIDs.IndexOf(elementId) * 4;
                    break;
                case DomainElementType.ConduitElementManager:
                    offset = Header.ConduitIDs.IndexOf(elementId) * 4;
                    break;
                case DomainElementType.CatchmentElementManager:
                    offset = Header.CatchmentIDs.IndexOf(elementId) * 4;
                    break;
                case DomainElementType.PondElementManager:
                    offset = Header.PondIDs.IndexOf(elementId) * 4;
                    break;
                case DomainElementType.LIDElementManager:
                    offset = Header.LIDIDs.IndexOf(elementId) * 4;
                    break;
                default:
                    // Callers compute GetElementTypeOffset first, which already throws
                    // IndexOutOfRangeException for these same types.
                    throw new NotImplementedException(
                        "Unexpected element type within GetElementIdOffset");
            }
            if (offset < 0)
            {
                offset = -1;
            }
            return offset;
        }
        /// <summary>
        /// Set once in the constructor. Every offset depends on its id lists, field counts and
        /// stride.
        /// </summary>
        private ITimeVariantHeader Header
        {
            get;
            set;
        }
        #endregion
    }
}
