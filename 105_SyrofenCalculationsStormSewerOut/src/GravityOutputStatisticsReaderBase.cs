/*
 * Reads per-element summary statistics from the statistics section of the output file. The owning
 * reader's CalculateResultFieldIndex turns a field name into an index, and the Header maps turn
 * the element id into a position. GetStatsSectionOffset combines both into a byte offset from
 * Footer.StatisticsOffset, followed by one seek and one 4-byte read. The section stores 4-byte
 * values field by field, one value per element, in this order: node, extended node, link, extended
 * link and boundary fields. Only gravity nodes, conduits and boundaries are read.
 */
using System;
using System.IO;

namespace Syrofen.Calculations.StormSewer.OutputReader
{
    public abstract class GravityOutputStatisticsReaderBase : GravityOutputReaderItemBase
    {
        public GravityOutputStatisticsReaderBase(FileStream fileStream, IGravityOutputReader outputReader)
            : base(fileStream, outputReader)
        {
        }

        /// <summary>
        /// Gives 0 when the element type is not one of the three handled or the id is not in its
        /// Header map, so a miss cannot be told apart from a stored zero.
        /// </summary>
        public int StatisticsIntResultFor(ElementResultType elementResultType, int elementId, String statisticsResultFieldName)
        {
            int value = 0;
            int resultFieldIndex = OutputReader.CalculateResultFieldIndex(elementResultType, statisticsResultFieldName);

            switch (elementResultType)
            {
                case ElementResultType.GravityNode:
                    {
                        if (OutputReader.Header.GravityNodeIdToIndexMap.Contains(elementId))
                        {
                            int nodeIndex = (int)OutputReader.Header.GravityNodeIdToIndexMap[elementId];
                            long offset = GetStatsSectionOffset(nodeIndex, resultFieldIndex);
                            return ReadInt(offset);
                        }
                        break;
                    }
                case ElementResultType.Conduit:
                    {
                        if (OutputReader.Header.ConduitIdToIndexMap.Contains(elementId))
                        {
                            int conduitIndex = (int)OutputReader.Header.ConduitIdToIndexMap[elementId];
                            long offset = GetStatsSectionOffset(conduitIndex, resultFieldIndex);
                            return ReadInt(offset);
                        }
                        break;
                    }
                case ElementResultType.Boundary:
                    {
                        if (OutputReader.Header.BoundaryNodeIdToIndexMap.Contains(elementId))
                        {
                            int outfallIndex = (int)OutputReader.Header.BoundaryNodeIdToIndexMap[elementId];
                            long offset = GetStatsSectionOffset(outfallIndex, resultFieldIndex);
                            return ReadInt(offset);
                        }
                        break;
                    }
            }

            return value;
        }

        /// <summary>
        /// Same lookup as StatisticsIntResultFor, but it reads a 4-byte float and widens it, and a
        /// miss gives NaN instead of 0.
        /// </summary>
        public double StatisticsDoubleResultFor(ElementResultType elementResultType, int elementId, String statisticsResultFieldName)
        {
            double value = Double.NaN;
            int resultFieldIndex = OutputReader.CalculateResultFieldIndex(elementResultType, statisticsResultFieldName);

            switch (elementResultType)
            {
                case ElementResultType.GravityNode:
                    {
                        if (OutputReader.Header.GravityNodeIdToIndexMap.Contains(elementId))
                        {
                            int nodeIndex = (int)OutputReader.Header.GravityNodeIdToIndexMap[elementId];
                            long offset = GetStatsSectionOffset(nodeIndex, resultFieldIndex);
                            return (double)ReadSingle(offset);
                        }
                        break;
                    }
                case ElementResultType.Conduit:
                    {
                        if (OutputReader.Header.ConduitIdToIndexMap.Contains(elementId))
                        {
                            int conduitIndex = (int)OutputReader.Header.ConduitIdToIndexMap[elementId];
                            long offset = GetStatsSectionOffset(conduitIndex, resultFieldIndex);
                            return (double)ReadSingle(offset);
                        }
                        break;
                    }
                case ElementResultType.Boundary:
                    {
                        if (OutputReader.Header.BoundaryNodeIdToIndexMap.Contains(elementId))
                        {
                            int outfallIndex = (int)OutputReader.Header.BoundaryNodeIdToIndexMap[elementId];
                            long offset = GetStatsSectionOffset(outfallIndex, resultFieldIndex);
                            return (double)ReadSingle(offset);
                        }
                        break;
                    }
            }

            return value;
        }

