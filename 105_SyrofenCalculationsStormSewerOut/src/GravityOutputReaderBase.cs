/*
 * Reads results for single elements, time steps and lists of elements from the binary output file
 * of a storm-sewer gravity simulation. Open keeps a read-only FileStream and a BinaryReader on it,
 * and derived readers supply the Header, Dynamic, Statistics and Footer items that parse that
 * stream. Each lookup first turns a result field name into a field index with
 * CalculateResultFieldIndex. It then turns an element id into a file position through one of the
 * Header's id-to-index maps and asks Dynamic for the value at that time step. Open must come
 * before any lookup, and Close releases both the stream and the reader.
 */
using System;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Support.Support;
using System.IO;

namespace Syrofen.Calculations.StormSewer.OutputReader
{
    /// <summary>
    /// The abstract members tie this base to one file format. The lookup methods here work for any
    /// format whose Header maps ids to indexes and whose Dynamic item reads values by index.
    /// </summary>
    public abstract class GravityOutputReaderBase : IGravityOutputReader
    {
        private String m_fileName;
        private FileStream m_fileStream;
        /// <summary>
        /// Reads through m_fileStream, so seeking that stream sets where the next read starts.
        /// </summary>
        private BinaryReader m_binaryReader;

        public abstract IGravityOutputReaderHeaderItem Header { get; }
        public abstract GravityTimeStepOutputReaderBase Dynamic { get; }
        public abstract IGravityOutputReaderItem Statistics { get; }
        public abstract IGravityOutputReaderFooterItem Footer { get; }

        /// <summary>
        /// Tell whether an id has results in the opened file; each derived format decides this.
        /// </summary>
        public abstract bool IsConduitValid(int conduitId);
        public abstract bool IsBoundaryValid(int outfallId);
        public abstract bool IsCatchmentValid(int outfallId);
        public abstract bool IsGravityNodeValid(int gravityNodeId);
        public abstract bool IsPressureNodeValid(int pressureNodeId);
        public abstract bool IsDiversionLinkValid(int diversionLinkId);
        public abstract bool IsLateralLinkValid(int lateralLinkId);
        public abstract bool IsGutterLinkValid(int gutterLinkId);

        public String FileName
        {
            get { return m_fileName; }
        }

        public bool IsResultValid
        {
            get { return this.Footer.IsResultValid; }
        }

        public FileStream FileStream
        {
            get { return m_fileStream; }
        }

        public BinaryReader BinaryReader
        {
            get { return m_binaryReader; }
        }

        public virtual void Open(String fileName)
        {
            m_fileName = fileName;
            // FileShare.Read lets other readers open the file at the same time but refuses writers
            // while it is open. A missing file throws here after m_fileName is already set,
            // leaving the stream and reader unset.
            m_fileStream = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            m_binaryReader = new BinaryReader(m_fileStream);
            // Header must already exist when Open runs, because Open writes to it before anything
            // has been read from the file.
            Header.VersionNumber = -1; //Just set it to something, so that we can make sure it is being set correctly when we read it from the file.
        }

        public virtual void Dispose()
        {
            // Dispose only closes, so the object can be opened again later; Open builds a new
            // stream each time.
            Close();
        }

        public virtual bool IsOpen()
        {
            return m_fileStream != null;
        }

        /// <summary>
        /// Closing the BinaryReader also closes its stream, which has already been closed here, and
        /// that second close does nothing. Setting both fields to null makes IsOpen false and turns
        /// a repeated Close into a no-op.
        /// </summary>
        public virtual void Close()
        {
            if (FileStream != null)
            {
                FileStream.Close();
                m_fileStream = null;
            }

            if (BinaryReader != null)
            {
                BinaryReader.Close();
                m_binaryReader = null;
            }
        }


        /// <summary>
        /// The base version has no time series: it returns the value at time step 0 as a
        /// one-element array. Derived readers may override this to return one value per time step.
        /// </summary>
        public virtual double[] GetDoublesOverTime(ElementResultType elementResultType, int elementId, String resultFieldName)
        {
            double value = GetDoubleResult(0, elementResultType, elementId, resultFieldName);
            return new double[] { value };
        }

        public virtual int[] GetInt32sOverTime(ElementResultType elementResultType, int elementId, String resultFieldName)
        {
            int value = GetInt32Result(0, elementResultType, elementId, resultFieldName);
            return new int[] { value };
        }

        #region Results at a time step
        /// <summary>
        /// False here, so GetDoubleResult asks Dynamic only for standard results unless a derived
        /// reader overrides this.
        /// </summary>
        public virtual bool IsExtendedResult(String resultFieldName)
        {
            return false;
        }

