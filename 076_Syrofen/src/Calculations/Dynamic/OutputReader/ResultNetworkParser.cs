/*
 * Keeps tables that map network element IDs to the section positions, branch numbers, direction
 * flags and result indexes used to place each pipe, node and gutter in engine results. It is built
 * once, either from a binary file (version, branches, loops and gutters, read in that order) or
 * from a live COM parser. In both cases ResultBranch fills most of the public tables while each
 * branch or loop is built. Lookups of pipe positions and branch numbers return -1 for unknown IDs,
 * while the other lookups wrap the failure in a new exception. The whole object can be saved and
 * reloaded with BinaryFormatter, and a reload binds only a fixed list of types.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
    [Serializable]
    public class ResultNetworkParser 
    {
        /// <summary>
        /// Set from the first int of a binary parser file; the COM path leaves it at 0.
        /// </summary>
        public int versionNumber;
        
        //elementID to the first section position in the whole pipe to which the (first or last) section belongs.         [1/10/2006] 
        public Hashtable pipeIDToFirstSectionPositions;
        
        //elementID to the second section position in the whole pipe to which the section belongs.            [10/12/2006] 
        public Hashtable pipeIDToSecondSectionPositions;

        public Hashtable pipeIDToBranchNumbers;        //elementID to branchNumber
        public Hashtable nodeIDToDownStreamSectionPositions;
        /// <summary>
        /// NodeIDExist reads this table, which holds only the nodes ResultBranch selects. The last
        /// node of a plain branch and a loop's end nodes are absent unless another branch records
        /// them.
        /// </summary>
        public Hashtable nodeIDToBranchNumbers;

        //   nodeID to the index that is used to retrieve the corresponding result from output result array       [03/06/2007] 
        public Hashtable nodeIDToManholeResultIndexes;
        /// <summary>
        /// Filled by ResultBranch for every edge, from the parser's direction flag for that pipe.
        /// </summary>
        public Hashtable pipeIDToDirectionsSameAsUI;

        /// <summary>
        /// The value is the gutter's position in the parser's gutter list, which serves as its
        /// result index.
        /// </summary>
        private Hashtable gutterIDToResultIndexes;//[09/16/2013] to parse Gutter ID to Index
        private Hashtable gutterIDSameDirectionTable;//[09/16/2013] same direction to gutterId

        public int numOfFakedNode = 0;

        /// <summary>
        /// Null until one of the Create methods runs; the counts and getters throw before that.
        /// </summary>
        private ResultBranch[] branches = null;
        private ResultBranch[] loops = null;

        
        public ResultNetworkParser()
        {
            pipeIDToFirstSectionPositions           = new Hashtable();
            pipeIDToSecondSectionPositions          = new Hashtable();
            pipeIDToBranchNumbers                   = new Hashtable();
            nodeIDToDownStreamSectionPositions      = new Hashtable();
            nodeIDToBranchNumbers                   = new Hashtable();
            nodeIDToManholeResultIndexes            = new Hashtable();
            gutterIDToResultIndexes                 = new Hashtable();
            gutterIDSameDirectionTable              = new Hashtable();
            pipeIDToDirectionsSameAsUI              = new Hashtable();
        }

        public bool NodeIDExist(int nodeId)
        {
            return nodeIDToBranchNumbers.Contains(nodeId);
        }

        public bool LinkIDExist(int linkId)
        {
            // A link ID exists when it is a pipe with a branch number or when it is a gutter.
            return pipeIDToBranchNumbers.Contains(linkId) || gutterIDToResultIndexes.Contains(linkId);
        }


        /// 
        /// Creata a ResultNetworkParser based on binary parser file. The binary parser is created by 
        /// NetworkParserWriter : public void WriteBinaryFile().
        /// 
        public void CreateResultParserFromBinaryFile(string parserFileName)
        {
            // The stream and reader are closed when reading ends, whether it succeeds or fails.
            using (FileStream file   = new FileStream(parserFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (BinaryReader reader = new BinaryReader(file))
            {
                // The calls must keep this order, because each one consumes the next block of the
                // stream.
                ReadVersionInfo(reader);
                ReadBranches(reader);
                ReadLoops(reader);
                ReadGutters(reader);//[09/19/2013] WWOS-3570 UI error after running a dyn model from proj with gutter
            }
        }

        private void ReadVersionInfo(BinaryReader reader)
        {
            versionNumber = reader.ReadInt32();
        }

        private void ReadBranches(BinaryReader reader)
        {
            int numOfBranches = reader.ReadInt32();
            branches = new ResultBranch[numOfBranches];
            for (int i = 0; i < numOfBranches; i++)
            {
                branches[i] = new ResultBranch();
                branches[i].CreateResultBranchFromBinaryReader(reader, this, false);
            }
        }

        private void ReadLoops(BinaryReader reader)
        {
            // A loop count precedes the loops. Each loop is read with isLoop true, which changes
            // which of its nodes enter the node tables.
            int numOfLoops = reader.ReadInt32();
            loops = new ResultBranch[numOfLoops];
            for (int i = 0; i < numOfLoops; i++)
            {
                loops[i] = new ResultBranch();
                loops[i].CreateResultBranchFromBinaryReader(reader, this, true);
            }
        }
        //[09/16/2013] to parse gutter ID to result index
        private void ReadGutters(BinaryReader reader)
        {
            // A gutter's result index is its order in the file, so gutter i's results sit at index
            // i. A repeated gutter ID makes Add throw.
            int numGutters = reader.ReadInt32();
            for(int i = 0; i < numGutters; i++)
            {
                int gutterID = reader.ReadInt32();
                bool sameDirection = reader.ReadBoolean();
                gutterIDToResultIndexes.Add(gutterID, i);
                gutterIDSameDirectionTable.Add(gutterID, sameDirection);
            }
        }

        /// 
        /// Create a ResultNetworkparser based on COM Interface IHFLDNetworkParser
        /// 
        public void CreateResultParserFromCOMParser(IHFLDNetworkParser parser)
        {
            int numOfBranches = parser.NumberOfBranches;
            int numOfLoops = parser.NumberOfLoops;
            branches = new ResultBranch[numOfBranches];
            loops = new ResultBranch[numOfLoops];

            // Running count of manhole nodes in the branches already processed, passed to each
            // ResultBranch. Example: non-outlet branches of 4 and 3 nodes add 3 and 2, a storage
            // outlet branch of 3 nodes adds 3, and a loop of 5 nodes adds 3.
            int iNumOfManholeNodeBefore = 0; 

            for (int i = 0; i < numOfBranches; i++)
            {
                IHBranch br    = parser.GetBranch(i);
                branches[i] = new ResultBranch();
                branches[i].CreateResultBranchFromCOMBranch(parser, br, br.BranchNumber, this, iNumOfManholeNodeBefore, false);
                if (!br.IsStorageOutletBranch)
                    iNumOfManholeNodeBefore +=  br.NumberOfNodes - 1; //a node shared
                else
                    iNumOfManholeNodeBefore +=  br.NumberOfNodes;

                // Each COM branch is released once its data has been copied, so no reference to it
                // is kept here.
                InteropLibrary.ReleaseComObject(br);
            }

            for (int i = 0; i < numOfLoops; i++)
            {
                IHBranch br    = parser.GetLoop(i);
                loops[i] = new ResultBranch();
                loops[i].CreateResultBranchFromCOMBranch(parser, br, br.BranchNumber, this, iNumOfManholeNodeBefore, true);
                iNumOfManholeNodeBefore += br.NumberOfNodes - 2;//one node shared and the last node is separated in a virtual branch.

                InteropLibrary.ReleaseComObject(br);
            }
            //[09/16/2013] to parse gutter ID to result index
            int gutterCount = parser.NumberOfGutters;
            // Gutter i's result index is i. Its ID is requested from the COM parser once for each
            // of the two tables.
            for (int i = 0; i < gutterCount; i++)
                gutterIDToResultIndexes.Add(parser.GetGutterLinkID(i), i);
            for (int i = 0; i < gutterCount; i++)
                gutterIDSameDirectionTable.Add(parser.GetGutterLinkID(i), parser.GetGutterDirectionSameAsUI(i));
        }

        /// <summary>
        /// -1.0 marks a pipe ID that no branch or loop recorded.
        /// </summary>
        public double GetFirstSectionPosition(int pipeID)
        {
            if (pipeIDToFirstSectionPositions.Contains(pipeID))
                return (double)pipeIDToFirstSectionPositions[pipeID];
            else
                return -1.0;
        }

        public double GetSecondSectionPosition(int pipeID)
        {
            if (pipeIDToSecondSectionPositions.Contains(pipeID))
                return (double)pipeIDToSecondSectionPositions[pipeID];
            else
                return -1.0;
        }

        /// <summary>
        /// -1 marks an unknown pipe ID.
        /// </summary>
        public int GetBranchNumberOfPipe(int pipeID)
        {
            if (pipeIDToBranchNumbers.Contains(pipeID))
                return (int)pipeIDToBranchNumbers[pipeID];
            else 
                return -1;
        }

        public int GetBranchNumberOfNode(int nodeID)
        {
            if (nodeIDToBranchNumbers.Contains(nodeID))
                return (int)nodeIDToBranchNumbers[nodeID];
            else
                return -1;
        }

        /// <summary>
        /// An unknown node yields null, and the double cast throws. The failure is rethrown wrapped
        /// with this method's name, and the gutter and manhole lookups below follow the same
        /// pattern.
        /// </summary>
        public double GetNodeDownStreamSectionPosition(int nodeID)
        {
            try {
                return (double)nodeIDToDownStreamSectionPositions[nodeID];
            } catch (Exception e) {
                throw new System.Exception("ResultNetworkParser::GetNodeDownStreamSectionPosition(). ", e);
            }
        }

        public ResultBranch GetBranch(int index)
        {
            if(index < 0 || index > branches.Length - 1)
                throw new System.Exception("ResultNetworkParser::GetBranch() : index out of range");
            return branches[index];
        }

        public ResultBranch GetLoop(int index)
        {
            if (index < 0 || index > loops.Length - 1)
                throw new System.Exception("ResultNetworkParser::GetLoop() : index out of range");
            return loops[index];
        }
        
        public int NumberOfBranches
        {
            get { return branches.Length; }
        }

        public int NumberOfLoops
        {
            get { return loops.Length; }
        }

        public int NumberOfManholeOutputNodes
        {
            get { return nodeIDToManholeResultIndexes.Count + numOfFakedNode; } //[11/15/2006] a faked node (a node which is divided into two nodes by a long pipe with Minor Dis. loss, etc )
        }

        public int GetManholeResultIndex(int nodeID)
        {
            try
            {
                return (int)nodeIDToManholeResultIndexes[nodeID];
            }
            catch (Exception e)
            {
                throw new System.Exception("ResultNetworkParsing::GetManholeResultIndex(). ", e);
            }
        }

        /// <summary>
        /// Counts the gutter IDs, so it equals the number of gutters read from the file or taken
        /// from the COM parser.
        /// </summary>
        public int NumberOfGutters { get { return gutterIDToResultIndexes.Count; } }

        public int GetGutterResultIndex(int gutterID)
        {
            try
            {
                return (int)gutterIDToResultIndexes[gutterID];
            }
            catch (Exception e)
            {
                throw new System.Exception("ResultNetworkParser::GetGutterResultIndex(). ", e);
            }
        }

        public bool GetGutterDirectionSameAsUI(int gutterID)
        {
            try
            {
                return (bool)gutterIDSameDirectionTable[gutterID];
            }
            catch(Exception e)
            {
                throw new System.Exception("ResultNetworkParser::GetGutterDirectionSameAsUI(). ", e);
            }
        }

        /// Save a ResultNetworkParser to file.
        public void Save(string fileName)
        {
            // The stream is closed on success and on failure. A failure is rethrown with a
            // localized message and the original exception inside.
            Stream toSave = null;

            try
            {
                string strFileName = fileName;
                // FileMode.Create overwrites an existing file. BinaryFormatter writes every field,
                // including the branch and loop arrays, so every type in the object graph must be
                // serializable.
                toSave            = File.Open(strFileName, FileMode.Create);
                BinaryFormatter formatter = new BinaryFormatter();

                formatter.Serialize(toSave, this);
                toSave.Close();
            }
            catch (Exception e)
            {
                if (toSave != null)
                    toSave.Close();
                throw new Exception(TextManager.Current["hcdo.error.ErrorInSavingResultNetworkParserObjectToBinaryFile"], e);
            }
        }

        /// Load a ResultNetworkparser from binary file
        public static ResultNetworkParser Load(String astringFilename)
        {
            Stream toLoad = null;
            try
            {
                toLoad = File.Open(astringFilename, FileMode.Open, FileAccess.Read);
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new ResultNetworkParserBinder();
                // Every failure, from a missing file to a type outside the binder's list, is
                // caught and returned as null, so callers must check for null.
                ResultNetworkParser parser = (ResultNetworkParser) formatter.Deserialize(toLoad);
                toLoad.Close();
                return parser;
            }
            catch
            {
                if(toLoad != null)
                    toLoad.Close();
                return null;
            }
        }

        // Only the types that make up a saved ResultNetworkParser may be read back.
        private sealed class ResultNetworkParserBinder : SerializationBinder
        {
            /// <summary>
            /// Type names are matched on full name only, and the assembly name passed to BindToType
            /// is ignored. The comparer, hash provider, object and array entries cover the parts of
            /// a serialized Hashtable.
            /// </summary>
            private static readonly Type[] allowedTypes = new Type[]
            {
                typeof(ResultNetworkParser),
                typeof(ResultBranch),
                typeof(ResultBranch[]),
                typeof(Hashtable),
                typeof(IComparer),
                typeof(IHashCodeProvider),
                typeof(IEqualityComparer),
                typeof(object),
                typeof(object[]),
                typeof(int[])
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (Type allowedType in allowedTypes)
                {
                    if (allowedType.FullName == typeName)
                        return allowedType;
                }
                // Throwing here aborts Deserialize, and Load turns that into a null return.
                throw new SerializationException("ResultNetworkParser::Load() : type is not allowed, " + typeName);
            }
        }
    }

}