        /// <summary>
        /// Each read seeks from the start of the file, so the position left by earlier reads does
        /// not matter. This holds only while the BinaryReader reads from the same FileStream.
        /// </summary>
        protected double ReadSingle(long offset)
        {
            FileStream.Seek(offset, SeekOrigin.Begin);
            return (double)BinaryReader.ReadSingle();
        }

        protected int ReadInt(long offset)
        {
            FileStream.Seek(offset, SeekOrigin.Begin);
            return BinaryReader.ReadInt32();
        }

        /// <summary>
        /// The offset is the sizes of all earlier field blocks plus index times 4. Example with 10
        /// gravity nodes, 5 conduits and 4 node, 2 extended node, 4 link and 1 extended link
        /// fields: field 2 for node 3 gives S + 2*10*4 + 3*4 = S + 92.
        /// </summary>
        protected virtual long GetStatsSectionOffset(int index, int statisticsFieldIndex)
        {
            long statsSectionOffset = OutputReader.Footer.StatisticsOffset; //Move the cursor position from the beginning of statistic section to the requested data
            
            if (statisticsFieldIndex < NUMBER_OF_NODE_STAT_FIELDS)
            {
                statsSectionOffset += (statisticsFieldIndex * OutputReader.Header.NumberOfGravityNodes * FOURBYTES) + (index * FOURBYTES);
            }
            else if (statisticsFieldIndex < (NUMBER_OF_NODE_STAT_FIELDS + NUMBER_OF_EXTENDED_NODE_STAT_FIELDS))
            {
                // Extended node fields follow the node fields. Field 5 for node 3 gives S + 160 +
                // 1*10*4 + 12 = S + 212.
                statsSectionOffset += (NUMBER_OF_NODE_STAT_FIELDS * OutputReader.Header.NumberOfGravityNodes * FOURBYTES) + ((statisticsFieldIndex - NUMBER_OF_NODE_STAT_FIELDS) * OutputReader.Header.NumberOfGravityNodes * FOURBYTES) + (index * FOURBYTES);
            }
            else if (statisticsFieldIndex < (NUMBER_OF_NODE_STAT_FIELDS + NUMBER_OF_EXTENDED_NODE_STAT_FIELDS + NUMBER_OF_LINK_STAT_FIELDS))
            {
                // Link fields start after both node blocks and use the conduit count as the block
                // length. Field 7 for conduit 3 gives S + 160 + 80 + 1*5*4 + 12 = S + 272.
                statsSectionOffset += (NUMBER_OF_NODE_STAT_FIELDS * OutputReader.Header.NumberOfGravityNodes * FOURBYTES) + (NUMBER_OF_EXTENDED_NODE_STAT_FIELDS * OutputReader.Header.NumberOfGravityNodes * FOURBYTES) + ((statisticsFieldIndex - (NUMBER_OF_NODE_STAT_FIELDS + NUMBER_OF_EXTENDED_NODE_STAT_FIELDS)) * OutputReader.Header.NumberOfConduits * FOURBYTES) + (index * FOURBYTES);
            }
            else if (statisticsFieldIndex < (NUMBER_OF_NODE_STAT_FIELDS + NUMBER_OF_EXTENDED_NODE_STAT_FIELDS + NUMBER_OF_LINK_STAT_FIELDS + NUMBER_OF_EXTENDED_LINK_STAT_FIELDS))
            {
                // Extended link fields follow the link fields directly and also hold one value per
                // conduit, so subtracting only the node field counts lands in the same place.
                // Field 10 gives S + 240 + 4*5*4 + index*4.
                statsSectionOffset += (NUMBER_OF_NODE_STAT_FIELDS * OutputReader.Header.NumberOfGravityNodes * FOURBYTES) + (NUMBER_OF_EXTENDED_NODE_STAT_FIELDS * OutputReader.Header.NumberOfGravityNodes * FOURBYTES) + ((statisticsFieldIndex - (NUMBER_OF_NODE_STAT_FIELDS + NUMBER_OF_EXTENDED_NODE_STAT_FIELDS)) * OutputReader.Header.NumberOfConduits * FOURBYTES) + (index * FOURBYTES);
            }
            else
            {
                // Anything past the extended link fields is a boundary field. Field 11 for
                // boundary 2 gives S + 160 + 80 + 80 + 20 + 0 + 8 = S + 348.
                statsSectionOffset += (NUMBER_OF_NODE_STAT_FIELDS * OutputReader.Header.NumberOfGravityNodes * FOURBYTES) + (NUMBER_OF_EXTENDED_NODE_STAT_FIELDS * OutputReader.Header.NumberOfGravityNodes * FOURBYTES) + (NUMBER_OF_LINK_STAT_FIELDS * OutputReader.Header.NumberOfConduits * FOURBYTES) + (NUMBER_OF_EXTENDED_LINK_STAT_FIELDS * OutputReader.Header.NumberOfConduits * FOURBYTES) + ((statisticsFieldIndex - (NUMBER_OF_NODE_STAT_FIELDS + NUMBER_OF_EXTENDED_NODE_STAT_FIELDS + NUMBER_OF_LINK_STAT_FIELDS + NUMBER_OF_EXTENDED_LINK_STAT_FIELDS)) * OutputReader.Header.NumberOfBoundaryNodes * FOURBYTES) + (index * FOURBYTES);
            }
            return statsSectionOffset;
        }