        /// <summary>
        /// NaN means no result: either the field name is unknown or the id is missing from the
        /// Header map for its type.
        /// </summary>
        public virtual double GetDoubleResult(int timeStepIndex, ElementResultType elementResultType, int elementId, String resultFieldName)
        {
            double value = Double.NaN;
            bool isExtendedResult = IsExtendedResult(resultFieldName);
            // -1 means the field name is not known for this element type. The base
            // CalculateResultFieldIndex always gives -1, so with it every call returns NaN.
            int resultFieldIndex = CalculateResultFieldIndex(elementResultType, resultFieldName);

            if (resultFieldIndex == -1)
            {
                return value;
            }

            switch (elementResultType)
            {
                case ElementResultType.GravityNode:
                    {
                        // The Header map turns a model id into the element's position in the file.
                        // An id that is not in the map leaves the switch and returns NaN.
                        if (Header.GravityNodeIdToIndexMap.Contains(elementId))
                        {
                            int elementIndex = (int)Header.GravityNodeIdToIndexMap[elementId];
                            return Dynamic.GravityNodeDoubleResultAt(timeStepIndex, elementIndex, resultFieldIndex, isExtendedResult);
                        }
                        break;
                    }
                case ElementResultType.Conduit:
                    {
                        if (Header.ConduitIdToIndexMap.Contains(elementId))
                        {
                            int elementIndex = (int)Header.ConduitIdToIndexMap[elementId];
                            return Dynamic.ConduitDoubleResultAt(timeStepIndex, elementIndex, resultFieldIndex, isExtendedResult);
                        }
                        break;
                    }
                case ElementResultType.LateralLink:
                    {
                        if (Header.LateralIdToIndexMap.Contains(elementId))
                        {
                            int elementIndex = (int)Header.LateralIdToIndexMap[elementId];
                            return Dynamic.LateralDoubleResultAt(timeStepIndex, elementIndex, resultFieldIndex, isExtendedResult);
                        }
                        break;
                    }
                case ElementResultType.Boundary:
                    {
                        if (Header.BoundaryNodeIdToIndexMap.Contains(elementId))
                        {
                            int elementIndex = (int)Header.BoundaryNodeIdToIndexMap[elementId];
                            return Dynamic.BoundaryNodeDoubleResultAt(timeStepIndex, elementIndex, resultFieldIndex, isExtendedResult);
                        }
                        break;
                    }
                case ElementResultType.PressureNode:
                    {
                        if (Header.PressureNodeIdToIndexMap.Contains(elementId))
                        {
                            int elementIndex = (int)Header.PressureNodeIdToIndexMap[elementId];
                            // Unlike gravity nodes, conduits, laterals and boundaries, pressure
                            // nodes take no extended flag, and a NaN read back is turned into 0
                            // instead of being passed on.
                            double retVal = Dynamic.PressureNodeDoubleResultAt(timeStepIndex, elementIndex, resultFieldIndex);
                            if (Double.IsNaN(retVal))
                            {
                                return 0; //No overflow
                            }
                            else
                            {
                                return retVal;
                            }
                        }
                        break;
                    }
                case ElementResultType.DiversionLink:
                    {
                        if (Header.DiversionLinkIdToIndexMap.Contains(elementId))
                        {
                            int elementIndex = (int)Header.DiversionLinkIdToIndexMap[elementId];
                            // Same NaN-to-0 rule as pressure nodes.
                            double retVal = Dynamic.DiversionLinkDoubleResultAt(timeStepIndex, elementIndex, resultFieldIndex);
                            if (Double.IsNaN(retVal))
                            {
                                return 0; //No flow
                            }
                            else
                            {
                                return retVal;
                            }
                        }
                        break;
                    }
                case ElementResultType.GutterLink:
                    {
                        if (Header.GutterLinkIdToIndexMap.Contains(elementId))
                        {
                            int elementIndex = (int)Header.GutterLinkIdToIndexMap[elementId];
                            // Gutter links and catchments pass NaN through unchanged.
                            double retVal = Dynamic.GutterLinkDoubleResultAt(timeStepIndex, elementIndex, resultFieldIndex);
                            return retVal;
                        }
                        break;
                    }
                case ElementResultType.Catchment:
                    {
                        if (Header.CatchmentIdToIndexMap.Contains(elementId))
                        {
                            int elementIndex = (int)Header.CatchmentIdToIndexMap[elementId];
                            double retVal = Dynamic.CatchmentDoubleResultAt(timeStepIndex, elementIndex, resultFieldIndex);
                            return retVal;
                        }
                        break;
                    }
            }

            return value;
        }

        /// <summary>
        /// Only conduits have string results here. Any other element type, or a conduit id missing
        /// from the map, gives "N/A". Unlike the other lookups, this method is not virtual.
        /// </summary>
        public String GetStringResult(int timeStepIndex, ElementResultType elementResultType, int elementId, String resultFieldName)
        {
            String value = "N/A";
            int resultFieldIndex = CalculateResultFieldIndex(elementResultType, resultFieldName);

            if (elementResultType == ElementResultType.Conduit)
            {
                if (Header.ConduitIdToIndexMap.Contains(elementId))
                {
                    int elementIndex = (int)Header.ConduitIdToIndexMap[elementId];
                    return Dynamic.ConduitStringResultAt(timeStepIndex, elementIndex, resultFieldIndex);
                }
            }

            return value;
        }

