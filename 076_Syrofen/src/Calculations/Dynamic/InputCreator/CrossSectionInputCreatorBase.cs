/*
 * Writes the "CROSS SECTIONS" blocks of an unsteady engine input file: one block for each branch
 * and then one for each loop that NetworkParser reports, with one record per node written through
 * SW and the WriteDouble helpers of the base class. InputCrossSectionSize walks the network and
 * passes each node position to the abstract first, middle and last writers, which subclasses
 * implement using the protected helpers here. Most helpers run in one of two modes. With
 * onlyWriteType true they write nothing to the file and return an integer section type code; with
 * it false they write the geometry and return 0 or null. Type codes are the KSFB constants, raised
 * to barrels*100+code for conduits with several barrels, or negative numbers for sections defined
 * by a curve. Conduits are dispatched by conduit type and shape, channels by the cross-section
 * data of an inline-structure or headwall node, and catalog shapes by a class-size row matched on
 * its Guid.
 */
using System;
using System.IO;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Garvivik.Validation;
using Syrofen.LicensingFacade;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	/// <summary>
	/// Base class that writes the cross section data of branches and loops to the unsteady engine file.
	/// </summary>
	public abstract class CrossSectionInputCreatorBase : InputCreatorBase
	{
		/// <summary>
		/// Cache for the conduit "ArchDataType" field. It stays null until ArchDataTypeField is
		/// first read, so the field lookup runs at most once per instance.
		/// </summary>
		private Syrofen.Support.Support.IField archDataTypeField = null;
		/// <summary>
		/// Diameter paired with the pond or wet well bottom elevation in the two records written
		/// for a branch that consists of a single storage node.
		/// </summary>
		private const double FakedPipeDiameter = 0.5;
		/// <summary>
		/// Diameter written for a UserDefinedTriangle conduit, whose type is reported as
		/// KSFB_Circular.
		/// </summary>
		private const double VirtualLinkDiameter = 2;
		/// <summary>
		/// Base for closed irregular section codes. The code is this value minus the number of
		/// curve points, so 12 points give -1012 and an empty curve gives -1000.
		/// </summary>
		private const int ClosedIrregularCrossSectionNumber = -1000;
		/// <summary>
		/// Compared with the integer value of a node's DomainElementType. Nodes with this id are
		/// treated as headwalls, and their "Physical_HeadwallHasCrossSection" flag decides whether
		/// they carry channel data.
		/// </summary>
		private const int HeadwallElementTypeId = 800;
		/// <summary>
		/// Support element type id passed to SupportElementManager to reach catalog conduit
		/// records, including their shape, class sizes and irregular station-elevation collections.
		/// </summary>
		private const int CatalogConduitSupportElementTypeId = 106;

		#region Abstract Method

		/// <summary>
		/// Handles the first node of a loop. InputCrossSectionSize calls it with onlyWriteType
		/// false to write data; in type mode the int result carries a section type code.
		/// </summary>
		public abstract int WriteFirstNodeSectionTypeOrDataInLoop(Syrofen.Calculations.Dynamic.IHBranch br,bool onlyWriteType);

		/// <summary>
		/// Handles the first node of an ordinary branch. InputCrossSectionSize calls it with
		/// onlyWriteType false; the array result has the same shape as the one returned by the
		/// last-section helpers below.
		/// </summary>
		public abstract int[] WriteFirstNodeSectionTypeOrDataInBranch(Syrofen.Calculations.Dynamic.IHBranch br, bool onlyWriteType);

		/// <summary>
		/// Called for each node strictly between the first and the last of a branch or loop, with
		/// nodeIndex giving the node's position within that branch.
		/// </summary>
		public abstract int[] WriteMiddleNodeSectionTypeOrDataInBranch(Syrofen.Calculations.Dynamic.IHBranch br, int nodeIndex, bool onlyWriteType);

		/// <summary>
		/// Called for the last node of both branches and loops. The protected helpers
		/// WriteLastConduitSectionTypeOrDataInBranch and WriteLastChannelSectionTypeOrDataInBranch
		/// take the same br and onlyWriteType arguments and return a two-slot array in type mode
		/// and null in data mode.
		/// </summary>
		public abstract int[] WriteLastSectionTypeOrDataInBranch(Syrofen.Calculations.Dynamic.IHBranch br, bool onlyWriteType);

		#endregion

		#region KSFlowBend Constants
		/// <summary>
		/// Section type codes returned when onlyWriteType is true. GetKSFBWithNumberOfBarrels turns
		/// them into barrels*100+code when a conduit has more than one barrel; for example, three
		/// circular barrels give 301.
		/// </summary>
		const int KSFB_Circular = 1;
		const int KSFB_HorseShoe = 2;
		const int KSFB_BasketHandle = 3;
		const int KSFB_Egg = 4;
		const int KSFB_SemiCircular = 5;
			
		const int KSFB_SemiEllipse = 7;
		const int KSFB_Catenary = 8;
		const int KSFB_Gothic = 9;
		const int KSFB_Parabola = 10;
		const int KSFB_Triangle =11;
		const int KSFB_RectangularRound = 12;
		const int KSFB_RectangularTriangle = 13;
		const int KSFB_ModifiedBasketHandle = 14;
		const int KSFB_Box = 15;
		const int KSFB_Trapezoidal = 16;



		/// <summary>
		/// Returned for user-defined power-function channels and for catalog ConSpan shapes. Both
		/// write a record of invert, span, rise and exponent.
		/// </summary>
		const int KSFB_PowerFunction = 17;
			/// <summary>
			/// Reported for Elliptical shapes, both user-defined and catalog, with the barrel count
			/// folded in. The record is invert, span and rise.
			/// </summary>
			const int KSFB_Ellipse = 18;
		const int KSFB_PipeArch = 19;
		#endregion

		/// <summary>
		/// Passes every dependency to InputCreatorBase unchanged. The writer SW and the
		/// NetworkParser, InputData and NetworkInput used throughout this class come from there.
		/// </summary>
		public CrossSectionInputCreatorBase(FileCreatorBase fileCreator, InputData inputData, 
			Syrofen.Domain.ModelingObjects.Dynamic.DomainNetworkElementInput networkInput, 
			Syrofen.Domain.ModelingObjects.Dynamic.SupportElementElementInput supportInput, 
			int scenarioId, StreamWriter sw, IHFLDNetworkParser networkParser, License license) 
			: base(fileCreator, inputData, networkInput, supportInput,scenarioId, sw, networkParser, license)
		{}

		/// <summary>
		/// Lazily resolved "ArchDataType" field of the conduit manager. Only the Arch case of
		/// WriteUserDefinedConduit reads it.
		/// </summary>
		private IField ArchDataTypeField
		{
			get
			{
				if (archDataTypeField == null)
					archDataTypeField = NetworkInput.DomainDataSet.ConduitElementManager.DomainElementField("ArchDataType", "Physical");

				return archDataTypeField;
			}
		}

		#region Public Methods
		/// <summary>
		/// Write cross section input.
		/// </summary>
		public override void CreateInput()
		{
			// The cross-section pass is all this creator writes.
			InputCrossSectionSize();
		}		
		
		/// <summary>
		/// Write cross section data to unsteady engine file
		/// </summary>
		public void InputCrossSectionSize()
		{
			// The branch count sets the number of progress steps and also offsets the numbering of
			// the loop headers below.
			int branchSize = NetworkParser.NumberOfBranches;
			FileCreator.AddTask(TextManager.Current["hcdi.CrossSectionInputCreatorBaseAddTaskInputCrossSectionSize"], branchSize);
			for (int branchIndex = 0; branchIndex < branchSize; branchIndex ++)
			{
				// Progress advances once per branch. The loop pass below does not step the task.
				FileCreator.IncrementTaskStep();
				
				IHBranch branch = NetworkParser.GetBranch(branchIndex);
				// Headers are numbered from 1, so branch index 0 is written as "CROSS SECTIONS
				// b-1".
				SW.WriteLine("CROSS SECTIONS  b-" + ( branchIndex + 1 ));
			
				// A branch made of a single storage node gets two fixed records built from the
				// pond or wet well bottom, and the per-node dispatch is skipped.
				if (branch.IsSingleStorageNodeBranch)
				{
					WriteSinglePondBranchPondUpStreamDownStreamSections(branch.GetNodeID(0));
					continue;
				}

				// The last-node test runs first, so a branch with one node sends that node to
				// WriteLastSectionTypeOrDataInBranch, not to the first-node writer. With two
				// nodes, index 0 goes to the first-node writer and index 1 to the last-node
				// writer.
				for (int nodeSeq = 0; nodeSeq < branch.NumberOfNodes; nodeSeq ++)
				{
					// Last Section in a branch
					if (nodeSeq == branch.NumberOfNodes - 1)
						WriteLastSectionTypeOrDataInBranch(branch, false);
						// First Section in a branch
					else if (nodeSeq == 0)
						WriteFirstNodeSectionTypeOrDataInBranch(branch,false);
						// Middle Section in a branch
					else
						WriteMiddleNodeSectionTypeOrDataInBranch(branch, nodeSeq, false );
				}
			}

			// Loops are written after all branches, in the same node order. Their first node goes
			// to WriteFirstNodeSectionTypeOrDataInLoop, and single-storage-node handling is not
			// applied to them.
			int loopSize = NetworkParser.NumberOfLoops;
			for (int loopIndex = 0; loopIndex < loopSize; loopIndex ++)
			{
				IHBranch branch = NetworkParser.GetLoop(loopIndex);
				// Loop numbers continue after the branches: with 5 branches, loop index 0 gets the
				// header b-6.
				SW.WriteLine("CROSS SECTIONS  b-" + ( branchSize + loopIndex +1 ));
				
				for (int nodeSeq = 0; nodeSeq < branch.NumberOfNodes; nodeSeq ++)
				{
					// Last Section in a loop
					if (nodeSeq == branch.NumberOfNodes - 1)
						WriteLastSectionTypeOrDataInBranch(branch, false);
						// First Section in a loop
					else if (nodeSeq == 0)
						WriteFirstNodeSectionTypeOrDataInLoop(branch, false);
						// Middle Section in a loop
					else
						WriteMiddleNodeSectionTypeOrDataInBranch(branch, nodeSeq, false);
				}
			}

			// Closes the progress task that was opened with the branch count.
			FileCreator.EndTask();
		}

		/// <summary>
		/// Writes the two records of a storage-node branch. The node's element type decides whether
		/// pond or wet well elevations are read.
		/// </summary>
		private void WriteSinglePondBranchPondUpStreamDownStreamSections(int storageNodeId)
		{
			double pondBottomElevation=0;
			double pondTopElevation=0;
			// Pond elements read pond elevations; any other node type is read as a wet well.
			if(InputData.GetDomainElementType(storageNodeId) == DomainElementType.PondElementManager)
			{
				InputData.GetPondTopAndBottomElevation(storageNodeId, out pondTopElevation, out pondBottomElevation);
			}
			else
			{
				InputData.GetWetWellTopAndBottomElevation(storageNodeId, out pondTopElevation, out pondBottomElevation);
			}
			// Only the bottom elevation goes into the file, and the same elevation and diameter
			// pair is written for both records.
			double pondElevation = pondBottomElevation;
			{
				// Each record is the elevation followed by FakedPipeDiameter. For example, a
				// bottom of 95.2 gives the record 95.2, 0.5 twice.
				WriteDouble(" {0, 7:G}", pondElevation);
				WriteDoubleLine(" {0, 7:G}", FakedPipeDiameter);
				WriteDouble(" {0, 7:G}", pondElevation);
				WriteDoubleLine(" {0, 7:G}", FakedPipeDiameter);
			}
		}
		

		/// <summary>
		/// Write the cross section data of the conduit, if the type is set to true, this method will only write the 
		/// section type into the file and will not write the conduit data, if the type is false, the method will only
		/// write the conduit data into the file and will not write the section type
		/// </summary>
		protected int WritePreNodeConduitSectionTypeOrData(int preLinkId, int nodeId, bool onlyWriteType)
		{
			// Type mode keeps only the shape code. The remainder modulo 100 drops the barrel
			// count, so 305 (three barrels, KSFB_SemiCircular) becomes 5. Zero and negative curve
			// codes are passed back as they are.
			if (onlyWriteType)
			{
				int ksfb;
				int returnValue = WriteConduitCrossSectionType(preLinkId);
				if (returnValue > 0)
					Math.DivRem(returnValue, 100, out ksfb);
				else
					ksfb = returnValue;

				return ksfb;
			}
			else
			{
				// Data mode takes the conduit's invert at nodeId from InputData, so the record
				// uses the elevation where this conduit meets the node.
				double preNodeInvert = InputData.GetConduitInvertAtNode(preLinkId ,nodeId);
				WriteConduitCrossSectionData(preLinkId, preNodeInvert);
				return 0;
			}
		}

		/// <summary>
		/// Works like WritePreNodeConduitSectionTypeOrData, except that type mode returns the full
		/// code with the barrel count kept, so 305 stays 305.
		/// </summary>
		protected int WriteAfterNodeConduitSectionTypeOrData(int afterLinkId, int nodeId, bool onlyWriteType)
		{
			if (onlyWriteType)
				return WriteConduitCrossSectionType(afterLinkId);
			else
			{
				double afterNodeInvert = InputData.GetConduitInvertAtNode(afterLinkId,nodeId);
				WriteConduitCrossSectionData(afterLinkId, afterNodeInvert);
				return 0;
			}
		}

		/// <summary>
		/// The channel's section is read from the node at the other end of the link, which must be
		/// an inline structure or have the headwall type id; otherwise an exception is thrown. In
		/// data mode that node's geometry is written at the channel's natural invert at nodeId.
		/// </summary>
		protected int WriteChannelSectionAtNodeTypeOrData(int channelLinkId, int nodeId, int otherNodeInLinkId, bool onlyWriteType)
		{
			if (InputData.GetDomainElementType(otherNodeInLinkId) == DomainElementType.InlineStructure ||
				(int)InputData.GetDomainElementType(otherNodeInLinkId) == HeadwallElementTypeId)
			{
				if (onlyWriteType)
					return WriteChannelCrossSectionNodeType(otherNodeInLinkId);
				else
				{
					double naturalChannelInvert = InputData.GetNaturalChannelInvertAtNode(channelLinkId,nodeId);
					WriteChannelCrossSectionNodeDataWithSpecifiedInvert(otherNodeInLinkId, naturalChannelInvert);
					return 0;
				}
			}
			else
				throw new Exception("FileCreator::WriteMiddleNodeSectionTypeOrDataInBranch : channel is not connected to one cross-section node.");				
		}

		/// <summary>
		/// Picks the node that supplies the channel cross section for the last node of a branch,
		/// then returns type codes for it or writes its data.
		/// </summary>
		protected int[] WriteLastChannelSectionTypeOrDataInBranch(
			IHBranch br, bool onlyWriteType, 
			int indexOfLastNode, int nodeId, int preLinkId)
		{
			#region Determine the Node that is contains the Cross Section
			int crossSectionNodeId = 0;


			// The alternative candidate is the node just before the last one in the branch.
			int otherNodeId = br.GetNodeID(indexOfLastNode-1);

			int originalElementTypeId =  (int)InputData.GetDomainElementType(nodeId);
			int otherElementTypeId =  (int)InputData.GetDomainElementType(otherNodeId);

			bool originalElementIsHeadwall  = false;
			bool otherElementHasCrossSection  =  false;

			// shortCircuit is set to true and never reassigned, so the selection block below
			// always runs and sets useOtherNode itself.
			bool shortCircuit  = true;
			bool useOtherNode  = true;




			// A node can hold channel data only if it is an inline structure or has the headwall
			// type id.
			bool originalElementIsValidNode = originalElementTypeId == (int)DomainElementType.InlineStructure ||
				originalElementTypeId == HeadwallElementTypeId;

			bool otherElementIsValidNode = otherElementTypeId == (int)DomainElementType.InlineStructure ||
				otherElementTypeId == HeadwallElementTypeId;

			if (originalElementIsValidNode)
			{
				// For the last node, an inline structure counts as holding a section outright,
				// while a headwall counts only if its "Physical_HeadwallHasCrossSection" flag is
				// set.
				if (originalElementTypeId == (int)DomainElementType.InlineStructure)
				{
					originalElementIsHeadwall = true;
				}
				else
				{
					IField hydraulicsDataSetField = InputData.DomainDataSet.DomainElementManager(originalElementTypeId).DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
					originalElementIsHeadwall = (bool)hydraulicsDataSetField.GetValue(nodeId);	
				}
			}
			if (otherElementIsValidNode)
			{
				// For the previous node, an inline structure is checked through
				// "Physical_CrossSectionHasCrossSection" and a headwall through
				// "Physical_HeadwallHasCrossSection".
				if (otherElementTypeId == (int)DomainElementType.InlineStructure)
				{
					IField hydraulicsDataSetField1 = InputData.DomainDataSet.DomainElementManager(otherElementTypeId).DomainElementField("Physical_CrossSectionHasCrossSection", "Physical");
					otherElementHasCrossSection = (bool)hydraulicsDataSetField1.GetValue(otherNodeId);	
				}
				else
				{
					IField hydraulicsDataSetField = InputData.DomainDataSet.DomainElementManager(otherElementTypeId).DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
					otherElementHasCrossSection = (bool)hydraulicsDataSetField.GetValue(otherNodeId);	
				}
			}
		
			if (shortCircuit)
			{
				// The last node itself is used only when the link does not connect to an outfall
				// that references the other node and the last node qualifies. In every other case
				// the previous node must supply the section.
				if (!InputData.LinkConnectToOutfallReferencingOtherNode(preLinkId, nodeId) )
				{
					if (originalElementIsHeadwall)
					{
						useOtherNode = false;
						crossSectionNodeId = nodeId;
					}
					else
						useOtherNode = true;
				}
				else
					useOtherNode = true;
			}
			
			
			if (useOtherNode)
			{
				// Using the previous node requires it to be a valid type and to have its flag set.
				// Each of these failures throws with its own message.
				if (otherElementIsValidNode)
				{
					if (otherElementHasCrossSection)
					{
						crossSectionNodeId = otherNodeId;
					}
					else
						throw new Exception(TextManager.Current["hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToHasCrossSectionNode"]);
				}
				else
					throw new Exception(TextManager.Current["hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToCrossSectionNode"]);
			}
			// Throws if no nonzero node id was chosen, so a zero id never reaches the writers.
			if (crossSectionNodeId == 0)
				throw new Exception(TextManager.Current["hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToCrossSectionNode"]);
			#endregion

			int[] returnValues;
			// Type mode returns two slots. Slot 0 holds the code for the chosen node; slot 1 gets
			// the same code only for a storage outlet branch and is left at 0 otherwise.
			if (onlyWriteType)
			{
				returnValues = new int[2];
				returnValues[0] = WriteChannelCrossSectionNodeType(crossSectionNodeId);
				// write last branch extra duplicate.
				if (br.IsStorageOutletBranch)
					returnValues[1] = WriteChannelCrossSectionNodeType(crossSectionNodeId);

				return returnValues;
			}
			else
			{
				// When the section comes from the previous node, its geometry is written at the
				// channel's natural invert at the last node. When the last node holds the section,
				// that node's own invert is used. A storage outlet branch gets the same record
				// written twice.
				if (crossSectionNodeId != nodeId)	// The cross section element is not on the last node.
				{
					double naturalChannelInvert = InputData.GetNaturalChannelInvertAtNode(preLinkId,nodeId);
					WriteChannelCrossSectionNodeDataWithSpecifiedInvert(crossSectionNodeId, naturalChannelInvert);
					// write last branch extra duplicate.

					if (br.IsStorageOutletBranch)
						WriteChannelCrossSectionNodeDataWithSpecifiedInvert(crossSectionNodeId, naturalChannelInvert);
				}
				else
				{
					WriteChannelCrossSectionNodeData(crossSectionNodeId);
					// write last branch extra duplicate.
					if (br.IsStorageOutletBranch)
						WriteChannelCrossSectionNodeData(crossSectionNodeId);
				}

				// Data mode has no codes to report, so the caller receives null instead of an
				// array.
				return null;
			}
		}

		/// <summary>
		/// Conduit counterpart of WriteLastChannelSectionTypeOrDataInBranch. The section is always
		/// taken from preLinkId, the link entering the last node.
		/// </summary>
		protected int[] WriteLastConduitSectionTypeOrDataInBranch(
			IHBranch br, bool onlyWriteType,
			int indexOfLastNode, int nodeId, int preLinkId)
		{
			if (onlyWriteType)
			{
				int[] returnValues = new int[2];
				int ksfbNo = WriteConduitCrossSectionType(preLinkId);
				// Codes above 100 carry a barrel count and are reduced modulo 100, so 215 becomes
				// 15. Codes up to 100 and negative curve codes are kept. Slot 1 is filled the same
				// way only for a storage outlet branch.
				if (ksfbNo > 100)
					Math.DivRem(ksfbNo, 100,out returnValues[0]);
				else
					returnValues[0] = ksfbNo;

				// write last branch extra duplicate.
				if (br.IsStorageOutletBranch)
				{
					if (ksfbNo > 100)
						Math.DivRem(ksfbNo, 100,out returnValues[1]);
					else
						returnValues[1] = ksfbNo;
				}

				return returnValues;
			}
			else
			{
				// The record uses the conduit's invert at the last node and is repeated once more
				// for a storage outlet branch. Data mode then returns null.
				double preNodeInvert = InputData.GetConduitInvertAtNode(preLinkId, nodeId);
				WriteConduitCrossSectionData(preLinkId, preNodeInvert);
				// write last branch extra duplicate.
				if (br.IsStorageOutletBranch)
					WriteConduitCrossSectionData(preLinkId, preNodeInvert);

				return null;
			}
		}

		/// <summary>
		/// Returns the section type of the channel cross section at the node.
		/// </summary>
		protected int WriteChannelCrossSectionNodeType(int crossSectionNodeId)
		{
            // Uses the node as both the source of the geometry and the source of the invert.
            return WriteChannelCrossSectionNodeTypeOrData(crossSectionNodeId, true);
		}

		/// <summary>
		/// Writes the channel cross section data at the node, using the invert of that node.
		/// </summary>
		protected void WriteChannelCrossSectionNodeData(int crossSectionNodeId)
		{
			// The invert written is the one stored on crossSectionNodeId itself.
			WriteChannelCrossSectionNodeTypeOrData(crossSectionNodeId, false);
		}

		protected int WriteChannelCrossSectionNodeTypeOrData(int crossSectionNodeId, bool onlyWriteType)
		{
            return WriteChannelCrossSectionNodeTypeOrData(crossSectionNodeId, crossSectionNodeId, onlyWriteType);
		}

		/// <summary>
		/// Returns the section type or writes the section data of the node that holds the channel cross section.
		/// </summary>
		/// <param name="crossSectionNodeId">Node that has the cross section information</param>
		/// <param name="invertFromThisNodeId">Node whose invert elevation is used</param>
		/// <param name="onlyWriteType">true to return only the section type</param>
		protected int WriteChannelCrossSectionNodeTypeOrData(int crossSectionNodeId, int invertFromThisNodeId, bool onlyWriteType)
		{
			// The two nodes may differ: geometry fields come from the manager of
			// crossSectionNodeId, while the invert comes from the manager of invertFromThisNodeId.
			int invertOriginalDomainElementTypeId = NetworkInput.DomainDataSet.DomainElementTypeID(invertFromThisNodeId);
			int crossSecOriginalDomainElementTypeId = NetworkInput.DomainDataSet.DomainElementTypeID(crossSectionNodeId);

			Syrofen.Domain.IDomainElementManager domainElementManager = NetworkInput.DomainDataSet.DomainElementManager(crossSecOriginalDomainElementTypeId);
			IField hasCrossSectionField = domainElementManager.DomainElementField("CrossSectionType", "Physical");
			IField cxDataTypeField = domainElementManager.DomainElementField("CxDataType", "Physical");
			IUnitizedField invertField = (IUnitizedField)NetworkInput.DomainDataSet.DomainElementManager(invertOriginalDomainElementTypeId).DomainElementField("Physical_InvertElevation", "Physical");

			// Side slopes are read in foot per foot.
			IUnitizedField leftSlopeField = (IUnitizedField)domainElementManager.DomainElementField("TrapizoidalCxType_CxLeftSideSlope", "Physical");
			leftSlopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
			IUnitizedField rightSlopeField = (IUnitizedField)domainElementManager.DomainElementField("TrapizoidalCxType_CxRightSideSlope", "Physical");
			rightSlopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
			IUnitizedField bottomWidthField = (IUnitizedField)domainElementManager.DomainElementField("TrapizoidalCxType_CxBottomWidth", "Physical");
			IUnitizedField depthField = (IUnitizedField)domainElementManager.DomainElementField("TrapizoidalCxType_CxChannelDepth", "Physical");

			// A CrossSectionType value of 0 selects explicit data stored on the node. Any other
			// value selects a catalog conduit that the node references.
			CxDataTypeEnum cxDataType = (CxDataTypeEnum)cxDataTypeField.GetValue(crossSectionNodeId);
			if ((int)hasCrossSectionField.GetValue(crossSectionNodeId) == 0)  // has Explicit Cross Section Data
			{
				switch(cxDataType)
				{
					// Simple trapezoid: type mode returns KSFB_Trapezoidal before any field is
					// read. Data mode writes invert, bottom width, both slopes and depth as one
					// record.
					case CxDataTypeEnum.SimpleTrapezoidal:
					{
						if (onlyWriteType)
							return KSFB_Trapezoidal;
						double leftSlope = leftSlopeField.GetDoubleValue(crossSectionNodeId);
						double rightSlope = rightSlopeField.GetDoubleValue(crossSectionNodeId);
						double bottomWidth = bottomWidthField.GetDoubleValue(crossSectionNodeId);
						double depth = depthField.GetDoubleValue(crossSectionNodeId);
						double invertElevation = invertField.GetDoubleValue(invertFromThisNodeId);

						WriteTrapezoidalCrossSectionData(crossSectionNodeId, leftSlope, rightSlope, bottomWidth,
							depth, invertElevation);
					}
						break;
					case CxDataTypeEnum.Generic:
					{
						// The generic curve is built from the node's own data before either mode
						// uses it.
						ChannelCrossSectionData_Generic data =
							new ChannelCrossSectionData_Generic(ScenarioId,FileCreator.UserNotificationList);
						data.SetDataForCrossSectionNode(NetworkInput,crossSectionNodeId);

						#region TM01111633 default invert setting
						// Type mode validates the node's irregular channel collection when
						// detailed validation is on. It reports the section as the negative number
						// of elevation-width pairs, so 8 pairs give -8.
						if (onlyWriteType)
						{
							IField irregularChannelCollection = domainElementManager.DomainElementField("IrregularChannelCollection", "Physical");
							ICollectionFieldListManager irregularCollection = 
								(ICollectionFieldListManager)irregularChannelCollection.GetValue(crossSectionNodeId);
							#region invert

							// Loads the irregular collection into the same data object before its
							// pair count is read below.
							data.SetDataForPrismaticChannel(irregularCollection,
								crossSectionNodeId,
								false,
								true);
							IField stationField = irregularCollection.Field("IrregularChannelCollection_Station");
							IField elevationField = irregularCollection.Field("IrregularChannelCollection_Elevation");

							// setting the units
							((IUnitizedField)stationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
							((IUnitizedField)elevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			
							IDictionary stationValues = stationField.GetValues();
							IDictionary elevationValues = elevationField.GetValues();

							double[] stationValuesArray = ValidationUtility.GetValuesFromHashtable(stationValues);
							double[] elevationValuesArray = ValidationUtility.GetValuesFromHashtable(elevationValues);

							if (FileCreator.ValidateDetailedData)
							{
								Syrofen.Garvivik.Validation.LinkValidation.ValidateIrregularChannelStationOrder(ScenarioId,
									crossSectionNodeId,
									stationValuesArray,
									(DomainElementType)crossSecOriginalDomainElementTypeId,
									FileCreator.UserNotificationList,
									FileCreator.NumericFormatterMap, true);
												
								Syrofen.Garvivik.Validation.LinkValidation.ValidateIrregularChannelHasCrossSectionArea(ScenarioId,
									crossSectionNodeId,
									elevationValuesArray,
									FileCreator.UserNotificationList, true);
							}
							// The negative sign marks a curve-based section, which keeps it apart
							// from the positive KSFB codes.
							return -1 * data.NumberOfElevationWidthParis;
							#endregion
						}
						else
						{
							double[] elevs, widths;
							// Data mode writes the curve at the invert of invertFromThisNodeId, as
							// one line of elevations followed by one line of widths.
							double invertElevation = invertField.GetDoubleValue(invertFromThisNodeId);
							data.GetElevationWidthCurve(out elevs, out widths, invertElevation);
							WriteElevationWidthCurve(elevs, widths);
							#endregion
						}
					}
						break;
				// Any other CxDataType writes nothing and ends at return 0.
				default :
						break;
				}
			}
			else
			{
				#region Catalog Channel Type
				// Catalog path: the node stores a catalog conduit id and a class-size key.
				IField catalogChannelIdField = domainElementManager.DomainElementField("CatalogCrossSectionType_CatalogConduitID", "Physical");
				object val = catalogChannelIdField.GetValue(crossSectionNodeId);
				// If the id value is missing, is not an int, or is not in DomainDataSet, nothing
				// is written and the method returns 0.
				if (val != null && val is int)
				{
					int id = (int)val;
					if (NetworkInput.DomainDataSet.Exists(id))
					{
						IField catalogChannelSizeField = domainElementManager.DomainElementField("CatalogCrossSectionType_CatalogConduitSIze", "Physical");
						string classSize = (string)catalogChannelSizeField.GetValue(crossSectionNodeId);
						
						ISupportElementManager supportElementManager = NetworkInput.DomainDataSet.SupportElementManager(CatalogConduitSupportElementTypeId);

						IField catalogConduitShapeField = supportElementManager.SupportElementField("CatalogConduitShape");

						// Continues when the class-size key is not empty, or when the catalog
						// shape is Irregular, which needs no class size.
						if (!string.IsNullOrEmpty(classSize) 
							||
							(CatalogConduitShapeEnum)catalogConduitShapeField.GetValue(id) == CatalogConduitShapeEnum.Irregular)
						{
							// In the catalog path the invert is read in feet from the
							// cross-section node itself, not from invertFromThisNodeId.
							IUnitizedField catalogChannelInvertElevationField = domainElementManager.DomainElementField("Physical_InvertElevation", "Physical") as IUnitizedField;
							catalogChannelInvertElevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
							double invertElevationInFeet = catalogChannelInvertElevationField.GetDoubleValue(crossSectionNodeId);

							CatalogConduitShapeEnum shape = (CatalogConduitShapeEnum)catalogConduitShapeField.GetValue(id);
							// Trapezoidal catalog channel: type mode returns the plain code
							// without looking up the class-size row.
							if ( shape == CatalogConduitShapeEnum.Trapezoidal)
							{
								if (onlyWriteType)
									return KSFB_Trapezoidal;

								IField classSizeCollectionField = supportElementManager.SupportElementField("ClassSizeCollection");
								ICollectionFieldListManager classSizeCollection = (ICollectionFieldListManager)classSizeCollectionField.GetValue(id);

								IField classSizeCollectionGuidField = classSizeCollection.Field("ClassSizeCollection_Guid");

								// The class-size row is found by filtering the collection for a
								// Guid equal to classSize. The record is written only when exactly
								// one row matches; otherwise nothing is written and 0 is returned.
								FilterContextCollection filterContexts = new FilterContextCollection();
								filterContexts.Add(classSizeCollectionGuidField, ComparisonOperator.EqualTo, classSize);

								HmIDCollection guidIds = (HmIDCollection)((Syrofen.Domain.ISelectableManager)classSizeCollection).SelectElementIDs(new SortContextCollection(), filterContexts);
								if (guidIds != null && guidIds.Count == 1)
								{
									int rowIndex = guidIds[0];
									
									IUnitizedField leftSlopeCollectionField = classSizeCollection.Field("ClassSizeCollection_LeftSideSlope") as IUnitizedField;
									leftSlopeCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
									IUnitizedField rightSlopeCollectionField = classSizeCollection.Field("ClassSizeCollection_RightSideSlope") as IUnitizedField;
									rightSlopeCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
									IUnitizedField bottomWidthCollectionField = classSizeCollection.Field("ClassSizeCollection_BottomWidth") as IUnitizedField;
									bottomWidthCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
									IUnitizedField riseCollectionField = classSizeCollection.Field("ClassSizeCollection_Rise") as IUnitizedField;
									riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

									double leftSlope = leftSlopeCollectionField.GetDoubleValue(rowIndex);
									double rightSlope = rightSlopeCollectionField.GetDoubleValue(rowIndex);
									double bottomWidth = bottomWidthCollectionField.GetDoubleValue(rowIndex);
									double rise = riseCollectionField.GetDoubleValue(rowIndex);

									// The catalog id is passed as the element id used in
									// validation messages, and the row's rise is written as the
									// depth.
									WriteTrapezoidalCrossSectionData(id, leftSlope, rightSlope, bottomWidth, rise,
										invertElevationInFeet);
								}
							}
							else if (shape == CatalogConduitShapeEnum.Irregular)
							{
								// Irregular catalog shapes are handed to WriteIrregularChannel,
								// which returns the negative pair count in type mode and 0 in data
								// mode.
								return WriteIrregularChannel( supportElementManager,  onlyWriteType,  invertElevationInFeet, id);
							}
						}
					}
				}

				#endregion
			}
			// Reached in data mode and in every case that produced no code.
			return 0;
		}

		/// <summary>
		/// Reads a catalog conduit's irregular station-elevation collection. It either returns the
		/// negative pair count or writes the elevation-width curve at invertElevationInFeet. It
		/// serves catalog channels on nodes as well as conduits whose catalog shape is Irregular.
		/// </summary>
		private int WriteIrregularChannel(ISupportElementManager catalogConduitManager, bool onlyWriteType, double invertElevationInFeet, int id)
		{
			#region Irregular Channel
			IField irregularChannelCollectionField = catalogConduitManager.SupportElementField("IrregularChannelCollection");
			ICollectionFieldListManager irregularCollection = (ICollectionFieldListManager)irregularChannelCollectionField.GetValue(id);
			#region invert

			ChannelCrossSectionData_Generic data =
				new ChannelCrossSectionData_Generic(ScenarioId,FileCreator.UserNotificationList);
			
			
			data.SetDataForPrismaticChannel(
				irregularCollection,
				id,
				false,
				true);
			#endregion

			#region write out data

			if (onlyWriteType)
			{
				ICollectionFieldListManager catalogIrregularChannelCollection = irregularCollection;
		
				IField stationField = catalogIrregularChannelCollection.Field("IrregularChannelCollection_Station");
				IField elevationField = catalogIrregularChannelCollection.Field("IrregularChannelCollection_Elevation");

				// setting the units
				((IUnitizedField)stationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				((IUnitizedField)elevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			
				IDictionary stationValues = stationField.GetValues();
				IDictionary elevationValues = elevationField.GetValues();

				double[] stationValuesArray = 
					ValidationUtility.GetValuesFromHashtable(stationValues);
				double[] elevationValuesArray = 
					ValidationUtility.GetValuesFromHashtable(elevationValues);

				// Validation messages are raised against the catalog id, with element type
				// CatalogPipe.
				if (FileCreator.ValidateDetailedData)
				{
					Syrofen.Garvivik.Validation.LinkValidation.ValidateIrregularChannelStationOrder(ScenarioId,
						id,
						stationValuesArray,
						DomainElementType.CatalogPipe,
						FileCreator.UserNotificationList,
						FileCreator.NumericFormatterMap, true);
												
					Syrofen.Garvivik.Validation.LinkValidation.ValidateIrregularChannelHasCrossSectionArea(ScenarioId,
						id,
						elevationValuesArray,
						FileCreator.UserNotificationList, true);
				}

				return -1 * data.NumberOfElevationWidthParis;
			}
			else
			{
				// The curve is written exactly as GetElevationWidthCurve returns it at
				// invertElevationInFeet, with no later shift of the elevations.
				double[] elevs, widths;
				data.GetElevationWidthCurve(out elevs, out widths, invertElevationInFeet);
				WriteElevationWidthCurve(elevs, widths);
				#endregion
			}
			#endregion
			return 0;
		}

		/// <summary>
		/// When detailed validation is on, checks the data with element type InlineStructure. It
		/// then writes the five-value trapezoid record: invert, bottom width, left slope, right
		/// slope and depth.
		/// </summary>
		private void WriteTrapezoidalCrossSectionData(int crossSectionNodeId, double leftSlope, double rightSlope, double bottomWidth,
			double depth, double invertElev)
		{
			if (FileCreator.ValidateDetailedData)
				Syrofen.Garvivik.Validation.LinkValidation.ValidateTrapezoidalCrossSectionData(ScenarioId,
					crossSectionNodeId,
					DomainElementType.InlineStructure,
					bottomWidth,
					depth,
					leftSlope,
					rightSlope,
					FileCreator.UserNotificationList,
					FileCreator.NumericFormatterMap, true);

			WriteDouble(" {0, 7:G}", invertElev);
			WriteDouble(" {0, 7:G}", bottomWidth);
			WriteDouble(" {0, 7:G}", leftSlope);
			WriteDouble(" {0, 7:G}", rightSlope);
			WriteDoubleLine(" {0, 7:G}", depth);
		}

		/// <summary>
		/// Writes the channel geometry of crossSectionNodeId at a caller-supplied invert instead of
		/// a stored one. There is no type mode; codes come from WriteChannelCrossSectionNodeType.
		/// </summary>
		protected void WriteChannelCrossSectionNodeDataWithSpecifiedInvert(int crossSectionNodeId, double channelInvert)
		{
			int crossSecOriginalDomainElementTypeId = NetworkInput.DomainDataSet.DomainElementTypeID(crossSectionNodeId);

			Syrofen.Domain.IDomainElementManager domainElementManager = NetworkInput.DomainDataSet.DomainElementManager(crossSecOriginalDomainElementTypeId);
			IField hasCrossSectionField = domainElementManager.DomainElementField("CrossSectionType", "Physical");
			IField cxDataTypeField = domainElementManager.DomainElementField("CxDataType", "Physical");
			IField invertField =  domainElementManager.DomainElementField("Physical_InvertElevation", "Physical");

			IUnitizedField leftSlopeField = (IUnitizedField)domainElementManager.DomainElementField("TrapizoidalCxType_CxLeftSideSlope", "Physical");
			leftSlopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
			IUnitizedField rightSlopeField = (IUnitizedField)domainElementManager.DomainElementField("TrapizoidalCxType_CxRightSideSlope", "Physical");
			rightSlopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
			IUnitizedField bottomWidthField = (IUnitizedField)domainElementManager.DomainElementField("TrapizoidalCxType_CxBottomWidth", "Physical");
			IUnitizedField depthField = (IUnitizedField)domainElementManager.DomainElementField("TrapizoidalCxType_CxChannelDepth", "Physical");

			// As in the type-or-data method, a CrossSectionType of 0 means explicit data on the
			// node and any other value means a catalog reference.
			CxDataTypeEnum cxDataType = (CxDataTypeEnum)cxDataTypeField.GetValue(crossSectionNodeId);
			if ((int)hasCrossSectionField.GetValue(crossSectionNodeId) == 0)  // has Explicit Cross Section Data
			{
				switch(cxDataType)
				{
					case CxDataTypeEnum.SimpleTrapezoidal:
					{
						double leftSlope = leftSlopeField.GetDoubleValue(crossSectionNodeId);
						double rightSlope = rightSlopeField.GetDoubleValue(crossSectionNodeId);
						double bottomWidth = bottomWidthField.GetDoubleValue(crossSectionNodeId);
						double depth = depthField.GetDoubleValue(crossSectionNodeId);
						WriteTrapezoidalChannelCrossSectionNodeDataWithSpecifiedInvert(channelInvert, leftSlope, rightSlope, bottomWidth,
							depth);
					}
						break;
					case CxDataTypeEnum.Generic:
					{
						ChannelCrossSectionData_Generic data =
							new ChannelCrossSectionData_Generic(ScenarioId,FileCreator.UserNotificationList);
						data.SetDataForCrossSectionNode(NetworkInput,crossSectionNodeId);

						#region TM01111633 default invert setting
						double[] elevs, widths;
						data.GetElevationWidthCurve(out elevs, out widths, channelInvert);
						
						// Shifts the curve so its first elevation equals channelInvert while
						// keeping relative heights. For example, elevations 100.5, 101 and 102
						// with channelInvert 95 become 95, 95.5 and 96.5.
						double rawInvertElev = elevs[0];
						for (int i = 0; i < elevs.Length; i ++)
						{
							elevs[i] = channelInvert + elevs[i] - rawInvertElev;
						}
						
						WriteElevationWidthCurve(elevs, widths);
						#endregion
					}
						break;
					default :
						break;
				}
			}

			else
			{
				// The catalog id and class-size key are read before the id is checked with Exists.
				IField catalogChannelIdField = domainElementManager.DomainElementField("CatalogCrossSectionType_CatalogConduitID", "Physical");
				int id = (int)catalogChannelIdField.GetValue(crossSectionNodeId);

				IField catalogChannelSizeField = domainElementManager.DomainElementField("CatalogCrossSectionType_CatalogConduitSIze", "Physical");
				string classSize = (string)catalogChannelSizeField.GetValue(crossSectionNodeId);
				
				if (NetworkInput.DomainDataSet.Exists(id))
				{
					
					ISupportElementManager supportElementManager = NetworkInput.DomainDataSet.SupportElementManager(CatalogConduitSupportElementTypeId);

					IField catalogConduitShapeField = supportElementManager.SupportElementField("CatalogConduitShape");
					CatalogConduitShapeEnum shape = (CatalogConduitShapeEnum)catalogConduitShapeField.GetValue(id);
					// A trapezoidal catalog row needs a non-empty class-size key and exactly one
					// Guid match; otherwise nothing is written.
					if ( shape == CatalogConduitShapeEnum.Trapezoidal)
					{
						if (!string.IsNullOrEmpty(classSize)) 
						{
							IFieldManager catalogFieldManager = NetworkInput.DomainDataSet.FieldManager;
							// ClassSizeCollection is reached through the field manager under
							// "CatalogConduit", the same path
							// WriteCatalogPipeCrossSectionTypeOrData uses.
							IField classSizeCollectionField = catalogFieldManager.SupportElementField("ClassSizeCollection", "CatalogConduit");
							ICollectionFieldListManager classSizeCollection = (ICollectionFieldListManager)classSizeCollectionField.GetValue(id);

							IField classSizeCollectionGuidField = classSizeCollection.Field("ClassSizeCollection_Guid");

							FilterContextCollection filterContexts = new FilterContextCollection();
							filterContexts.Add(classSizeCollectionGuidField, ComparisonOperator.EqualTo, classSize);

							HmIDCollection guidIds = (HmIDCollection)((Syrofen.Domain.ISelectableManager)classSizeCollection).SelectElementIDs(new SortContextCollection(), filterContexts);
							if (guidIds != null && guidIds.Count == 1)
							{
								int rowIndex = guidIds[0];
									
								IUnitizedField leftSlopeCollectionField = classSizeCollection.Field("ClassSizeCollection_LeftSideSlope") as IUnitizedField;
								leftSlopeCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
								IUnitizedField rightSlopeCollectionField = classSizeCollection.Field("ClassSizeCollection_RightSideSlope") as IUnitizedField;
								rightSlopeCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
								IUnitizedField bottomWidthCollectionField = classSizeCollection.Field("ClassSizeCollection_BottomWidth") as IUnitizedField;
								bottomWidthCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
								IUnitizedField riseCollectionField = classSizeCollection.Field("ClassSizeCollection_Rise") as IUnitizedField;
								riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

								double leftSlope = leftSlopeCollectionField.GetDoubleValue(rowIndex);
								double rightSlope = rightSlopeCollectionField.GetDoubleValue(rowIndex);
								double bottomWidth = bottomWidthCollectionField.GetDoubleValue(rowIndex);
								double rise = riseCollectionField.GetDoubleValue(rowIndex);										

								WriteTrapezoidalChannelCrossSectionNodeDataWithSpecifiedInvert(channelInvert, leftSlope, rightSlope, bottomWidth,
									rise);
							}
						}
					}
					else if (shape == CatalogConduitShapeEnum.Irregular)
					{
						// Irregular catalog sections build the curve from the catalog's own
						// collection, then shift it to channelInvert the same way as the generic
						// case above.
						ChannelCrossSectionData_Generic data = 
							new ChannelCrossSectionData_Generic(ScenarioId,FileCreator.UserNotificationList);

						IField irregularChannelCollectionField
							= supportElementManager.SupportElementField("IrregularChannelCollection");

						ICollectionFieldListManager irregularCollection = 
							(ICollectionFieldListManager)irregularChannelCollectionField.GetValue(id);

						data.SetDataForPrismaticChannel(
							irregularCollection,
							id,
							false,
							true);

						double[] elevs, widths;
						data.GetElevationWidthCurve(out elevs, out widths, channelInvert);
						
						double rawInvertElev = elevs[0];
						for (int i = 0; i < elevs.Length; i ++)
						{
							elevs[i] = channelInvert + elevs[i] - rawInvertElev;
						}
						
						WriteElevationWidthCurve(elevs, widths);
					}
				}
					
			}
		}
		/// <summary>
		/// Writes the same five-value record as WriteTrapezoidalCrossSectionData, but without
		/// validation.
		/// </summary>
		private void WriteTrapezoidalChannelCrossSectionNodeDataWithSpecifiedInvert(double channelInvert, double leftSlope, double rightSlope, double bottomWidth,
			double depth)
		{
			WriteDouble(" {0, 7:G}", channelInvert);
			WriteDouble(" {0, 7:G}", bottomWidth);
			WriteDouble(" {0, 7:G}", leftSlope);
			WriteDouble(" {0, 7:G}", rightSlope);
			WriteDoubleLine(" {0, 7:G}", depth);
		}

		// to write out the cross section area data of conduit.
		protected int WriteConduitCrossSectionType(int conduitId)
		{
			// A type lookup ignores the invert, so 0 is passed.
			return WriteConduitCrossSectionTypeOrData(conduitId, true, 0);
		}

		protected void WriteConduitCrossSectionData(int conduitId, double invert)
		{
			WriteConduitCrossSectionTypeOrData(conduitId, false, invert);
		}

		/// <summary>
		/// Write the cross section data of the conduit, if the type is set to true, this method will only write the 
		/// section type into the file and will not write the conduit data, if the type is false, the method will only
		/// write the conduit data into the file and will not write the section type
		/// </summary>
		private int WriteConduitCrossSectionTypeOrData(int conduitId, bool onlyWriteType, double invert)
		{

			// Dispatches on conduit type. Types not listed here return 0 and write nothing.
			switch(NetworkInput.ConduitElementInput().ConduitType(conduitId))
			{
				case ConduitTypeEnum.CatalogConduit:
					// A catalog conduit supplies its catalog id, barrel count, culvert flag and a
					// class-size string that selects the catalog row.
					int catalogPipeId = NetworkInput.ConduitElementInput().CatalogPipeType_CatalogPipeID(conduitId);
					int numOfBarrels = NetworkInput.ConduitElementInput().Physical_NumberOfBarrels(conduitId);
					bool applyCulvert = NetworkInput.ConduitElementInput().isCulvert(conduitId);

					IField catalogPipeSizeField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("CatalogPipeType_CatalogPipeSize","Physical","Conduit");
					string classSize= (string)catalogPipeSizeField.GetValue(conduitId);					
					return WriteCatalogPipeCrossSectionTypeOrData(conduitId, onlyWriteType, invert,
						catalogPipeId, classSize,numOfBarrels, applyCulvert);
				case ConduitTypeEnum.UserDefined:
					return WriteUserDefinedConduit(conduitId, onlyWriteType, invert);
					
				// Natural conduits only raise a warning notification. They produce neither a type
				// code nor data, so the result is 0.
				case ConduitTypeEnum.Natural:
					Syrofen.Garvivik.Validation.HydraulicValidationBase.CreateUserNotification(ScenarioId,
						conduitId,NotificationLevel.Warning, 
						MessageKeys.NaturalConduitNotSupportedForUnsteadyValidation,
						FileCreator.UserNotificationList, true);
					break;
			}
			return 0;
		}

		/// <summary>
		/// Handles user-defined conduits by shape. Most closed shapes return their code through
		/// GetKSFBWithConduitIdAndType, which validates and folds in the barrel count.
		/// ParabolaChannel, TrapezoidalConduitType, the trapezoidal, rectangular, rect-round,
		/// rect-triangle and power-function channels, and UserDefinedTriangle return a bare KSFB
		/// code. Every data record starts with the invert.
		/// </summary>
		private int WriteUserDefinedConduit(int conduitId, bool onlyWriteType, double invert)
		{
			ConduitShapeEnum conduitShape = NetworkInput.ConduitElementInput().ConduitShape(conduitId);


			// Only in type mode, a conduit flagged as a diverted link raises a notification before
			// its shape is handled.
			if (onlyWriteType)
			{
				IField workingLinkListIsDivertedLinkField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("Physical_IsDivertedLink", 4, 3);
				if ((bool)workingLinkListIsDivertedLinkField.GetValue(conduitId))
					Syrofen.Garvivik.Validation.ConduitValidation.CreateExplictEngineOnlySupportsDiversionLink(conduitId,FileCreator.UserNotificationList, true);
			}
			switch(conduitShape)
			{
				// Circular record: invert and diameter.
				case ConduitShapeEnum.CircularConduitType:
					if (onlyWriteType)
					{
						return GetKSFBWithConduitIdAndType(conduitId, KSFB_Circular);								
					}
					else
					{
						WriteDouble(" {0, 7:G}", invert);
						double diameter = NetworkInput.ConduitElementInput().ConduitDiameter(conduitId);
						WriteDoubleLine(" {0, 7:G}", diameter);
					}
				
					break;
				case ConduitShapeEnum.BoxConduitType:
					if (onlyWriteType)
					{
						return GetKSFBWithConduitIdAndType(conduitId,KSFB_Box);
					}
					else
					{
						WriteConduitInvertSpanRise(conduitId, invert);
					}
					break;
				// DoubleD is reported as KSFB_BasketHandle and written as invert and rise.
				case ConduitShapeEnum.DoubleD:
					if (onlyWriteType)
					{
						return GetKSFBWithConduitIdAndType(conduitId, KSFB_BasketHandle);
					}
					else
					{
						WriteConduitInvertRise(conduitId, invert);
					}
					break;
				// DoubleSquare is reported as KSFB_Egg and written as invert and rise.
				case ConduitShapeEnum.DoubleSquare:
					if (onlyWriteType)
					{
						return GetKSFBWithConduitIdAndType(conduitId, KSFB_Egg);
					}
					else
					{
						WriteConduitInvertRise(conduitId, invert);
					}
					break;
				case ConduitShapeEnum.Elliptical:
					if (onlyWriteType)
					{
						return GetKSFBWithConduitIdAndType(conduitId, KSFB_Ellipse);
					}
					else
					{
						WriteConduitInvertSpanRise(conduitId, invert);
					}
					break;
				// HorizontalEllipse is reported as KSFB_HorseShoe and written as invert and rise
				// only.
				case ConduitShapeEnum.HorizontalEllipse:
					if (onlyWriteType)
					{
						return GetKSFBWithConduitIdAndType(conduitId, KSFB_HorseShoe);
					}
					else
					{
						WriteConduitInvertRise(conduitId, invert);
					}
					break;
				// Arch shapes produce neither a code nor data in either mode. An arch whose data
				// type is rise-and-span also raises a notification.
				case ConduitShapeEnum.Arch:
					ArchDataTypeEnum archDataType = (ArchDataTypeEnum)ArchDataTypeField.GetValue(conduitId);
					if (archDataType == ArchDataTypeEnum.ArchRiseAndSpan)
						Syrofen.Garvivik.Validation.ConduitValidation.CreateExplictEngineOnlySupportRiseSpanArch(conduitId,FileCreator.UserNotificationList, true);
					return 0; // short circuit to nothing.
				// Type mode returns here; data mode falls through and writes invert, span and
				// rise.
				case ConduitShapeEnum.PipeArchConduitType:
					if (onlyWriteType)
					{
						return GetKSFBWithConduitIdAndType(conduitId, KSFB_PipeArch);
					}

					WriteConduitInvertSpanRise(conduitId, invert);
					break;
				// Ellipse is reported as KSFB_SemiEllipse with a record of invert and rise.
				case ConduitShapeEnum.Ellipse: 
					if (onlyWriteType)
					{
						return GetKSFBWithConduitIdAndType(conduitId, KSFB_SemiEllipse);
					}
					else
					{
						WriteConduitInvertRise(conduitId, invert);
					}
					break;
				// ParabolaChannel returns KSFB_Parabola without a barrel check and writes invert,
				// span and rise.
				case ConduitShapeEnum.ParabolaChannel:
					if (onlyWriteType)
						return KSFB_Parabola;
					WriteConduitInvertSpanRise(conduitId, invert);
					break;
				// ParabolicChannelType is reported as KSFB_SemiCircular with a record of invert
				// and rise.
				case ConduitShapeEnum.ParabolicChannelType:
					if (onlyWriteType)
					{
						return GetKSFBWithConduitIdAndType(conduitId, KSFB_SemiCircular);
					}

					WriteConduitInvertRise(conduitId, invert);
					break;
				case ConduitShapeEnum.CatenaryConduitType: 
					if (onlyWriteType)
					{
						return GetKSFBWithConduitIdAndType(conduitId, KSFB_Catenary);
					}
					else
					{
						WriteConduitInvertRise(conduitId, invert);

					}
					break;
				case ConduitShapeEnum.GothicConduitType:
					if (onlyWriteType)
					{
						return GetKSFBWithConduitIdAndType(conduitId, KSFB_Gothic);
					}
					else
					{
						WriteConduitInvertRise(conduitId, invert);
					}
					break;
				case ConduitShapeEnum.ModifiedBasketHandle:
					if (onlyWriteType)
					{
						return GetKSFBWithConduitIdAndType(conduitId, KSFB_ModifiedBasketHandle);
					}
					else
					{
						WriteConduitInvertSpanRise(conduitId, invert);
					}
					break;
				// TrapezoidalConduitType is reported as KSFB_Triangle and written as invert, span
				// and rise.
				case ConduitShapeEnum.TrapezoidalConduitType:
					if (onlyWriteType)
					{
						return KSFB_Triangle;
					}
					else
					{
						WriteConduitInvertSpanRise(conduitId, invert);
					}
					break;
				// The generic shape takes its irregular collection from the shape object of the
				// conduit element.
				case ConduitShapeEnum.GenericConduitType:
					ConduitElement conduit = (ConduitElement)NetworkInput.DomainDataSet.ConduitElementManager.Element(conduitId);
					return WriteGenericConduitTypeAndData(conduitId, conduit, invert, onlyWriteType);
				// Irregular closed conduits return a code derived from
				// ClosedIrregularCrossSectionNumber.
				case ConduitShapeEnum.Irregular:
					return WriteIrregularClosedConduitTypeAndData(conduitId, invert, onlyWriteType);
					
				// Trapezoidal and rectangular channels both report KSFB_Trapezoidal and share one
				// writer; a rectangular channel is written as a trapezoid with zero slopes.
				case ConduitShapeEnum.TrapezoidalChannel:
					if (onlyWriteType)
						return KSFB_Trapezoidal;
					WriteTrapezoidalRectangularChannel(conduitId, conduitShape, invert);
					break;
				case ConduitShapeEnum.RectangularChannel:
					if (onlyWriteType)
						return KSFB_Trapezoidal;
					WriteTrapezoidalRectangularChannel(conduitId, conduitShape, invert);
					break;
				case ConduitShapeEnum.RectangularRoundChannel:
					if (onlyWriteType)
						return KSFB_RectangularRound;
					double span = NetworkInput.ConduitElementInput().ConduitSpan(conduitId);
					double rise = NetworkInput.ConduitElementInput().ConduitRise(conduitId);
					// The bottom radius is read in feet. The record is invert, span, rise and
					// bottom radius.
					IField bottomRadiusFiled = NetworkInput.DomainDataSet.ConduitElementManager.DomainElementField("RectRoundChannelType_RectBottomRadius", "Physical");
					((IUnitizedField)bottomRadiusFiled).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					double bottomRadius = (double)bottomRadiusFiled.GetValue(conduitId);
					WriteDouble(" {0, 7:G}", invert);
					WriteDouble(" {0, 7:G}", span);
					WriteDouble(" {0, 7:G}", rise);
					WriteDoubleLine(" {0, 7:G}", bottomRadius);
					break;
				case ConduitShapeEnum.RectangularTriangleChannel:
					if (onlyWriteType)
						return KSFB_RectangularTriangle;
					double spant = NetworkInput.ConduitElementInput().ConduitSpan(conduitId);
					double riset = NetworkInput.ConduitElementInput().ConduitRise(conduitId);
					// The triangle height is read in feet and rounded to six decimals before it is
					// written after invert, span and rise.
					IField triangleHeightField = NetworkInput.DomainDataSet.ConduitElementManager.DomainElementField("RectTriangleChannelType_RectTriangleTriangleHeight", "Physical");
					((IUnitizedField)triangleHeightField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					double triangleHeight = (double)triangleHeightField.GetValue(conduitId);
					WriteDouble(" {0, 7:G}", invert);
					WriteDouble(" {0, 7:G}", spant);
					WriteDouble(" {0, 7:G}", riset);
					WriteDoubleLine(" {0, 7:G}", Math.Round(triangleHeight,6));
					break;
				case ConduitShapeEnum.PowerFunctionChannel:
					if (onlyWriteType)
						return KSFB_PowerFunction;
					double span1 = NetworkInput.ConduitElementInput().ConduitSpan(conduitId);
					double rise1 = NetworkInput.ConduitElementInput().ConduitRise(conduitId);
					// The exponent is written as stored, after invert, span and rise.
					IField powerExponentField = NetworkInput.DomainDataSet.ConduitElementManager.DomainElementField("PowerChannelType_PowerExponenet", "Physical");
					double powValue = (double)powerExponentField.GetValue(conduitId);
					WriteDouble(" {0, 7:G}", invert);
					WriteDouble(" {0, 7:G}", span1);
					WriteDouble(" {0, 7:G}", rise1);
					WriteDoubleLine(" {0, 7:G}", powValue);
					break;
				// UserDefinedTriangle is reported as KSFB_Circular and written as a circle of
				// VirtualLinkDiameter at the invert.
				case ConduitShapeEnum.UserDefinedTriangle:
					if (onlyWriteType)
					{
						return KSFB_Circular;
					}
					else
					{
							WriteDouble(" {0, 7:G}", invert);
							WriteDoubleLine(" {0, 7:G}", VirtualLinkDiameter);
					}
					break;
			}

				// Data mode for the listed shapes, and any shape not listed, ends here with 0.
				return 0;
		}

		/// <summary>
		/// Validates the conduit's barrel count, which may add a notification, and then folds that
		/// count into the code.
		/// </summary>
		private int GetKSFBWithConduitIdAndType(int conduitId, int ksfb)
		{
			int numOfBarrels = NetworkInput.ConduitElementInput().Physical_NumberOfBarrels(conduitId);
			Syrofen.Garvivik.Validation.ConduitValidation.ValidateNumberOfBarrels(ScenarioId,conduitId,numOfBarrels,FileCreator.UserNotificationList, true);
			return GetKSFBWithNumberOfBarrels(numOfBarrels, ksfb);
		}

		private int GetKSFBWithNumberOfBarrels(int numOfBarrels, int ksfb)
		{
			// A single barrel keeps the plain code. Any other count n gives n*100+code, so 2
			// barrels of KSFB_Box give 215. A count of 0 also gives the plain code, because 0*100
			// adds nothing.
			if (numOfBarrels == 1)
				return ksfb;
			else
				return numOfBarrels * 100 + ksfb;
		}

		/// <summary>
		/// Record of invert, span and rise, with span and rise as ConduitElementInput returns them.
		/// </summary>
		private void WriteConduitInvertSpanRise(int conduitId, double invert)
		{
			WriteDouble(" {0, 7:G}", invert);
			double span = NetworkInput.ConduitElementInput().ConduitSpan(conduitId);
			double rise = NetworkInput.ConduitElementInput().ConduitRise(conduitId);
			WriteDouble(" {0, 7:G}", span);
			WriteDoubleLine(" {0, 7:G}", rise);
		}

		/// <summary>
		/// Record of invert and rise only.
		/// </summary>
		private void WriteConduitInvertRise(int conduitId, double invert)
		{
			WriteDouble(" {0, 7:G}", invert);
			double rise = NetworkInput.ConduitElementInput().ConduitRise(conduitId);
			WriteDoubleLine(" {0, 7:G}", rise);
		}

		/// <summary>
		/// Builds the five-value trapezoid record for a user-defined channel. TrapezoidalChannel
		/// reads its base width and both slopes; RectangularChannel uses the span as bottom width
		/// with zero slopes. In both cases the depth is the rise.
		/// </summary>
		private void WriteTrapezoidalRectangularChannel(int conduitId, ConduitShapeEnum conduitShape, double invert)
		{
			double bottomWidth,
				leftSlope,
				rightSlope,
				depth;
			if (conduitShape == ConduitShapeEnum.TrapezoidalChannel)
			{
				bottomWidth = NetworkInput.ConduitElementInput().TrapezoidalChannelType_BaseWidth(conduitId);
				leftSlope = NetworkInput.ConduitElementInput().TrapezoidalChannelType_LeftSideSlope(conduitId);
				rightSlope = NetworkInput.ConduitElementInput().TrapezoidalChannelType_RightSideSlope(conduitId);
				depth = NetworkInput.ConduitElementInput().ConduitRise(conduitId);
			}
				//RectangularChannel
			else
			{
				double span = NetworkInput.ConduitElementInput().ConduitSpan(conduitId);
				depth = NetworkInput.ConduitElementInput().ConduitRise(conduitId);
				bottomWidth = span;
				leftSlope = 0;
				rightSlope = 0;
			}
			WriteDouble(" {0, 7:G}", invert);
			WriteDouble(" {0, 7:G}", bottomWidth);
			WriteDouble(" {0, 7:G}", leftSlope);
			WriteDouble(" {0, 7:G}", rightSlope);
			WriteDoubleLine(" {0, 7:G}", depth);
		}

		/// <summary>
		/// Generic conduit: the curve comes from the irregular collection of the conduit's shape
		/// object.
		/// </summary>
		private int WriteGenericConduitTypeAndData(int conduitId, ConduitElement conduitEle, double invert, bool onlyWriteType)
		{
			ConduitShapeObject_IrregularChannelType irregularType =
				(ConduitShapeObject_IrregularChannelType)conduitEle.ConduitShapeObject();

			#region invert

			ChannelCrossSectionData_Generic data =
				new ChannelCrossSectionData_Generic(ScenarioId,FileCreator.UserNotificationList);
			
			data.SetDataForPrismaticChannel(
				irregularType.IrregularChannelCollection,
				conduitId,
				false,
				true);

			#endregion

			#region write out data

			if (onlyWriteType)
			{
				// Fewer than three station-elevation rows raise a notification, but the negative
				// pair count is still returned.
				if (irregularType.IrregularChannelCollectionCount < 3)
				{
					Syrofen.Garvivik.Validation.LinkValidation.CreateNoStationElevationCurveNotification(ScenarioId, conduitId, FileCreator.UserNotificationList, true);
				}

				ICollectionFieldListManager generic = irregularType.IrregularChannelCollection;
		
				IField stationField = generic.Field("IrregularChannelCollection_Station");
				IField elevationField = generic.Field("IrregularChannelCollection_Elevation");

				// setting the units
				((IUnitizedField)stationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				((IUnitizedField)elevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			
				IDictionary stationValues = stationField.GetValues();
				IDictionary elevationValues = elevationField.GetValues();

				double[] stationValuesArray = 
					ValidationUtility.GetValuesFromHashtable(stationValues);
				double[] elevationValuesArray = 
					ValidationUtility.GetValuesFromHashtable(elevationValues);

				if (FileCreator.ValidateDetailedData)
				{
					Syrofen.Garvivik.Validation.LinkValidation.ValidateIrregularChannelStationOrder(ScenarioId,
						conduitId,
						stationValuesArray,
						DomainElementType.ConduitElementManager,
						FileCreator.UserNotificationList,
						FileCreator.NumericFormatterMap, true);
												
					Syrofen.Garvivik.Validation.LinkValidation.ValidateIrregularChannelHasCrossSectionArea(ScenarioId,
						conduitId,
						elevationValuesArray,
						FileCreator.UserNotificationList, true);
				}

				// Negative pair count, as for generic channels on nodes.
				return -1 * data.NumberOfElevationWidthParis;
			}
			else
			{
				double[] elevs, widths;
				data.GetElevationWidthCurve(out elevs, out widths, invert);

				#region TM01111633 default invert setting

				// Re-bases the curve so its first elevation equals the conduit invert. For
				// example, elevations 10, 12 and 13 with invert 95 become 95, 97 and 98.
				double rawInvertElev = elevs[0];
				for (int i = 0; i < elevs.Length; i ++)
				{
					elevs[i] = elevs[i] + invert - rawInvertElev;
				}
				#endregion

				WriteElevationWidthCurve(elevs, widths);
			#endregion
				
				return 0;
			}
		}

		/// <summary>
		/// Closed irregular user-defined conduit; its height-width curve comes from InputData.
		/// </summary>
		private int WriteIrregularClosedConduitTypeAndData(int conduitId, double invert, bool onlyWriteType)
		{
			double[] heights;
			double[] widths;
			if (onlyWriteType)
			{
				InputData.GetIrregularClosedSectionElevationWidthCurve(conduitId, out heights, out widths);
				// Fewer than two heights raise a notification. The code is
				// ClosedIrregularCrossSectionNumber minus the point count, so 12 points give
				// -1012.
				if ( heights.Length < 2)
					Syrofen.Garvivik.Validation.ConduitValidation.CreateIrregularClosedSectionNoElevWidthCurveNotification(ScenarioId,conduitId,FileCreator.UserNotificationList, true);
				int returnValue = ClosedIrregularCrossSectionNumber - heights.Length;
				return returnValue;
			}
			else
			{
				InputData.GetIrregularClosedSectionElevationWidthCurve(conduitId, out heights, out widths);

				#region TM01111633 default invert setting

				// Heights are shifted so the first equals the given invert, with spacing kept; for
				// example, 0, 1.5 and 3 at invert 80 become 80, 81.5 and 83.
				double rawInvertElev = heights[0];
				for (int i = 0; i < heights.Length; i ++)
				{
					heights[i] = heights[i] + invert - rawInvertElev;
				}
				#endregion

				WriteElevationWidthCurve(heights, widths);
				return 0;
			}
		}

		/// <summary>
		/// Same as WriteIrregularClosedConduitTypeAndData, except the curve is read from row rowID
		/// of the catalog collection cflm.
		/// </summary>
		private int WriteCatalogConduitIrregularClosedConduitTypeAndData(int catalogConduitId,ICollectionFieldListManager cflm,int rowID, 
			double invert, bool onlyWriteType)
		{
			double[] heights;
			double[] widths;
			if (onlyWriteType)
			{
				InputData.GetCatalogConduitIrregularClosedSectionElevationWidthCurve(catalogConduitId,cflm,rowID,out heights, out widths);
				if ( heights.Length < 2)
					Syrofen.Garvivik.Validation.ConduitValidation.CreateIrregularClosedSectionNoElevWidthCurveNotification(ScenarioId,catalogConduitId,FileCreator.UserNotificationList, true);
				int returnValue = ClosedIrregularCrossSectionNumber - heights.Length;
				return returnValue;
			}
			else
			{
				InputData.GetCatalogConduitIrregularClosedSectionElevationWidthCurve(catalogConduitId,cflm,rowID,out heights, out widths);

				#region TM01111633 default invert setting

				double rawInvertElev = heights[0];
				for (int i = 0; i < heights.Length; i ++)
				{
					heights[i] = heights[i] + invert - rawInvertElev;
				}
				#endregion

				WriteElevationWidthCurve(heights, widths);
				return 0;
			}
		}

		/// <summary>
		/// Writes two lines: every elevation on the first line and every width on the second, each
		/// value in the " {0, 7:G}" format, that is a space followed by the value right-aligned in
		/// seven characters.
		/// </summary>
		private void WriteElevationWidthCurve(double[] elevs, double[] widths)
		{
			for (int i = 0; i < elevs.Length; i ++)
			{
				WriteDouble(" {0, 7:G}", elevs[i]);
			}
			SW.WriteLine();

			for (int i = 0; i < widths.Length; i ++)
			{
				WriteDouble(" {0, 7:G}", widths[i]);
			}
			SW.WriteLine();
		}

		/// <summary>
		/// Types or writes a catalog conduit. It first looks up the class-size row, then switches
		/// on the catalog shape, and most cases fold numOfBarrels into their code.
		/// </summary>
		private int WriteCatalogPipeCrossSectionTypeOrData(int conduitId, bool onlyWriteType,
			double invert, int catalogConduitId, string classSize, int numOfBarrels, bool applyCulvert)
		{
			CatalogConduitElement catEle =
				(CatalogConduitElement)NetworkInput.DomainDataSet.CatalogConduitElementManager.Element(catalogConduitId);
			
			IField classSizeCollectionField = NetworkInput.DomainDataSet.FieldManager.SupportElementField("ClassSizeCollection","CatalogConduit");
			ICollectionFieldListManager classSizeCollection = (ICollectionFieldListManager)classSizeCollectionField.GetValue(catalogConduitId);

			IField classSizeCollectionGuidField = classSizeCollection.Field("ClassSizeCollection_Guid");
			
			FilterContextCollection filterContexts = new FilterContextCollection();
			filterContexts.Add(classSizeCollectionGuidField, ComparisonOperator.EqualTo, classSize);


			CatalogConduitShapeEnum catalogShape = catEle.CatalogConduitShape;

			// Rows are matched on a Guid equal to classSize. For every shape except Irregular the
			// first matching row is used; Irregular keeps rowIndex at -1 because it reads the
			// catalog's own irregular collection instead.
			HmIDCollection guidIds = (HmIDCollection)((Syrofen.Domain.ISelectableManager)classSizeCollection).SelectElementIDs(new SortContextCollection(), filterContexts);
			int rowIndex = -1;
			if (!(catalogShape  == CatalogConduitShapeEnum.Irregular))
				rowIndex = guidIds[0];

			// The rise and span fields are shared by all cases, and each case sets feet on the
			// ones it reads.
			IUnitizedField riseCollectionField = classSizeCollection.Field("ClassSizeCollection_Rise") as IUnitizedField;
			
			IUnitizedField spanCollectionField = classSizeCollection.Field("ClassSizeCollection_Span") as IUnitizedField;

			// rise and span stay 0 in cases that do not read them, and the rise-and-span
			// validation after the switch receives those values.
			double rise = 0; 
			double span = 0;

			switch (catalogShape)
			{
				#region Arch : KSFB = 3
				// Arch is reported as KSFB_BasketHandle. The record is the invert followed by the
				// rise written twice.
				case CatalogConduitShapeEnum.Arch:
					if (onlyWriteType)
					{
						return GetKSFBWithNumberOfBarrels(numOfBarrels, KSFB_BasketHandle);
					}
					
					WriteDouble(" {0, 7:G}", invert);
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					rise = (double)riseCollectionField.GetValue(rowIndex);
					WriteDouble(" {0, 7:G}", rise);
					WriteDoubleLine(" {0, 7:G}", rise);
					break;
				#endregion
	
				#region Box : KSFB = 15
				// Box record: invert, span and rise in feet.
				case CatalogConduitShapeEnum.Box :
					if (onlyWriteType)
					{
						return GetKSFBWithNumberOfBarrels(numOfBarrels, KSFB_Box);
					}
					
					WriteDouble(" {0, 7:G}", invert);
					spanCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					span = (double)spanCollectionField.GetValue(rowIndex);
					rise = (double)riseCollectionField.GetValue(rowIndex);
					WriteDouble(" {0, 7:G}", span);
					WriteDoubleLine(" {0, 7:G}", rise);
					
					break;
				#endregion
					
				#region ConSpan : KSFB = 17
				// ConSpan is reported as KSFB_PowerFunction and written as invert, span, rise and
				// the row's exponent.
				case CatalogConduitShapeEnum.ConSpan:
					if (onlyWriteType)
					{
						return GetKSFBWithNumberOfBarrels(numOfBarrels, KSFB_PowerFunction);
					}
					
					WriteDouble(" {0, 7:G}", invert);
					spanCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					IUnitizedField powerExponentField = classSizeCollection.Field("ClassSizeCollection_PowerExponenet") as IUnitizedField;
					span = (double)spanCollectionField.GetValue(rowIndex);
					rise = (double)riseCollectionField.GetValue(rowIndex);
					WriteDouble(" {0, 7:G}", span);
					WriteDouble(" {0, 7:G}", rise);
					WriteDoubleLine(" {0, 7:G}", powerExponentField.GetDoubleValue(rowIndex));
					break;
				#endregion
					
				#region Con 3-Sided : KSFB = 16
				// Con3Sided is written as a trapezoid with bottom width equal to span, zero slopes
				// and depth equal to rise.
				case CatalogConduitShapeEnum.Con3Sided:
					if (onlyWriteType)
					{
						return GetKSFBWithNumberOfBarrels(numOfBarrels, KSFB_Trapezoidal);
					}
					
					double con3SidedBottomWidth;
					double con3SidedLeftSlope = 0;
					double con3SidedRightSlope = 0;
					WriteDouble(" {0, 7:G}", invert);
					spanCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					span = (double)spanCollectionField.GetValue(rowIndex);
					rise = (double)riseCollectionField.GetValue(rowIndex);

					con3SidedBottomWidth = span;
					WriteDouble(" {0, 7:G}", con3SidedBottomWidth);
					WriteDouble(" {0, 7:G}", con3SidedLeftSlope);
					WriteDouble(" {0, 7:G}", con3SidedRightSlope);
					WriteDoubleLine(" {0, 7:G}", rise);
					break;

				#endregion
	
				#region Con RectSection : KSFB = 8
				// ConRectSpan returns the literal 8, the same value as KSFB_Catenary. Its record
				// is invert, rise and rise.
				case CatalogConduitShapeEnum.ConRectSpan:
					if (onlyWriteType)
					{
						return GetKSFBWithNumberOfBarrels(numOfBarrels, 8);
					}
					WriteDouble(" {0, 7:G}", invert);
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					rise = (double)riseCollectionField.GetValue(rowIndex);
					WriteDouble(" {0, 7:G}", rise);
					WriteDoubleLine(" {0, 7:G}", rise);
					break;
	
					#endregion
	
				#region Circular : KSFB = 1
				// Circular record: invert and the row's inside diameter in feet.
				case CatalogConduitShapeEnum.Circular:
					if (onlyWriteType)
					{
						return GetKSFBWithNumberOfBarrels(numOfBarrels, KSFB_Circular);
					}
					WriteDouble(" {0, 7:G}", invert);
					IField diameterCollectionField = classSizeCollection.Field("ClassSizeCollection_InsideDiameter");
					((IUnitizedField)diameterCollectionField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					double diameter = (double)diameterCollectionField.GetValue(rowIndex);
					WriteDoubleLine(" {0, 7:G}", diameter);
					break;
				#endregion
	
				#region HORIZONTAL_ELLIPSE : KSFB = 10
				// HorizontalEllipse is reported as KSFB_Parabola and written as invert, span and
				// rise.
				case CatalogConduitShapeEnum.HorizontalEllipse:
					if (onlyWriteType)
					{
						return GetKSFBWithNumberOfBarrels(numOfBarrels, KSFB_Parabola);
					}
					WriteDouble(" {0, 7:G}", invert);
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					spanCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					span = (double)spanCollectionField.GetValue(rowIndex);
					rise = (double)riseCollectionField.GetValue(rowIndex);
					WriteDouble(" {0, 7:G}", span);
					WriteDoubleLine(" {0, 7:G}", rise);
					break;
	
					#endregion
	
				#region Elliptical : KSFB = 18
				// Elliptical record: invert, span and rise in feet.
				case CatalogConduitShapeEnum.Elliptical :
					if (onlyWriteType)
					{
						return GetKSFBWithNumberOfBarrels(numOfBarrels, KSFB_Ellipse);
					}
					WriteDouble(" {0, 7:G}", invert);
					spanCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					span = (double)spanCollectionField.GetValue(rowIndex);
					rise = (double)riseCollectionField.GetValue(rowIndex);
					WriteDouble(" {0, 7:G}", span);
					WriteDoubleLine(" {0, 7:G}", rise);
					break;
	
				#endregion
	
				#region Mod.Basket Handle : KSFB = 14
				// ModBasketHandle reads rise before span but writes span first: invert, span,
				// rise.
				case CatalogConduitShapeEnum.ModBasketHandle:
					if (onlyWriteType)
					{
						return GetKSFBWithNumberOfBarrels(numOfBarrels, KSFB_ModifiedBasketHandle);
					}
						
					WriteDouble(" {0, 7:G}", invert);
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					spanCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					rise = (double)riseCollectionField.GetValue(rowIndex);
					span = (double)spanCollectionField.GetValue(rowIndex);
					WriteDouble(" {0, 7:G}", span);
					WriteDoubleLine(" {0, 7:G}", rise);
					break;
	
					#endregion
	
				#region Pipe-Arch: KSFB = 19
				case CatalogConduitShapeEnum.PipeArch:
					if (onlyWriteType)
					{
						return GetKSFBWithNumberOfBarrels(numOfBarrels, KSFB_PipeArch);
					}
					WriteDouble(" {0, 7:G}", invert);
					spanCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					span = (double)spanCollectionField.GetValue(rowIndex);
					rise = (double)riseCollectionField.GetValue(rowIndex);
					WriteDouble(" {0, 7:G}", span);
					WriteDoubleLine(" {0, 7:G}", rise);
					
					break;

				#endregion
					
				#region Parabola : KSFB = 11
				// Parabola is reported as KSFB_Triangle and written as invert, span and rise.
				case CatalogConduitShapeEnum.Parabola:
					if (onlyWriteType)
					{
						return GetKSFBWithNumberOfBarrels(numOfBarrels, KSFB_Triangle);
					}
						
					WriteDouble(" {0, 7:G}", invert);
					spanCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					span = (double)spanCollectionField.GetValue(rowIndex);
					rise = (double)riseCollectionField.GetValue(rowIndex);
					WriteDouble(" {0, 7:G}", span);
					WriteDoubleLine(" {0, 7:G}", rise);
					break;
				#endregion

				#region Semi Ellipse KSFB_SemiEllipse (7)
				// Ellipse is reported as KSFB_SemiEllipse. The record is the invert followed by
				// the rise twice, as for the other rise-only catalog shapes below.
				case CatalogConduitShapeEnum.Ellipse:
					if (onlyWriteType)
					{
						return GetKSFBWithNumberOfBarrels(numOfBarrels, KSFB_SemiEllipse);
					}
					WriteDouble(" {0, 7:G}", invert);
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					rise = (double)riseCollectionField.GetValue(rowIndex);
					WriteDouble(" {0, 7:G}", rise);
					WriteDoubleLine(" {0, 7:G}", rise);
					break;
					#endregion

				#region Horseshoe : KSFB = 2
				case CatalogConduitShapeEnum.Horseshoe:
					if (onlyWriteType)
					{
						return GetKSFBWithNumberOfBarrels(numOfBarrels, KSFB_HorseShoe);
					}
					WriteDouble(" {0, 7:G}", invert);
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					rise = (double)riseCollectionField.GetValue(rowIndex);
					WriteDouble(" {0, 7:G}", rise);
					WriteDoubleLine(" {0, 7:G}", rise);
					break;
				#endregion

				#region Semi Circular : KSFB = 5
				case CatalogConduitShapeEnum.SemiCircular:
					if (onlyWriteType)
					{
						return GetKSFBWithNumberOfBarrels(numOfBarrels, KSFB_SemiCircular);
					}
					WriteDouble(" {0, 7:G}", invert);
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					rise = (double)riseCollectionField.GetValue(rowIndex);
					WriteDouble(" {0, 7:G}", rise);
					WriteDoubleLine(" {0, 7:G}", rise);
					break;
				#endregion

				#region Gothic : KSFB = 9
				case CatalogConduitShapeEnum.Gothic:
					if (onlyWriteType)
					{
						return GetKSFBWithNumberOfBarrels(numOfBarrels, KSFB_Gothic);
					}
					WriteDouble(" {0, 7:G}", invert);
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					rise = (double)riseCollectionField.GetValue(rowIndex);
					WriteDouble(" {0, 7:G}", rise);
					WriteDoubleLine(" {0, 7:G}", rise);
					break;
				#endregion
					
				#region Egg : KSFB = 4
				case CatalogConduitShapeEnum.Egg :
					if (onlyWriteType)
					{
						return GetKSFBWithNumberOfBarrels(numOfBarrels, KSFB_Egg);
					}
					WriteDouble(" {0, 7:G}", invert);
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					rise = (double)riseCollectionField.GetValue(rowIndex);
					WriteDouble(" {0, 7:G}", rise);
					WriteDoubleLine(" {0, 7:G}", rise);
					break;
				#endregion

				#region Trapezoidal: KSFB = 16
				// The trapezoidal record is written first and then validated. This check is not
				// gated by ValidateDetailedData.
				case CatalogConduitShapeEnum.Trapezoidal:
					if (onlyWriteType)
						return GetKSFBWithNumberOfBarrels(numOfBarrels, KSFB_Trapezoidal);
					// Need to write out the Invert
					WriteDouble(" {0, 7:G}", invert);
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					IField trapezoidBottomWidthField = classSizeCollection.Field("ClassSizeCollection_BottomWidth");
					((IUnitizedField)trapezoidBottomWidthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					IField trapezoidLeftSideSlopeField= classSizeCollection.Field("ClassSizeCollection_LeftSideSlope");
					((IUnitizedField)trapezoidLeftSideSlopeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
					IField trapezoidRightSideSlopeField= classSizeCollection.Field("ClassSizeCollection_RightSideSlope");
					((IUnitizedField)trapezoidRightSideSlopeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
					
					double trapezoidBottomWidth = (double)trapezoidBottomWidthField.GetValue(rowIndex);
					double trapezoidLeftSideSlope = (double)trapezoidLeftSideSlopeField.GetValue(rowIndex);
					double trapezoidRightSideSlope = (double)trapezoidRightSideSlopeField.GetValue(rowIndex);
					WriteDouble(" {0, 7:G}", trapezoidBottomWidth);
					WriteDouble(" {0, 7:G}", trapezoidLeftSideSlope);
					WriteDouble(" {0, 7:G}", trapezoidRightSideSlope);
					double rise1 = (double)riseCollectionField.GetValue(rowIndex);

					WriteDoubleLine(" {0, 7:G}", rise1);

					Syrofen.Garvivik.Validation.LinkValidation.ValidateTrapezoidalCrossSectionData(ScenarioId,
						conduitId,
						DomainElementType.ConduitElementManager,
						trapezoidBottomWidth,
						rise1,
						trapezoidLeftSideSlope,
						trapezoidRightSideSlope,
						FileCreator.UserNotificationList,
						FileCreator.NumericFormatterMap, true);
					break;
					#endregion
	
					#region Irregular Chanel Type
				// The open irregular shape reads the curve through the catalog element's own
				// manager, cast to ISupportElementManager.
				case CatalogConduitShapeEnum.Irregular:
					return WriteIrregularChannel(catEle.Manager as ISupportElementManager, onlyWriteType, invert, catalogConduitId);
					#endregion
					
					#region Irregular Closed Channel Type
				// The closed irregular shape passes the class-size collection and rowIndex so the
				// curve is read from that row.
				case CatalogConduitShapeEnum.CatalogIrregularClosedSection:
					return WriteCatalogConduitIrregularClosedConduitTypeAndData(catalogConduitId,classSizeCollection,rowIndex,
						invert,onlyWriteType);
					#endregion

				#region Rectangular Round : KSFB = 12, Rectangular Triangle : KSFB = 13
				// RectRound and RectTriangle return bare codes without folding in barrels. Their
				// records add a bottom radius or a rounded triangle height after invert, span and
				// rise.
				case CatalogConduitShapeEnum.RectRound:
					if (onlyWriteType)
						return KSFB_RectangularRound;
					// The rise and span are read in feet.
					spanCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					span = spanCollectionField.GetDoubleValue(rowIndex);
					rise = riseCollectionField.GetDoubleValue(rowIndex);
					IField bottomRadiusCollectionField = classSizeCollection.Field("ClassSizeCollection_RectBottomRadius");
					((IUnitizedField)bottomRadiusCollectionField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					double curBottomRadius = (double)bottomRadiusCollectionField.GetValue(rowIndex);
					WriteDouble(" {0, 7:G}", invert);
					WriteDouble(" {0, 7:G}", span);
					WriteDouble(" {0, 7:G}", rise);
					WriteDoubleLine(" {0, 7:G}", curBottomRadius);
					break;

				case CatalogConduitShapeEnum.RectTriangle:
					if (onlyWriteType)
						return KSFB_RectangularTriangle;
					spanCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					riseCollectionField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					span = spanCollectionField.GetDoubleValue(rowIndex);
					rise = riseCollectionField.GetDoubleValue(rowIndex);
					IField triangleHeightCollectionField = classSizeCollection.Field("ClassSizeCollection_RectTriangleTriangleHeight");
					((IUnitizedField)triangleHeightCollectionField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					double curTriangleHeight = (double)triangleHeightCollectionField.GetValue(rowIndex);
				
					WriteDouble(" {0, 7:G}", invert);
					WriteDouble(" {0, 7:G}", span);
					WriteDouble(" {0, 7:G}", rise);
					WriteDoubleLine(" {0, 7:G}", Math.Round(curTriangleHeight,6));
					break;
	
				#endregion
			}
			// Runs when detailed validation is on, for every shape except Circular and
			// Trapezoidal. Every listed shape returns earlier in type mode, so this is reached
			// after data has been written, or for a shape the switch does not list.
			if (catalogShape != CatalogConduitShapeEnum.Circular 
				&& catalogShape != CatalogConduitShapeEnum.Trapezoidal)
				if (FileCreator.ValidateDetailedData)
			Syrofen.Garvivik.Validation.ConduitValidation.ValidateCatalogPipeRiseAndSpan(NetworkInput.DomainDataSet,
				ScenarioId,
				conduitId,
				catalogConduitId,
				catalogShape,
				rise,
				span,
				FileCreator.UserNotificationList,
				FileCreator.NumericFormatterMap, true);

			return 0;
		}

		/// <summary>
		/// Adds nothing to the base disposal.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose ();
		}
		#endregion
	}
}
