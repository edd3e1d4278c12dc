/*
 * Writes the branch and loop section-property table of the engine input. For each parser branch,
 * and then each parser loop, it writes a "J =" header followed by one or two rows per node: label,
 * position, computation distance, KRCH, KSFB, KSFC, KOUT and minimum tractive stress. While
 * walking a branch it keeps a running position built from node lengths and link lengths. It writes
 * those positions back into the network parser as the links' first and second section positions
 * and the nodes' downstream section positions. Cross-section and Manning codes come from the file
 * creator's sibling creators, and the DXM column reads
 * CalculationSettingInputCreator.ComputationDistance, which stays zero until that creator has
 * loaded its settings.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.LicensingFacade;
using Syrofen.Garvivik.Validation;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public class BranchSectionPropertyInputCreator : InputCreatorBase
	{
		#region Private data members

        /// <summary>
        /// Length given to a storage node's own section. A single-storage-node branch ends its
        /// second row at this position, and a storage-outlet branch moves its last node's second
        /// row this far past the end of the last link.
        /// </summary>
        private const double StorageNodeSize = 10.0;
		/// <summary>
		/// Conduit and channel validators built once in the constructor and shared by every
		/// ValidateConduitOrChannelInvertsAndSlope call; Dispose nulls them, so validation must not
		/// run after disposal.
		/// </summary>
		private ConduitValidation conduitValidate;
		private ChannelValidation channelValidate;

		#endregion

		#region Public member functions

		public BranchSectionPropertyInputCreator(FileCreatorBase fileCreator, InputData inputData,
			DomainNetworkElementInput networkInput, SupportElementElementInput supportInput, int scenarioId,
			System.IO.StreamWriter sw, IHFLDNetworkParser networkParser, License license)
			: base(fileCreator, inputData, networkInput, supportInput, scenarioId, sw, networkParser, license)
		{
            // Both validators receive the same parser direction table, so they judge link
            // direction the same way the parser orders the branches.
            Hashtable directionHash = COMNetworkParserInfo.GetParserDirectionSameAsUI(networkParser);
			conduitValidate = new ConduitValidation(
				networkInput, supportInput, this.FileCreator.CalcOptions, inputData, null, directionHash,
				fileCreator.UserNotifications, fileCreator.NumericFormatterMap, License);
			channelValidate = new ChannelValidation(networkInput, supportInput, inputData, directionHash,
				fileCreator.UserNotifications, fileCreator.NumericFormatterMap, License);
		}

		public override void CreateInput()
		{
			InputBranchSectionProperty();
		}

        public override void Dispose()
        {
            base.Dispose();
            conduitValidate = null;
            channelValidate = null;
        }

		#endregion

		#region Private member functions

		/// <summary>
		/// Branches are written before loops because loop headers are numbered after the branch
		/// count; with 3 branches and 2 loops the loop headers read J = 4 and J = 5.
		/// </summary>
		public void InputBranchSectionProperty()
		{
			int numOfBranches;
			WriteBranchSectionProperty(out numOfBranches);
			WriteLoopSectionProperty(numOfBranches);
		}


        private void WriteBranchSectionProperty(out int numOfBranches)
        {
            // The branch count is passed back out so WriteLoopSectionProperty can continue the J
            // numbering.
            numOfBranches = NetworkParser.NumberOfBranches;
            for (int i = 0; i < numOfBranches; i++)
            {
                SW.WriteLine("J = {0, 4:G}           XT        DXM       KRCH       KSFB       KSFC       KOUT       MinTS", i + 1);
                IHBranch br = NetworkParser.GetBranch(i); 
                // Position restarts at zero for every branch, so all positions written and stored
                // in the parser are relative to the branch's first node.
                double currPosition = 0.0;
                int numOfSections = 0;
                //Special case: Single storage node, do not go through normal process
                if (br.IsSingleStorageNodeBranch)
                {
                    // A single storage node branch has no links, so it gets fixed rows instead of
                    // the node-by-node walk below.
                    WriteSingleStorageNodeBranchSection(br);
                }
                else
                {
                    for (int j = 0; j < br.NumberOfNodes; j++)
                    {
                        string label1 = string.Empty;
                        string label2 = string.Empty;
                        double pos1 = 0.0, pos2 = 0.0;
                        int krch1 = 0, krch2 = 0;
                        int ksfb1 = 0, ksfb2 = 0;
                        int ksfc1 = 0, ksfc2 = 0;
                        int kout1 = 1, kout2 = 1;
                        int sectionNum;
                        double minTractiveStress = 0.0;
                        // Node j's outgoing link is edge j, and the last node has none, so its
                        // tractive stress stays 0.
                        if (j != br.NumberOfNodes - 1)
                        {
                            int linkId = br.GetEdgeID(j);
                            minTractiveStress = GetLinkMinimumTractiveStress(linkId);
                        }
                        // The last node closes the previous link, while every other node opens its
                        // outgoing link; the two helpers differ in how they fill the row values.
                        if (j == br.NumberOfNodes - 1) //last node in the branch
                        {
                            GetLastNodeSectionProperties(br, j, ref currPosition, ref pos1, ref pos2, ref krch1, ref krch2, ref ksfb1, ref ksfb2, ref ksfc1, ref ksfc2, ref kout1, ref kout2, ref label1, ref label2, out sectionNum, ref numOfSections);
                        }
                        else
                        {
                            GetMiddleNodeSectionProperties(br, j, ref currPosition, ref pos1, ref pos2, ref krch1, ref krch2, ref ksfb1, ref ksfb2, ref ksfc1, ref ksfc2, ref kout1, ref kout2, ref label1, ref label2, out sectionNum, ref numOfSections);
                        }
                        // Writes one row, or two when the helper set sectionNum to 2; the
                        // second-row arguments are ignored otherwise.
                        WriteSectionProperties(pos1, pos2, krch1, krch2, ksfb1, ksfb2, ksfc1, ksfc2, kout1, kout2, label1, label2, sectionNum, minTractiveStress);
                    }
                }
            }
        }

        /// <summary>
        /// Writes two rows, both labelled by the same node, at positions 0 and StorageNodeSize. The
        /// first row has KRCH 35 and the second KRCH 0. Both rows use 50 in the DXM column instead
        /// of the computation distance, with KSFB 1, KSFC 0, KOUT 1 and MinTS 0. The node's
        /// downstream section position is recorded as StorageNodeSize.
        /// </summary>
        private void WriteSingleStorageNodeBranchSection(IHBranch br) 
        {
            int nodeID = br.GetNodeID(0);
            NetworkParser.SetNodeDownStreamSectionPosition(nodeID, StorageNodeSize);
            SW.Write(this.InputData.GetEngineInputLabel(nodeID));
            WriteDouble(" {0, 10:G}", 0.0);
            SW.Write(" {0, 10:G}", 50);
            SW.Write(" {0, 10:G}", 35);
            SW.Write(" {0, 10:G}", 1);
            SW.Write(" {0, 10:G}", 0);
            SW.Write(" {0, 10:G}", 1);
            SW.WriteLine(" {0, 10:G}", 0.0);

            SW.Write(this.InputData.GetEngineInputLabel(nodeID));
            WriteDouble(" {0, 10:G}", StorageNodeSize);
            SW.Write(" {0, 10:G}", 50);
            SW.Write(" {0, 10:G}", 0);
            SW.Write(" {0, 10:G}", 1);
            SW.Write(" {0, 10:G}", 0);
            SW.Write(" {0, 10:G}", 1);
            SW.WriteLine(" {0, 10:G}", 0.0);
        }

        /// <summary>
        /// currPos arrives at the end of the previous link, because the middle-node step already
        /// added that link's length. The row is placed there and labelled by the last node, and the
        /// position is stored as the previous link's second section position. Example: with link
        /// lengths 100 and 50 and one-section nodes, the last row is at 150. On a storage-outlet
        /// branch a second row follows at 160, and the node's downstream position is also stored as
        /// 160.
        /// </summary>
        private void GetLastNodeSectionProperties(IHBranch br, int j, ref double currPos, ref double pos1, ref double pos2, ref int krch1, ref int krch2, ref int ksfb1, ref int ksfb2, ref int ksfc1, ref int ksfc2, ref int kout1, ref int kout2, ref string label1, ref string label2, out int sectionNum, ref int numOfSections)
        {
            //Write Normal two sections
            //First Section
            int edgeId = br.GetEdgeID(j - 1);
            pos1 = currPos;
            NetworkParser.SetSecondSectionPosition(edgeId, currPos);
            numOfSections++;
            int lastNodeId = br.GetNodeID(j);
            label1 = this.InputData.GetEngineInputLabel(lastNodeId);
            //Special case, when it is storageOutletBranch, need to add storage node also
            if (br.IsStorageOutletBranch)
            {
                // Only this branch moves currPos further, so the storage node's section sits
                // StorageNodeSize beyond the last link.
                currPos += StorageNodeSize;
                pos2 = currPos;
                NetworkParser.SetNodeDownStreamSectionPosition(lastNodeId, currPos);
                numOfSections++;

                //Normal cross-section
                sectionNum = 2;
                label2 = label1;
                // The first row closes the link and the second represents the storage node; KRCH,
                // KSFC and KOUT are fixed here rather than taken from the link.
                krch1 = 35;
                krch2 = 0;

                int[] ksfCrossSection = FileCreator.CrossSectionInputCreator.WriteLastSectionTypeOrDataInBranch(br, true);
                ksfb1 = ksfCrossSection[0];
                ksfb2 = ksfCrossSection[1];

                ksfc1 = 0;
                ksfc2 = 0;
                kout1 = 1;
                kout2 = 1;
            }
            else
            {
                sectionNum = 1;
                krch1 = 0;

                // Only the first cross-section code is used because a single row is written.
                int[] ksfCrossSection = FileCreator.CrossSectionInputCreator.WriteLastSectionTypeOrDataInBranch(br, true);
                ksfb1 = ksfCrossSection[0];
                ksfc1 = 0;
                kout1 = 1;
            }
        }

        /// <summary>
        /// Fills the rows for node j and its outgoing link. InputData decides whether the node gets
        /// its own section (sectionNum 2) and how long it is. Example: with currPos 100, nodeLength
        /// 5 and link length 200, the node row is at 100 and the link row at 105. The link's first
        /// position becomes 105, and currPos leaves at 305 for the next node.
        /// </summary>
        private void GetMiddleNodeSectionProperties(IHBranch br, int j, ref double currPos, ref double pos1, ref double pos2, ref int krch1, ref int krch2, ref int ksfb1, ref int ksfb2, ref int ksfc1, ref int ksfc2, ref int kout1, ref int kout2, ref string label1, ref string label2, out int sectionNum, ref int numOfSections)
        {
            //Acquire current middle special object
            int nodeId = br.GetNodeID(j);
            int linkId = br.GetEdgeID(j);
            // Detailed validation only runs when the file creator asks for it; findings go into
            // its notification list.
            if (this.FileCreator.ValidateDetailedData)
                ValidateConduitOrChannelInvertsAndSlope(linkId);

            //Write section properties
            double nodeLength;
            if (j == 0) //first node in the current branch
            {
                // The first node has no incoming link, so its section count and length come from a
                // separate query.
                this.InputData.GetNumberOfSectionsAndLengthOfFirstNode(nodeId, linkId, out sectionNum, out nodeLength);
            }
            else
            {
                int previouLinkId = br.GetEdgeID(j - 1);
                // This must happen before currPos moves on: at this point currPos is the end of
                // the previous link, which becomes its second section position.
                NetworkParser.SetSecondSectionPosition(previouLinkId, currPos);
                this.InputData.GetNumberOfSectionsAndLengthOfNode(previouLinkId, nodeId, linkId, out sectionNum, out nodeLength);
            }

            //First Section
            pos1 = currPos;
            numOfSections++;

            // With two sections the node row is labelled by the node and the link row by the link;
            // otherwise the single row carries the link's label.
            if (sectionNum == 2)
            {
                label1 = this.InputData.GetEngineInputLabel(nodeId);
                label2 = this.InputData.GetEngineInputLabel(linkId);

                currPos += nodeLength;
                pos2 = currPos;
                numOfSections++;
            }
            else
            {
                label1 = this.InputData.GetEngineInputLabel(linkId);
            }

            // Both positions are taken after the node length is added, so for a two-section node
            // the link starts where the node section ends.
            NetworkParser.SetNodeDownStreamSectionPosition(nodeId, currPos);
            NetworkParser.SetFirstSectionPosition(linkId, currPos);
            // Advancing by the link length leaves currPos at the next node, which is where the
            // next call or GetLastNodeSectionProperties expects it.
            currPos += this.InputData.GetLengthOfLink(linkId);

            // A single row takes the link's KRCH code. With two rows, the node's code goes on the
            // first row and the link's code on the second. The value starts at 0 so links without
            // a special code keep 0.
            if (sectionNum == 1)
            {
                krch1 = 0;
                GetConduitChannelKRCH(linkId, ref krch1);
            }
            else
            {
                krch1 = GetNodeKRCHType(nodeId);
                krch2 = 0;
                GetConduitChannelKRCH(linkId, ref krch2);
            }

            int[] ksfCrossSection;
            // Cross-section and Manning codes come back as two-entry arrays matching the two
            // possible rows; the second entry is written only when sectionNum is 2.
            if (j == 0) //first node in the current branch
            {
                ksfCrossSection = FileCreator.CrossSectionInputCreator.WriteFirstNodeSectionTypeOrDataInBranch(br, true);
            }
            else
            {
                ksfCrossSection = FileCreator.CrossSectionInputCreator.WriteMiddleNodeSectionTypeOrDataInBranch(br, j, true);
            }
            ksfb1 = ksfCrossSection[0];
            ksfb2 = ksfCrossSection[1];

            int[] ksfManningNum;
            if (j == 0) //first node in the current branch
            {
                ksfManningNum = FileCreator.ManningNumberInputCreator.WriteFirstNodeAndLinkAfterManningTypeInBranch(br);
            }
            else
            {
                ksfManningNum = FileCreator.ManningNumberInputCreator.WriteMiddleNodeAndLinkAfterManningTypeInBranch(br, j);
            }
            ksfc1 = ksfManningNum[0];
            ksfc2 = ksfManningNum[1];

            // The link's output setting is applied to both rows, so a node section is reported
            // whenever its outgoing link is.
            int whetherToOutput = this.InputData.GetResultTypeOfLink(linkId);
            if (sectionNum == 2)
            {
                kout1 = whetherToOutput;
                kout2 = whetherToOutput;
            }
            else
            {
                kout1 = whetherToOutput;
            }
        }

        /// <summary>
        /// Writes the row layout announced by the header. DXM is always the global computation
        /// distance. On a two-section node the first (node) row gets MinTS 0 and the link row gets
        /// the link's value; a one-section row gets the link's value directly.
        /// </summary>
        private void WriteSectionProperties(double pos1, double pos2, int krch1, int krch2, int ksfb1, int ksfb2, int ksfc1, int ksfc2, int kout1, int kout2, string label1, string label2, int sectionNum, double minTractiveStress)
        {
            SW.Write(label1);
            WriteDouble(" {0, 10:G}", pos1);
            WriteDouble(" {0, 10:G}", FileCreator.CalculationSettingInputCreator.ComputationDistance);
            SW.Write(" {0, 10:G}", krch1);
            SW.Write(" {0, 10:G}", ksfb1);
            SW.Write(" {0, 10:G}", ksfc1);
            SW.Write(" {0, 10:G}", kout1);
            if (sectionNum == 1)
                SW.WriteLine(" {0, 10:G}", minTractiveStress);
            else
                SW.WriteLine(" {0, 10:G}", 0.0);

            if (sectionNum == 2)
            {
                SW.Write(label2);
                WriteDouble(" {0, 10:G}", pos2);
                WriteDouble(" {0, 10:G}", FileCreator.CalculationSettingInputCreator.ComputationDistance);
                SW.Write(" {0, 10:G}", krch2);
                SW.Write(" {0, 10:G}", ksfb2);
                SW.Write(" {0, 10:G}", ksfc2);
                SW.Write(" {0, 10:G}", kout2);
                SW.WriteLine(" {0, 10:G}", minTractiveStress);               
            }
        }

        /// <summary>
        /// return minimum tractive stress of the first section of the link
        /// </summary>
        private double GetLinkMinimumTractiveStress(int linkId)
        {
            // Only conduits carry a tractive stress: a conduit's local value overrides the global
            // minimum, and channels and other links get 0.
            if (this.InputData.DomainDataSet.DomainElementTypeID(linkId) == (int)DomainElementType.DomainConduit)
            {
                bool localTS = this.InputData.GetConduitHasLocalTractiveStress(linkId);
                if (localTS)
                    return this.InputData.GetConduitTractiveStress(linkId);
                else
                    return this.InputData.GetGlobalMinimumTractiveStress();
            }
            else
                return 0.0;
        }

        /// <summary>
        /// Mirrors WriteBranchSectionProperty for loops, except there is no single-storage-node
        /// case. The header is numbered after the branches and marked as a loop branch.
        /// </summary>
        private void WriteLoopSectionProperty(int numOfBranches)
        {
            int n = NetworkParser.NumberOfLoops;
            for (int i = 0; i < n; i++)
            {
                SW.WriteLine("J = {0, 4:G}           XT        DXM       KRCH       KSFB       KSFC       KOUT       MinTS:    LOOP BRANCH", i + 1 + numOfBranches);
                IHBranch br = NetworkParser.GetLoop(i);
                double currPosition = 0.0;
                int numOfSections = 0;
                for (int j = 0; j < br.NumberOfNodes; j++)
                {
                    string label1 = string.Empty;
                    string label2 = string.Empty;
                    double pos1 = 0.0, pos2 = 0.0;
                    int krch1 = 0, krch2 = 0;
                    int ksfb1 = 0, ksfb2 = 0;
                    int ksfc1 = 0, ksfc2 = 0;
                    int kout1 = 1, kout2 = 1;
                    int sectionNum;
                    double minTractiveStress = 0.0;
                    if (j != br.NumberOfNodes - 1)
                    {
                        int linkId = br.GetEdgeID(j);
                        minTractiveStress = GetLinkMinimumTractiveStress(linkId);
                    }
                    if (j == br.NumberOfNodes - 1) //last node in the loop
                    {
                        // The loop's last node writes a single row, so only first-row values are
                        // passed.
                        GetLoopLastNodeSectionProperties(br, j, ref currPosition, ref pos1,
                            ref krch1, ref ksfb1, ref ksfc1, ref kout1, ref label1, out sectionNum,
                            ref numOfSections);
                    }
                    else
                    {
                        GetLoopMiddleNodeSectionProperties(br, j, ref currPosition, ref pos1, ref pos2,
                            ref krch1, ref krch2, ref ksfb1, ref ksfb2, ref ksfc1, ref ksfc2,
                            ref kout1, ref kout2, ref label1, ref label2, out sectionNum, ref numOfSections);
                    }
                    WriteSectionProperties(pos1, pos2, krch1, krch2, ksfb1, ksfb2, ksfc1, ksfc2, 
                        kout1, kout2, label1, label2, sectionNum, minTractiveStress);
                }
            }
        }

        /// <summary>
        /// Write Last Branch Section Property of where it is Loop
        /// </summary>
        private void GetLoopLastNodeSectionProperties(IHBranch br, int j, ref double currPos, ref double pos1, ref int krch1, ref int ksfb1, ref int ksfc1, ref int kout1, ref string label1, out int sectionNum, ref int numOfSections)
        {
            //Specific to Loop
            int previousLinkId = br.GetEdgeID(j - 1);
            int lastNodeId = br.GetNodeID(j);
            // The last row is labelled by the node when the node is a terminate node, or a
            // headwall whose derived boundary type is 1 or 4. Any other last node gets the label
            // of the link that reaches it.
            bool isTerminateBoudnaryNode = (this.InputData.GetDomainElementType(lastNodeId) == DomainElementType.DomainTerminate);
            if (isTerminateBoudnaryNode == false)
            {
                if (this.InputData.GetDomainElementType(lastNodeId) == DomainElementType.Headwall)
                {
                    IDomainElementManager elemManager = this.InputData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
                    IField boundaryTypeField = elemManager.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                    int boundaryType = (int)boundaryTypeField.GetValue(lastNodeId);
                    if (boundaryType == 1 || boundaryType == 4)
                    {
                        isTerminateBoudnaryNode = true;
                    }
                }
            }

            if (isTerminateBoudnaryNode)
                label1 = this.InputData.GetEngineInputLabel(lastNodeId);
            else
                label1 = this.InputData.GetEngineInputLabel(previousLinkId);

            //Write section properties
            //First Section
            pos1 = currPos;
            numOfSections++;

            // Unlike the branch case, the last loop node never gets a storage section, so one row
            // is always written.
            sectionNum = 1;
            krch1 = 0;

            int[] cs;
            cs = FileCreator.CrossSectionInputCreator.WriteLastSectionTypeOrDataInBranch(br, true);
            ksfb1 = cs[0];
            ksfc1 = 1; //The last one in the Loop, STPL
            kout1 = 1;
            int secPosLastInBranch = br.NumberOfSections;
            // The previous link's second section position is recorded at the loop's end, as for
            // branches.
            NetworkParser.SetSecondSectionPosition(previousLinkId, currPos);
        }

        /// <summary>
        /// Follows GetMiddleNodeSectionProperties with loop differences. The first node is always a
        /// single section, and its downstream position is not stored. Its cross-section and Manning
        /// codes come from loop-specific calls that return one value, so ksfb2 and ksfc2 stay 0 for
        /// it.
        /// </summary>
        private void GetLoopMiddleNodeSectionProperties(IHBranch br, int j, ref double currPos, ref double pos1, ref double pos2, ref int krch1, ref int krch2, ref int ksfb1, ref int ksfb2, ref int ksfc1, ref int ksfc2, ref int kout1, ref int kout2, ref string label1, ref string label2, out int sectionNum, ref int numOfSections)
        {
            //Acquire current middle special object
            int nodeId = br.GetNodeID(j);
            int linkId = br.GetEdgeID(j);
            if (this.FileCreator.ValidateDetailedData)
                ValidateConduitOrChannelInvertsAndSlope(linkId);

            //Write section properties
            double nodeLength = 0.0;
            if (j == 0) //first node in the current branch
            {
                //Only doing it for first node is OK, since there are no storage nodes in loops
                sectionNum = 1;
            }
            else
            {
                int previouLinkId = br.GetEdgeID(j - 1);
                // As for branches, the previous link is closed at currPos before the position
                // advances.
                NetworkParser.SetSecondSectionPosition(previouLinkId, currPos);

                this.InputData.GetNumberOfSectionsAndLengthOfNode(previouLinkId, nodeId, linkId, out sectionNum, out nodeLength);
            }

            //First Section
            pos1 = currPos;
            numOfSections++;

            if (sectionNum == 2)
            {
                label1 = this.InputData.GetEngineInputLabel(nodeId);
                label2 = this.InputData.GetEngineInputLabel(linkId);

                currPos += nodeLength;
                pos2 = currPos;
                numOfSections++;
            }
            else
            {
                label1 = this.InputData.GetEngineInputLabel(linkId);
            }

            if (j != 0) //not the first node in the current branch
                NetworkParser.SetNodeDownStreamSectionPosition(nodeId, currPos);
            NetworkParser.SetFirstSectionPosition(linkId, currPos);
            currPos +=  this.InputData.GetLengthOfLink(linkId);

            if (sectionNum == 1)
            {
                krch1 = 0;
                GetConduitChannelKRCH(linkId, ref krch1);
            }
            else
            {
                krch1 = GetNodeKRCHType(nodeId);
                krch2 = 0;
                GetConduitChannelKRCH(linkId, ref krch2);
            }

            if (j == 0) //first node in the current branch
            {
                ksfb1 = FileCreator.CrossSectionInputCreator.WriteFirstNodeSectionTypeOrDataInLoop(br, true);
            }
            else
            {
                int[] ksfCrossSection = FileCreator.CrossSectionInputCreator.WriteMiddleNodeSectionTypeOrDataInBranch(br, j, true);
                ksfb1 = ksfCrossSection[0];
                ksfb2 = ksfCrossSection[1];
            }

            if (j == 0) //first node in the current branch
            {
                ksfc1 = FileCreator.ManningNumberInputCreator.WriteFirstLinkManningTypeInLoop(br);
            }
            else
            {
                int[] ksfManningNum = FileCreator.ManningNumberInputCreator.WriteMiddleNodeAndLinkAfterManningTypeInBranch(br, j);
                ksfc1 = ksfManningNum[0];
                ksfc2 = ksfManningNum[1];
            }

            int whetherToOutput = this.InputData.GetResultTypeOfLink(linkId);
            if (sectionNum == 2)
            {
                kout1 = whetherToOutput;
                kout2 = whetherToOutput;
            }
            else
            {
                kout1 = whetherToOutput;
            }
        }

        /// <summary>
        /// Storage-shaped conduits get KRCH 7. A conduit or channel with a flap gate gets 8 when
        /// the parser direction matches the user's direction. When the direction is reversed, a
        /// console error notification is queued and krch is left as passed in. Every other link
        /// keeps krch unchanged.
        /// </summary>
        private void GetConduitChannelKRCH(int conduitChannelId, ref int krch)
        {
            bool writeCurrentValidation = false;
            DomainElementType type = this.InputData.GetDomainElementType(conduitChannelId);
            if (type == DomainElementType.DomainConduit)
            {
                if (NetworkInput.ConduitElementInput().ConduitShape(conduitChannelId) == ConduitShapeEnum.Storage)
                    krch = 7;
                else if (NetworkInput.ConduitElementInput().Physical_HasFlapGate(conduitChannelId))
                {
                    //Specific to Loop
                    if (NetworkParser.GetParserDirectionSameAsUI(conduitChannelId) == false)
                        writeCurrentValidation = true;
                    else
                        krch = 8;
                }
            }
            else if (type == DomainElementType.DomainChannel)
            {
                if (NetworkInput.ChannelElementInput().Physical_HasFlapGate(conduitChannelId))
                {
                    //Specific to Loop
                    if (NetworkParser.GetParserDirectionSameAsUI(conduitChannelId) == false)
                        writeCurrentValidation = true;
                    else
                        krch = 8;
                }
            }

            if (writeCurrentValidation)
            {
                // The notification is only queued here; the section row is still written with the
                // unchanged KRCH.
                IUserNotification userNot = new CalculationUserNotification(0,
                    NotificationLevel.ENotificationTypeConsoleError,
                    MessageKeys.NonUpstreamFlapGateInLoopNotSupported.ToString(),
                    "HydraulicsValidationSource", conduitChannelId, string.Empty, ScenarioId);
                FileCreator.UserNotificationList.Add(userNot);
            }
        }

        /// <summary>
        /// Only conduits and channels are validated; any other element type is passed over
        /// silently.
        /// </summary>
        private void ValidateConduitOrChannelInvertsAndSlope(int conduitOrChannelId)
        {
            DomainElementType type = this.InputData.GetDomainElementType(conduitOrChannelId);
            if (type == DomainElementType.DomainConduit)
                conduitValidate.ValidateConduitInvertsSlopeAndCulvert(conduitOrChannelId, this.FileCreator.UserNotificationList);
            else if (type == DomainElementType.DomainChannel)
                channelValidate.ValidateChannelInvertsAndSlope(conduitOrChannelId, this.FileCreator.UserNotificationList);
        }

        /// <summary>
        /// Returns 35 for nodes whose element type id is in the fixed set 1, 2, 7, 12, 13, 15 or
        /// 301, and 0 otherwise. Headwalls are first remapped by their derived boundary type. Type
        /// 2 becomes an outfall tailwater, 0 or 3 a hydraulic jump station (with the cross-section
        /// variant when the headwall has one), and anything else a terminate node. Only then is the
        /// id checked against the set.
        /// </summary>
        protected int GetNodeKRCHType(int nodeID)
        {
            int nodeType = 0;

            DomainElementType type = this.InputData.GetDomainElementType(nodeID);

            if (type == DomainElementType.Headwall)
            {
                IField hasCrossSection = this.InputData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
                IField boundaryTypeField = this.InputData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                int boundaryType = (int)boundaryTypeField.GetValue(nodeID);
                bool hasSection = (bool)hasCrossSection.GetValue(nodeID);

                if (hasSection) 
                    type = DomainElementType.DomainHydraulicJumpStationWithCrossSection;
                else
                    type = DomainElementType.DomainHydraulicJumpStation;

                switch (boundaryType)
                {
                    case 2:
                        type = DomainElementType.DomainOutfallTailwater;
                        break;
                    case 0:
                    case 3:
                        if (hasSection) 
                            type = DomainElementType.DomainHydraulicJumpStationWithCrossSection;
                        else
                            type = DomainElementType.DomainHydraulicJumpStation;
                        break;
                    default:
                        type = DomainElementType.DomainTerminate;
                        break;
                }
            }

            int typeId = (int)type;
            if (typeId == 1 || typeId == 2 || typeId == 7 || typeId == 12 || typeId == 15 || typeId == 13 || typeId == 301)
                nodeType = 35;
            else
                nodeType = 0;
            return nodeType;
        }
		
		#endregion
    }
}