        /// <summary>
        /// -1 is the not-found result. Only gravity nodes, conduits and boundaries are read, so
        /// every other element type gives -1.
        /// </summary>
        public virtual int GetInt32Result(int timeStepIndex, ElementResultType elementResultType, int elementId, String resultFieldName)
        {
            int value = -1;
            int resultFieldIndex = CalculateResultFieldIndex(elementResultType, resultFieldName);

            switch (elementResultType)
            {
                case ElementResultType.GravityNode:
                    {
                        if (Header.GravityNodeIdToIndexMap.Contains(elementId))
                        {
                            int elementIndex = (int)Header.GravityNodeIdToIndexMap[elementId];
                            return Dynamic.GravityNodeInt32ResultAt(timeStepIndex, elementIndex, resultFieldIndex);
                        }
                        break;
                    }
                case ElementResultType.Conduit:
                    {
                        if (Header.ConduitIdToIndexMap.Contains(elementId))
                        {
                            int elementIndex = (int)Header.ConduitIdToIndexMap[elementId];
                            return Dynamic.ConduitInt32ResultAt(timeStepIndex, elementIndex, resultFieldIndex);
                        }
                        break;
                    }
                case ElementResultType.Boundary:
                    {
                        if (Header.BoundaryNodeIdToIndexMap.Contains(elementId))
                        {
                            int elementIndex = (int)Header.BoundaryNodeIdToIndexMap[elementId];
                            return Dynamic.BoundaryNodeInt32ResultAt(timeStepIndex, elementIndex, resultFieldIndex);
                        }
                        break;
                    }
            }

            return value;
        }

        /// <summary>
        /// Batch form of GetDoubleResult for one time step: every id in elementIds gets an entry,
        /// with NaN where the Header has no index for it. The caller passes isExtendedResult
        /// directly instead of it being derived from the field name. Only gravity nodes, conduits
        /// and boundaries are handled, and any other type returns an empty dictionary. Example:
        /// conduit ids {5, 9} where only 5 is in the map give {5: value, 9: NaN}.
        /// </summary>
        public virtual IHmIDToDoubleDictionary GetDoubleResultAt(int timeStepIndex, ElementResultType elementResultType, HmIDCollection elementIds, String resultFieldName, Boolean isExtendedResult)
        {
            // Sized to the id count, because each id adds one entry.
            IHmIDToDoubleDictionary ids_values = new HmIDToDoubleHashtable(elementIds.Count);
            int resultFieldIndex = CalculateResultFieldIndex(elementResultType, resultFieldName);

            switch (elementResultType)
            {
                case ElementResultType.GravityNode:
                    {
                        for (int i = 0; i < elementIds.Count; i++)
                        {
                            int nodeId = elementIds[i];
                            double value = Double.NaN;

                            if (Header.GravityNodeIdToIndexMap.Contains(nodeId))
                            {
                                int elementIndex = (int)Header.GravityNodeIdToIndexMap[nodeId];
                                value = Dynamic.GravityNodeDoubleResultAt(timeStepIndex, elementIndex, resultFieldIndex, isExtendedResult);
                            }
                            ids_values.Add(nodeId, value);
                        }
                        break;
                    }
                case ElementResultType.Conduit:
                    {
                        for (int i = 0; i < elementIds.Count; i++)
                        {
                            int conduitId = elementIds[i];
                            double value = Double.NaN;

                            if (Header.ConduitIdToIndexMap.Contains(conduitId))
                            {
                                int elementIndex = (int)Header.ConduitIdToIndexMap[conduitId];
                                value = Dynamic.ConduitDoubleResultAt(timeStepIndex, elementIndex, resultFieldIndex, isExtendedResult);
                            }
                            ids_values.Add(conduitId, value);
                        }
                        break;
                    }
                case ElementResultType.Boundary:
                    {
                        for (int i = 0; i < elementIds.Count; i++)
                        {
                            int outfallId = elementIds[i];
                            double value = Double.NaN;

                            if (Header.BoundaryNodeIdToIndexMap.Contains(outfallId))
                            {
                                int elementIndex = (int)Header.BoundaryNodeIdToIndexMap[outfallId];
                                value = Dynamic.BoundaryNodeDoubleResultAt(timeStepIndex, elementIndex, resultFieldIndex, isExtendedResult);
                            }
                            ids_values.Add(outfallId, value);
                        }
                        break;
                    }
            }
            return ids_values;
        }
        #endregion

        /// <summary>
        /// The base answer is -1, meaning no such field. Derived readers map field names to the
        /// positions their file format uses for each element type. This reader's lookups and the
        /// statistics reader both depend on it.
        /// </summary>
        public virtual int CalculateResultFieldIndex(ElementResultType elementResultType, String resultFieldName)
        {
            return -1;
        }
    }
}