        /// <summary>
        /// Fixed at 4 in this base; a derived reader that overrides it shifts every later block.
        /// </summary>
        protected virtual int NUMBER_OF_NODE_STAT_FIELDS
        {
            get { return 4; }
        }

        /// <summary>
        /// When VersionNumber modulo 1000 is below 200 there are no extended node fields; for
        /// example, 1150 gives 150 and so 0. Otherwise the count is read from the file at
        /// Footer.ExtendedNodeStatisticsOffset. GetStatsSectionOffset evaluates this property
        /// several times, and each evaluation seeks and reads the file before the final read.
        /// </summary>
        protected virtual int NUMBER_OF_EXTENDED_NODE_STAT_FIELDS
        {
            get
            {
                if (OutputReader.Header.VersionNumber % 1000 < 200)
                {
                    return 0;
                }
                else
                {
                    return ReadInt(OutputReader.Footer.ExtendedNodeStatisticsOffset);
                }
            }
        }

        protected virtual int NUMBER_OF_LINK_STAT_FIELDS
        {
            get { return 4; }
        }

        /// <summary>
        /// Same version rule as the extended node count, but the count is read from
        /// Footer.ExtendedLinkStatisticsOffset.
        /// </summary>
        protected virtual int NUMBER_OF_EXTENDED_LINK_STAT_FIELDS
        {
            get
            {
                if (OutputReader.Header.VersionNumber % 1000 < 200)
                {
                    return 0;
                }
                else
                {
                    return ReadInt(OutputReader.Footer.ExtendedLinkStatisticsOffset);
                }
            }
        }

        protected virtual int NUMBER_OF_BOUNDARYNODE_STAT_FIELDS
        {
            get { return 0; }
        }
    }
}
