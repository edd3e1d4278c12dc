/*
 * Writes the node section of the hydraulic input file: a block for each selected manhole, catch
 * basin, pond, wet well, headwall or other node. CreateInput walks the network parser's branches
 * and loops and picks the nodes. For each node it writes a header row and then a LAD row through
 * the abstract WriteLADData, which subclasses supply using the protected per-type LAD writers
 * here. Next come the MHSO/MHSW/MHOR/MHUW/MHDG row, then inlet curves, surface storage curves and
 * a pond infiltration row where they apply. All output goes to the shared StreamWriter SW, so the
 * write order is the file order. Lookup maps, domain fields and volume calculators are created
 * lazily on first use and reused for the rest of the run.
 */
#region using directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Garvivik.Validation;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.LicensingFacade;
using Syrofen.Framework;
#endregion

namespace Syrofen.Calculations.Dynamic.InputCreator
{
   /// <summary>
   /// <see cref="InputCreatorBase"/> derived class providing common creator
   /// support for Node input creators.
   /// </summary>
   /// <remarks>
   /// Node input creator members should follow the same member name as it would appear
   /// within the final EXTRAN 5 input file.  This will help with consistency when
   /// finding and changing code related to input file creation.  An example 
   /// WriteXXX name is <see cref="WriteLADData"/> madatory to this class's implmentation.
   /// </remarks>
   public abstract class NodeInputCreatorBase : InputCreatorBase
   {
      #region Base class method overrides.

      /// <inheritdoc/>
      public override void CreateInput()
      {
         // The whole node section comes from this one traversal; the order in which nodes are
         // visited is the order their blocks appear in the file.
         this.InputManholeCatchbasinPondData();
      }
      #endregion

      #region protected members

      /// <summary>
      /// Checks whether the data of a single node needs to be written.
      /// </summary>
      protected abstract bool CheckIfNeedWriteNodeData(int nodeId);

      /// <summary>
      /// Writes single NodeID specific file data.
      /// </summary>
      protected abstract void WriteLADData(int nodeId, DomainElementType nodeType);
      #endregion

      #region constructors

      /// <summary>Default constructor.</summary>
      /// <param name="fileCreator"><see cref="FileCreatorBase"/>.</param>
      /// <param name="inputData"><see cref="InputData"/>.</param>
      /// <param name="networkInput"><see cref="DomainNetworkElementInput"/>.</param>
      /// <param name="supportInput"><see cref="SupportElementElementInput"/>.</param>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="sw">Output <see cref="StreamWriter"/>.</param>
      /// <param name="networkParser"><see cref="IHFLDNetworkParser"/>.</param>
      /// <param name="license"><see cref="License"/>.</param>
      public NodeInputCreatorBase(FileCreatorBase fileCreator,
          InputData inputData,
          DomainNetworkElementInput networkInput,
          SupportElementElementInput supportInput,
          int scenarioId,
          StreamWriter sw,
          IHFLDNetworkParser networkParser,
          License license)
         : base(fileCreator, inputData, networkInput, supportInput, scenarioId, sw, networkParser, license)
      {
      }
      #endregion

      #region private members
      /// <summary>
      /// The LAD identifier for infinite storage.
      /// </summary>
      private const int LADInfiniteStorage = 1;
      /// <summary>
      /// The LAD identifier for surface elevation-area curve.
      /// </summary>
      private const int LADSurfaceElevAreaCurve = 2;

      /// <summary>
      /// The LAD identifier for pond elevation-area curve.
      /// </summary>
      private const int LADPondElevationAreaCurve = 4;

      /// <summary>
      /// The LAD identifier for volume function types.
      /// </summary>
      private const int LADVolumeFunctionType = 5;

      /// <summary>
      /// The LAD identifier for pond elevation-volume curve.
      /// </summary>
      private const int LADPondElevationVolumeCurve = 6;

      /// <summary>
      /// The LAD identifier for no storage.
      /// </summary>
      private const int LADNoStorage = 11;

      /// <summary>
      /// Conduit ID to flag telling whether a user-entered bend angle applies; filled once from the
      /// conduit field on first access through HasUserDefinedBendAngleMap.
      /// </summary>
      private IDictionary m_hasUserDefinedBendAngleMap = null;
      /// <summary>
      /// Conduit ID to user-entered bend angle, read in degrees; filled lazily by
      /// UserDefinedBendAngleMap and used only when the matching flag above is true.
      /// </summary>
      private IDictionary m_userDefinedBendAngleMap = null;
      /// <summary>
      /// Cached conduit geometry field used to read each conduit's polyline points when a bend
      /// angle has to be computed from geometry.
      /// </summary>
      private IField m_conduitGeometryField = null;


      /// <summary>
      /// Node ID to branch index, built together with the loop map by CreateNodeBrancheAndLoopMaps
      /// the first time either map is read.
      /// </summary>
      private IDictionary<int, int> m_nodeIdBranchIndexMap = null;
      /// <summary>
      /// Node ID to loop index, holding only interior loop nodes; it is consulted only when a node
      /// is not found in the branch map.
      /// </summary>
      private IDictionary<int, int> m_nodeIdLoopBranchIndexMap = null;

      /// <summary>
      /// The HEC-22 mehod value
      /// </summary>
      private const int HEC22Loss = -100;

      /// <summary>
      /// Threshold a coefficient must reach to count as nonzero in the exit/entrance headloss
      /// encoding, so tiny round-off values do not produce an encoded value.
      /// </summary>
      private const double SmallValue = 0.00001;

      /// <summary>
      /// Writes manhole, catchbasin and pond data to input file.
      /// </summary>
      private void InputManholeCatchbasinPondData()
      {
         // Branch index i and node position j are passed down only to label the header row of each
         // node block, as J = i + 1 and MH = j + 1.
         int numberBranchs = NetworkParser.NumberOfBranches;

         for (int i = 0; i < numberBranchs; i++)
         {
            IHBranch branch = NetworkParser.GetBranch(i);

            // A single-storage-node branch contributes only its one storage node, written with MH
            // = 1.
            if (branch.IsSingleStorageNodeBranch)
            {
               int nodeId = branch.GetNodeID(0);
               WriteSingleManholeOrCatchBasinOrPondData(nodeId, i, 0);
            }
            else 
            {
               // The last node of an ordinary branch is skipped. For a branch of four nodes only
               // positions 0, 1 and 2 are written, as MH 1, 2 and 3.
               for (int j = 0; j < branch.NumberOfNodes - 1; j++)
               {
                  int nodeId = branch.GetNodeID(j);
                  WriteSingleManholeOrCatchBasinOrPondData(nodeId, i, j);
               }
               // A storage outlet branch also writes its last node, so that storage node still
               // gets its block.
               if (branch.IsStorageOutletBranch)
               {
                  int nodeId = branch.GetNodeID(branch.NumberOfNodes - 1);
                  WriteSingleManholeOrCatchBasinOrPondData(nodeId, i, branch.NumberOfNodes - 1);
               }
            }
         }
         // Loops are written after all branches, and the loop index is passed in the same slot as
         // a branch index, so header J numbers restart for loops.
         int numberLoops = NetworkParser.NumberOfLoops;
         for (int i = 0; i < numberLoops; i++)
         {
            IHBranch loop = NetworkParser.GetLoop(i);

            // Starting at 1 and stopping before the last node skips both loop end nodes, so only
            // interior loop nodes are written here.
            for (int j = 1; j < loop.NumberOfNodes - 1; j++)
            {
               int nodeId = loop.GetNodeID(j);
               WriteSingleManholeOrCatchBasinOrPondData(nodeId, i, j);
            }
         }
      }

      /// <summary>
      /// Writes the complete block for one node. The MHSO call must come before MHSW because MHSO
      /// leaves its row open for the MHSW columns, and the inlet and surface storage writers
      /// consume the curves that those two calls return.
      /// </summary>
      private void WriteSingleManholeOrCatchBasinOrPondData(int nodeId, int i, int j)
      {
         // The domain type chosen here drives every later branch in this method, including which
         // MHSW writer runs and whether inlet, storage and infiltration data are written.
         DomainElementType nodeType = InputData.GetDomainElementType(nodeId);
         
         //Check headwall and non-headwall
         if (nodeType == DomainElementType.Headwall)
         {
            // A headwall's cross-section flag is read straight from the headwall element manager
            // because it decides how the node is classified below.
            IField hasCrossSectionField = InputData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
            bool hasCrossSection = (bool)hasCrossSectionField.GetValue(nodeId);
            if (hasCrossSection)
            {
               // A headwall with a cross section is written as a cross-section node. Its MHSW
               // column then becomes 0 and no surface storage rows follow, and WriteLADData
               // receives the substituted type.
               nodeType = DomainElementType.CrossSectionNodeElementManager;
            }
         }
         

         // The subclass decides per node whether a block is written at all; when it returns false,
         // nothing for this node reaches the file.
         if (CheckIfNeedWriteNodeData(nodeId))
         {
            // Header line for the LAD row. It carries the one-based branch or loop number and node
            // position, so branch index 2 and node position 0 print as J = 3 /MH = 1.
            this.SW.WriteLine("       LAD    Invert    Length    Ground  Diameter      Bolt     E-COE (J = {0} /MH = {1})", i + 1, j + 1);
            WriteLADData(nodeId, nodeType);
            
            //Area/Voluem defined by MH,CB and ST surface storage data
            double[] capturedFlows;
            double[] totalFlows;
            // Writes the MHSO value without ending the line. For catch basins it also returns the
            // captured and total flow curves needed by the inlet writer below.
            WriteMHSOData(nodeId, nodeType, out capturedFlows, out totalFlows);

            //Area/Voluem defined by MH,CB, POND and WELL variable storage data
            double[] storageElevations;
            double[] storageAreasOrVolumes;
            // Completes the row started by MHSO with the MHSW, MHOR, MHUW and MHDG columns, and
            // returns the elevation and area or volume curve whose point count went into MHSW.
            WriteMHSWData(nodeId, nodeType, out storageElevations, out storageAreasOrVolumes);
            
            //Inlet Data
            if (nodeType == DomainElementType.CatchBasinElementManager)
            {
               // Uses the curves returned by MHSO so the inlet rows match the count already
               // written in the MHSO column.
               WriteCatchbasinInletData(nodeId, capturedFlows, totalFlows);
            }
            //Write node surface storage data (elevation versus area/volume data)
            WriteNodeSurfaceStorageData(nodeId, nodeType, storageElevations, storageAreasOrVolumes);
            // For ponds the MHUW column already carried only the infiltration method code; this
            // second call writes the matching infiltration value on its own line.
            if (nodeType == DomainElementType.PondElementManager)
               WritePondMHUW(nodeId, false);
         }
      }

      #region LAD

      /// <summary>
      /// Writes the LAD table data for manholes.
      /// </summary>
      protected void WriteManholeLAD(int nodeId)
      {
         // Row layout: LAD code, invert, length, rim, chamber value in the Diameter column, bolted
         // flag, and the encoded headloss, which ends the line.
         switch (NetworkInput.GravityStructureInput().SurfaceStorageType(nodeId))
         {
            case SurfaceStorageTypeEnum.Infinite:
               // The LAD code picks the storage form. Constant-area and depth-area storage use the
               // elevation-area curve whose points are written later. Any other storage type
               // writes no LAD code, and the rest of the row shifts left.
               this.SW.Write(" {0, 9:G}", LADInfiniteStorage);
               break;

            // A manhole with no surface storage gets the no-storage code; MHSW then writes 0 and
            // no storage curve follows.
            case SurfaceStorageTypeEnum.NoStorageType:
               this.SW.Write(" {0, 9:G}", LADNoStorage);
               break;

            // Both surface storage shapes use the elevation-area curve code, and the curve points
            // are written later by WriteNodeSurfaceStorageData.
            case SurfaceStorageTypeEnum.SurfaceConstantAreaType:
            case SurfaceStorageTypeEnum.SurfaceDepthAreaType:
               this.SW.Write(" {0, 9:G}", LADSurfaceElevAreaCurve);
               break;
         }

         // The invert elevation is kept in a local because it is both written and passed to the
         // elevation validation at the end.
         double invertElevation = NetworkInput.GravityNodeInput().Physical_InvertElevation(nodeId);
         this.WriteDouble(" {0, 9:G}", invertElevation);

         double defaultLengthAngle, defaultManholeChambers;
         // One call returns both the length and the chamber value; they are written in separate
         // columns with the rim elevation between them.
         this.InputData.GetMaholeCatchBasinNodeLength(nodeId, out defaultLengthAngle, out defaultManholeChambers);

         this.WriteDouble(" {0, 9:G}", defaultLengthAngle);

         // Rim elevation is passed twice to the validation below, in two argument positions of
         // ValidateElevations.
         double rimElevation = this.InputData.GetManholeOrCatchbasinRimElevation(nodeId);

         this.WriteDouble(" {0, 9:G}", rimElevation);
         
         this.WriteDouble(" {0, 9:G}", defaultManholeChambers);

         // Bolted manholes write 1 and others 0; catch basins and headwalls always write 0 in this
         // column.
         this.SW.Write(" {0, 9:G}", NetworkInput.ManholeElementInput().Physical_IsBolted(nodeId) ? 1 : 0);
         
         // The manhole flag is true here, but GetManholeCatchbasinHeadLoss does not read it, so
         // manholes and catch basins share the same headloss encoding.
         this.WriteDoubleLine(" {0, 9:G}", this.GetManholeCatchbasinHeadLoss(nodeId, true));
         // Elevation validation runs only after the whole row has been written and only when
         // detailed validation is on; it reports through the notification list rather than
         // stopping the write.
         if (FileCreator.ValidateDetailedData)
            ManholeCatchbasinPhysicalValidation.ValidateElevations(ScenarioId, nodeId, invertElevation, rimElevation, rimElevation,ManholeCatchbasinTypeEnum.Manhole, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

      }

      /// <summary>
      /// Writes the LAD table data for headwalls.
      /// </summary>
      protected void WriteHeadwallLAD(int nodeId)
      {
         // Headwalls are read through raw domain fields because they do not go through the gravity
         // node input used for manholes.
         IDomainElementManager headwallManager = NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
         // Headwalls always write the no-storage code, which matches WriteHeadwallMHSW writing an
         // MHSW count of 0.
         this.SW.Write(" {0, 9:G}", LADNoStorage);
         double invertElevation = ((IUnitizedField) headwallManager.DomainElementField("Physical_InvertElevation", "Physical")).GetDoubleValue(nodeId);
         this.WriteDouble(" {0, 9:G}", invertElevation);

         // Headwalls have no length, chamber or headloss data of their own, so fixed values fill
         // those columns: 5.0 for length and chambers and 0.0 for the headloss coefficient.
         double manholeLength = 5.0;
         double manholeChembers = 5.0;
         double headlossCoefficient = 0.0;
         this.WriteDouble(" {0, 9:G}", manholeLength);

         double rimElevation = ((IUnitizedField)headwallManager.DomainElementField("Physical_GroundElevation", "Physical")).GetDoubleValue(nodeId);
         this.WriteDouble(" {0, 9:G}", rimElevation);

         this.WriteDouble(" {0, 9:G}", manholeChembers);

         // The bolted column is always 0 for headwalls.
         this.SW.Write(" {0, 9:G}", 0);

         this.WriteDoubleLine(" {0, 9:G}", headlossCoefficient);
         if (FileCreator.ValidateDetailedData)
            ManholeCatchbasinPhysicalValidation.ValidateElevations(ScenarioId, nodeId, invertElevation, rimElevation, rimElevation, ManholeCatchbasinTypeEnum.Manhole, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);
      }

      /// <summary>
      /// Writes the LAD table data for catchbasins.
      /// </summary>
      protected void WriteCatchbasinLAD(int nodeId)
      {
         // Catch basins use the same LAD code mapping as manholes, so the MHSW and storage curve
         // rules for both types stay in step.
         switch (NetworkInput.GravityStructureInput().SurfaceStorageType(nodeId))
         {
            case SurfaceStorageTypeEnum.Infinite:
               this.SW.Write(" {0, 9:G}", LADInfiniteStorage);
               break;

            case SurfaceStorageTypeEnum.NoStorageType:
               this.SW.Write(" {0, 9:G}", LADNoStorage);
               break;

            case SurfaceStorageTypeEnum.SurfaceConstantAreaType:
            case SurfaceStorageTypeEnum.SurfaceDepthAreaType:
               this.SW.Write(" {0, 9:G}", LADSurfaceElevAreaCurve);
               break;
         }

         double invertElevation = NetworkInput.GravityNodeInput().Physical_InvertElevation(nodeId);

         this.WriteDouble(" {0, 9:G}", invertElevation);

         double defaultLengthAngle, defaultManholeChambers;
         this.InputData.GetMaholeCatchBasinNodeLength(nodeId, out defaultLengthAngle, out defaultManholeChambers);

         this.WriteDouble(" {0, 9:G}", defaultLengthAngle);

         double rimElevation = this.InputData.GetManholeOrCatchbasinRimElevation(nodeId);

         this.WriteDouble(" {0, 9:G}", rimElevation);

         this.WriteDouble(" {0, 9:G}", defaultManholeChambers);

         // Catch basins are never written as bolted.
         this.SW.Write(" {0, 9:G}", 0);

         // Same headloss encoding as manholes; the false flag has no effect on the value returned.
         this.WriteDoubleLine(" {0, 9:G}", this.GetManholeCatchbasinHeadLoss(nodeId, false));
         if(FileCreator.ValidateDetailedData)
            ManholeCatchbasinPhysicalValidation.ValidateElevations(ScenarioId, nodeId, invertElevation, rimElevation, rimElevation,ManholeCatchbasinTypeEnum.Catchbasin, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);
      }

      /// <summary>
      /// Gets manhole/catchbasin headloss.
      /// </summary>
      /// <param name="manholeCatchbasinId">Manhole/catchbasin Id.</param>
      /// <param name="isManhole">If true, manhole.  If false, catchbasin.</param>
      /// <returns>The manhole/catchbasin headloss.</returns>
      protected double GetManholeCatchbasinHeadLoss(int manholeCatchbasinId, bool isManhole)
      {
         // Encodes every headloss method into the single E-COE number, using sign and magnitude to
         // tell methods apart. Absolute losses come back negative, standard coefficients as plain
         // non-negative values, bend angles at -100 or below, and exit/entrance pairs as packed
         // integers.
         switch (NetworkInput.GravityStructureInput().HeadlossMethod(manholeCatchbasinId))
         {
            // An absolute headloss of 0.3 is returned as -0.3, so its negative sign marks it as an
            // absolute loss rather than a coefficient.
            case HeadlossMethodTypeEnum.AbsoluteHeadlossTypeType:
               double absoluteHeadLoss = NetworkInput.GravityStructureInput().AbsoluteType_AbsoluteHeadloss(manholeCatchbasinId);
               if (FileCreator.ValidateDetailedData)
                  ManholeCatchbasinPhysicalValidation.ValidateAbsoluteHeadLoss(ScenarioId, manholeCatchbasinId, absoluteHeadLoss, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);
               // A negative absolute headloss is written as 0 after validation has reported it,
               // instead of flipping to a positive value that would read as a coefficient.
               if (absoluteHeadLoss < 0)
                  return 0d;
               return -1 * absoluteHeadLoss;
            case HeadlossMethodTypeEnum.StandardHeadlossType:
               // A standard coefficient is written as entered, so 0.5 stays 0.5; only negative
               // values are replaced.
               double headlossCoefficient = NetworkInput.GravityStructureInput().StandardType_StandardHeadlossCoefficient(manholeCatchbasinId);
               if (FileCreator.ValidateDetailedData)
                  ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient(ScenarioId, manholeCatchbasinId, headlossCoefficient, FileCreator.UserNotificationList, true);
               // Negative coefficients are reported by validation when it is on, and are always
               // written as 0.
               if (headlossCoefficient < 0)
                  return 0d;
               return headlossCoefficient;

            // Bend angle results are -100 minus the angle in degrees, or -100 itself for the
            // fallback cases, so they never overlap a non-negative coefficient.
            case HeadlossMethodTypeEnum.BendAngle:
               return GetManholeDownstreamBendAngle(manholeCatchbasinId);

            // Both the upstream and downstream coefficients are read and, when detailed validation
            // is on, validated separately before being packed into one number.
            case HeadlossMethodTypeEnum.ExitEntranceHeadlossCoefficients:
               double upstreamHeadlossCoefficient = NetworkInput.GravityStructureInput().GenericType_UpstreamHeadlossCoefficient(manholeCatchbasinId);
               double downstreamHeadlossCoefficient = NetworkInput.GravityStructureInput().GenericType_DownstreamHeadlossCoefficient(manholeCatchbasinId);
               if (FileCreator.ValidateDetailedData)
               {
                 ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient(ScenarioId, manholeCatchbasinId, upstreamHeadlossCoefficient, FileCreator.UserNotificationList, true);
                 ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient(ScenarioId, manholeCatchbasinId, downstreamHeadlossCoefficient, FileCreator.UserNotificationList, true);
               }
               // Both coefficients must be non-negative within a tiny tolerance, and at least one
               // must reach SmallValue; otherwise 0 is written. With 0 and 0, or with -0.2 and
               // 0.5, the result is 0.
               if (upstreamHeadlossCoefficient >= -0.00001 &&
                   downstreamHeadlossCoefficient >= -0.00001 &&
                   (upstreamHeadlossCoefficient >= SmallValue ||
                   downstreamHeadlossCoefficient >= SmallValue))
               {
                  // The coefficients are scaled by 100 and truncated toward zero, so only two
                  // decimals survive: 0.257 becomes 25.
                  int b = (int)(downstreamHeadlossCoefficient * 100);
                  int a = (int)(upstreamHeadlossCoefficient * 100);
                  // The downstream value is packed into the thousands and the upstream value into
                  // the units. Upstream 0.5 and downstream 0.25 give a = 50, b = 25, so 25 * 1000
                  // + 50 = 25050.
                  return b * 1000 + a;
               }
               // Inputs that fail the check above fall back to 0.
               return 0d;
            default:
               break;
         }
         // Any headloss method not listed in the switch writes 0 as its headloss.
         return 0;
      }
      #endregion
     
      /// <summary>
      /// Gets the bend angle for a manhole.
      /// </summary>
      /// <param name="nodeId">The node ID.</param>
      /// <returns></returns>
      private double GetManholeDownstreamBendAngle(int nodeId)
      {
         //First get the conduit
         int nodeIndex = NetworkParser.GetNodeIndexInBranch(nodeId);

         //if the node is not in the middle of a conduit, return -100 as the legacy logic
         if (nodeIndex == 1)
         {
            // The same -100 marker used by the bend-angle encoding is returned with a zero angle,
            // so the node gets the base value with no bend added.
            return HEC22Loss;
         }
         // The node's containing branch is found through the branch map first and the loop map
         // second; the first map access builds both maps.
         IHBranch branch;

         // A node can lie in several branches. The map prefers a branch where the node is not the
         // last node, which is where its downstream conduit starts.
         if (NodeIdBranchIndexMap.ContainsKey(nodeId))
         {
            int index = NodeIdBranchIndexMap[nodeId];
            branch = NetworkParser.GetBranch(index);

         }
         else if (NodeIdLoopBranchIndexMap.ContainsKey(nodeId))
         {
            int index = NodeIdLoopBranchIndexMap[nodeId];
            branch = NetworkParser.GetLoop(index);
         }
         else
         {
            // A node in neither map has no branch to take conduits from, so it gets the -100
            // marker.
            return HEC22Loss;
         }
         

         // A one-node branch has no conduits before or after the node.
         if (branch.NumberOfNodes == 1)
         {
            return HEC22Loss;
         }

         // When the node position equals the branch's node count, there is no downstream edge at
         // nodeIndex - 1 to use.
         if (nodeIndex == branch.NumberOfNodes)
         {
            return HEC22Loss;
         }
         // The downstream conduit is the edge at nodeIndex - 1; the upstream conduit used below is
         // the edge at nodeIndex - 2.
         int downstreamConduitId = branch.GetEdgeID(nodeIndex - 1);           

         // Only real conduits carry bend data and geometry; any other downstream edge type returns
         // -100.
         if (NetworkInput.DomainDataSet.DomainElementTypeID(downstreamConduitId) == (int)DomainElementType.ConduitElementManager)
         {
            
            // The flag and angle dictionaries are keyed by conduit ID and loaded once for all
            // conduits, so repeated nodes cost one dictionary lookup.
            if ((bool)HasUserDefinedBendAngleMap[downstreamConduitId])
            {
               double bendAngle = (double) UserDefinedBendAngleMap[downstreamConduitId];
               // User angles are clamped to 0 through 90 degrees. An entry of 120 is written as
               // -190, and an entry of -5 as -100.
               if (bendAngle > 90)
               {
                  bendAngle = 90;
               }
               else if (bendAngle < 0)
               {
                  bendAngle = 0;
               }
               return -100.0f - bendAngle;
            }
            else//calculate the bend angle
            {
               //Get upstream geometry
               int upstreamConduitId = branch.GetEdgeID(nodeIndex - 2);
               // The upstream conduit's polyline supplies the two points nearest the node, which
               // give the direction of flow arriving at the node.
               GeometryPoint[] upstreamGeometries = (GeometryPoint[])ConduitGeometryField.GetValue(upstreamConduitId);
               int numberOfPoints = upstreamGeometries.Length;
               double upX1, upY1, upX2, upY2;
               GeometryPoint upPt1, upPt2;
               // When the parser direction matches the drawn direction, the node end is the last
               // vertex; otherwise it is the first. upPt1 is the node-end point and upPt2 its
               // neighbour.
               if (NetworkParser.GetParserDirectionSameAsUI(upstreamConduitId))
               {
                  upPt1 = upstreamGeometries[numberOfPoints - 1];
                  upPt2 = upstreamGeometries[numberOfPoints - 2];
               }
               else
               {
                  upPt1 = upstreamGeometries[0];
                  upPt2 = upstreamGeometries[1];
               }
               upX1 = upPt1.X;
               upY1 = upPt1.Y;
               upX2 = upPt2.X;
               upY2 = upPt2.Y;

               //Downstream geometry
               GeometryPoint[] downstreamGeometries = (GeometryPoint[])ConduitGeometryField.GetValue(downstreamConduitId);
               numberOfPoints = downstreamGeometries.Length;
               double downX1, downY1;
               GeometryPoint downStreamPt;
               // The downstream conduit's second vertex from its node end gives the direction of
               // flow leaving the node; the node itself is taken as upPt1.
               if (NetworkParser.GetParserDirectionSameAsUI(downstreamConduitId))
               {
                  downStreamPt = downstreamGeometries[1];
               }
               else
               {
                  downStreamPt = downstreamGeometries[numberOfPoints - 2];
               }
               downX1 = downStreamPt.X;
               downY1 = downStreamPt.Y;

               // Incoming vector runs from the upstream neighbour to the node, and outgoing vector
               // from the node to the next downstream vertex.
               double upMinusNodeX = upX1 - upX2;
               double upMinusNodeY = upY1 - upY2;
               double downMinusNodeX = downX1 - upX1;
               double downMinusNodeY = downY1 - upY1;
               double lengthUp = Math.Sqrt(upMinusNodeX * upMinusNodeX + upMinusNodeY * upMinusNodeY);
               double lengthDown = Math.Sqrt(downMinusNodeX * downMinusNodeX + downMinusNodeY * downMinusNodeY);
               // The normalized dot product is the cosine of the deflection. For upstream points
               // (0,0) to (10,0) and downstream point (10,5), the vectors are (10,0) and (0,5), so
               // the dot product is 0.
               double dotProduct = (upMinusNodeX * downMinusNodeX + upMinusNodeY * downMinusNodeY) / (lengthUp * lengthDown);
               double radians = Math.Acos(dotProduct); 
               // Acos returns NaN when the cosine falls just outside -1 to 1 through round-off, or
               // when a zero-length segment makes the division 0/0; the angle is then taken as 0,
               // which gives the straight-through value.
               if (double.IsNaN(radians))
               {
                  radians = 0;
               }
               // Multiplying by 360 / 2 / pi converts radians to degrees, so the right-angle
               // example becomes 90 degrees.
               double degreesAngle = radians * 360 / 2 / Math.PI;
               // The example gives -100 - 90 = -190; a straight run gives angle 0 and -100.
               return -100.0 - degreesAngle;
            }
         }
         else
         {
            // A non-conduit downstream edge returns -100, the same value as HEC22Loss.
            return -100.0;
         }
      }

      /// <summary>
      /// Create node and branch maps
      /// </summary>
      private void CreateNodeBrancheAndLoopMaps()
      {
         int numbetNodes = NetworkParser.NumberOfNodes;
         // The branch map is sized to the parser's node count because each node gets at most one
         // entry.
         m_nodeIdBranchIndexMap = new Dictionary<int, int>(numbetNodes);
         int numberBranches = NetworkParser.NumberOfBranches;
         for (int i = 0; i < numberBranches; i++)
         {
            IHBranch branch = NetworkParser.GetBranch(i);
            int numberOfNodes = branch.NumberOfNodes;
            for (int j = 0; j < numberOfNodes; j++)
            {
               int nodeId = branch.GetNodeID(j);
               // Non-final nodes always overwrite an earlier entry, while a final node is stored
               // only if no branch has claimed it yet. With branches [A,B,C] and [C,D], C maps to
               // branch 1 whichever branch comes first.
               if (j != numberOfNodes - 1)
               {
                  m_nodeIdBranchIndexMap[nodeId] = i;
               }
               else
               {
                  if (!m_nodeIdBranchIndexMap.ContainsKey(nodeId))
                     m_nodeIdBranchIndexMap[nodeId] = i;
               }
            }
         }

         // Loop entries go into a separate map so that a node found in a branch is never resolved
         // through a loop.
         m_nodeIdLoopBranchIndexMap = new Dictionary<int, int>();
         int numberLoop = NetworkParser.NumberOfLoops;
         for (int i = 0; i<numberLoop; i++)
         {
            IHBranch loop = NetworkParser.GetLoop(i);
            int numberOfNodes = loop.NumberOfNodes;
            int firstNodeId = loop.GetNodeID(0);
            int lastNodeId = loop.GetNodeID(numberOfNodes - 1);
            // Only interior loop nodes are mapped, which matches the loop traversal in
            // InputManholeCatchbasinPondData.
            for (int j = 1; j < numberOfNodes -1; j++)
            {
               int nodeId = loop.GetNodeID(j);
               m_nodeIdLoopBranchIndexMap[nodeId] = i;
            }
         }
      }
      

      /// <summary>
      /// Writes the LAD table data for ponds.
      /// </summary>
      protected void WritePondLAD(int nodeId)
      {
         // Row layout: LAD code, then five volume-function values (invert, coefficient, exponent,
         // depth, constant), then the starting water surface, which ends the line.
         VolumeTypeEnum volumeType = NetworkInput.PondElementInput().VolumeType(nodeId);

         // Storage chamber ponds have their void space settings validated before anything is
         // written, regardless of the detailed validation setting.
         if (volumeType == VolumeTypeEnum.StorageChamberVolume)
         {
            IField usePipeVolume = NetworkInput.DomainDataSet.FieldManager.DomainElementField("Physical_UseVoidSpace", "Physical", "Pond");
            IUnitizedField voidSpace = NetworkInput.DomainDataSet.FieldManager.DomainElementField("Physical_VoidSpace", "Physical", "Pond") as IUnitizedField;
            StorageValidation.ValidateVoidSpace(ScenarioId, nodeId, (bool)usePipeVolume.GetValue(nodeId), voidSpace.GetDoubleValue(nodeId), FileCreator.UserNotificationList, true);
         }

         // Tabulated ponds use the elevation-area curve code. Variable-coefficient, pipe-volume
         // and storage-chamber ponds use the elevation-volume curve code, and both variable-volume
         // forms use the volume function code.
         switch (volumeType)
         {
            case VolumeTypeEnum.Tabulated:
               this.SW.Write(" {0, 9:G}", LADPondElevationAreaCurve);
               break;
            case VolumeTypeEnum.VariableCoefficient:
               this.SW.Write(" {0, 9:G}", LADPondElevationVolumeCurve);
               break;
            case VolumeTypeEnum.PipeVolumeType:
            case VolumeTypeEnum.StorageChamberVolume:
               this.SW.Write(" {0, 9:G}", LADPondElevationVolumeCurve);
               break;
            case VolumeTypeEnum.VariableVolume:
            case VolumeTypeEnum.VariableCoefficientV:
               this.SW.Write(" {0, 9:G}", LADVolumeFunctionType);
               break;
            default:
               break;
         }

         // Only the two volume-function types fill the five function columns; every other volume
         // type writes five zeros instead.
         if (volumeType == VolumeTypeEnum.VariableVolume ||
             volumeType == VolumeTypeEnum.VariableCoefficientV)
         {
            // The elevation and depth fields are switched to feet before reading, so the values
            // are read in feet rather than the field's previous working unit.
            IField voidElevation = NetworkInput.DomainDataSet.PondElementManager.DomainElementField("VolumeFunctionType_PondInvertElevation", "Physical");
            ((IUnitizedField)voidElevation).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            double invertElevation = (double)voidElevation.GetValue(nodeId);

            IField maxDepth = NetworkInput.DomainDataSet.PondElementManager.DomainElementField("VolumeFunctionType_PondMaxDepth", "Physical");
            ((IUnitizedField)maxDepth).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            double depth = (double)maxDepth.GetValue(nodeId);
            IField coeffField = NetworkInput.DomainDataSet.PondElementManager.DomainElementField("VolumeFunctionType_PondCoeff", "Physical");
            double coeff = (double)coeffField.GetValue(nodeId);

            IField exponentField = NetworkInput.DomainDataSet.PondElementManager.DomainElementField("VolumeFunctionType_PondExponent", "Physical");
            double exponent = (double)exponentField.GetValue(nodeId);

            IField constField = NetworkInput.DomainDataSet.PondElementManager.DomainElementField("VolumeFunctionType_PondConstant", "Physical");
            double constant = (double)constField.GetValue(nodeId);
            // Only the VariableCoefficientV form converts its coefficient and constant from SI to
            // US customary; the exponent is passed in for the conversion but not changed.
            if (volumeType == VolumeTypeEnum.VariableCoefficientV)
            {
               //convert pond storage function unites to SWMM unit system   
               Syrofen.Garvivik.Tools.SwmmInputBuilder.SwmmInputCalculator.ConvertStorageFunctionUnits(UnitConversionManager.UnitSystemIndex.Si, UnitConversionManager.UnitSystemIndex.UsCustomary, ref coeff, ref constant, exponent);
            }

            // The written order is invert, coefficient, exponent, maximum depth, constant, which
            // differs from the order in which the fields were read.
            WriteDouble(" {0, 9:G}", invertElevation);
            WriteDouble(" {0, 9:G}", coeff);
            WriteDouble(" {0, 9:G}", exponent);
            WriteDouble(" {0, 9:G}", depth);
            WriteDouble(" {0, 9:G}", constant);
         }
         else
         {
            // Non-function ponds keep the column layout by writing zeros in all five positions.
            WriteDouble(" {0, 9:G}", 0);
            WriteDouble(" {0, 9:G}", 0);
            WriteDouble(" {0, 9:G}", 0);
            WriteDouble(" {0, 9:G}", 0);
            this.SW.Write(" {0, 9:G}", 0);
         }

         double topElevation;
         double bottomElevation;
         // The bottom elevation serves as the pond-invert starting level and, with the top, as the
         // range for validating a user starting elevation.
         this.InputData.GetPondTopAndBottomElevation(nodeId, out topElevation, out bottomElevation);

         // The starting water surface closes the LAD row: either the pond bottom or a user
         // elevation read in feet.
         switch (NetworkInput.PondElementInput().StartingWSType(nodeId))
         {
            case StartingWSTypeEnum.PondInvertType:
               this.WriteDoubleLine(" {0, 9:G}", bottomElevation);
               break;

            case StartingWSTypeEnum.UserDefinedWSElevationType:
               IField startDepthField = NetworkInput.DomainDataSet.PondElementManager.DomainElementField("UserDefinedWSElevationType_InitialElevation", "InitialSettings");
               ((IUnitizedField)startDepthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
               double startDepth = (double)startDepthField.GetValue(nodeId);
               // The user elevation is checked against the pond's bottom and top elevations only
               // when detailed validation is on, and it is written unchanged either way.
               if (FileCreator.ValidateDetailedData)
                  StorageValidation.ValidateInitialWSElevation(ScenarioId, nodeId, DomainElementType.PondElementManager, startDepth, bottomElevation, topElevation, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);
               this.WriteDoubleLine(" {0, 9:G}", startDepth);
               break;
         }
      }

      /// <summary>
      /// Writes the LAD table data for wetwell.
      /// </summary>
      protected void WriteWetWellLAD(int nodeId)
      {
         // Circular, non-circular and table tanks use the elevation-area curve code. Both
         // volume-function tanks use the volume function code, and variable tanks use the
         // elevation-volume curve code.
         TankSectionType tankType = NetworkInput.WetWellElementInput().TankSection(nodeId);

         switch (tankType)
         {
            case TankSectionType.CircularTankSectionType:
            case TankSectionType.NonCircularTankSectionType:
            case TankSectionType.StorageNodeTableType:
               this.SW.Write(" {0, 9:G}", LADPondElevationAreaCurve);
               break;
            case TankSectionType.VolumeFunctionTankSectionType:
            case TankSectionType.UserInputVolumeFunctionTankSectionType:
               this.SW.Write(" {0, 9:G}", LADVolumeFunctionType);
               break;
            case TankSectionType.StorageNodeVariableType:
               this.SW.Write(" {0, 9:G}", LADPondElevationVolumeCurve);
               break;
         }

         // The operating range chooses how minimum elevation, depth and initial elevation are
         // found; any other range leaves all three at 0.
         OperatingRangeTypeEnum operatingRange = NetworkInput.WetWellElementInput().OperatingRangeType(nodeId);

         double baseElevation = NetworkInput.WetWellElementInput().Physical_TankBaseElevation(nodeId);
         
         double minimumElevation = 0;
         double maximumDepth = 0;
         double initialElevation = 0;

         double topElevation;
         double bottomElevation;

         // Elevation ranges are used directly. For example, minimum 92 and maximum 102 give a
         // depth of 10.
         switch (operatingRange)
         {
            case OperatingRangeTypeEnum.ElevationRange:
               minimumElevation = NetworkInput.WetWellElementInput().Physical_TankMinimumElevation(nodeId);
               double maximumElevation = NetworkInput.WetWellElementInput().Physical_TankMaximumElevation(nodeId);
               initialElevation = NetworkInput.WetWellElementInput().InitialSettings_TankInitialElevation(nodeId);

               maximumDepth = maximumElevation - minimumElevation; 
               break;
            case OperatingRangeTypeEnum.LevelRange:
               double minimumLevel = NetworkInput.WetWellElementInput().Physical_TankMinimumLevel(nodeId);
               // Levels are measured from the tank base. Base 90 with levels 2 (min), 12 (max) and
               // 5 (initial) gives minimum elevation 92, depth 10 and initial elevation 95.
               minimumElevation = baseElevation + minimumLevel;
               double maximumLevel = NetworkInput.WetWellElementInput().Physical_TankMaximumLevel(nodeId);
               double initialLevel = NetworkInput.WetWellElementInput().InitialSettings_TankInitialLevel(nodeId);
               initialElevation = baseElevation + initialLevel;

               maximumDepth = maximumLevel - minimumLevel;
               break;
         }

         // As with ponds, only volume-function tanks fill the five function columns, written as
         // minimum elevation, coefficient, exponent, depth and constant.
         if (tankType == TankSectionType.VolumeFunctionTankSectionType ||
             tankType == TankSectionType.UserInputVolumeFunctionTankSectionType)
         {
            IField coeffField = NetworkInput.DomainDataSet.WetWellElementManager.DomainElementField("VolumeFunctionTankSectionType_Coefficient", "Physical");
            double coeff = (double)coeffField.GetValue(nodeId);

            IField exponentField = NetworkInput.DomainDataSet.WetWellElementManager.DomainElementField("VolumeFunctionTankSectionType_Exponent", "Physical");
            double exponent = (double)exponentField.GetValue(nodeId);

            IField constField = NetworkInput.DomainDataSet.WetWellElementManager.DomainElementField("VolumeFunctionTankSectionType_Constant", "Physical");
            double constant = (double)constField.GetValue(nodeId);
            // The volume function is always validated here, before any unit conversion.
            StorageValidation.ValidateVolumeFunction(ScenarioId, nodeId, constant, coeff, exponent, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);
            // Only the user-input function form is converted from SI to US customary before
            // writing.
            if (tankType == TankSectionType.UserInputVolumeFunctionTankSectionType)
            {
               //convert wetwell storage function unites to SWMM unit system  
               Syrofen.Garvivik.Tools.SwmmInputBuilder.SwmmInputCalculator.ConvertStorageFunctionUnits(UnitConversionManager.UnitSystemIndex.Si, UnitConversionManager.UnitSystemIndex.UsCustomary, ref coeff, ref constant, exponent);
            }

            WriteDouble(" {0, 9:G}", minimumElevation);
            WriteDouble(" {0, 9:G}", coeff);
            WriteDouble(" {0, 9:G}", exponent);
            WriteDouble(" {0, 9:G}", maximumDepth);
            WriteDouble(" {0, 9:G}", constant);
         }
         else
         {
            // Other tank sections write five zeros to keep the column layout.
            WriteDouble(" {0, 9:G}", 0);
            WriteDouble(" {0, 9:G}", 0);
            WriteDouble(" {0, 9:G}", 0);
            WriteDouble(" {0, 9:G}", 0);
            this.SW.Write(" {0, 9:G}", 0);
         }

         this.InputData.GetWetWellTopAndBottomElevation(nodeId, out topElevation, out bottomElevation);

         
         // The initial elevation from the operating range ends the wet well LAD row.
         this.WriteDoubleLine(" {0, 9:G}", initialElevation);
      }
      #endregion

      #region MHSO

      /// <summary>
      /// Writes the MHSO data.
      /// </summary>
      protected virtual void WriteMHSOData(int nodeId, DomainElementType nodeType, out double[] capturedFlows, out double[] totalFlows)
      {
         // Catalog inlet results besides the flow curves are held in locals until they are cached
         // on the parser below.
         double[] gutterSpread = null;
         double[] gutterDepth = null;
         double[]  ditchTopWidth = null;
         double[]  ditchDepth = null;
         bool isHec22CatalogInlet = false;

         capturedFlows = null;
         totalFlows = null;

         // The column header is written for every node; the values row that follows is started
         // here and finished by WriteMHSWData.
         this.SW.WriteLine("      MHSO      MHSW      MHOR      MHUW      MHDG");

         // Only catch basins put a nonzero count in MHSO; every other node type writes 0.
         if (nodeType == DomainElementType.CatchBasinElementManager)
         {
            // A maximum-capacity inlet writes 1 and returns no curves; its single value is written
            // later as the max flow row.
            if (NetworkInput.CatchBasinElementInput().InletType(nodeId) == InletTypeEnum.MaximumCapacityType)
            {
               this.SW.Write(" {0, 9:G}", 1);
            }
            else if (NetworkInput.CatchBasinElementInput().InletType(nodeId) == InletTypeEnum.PercentCapture)
            {
               // Percent-capture and rating-curve inlets fetch their curves here and write the
               // point count. The arrays are returned to the caller for the inlet rows.
               this.InputData.GetcatchBasinInletPercentCaptureCurve(nodeId, out capturedFlows, out totalFlows);
               this.SW.Write(" {0, 9:G}", capturedFlows.Length);
            }
            else if (NetworkInput.CatchBasinElementInput().InletType(nodeId) == InletTypeEnum.HydrologicRatingCurveType)
            {
               this.InputData.GetCatchBasinInletRatingCurve(nodeId, out capturedFlows, out totalFlows);
               this.SW.Write(" {0, 9:G}", capturedFlows.Length);
            }
            else if (NetworkInput.CatchBasinElementInput().InletType(nodeId) == InletTypeEnum.HEC22CatalogInletType)
            {
               // Catalog inlets also return gutter and ditch results, which are cached on the
               // parser below.
               isHec22CatalogInlet = true;
               SupportInletTypeEnum supportInletTypeEnum = InputData.GetCatchBasinInletRatingCurveFromCatalogInlet(nodeId, out capturedFlows, out totalFlows, out gutterSpread, out gutterDepth, out ditchTopWidth, out ditchDepth, true, FileCreator.UserNotificationList);
               this.SW.Write(" {0, 9:G}", capturedFlows.Length);
            }
            else
            {
               this.SW.Write(" {0, 9:G}", 0);
            }
         }
         else
         {
            this.SW.Write(" {0, 9:G}", 0);
         }
         // An entry is added for this node ID on the parser whatever the inlet type: the catalog
         // results, or null for each collection. This requires the parser to be a
         // DWExtendedStateNetworkParser, or the cast throws.
         if (isHec22CatalogInlet)
         {
            //caching the data into Extended HMI parser
            ((DWExtendedStateNetworkParser)NetworkParser).CatchBasinIdToInflows.Add(nodeId, totalFlows);
            ((DWExtendedStateNetworkParser)NetworkParser).CatchBasinIdToGutterSpreads.Add(nodeId, gutterSpread);
            ((DWExtendedStateNetworkParser)NetworkParser).CatchBasinIdToGutterDepths.Add(nodeId, gutterDepth);
            ((DWExtendedStateNetworkParser)NetworkParser).CatchBasinIdToDitchTopWidths.Add(nodeId, ditchTopWidth);
            ((DWExtendedStateNetworkParser)NetworkParser).CatchBasinIdToDitchDepths.Add(nodeId, ditchDepth);
         }
         else
         {
            ((DWExtendedStateNetworkParser)NetworkParser).CatchBasinIdToInflows.Add(nodeId, null);
            ((DWExtendedStateNetworkParser)NetworkParser).CatchBasinIdToGutterSpreads.Add(nodeId, null);
            ((DWExtendedStateNetworkParser)NetworkParser).CatchBasinIdToGutterDepths.Add(nodeId, null);
            ((DWExtendedStateNetworkParser)NetworkParser).CatchBasinIdToDitchTopWidths.Add(nodeId, null);
            ((DWExtendedStateNetworkParser)NetworkParser).CatchBasinIdToDitchDepths.Add(nodeId, null);
         }
      }
      #endregion

      #region MHSW

      /// <summary>
      /// Writes manholes, catchbasins and pond node MHSW, MHOR, MHUW and MHDG.
      /// </summary>
      private void WriteMHSWData(int nodeId, DomainElementType nodeType, out double[] elevations, out double[] areasOrVolumes)
      {
         // Both outputs start as null so node types that write a plain 0 return no curve;
         // WriteNodeSurfaceStorageData never reads them for those types.
         elevations = null;
         areasOrVolumes = null;
 
         // The MHSW column holds the number of storage curve points for manholes, catch basins,
         // ponds and wet wells, and 0 for every other listed node type.
         switch (nodeType)
         {
            case DomainElementType.ManholeElementManager:
               WriteManholeMHSW(nodeId, out elevations, out areasOrVolumes);
               break;
            case DomainElementType.Headwall:
               WriteHeadwallMHSW(nodeId, out elevations, out areasOrVolumes);
               break;
            case DomainElementType.CatchBasinElementManager:
               WriteCatchBasinMHSW(nodeId, out elevations, out areasOrVolumes);
               break;

            case DomainElementType.PondElementManager:
               WritePondMHSW(nodeId, out elevations, out areasOrVolumes);
               break;

            case DomainElementType.WetWellElementManager:
               WriteWetWellMHSW(nodeId, out elevations, out areasOrVolumes);
               break;

            case DomainElementType.JunctionNode:
               this.SW.Write(" {0, 9:G}", 0);
               break;

            case DomainElementType.OutfallNode:
               this.SW.Write(" {0, 9:G}", 0);
               break;
            // Headwalls substituted as cross-section nodes land in this group and write 0.
            case DomainElementType.CrossSectionNodeElementManager:
            case DomainElementType.JunctionChamberElementManager:
            case DomainElementType.PressureJunctionElementManager:
            case DomainElementType.AirValveElementManager:
               this.SW.Write(" {0, 9:G}", 0);
               break;
            case DomainElementType.OpenChannelNode:
               this.SW.Write(" {0, 9:g}", 0);
               break;
         }
         // The MHOR column is always 0.
         this.SW.Write(" {0, 9:G}", 0);

         // Ponds put their infiltration method code in MHUW; every other node writes 0.
         if (nodeType == DomainElementType.PondElementManager)
            WritePondMHUW(nodeId, true);
         else
            this.SW.Write(" {0, 9:G}", 0);
         
         // The MHDG column is always 0, and the line ends here, closing the row MHSO started.
         this.SW.Write(" {0, 9:G}", 0);
         this.SW.WriteLine();
      }

      /// <summary>
      /// Writes the MHUW data of Pond.
      /// </summary>
      private void WritePondMHUW(int pondId, bool isOnlyType)
      {
         // Pond infiltration is written in two passes. With isOnlyType true the method code goes
         // into the MHUW column; with false the value goes on its own line after the storage
         // curves.
         int value = (int)PondInfiltrationMethodField.GetValue(pondId);
         switch (value)
         {
            // Constant flow writes code 1 in the MHUW column, then the flow in cubic meters per
            // second on a separate line.
            case 0://Constant Flow
               if (isOnlyType)
                  this.SW.Write(" {0, 9:G}", 1);
               else
               {
                  ((IUnitizedField)ConstantFlowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMetersPerSecond;
                  double flow = (double)ConstantFlowField.GetValue(pondId);

                  PondValidation.ValidatePondInfiltrationConstantFlow(ScenarioId, pondId, this.FileCreator.UserNotificationList, flow, true);

                  WriteDoubleLine(" {0, 9:G}", flow);
               }
               break;

            // Average infiltration writes code 2, then the percent value on its own line.
            case 1://Average Infiltration
               if (isOnlyType)
                  this.SW.Write(" {0, 9:G}", 2);
               else
               {
                  ((IUnitizedField)AverageInfiltrationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;
                  
                  double infil = (double)AverageInfiltrationField.GetValue(pondId);
                  PondValidation.ValidatePondAverageInfiltration(ScenarioId, pondId, this.FileCreator.UserNotificationList, infil, true);

                  WriteDoubleLine(" {0, 9:G}", infil);
               }
               break;

            // Horton and Green-Ampt write code 0 and no value line. Green-Ampt also adds a
            // not-supported notification for this pond.
            case 2://Horton's Equation
            case 3://Green-Ampt
               if (isOnlyType)
               {
                  this.SW.Write(" {0, 9:G}", 0);
                  if (value == 3)
                  {
                     PondValidation.CreateGreenAmptPondInfiltrationMethodNotSupported(ScenarioId, pondId, this.FileCreator.UserNotificationList);
                  }
               }
               break;
            default:
               break;
         }
      }

      /// <summary>
      /// Writes MHSW data of node.
      /// </summary>
      private void WriteManholeMHSW(int nodeId, out double[] elevations, out double[] areasOrVolumes)
      {
         elevations = null;
         areasOrVolumes = null;

         elevations = null;
         areasOrVolumes = null;
         // Infinite and no-storage manholes write a count of 0 and leave the curves null, which
         // matches the LAD code and the early return in WriteNodeSurfaceStorageData.
         SurfaceStorageTypeEnum surfaceStorageType = NetworkInput.GravityStructureInput().SurfaceStorageType(nodeId);
         if (surfaceStorageType == SurfaceStorageTypeEnum.Infinite ||
             surfaceStorageType == SurfaceStorageTypeEnum.NoStorageType)
         {
            this.SW.Write(" {0, 9:G}", 0);
         }
         else
         {
            // For surface storage, the count written is the length of the elevation array; the
            // matching area array is written later as its own row.
            this.InputData.GetManholeSurfaceElevationAreaData(nodeId, out elevations, out areasOrVolumes);
            if (FileCreator.ValidateDetailedData)
               SurfaceStorageValidation.ValidateDepthArea(ScenarioId, elevations, areasOrVolumes, nodeId, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);
            this.SW.Write(" {0, 9:G}", elevations.Length);
         }
      }

      /// <summary>
      /// Writes MHSW data of node.
      /// </summary>
      private void WriteHeadwallMHSW(int nodeId, out double[] elevations, out double[] areasOrVolumes)
      {
         elevations = null;
         areasOrVolumes = null;

         elevations = null;
         areasOrVolumes = null;
         // Headwalls never have a storage curve, so MHSW is 0.
         this.SW.Write(" {0, 9:G}", 0);
      }

      /// <summary>
      /// Writes MHSW data of node.
      /// </summary>
      private void WriteCatchBasinMHSW(int nodeId, out double[] elevations, out double[] areasOrVolumes)
      {
         elevations = null;
         areasOrVolumes = null;

         // Catch basins follow the same storage rules as manholes, with their own surface data
         // source.
         SurfaceStorageTypeEnum surfaceStorageType = NetworkInput.GravityStructureInput().SurfaceStorageType(nodeId);
         if (surfaceStorageType == SurfaceStorageTypeEnum.Infinite ||
             surfaceStorageType == SurfaceStorageTypeEnum.NoStorageType)
         {
            this.SW.Write(" {0, 9:G}", 0);
         }
         else
         {
            this.InputData.GetCatchBasinSurfaceElevationAreaData(nodeId, out elevations, out areasOrVolumes);
            if (FileCreator.ValidateDetailedData)
               SurfaceStorageValidation.ValidateDepthArea(ScenarioId, elevations, areasOrVolumes, nodeId, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);
            this.SW.Write(" {0, 9:G}", elevations.Length);
         }
      }

      /// <summary>
      /// Writes MHSW data of node.
      /// </summary>
      private void WritePondMHSW(int nodeId, out double[] elevations, out double[] areasOrVolumes)
      {
         elevations = null;
         areasOrVolumes = null;

         // Tabulated ponds read elevation-area pairs, and variable-coefficient ponds read
         // elevation-volume pairs. Pipe-volume and storage-chamber ponds run a calculator to
         // produce elevation-volume pairs.
         VolumeTypeEnum volumeType = NetworkInput.PondElementInput().VolumeType(nodeId);
         switch (volumeType)
         {
            case VolumeTypeEnum.Tabulated:
               this.InputData.GetPondElevationAreaData(nodeId, out elevations, out areasOrVolumes);
               if (FileCreator.ValidateDetailedData)
                  PondValidation.ValidatePondElevationAreaCurve(ScenarioId, elevations, areasOrVolumes, nodeId, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);
               break;

            case VolumeTypeEnum.VariableCoefficient:
               this.InputData.GetPondElevationVolumeData(nodeId, out elevations, out areasOrVolumes);
               if (FileCreator.ValidateDetailedData)
                  PondValidation.ValidatePondElevationVolumeCurve(ScenarioId, elevations, areasOrVolumes, nodeId, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);
               break;

            case VolumeTypeEnum.PipeVolumeType:
               GetPondElevationVolumeFromPipeVolumeType(nodeId, out elevations, out areasOrVolumes);
               break;

            case VolumeTypeEnum.StorageChamberVolume:
               GetPondElevationVolumeFromStorageChamber(nodeId, out elevations, out areasOrVolumes);               
               break;
            default:
               break;
         }

         // Volume-function ponds write 0 because their storage is fully described by the LAD
         // function columns; other types write the curve's point count.
         if (volumeType == VolumeTypeEnum.VariableVolume ||
             volumeType == VolumeTypeEnum.VariableCoefficientV)
         {
            this.SW.Write(" {0, 9:G}", 0);
         }
         else
         {
            this.SW.Write(" {0, 9:G}", elevations.Length);
         }
      }

      /// <summary>
      /// Writes MHSW data of node.
      /// </summary>
      private void WriteWetWellMHSW(int nodeId, out double[] elevations, out double[] areasOrVolumes)
      {
         elevations = null;
         areasOrVolumes = null;

         // Table, variable, non-circular and circular tanks each build an elevation curve here;
         // volume-function tanks leave it null and write 0.
         TankSectionType tankSectionType = NetworkInput.WetWellElementInput().TankSection(nodeId);
         if (tankSectionType == TankSectionType.StorageNodeTableType)
         { 
            //read data from WetWell table and write to mhsw
            double[] depths;
            double[] areas;
            InputData.GetWetWellDepthAreaData(nodeId, out depths, out areas);
            WetWellValidation.ValidateWetWellDepthAreaCurve(ScenarioId, depths, areas, nodeId, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

            //convert depth to elevation by adding baseElevation
            double baseElev = NetworkInput.WetWellElementInput().Physical_TankBaseElevation(nodeId);
            // Table depths are turned into elevations by adding the tank base. Base 100 with
            // depths 0, 2 and 5 gives 100, 102 and 105; the depths array itself is changed.
            for (int i = 0; i < depths.Length; ++i)
            {
               depths[i] += baseElev;
            }
            elevations = depths;
            areasOrVolumes = areas;
         }
         else if (tankSectionType == TankSectionType.StorageNodeVariableType)
         {
            double maxDepth = 0.0;
            double invert = 0.0;
            // The invert and maximum depth are derived from the operating range by
            // GetWetWellInvertAndMaxDepth, so they match the values written in the LAD row.
            GetWetWellInvertAndMaxDepth(nodeId, out invert, out maxDepth);
            WetWellValidation.ValidateWetWellMaximumDepth(ScenarioId, maxDepth, nodeId, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

            //read depths, volumes and totalVolume from vairable volume data
            double totalVolume;
            VolumeHelper volHelper = new VolumeHelper(NetworkInput.DomainDataSet);
            // The variable-volume curve is read in feet and cubic feet; the total volume is used
            // only for validation.
            volHelper.GetElevationVolumeCurveFromVariableVolume(nodeId, UnitConversionManager.UnitIndex.Feet, UnitConversionManager.UnitIndex.CubicFeet, out elevations, out areasOrVolumes, out totalVolume);
            WetWellValidation.ValidateWetwellTotalVolume(ScenarioId, totalVolume, nodeId, FileCreator.UserNotificationList, true);
            // A curve with fewer than two points gets a notification, but its point count is still
            // written.
            if (elevations.Length < 2)
            {
               WetWellValidation.CreateNoCrossSectionCurveNotification(ScenarioId, nodeId, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);
            }
            WetWellValidation.ValidateWetWellVariableVolumeCurve(ScenarioId, elevations, areasOrVolumes, nodeId, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);
         }
         else if (tankSectionType == TankSectionType.NonCircularTankSectionType)
         {
            //for rectangle shape, we need 2 points(constant area at base elevation and maxDepth), rather than 4 point, which will cause variable area.
            double maxDepth = 0.0;
            double invert = 0.0;
            GetWetWellInvertAndMaxDepth(nodeId, out invert, out maxDepth);
            WetWellValidation.ValidateWetWellMaximumDepth(ScenarioId, maxDepth, nodeId, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

            // A constant-area tank needs only two points with the same area, one at the invert and
            // one at the invert plus maximum depth. Invert 95 and depth 10 give 95 and 105.
            elevations = new double[2];
            areasOrVolumes = new double[2];
            IField average = NetworkInput.DomainDataSet.WetWellElementManager.DomainElementField("NonCircularTankSectionType_TankAverageArea", "Physical");
            ((IUnitizedField)average).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareMeters;
            double area = 0.0;
            area = (double)average.GetValue(nodeId);
            WetWellValidation.ValidateWetWellConstantArea(ScenarioId, area, nodeId, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

            elevations[0] = invert;
            elevations[1] = invert + maxDepth;
            areasOrVolumes[0] = area;
            areasOrVolumes[1] = area;
         }
         else if (tankSectionType == TankSectionType.CircularTankSectionType)
         {
            double maxDepth = 0.0;
            double invert = 0.0;
            GetWetWellInvertAndMaxDepth(nodeId, out invert, out maxDepth);
            WetWellValidation.ValidateWetWellMaximumDepth(ScenarioId, maxDepth, nodeId, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

            elevations = new double[2];
            areasOrVolumes = new double[2];
            // A circular tank uses the circle area pi * d * d / 4 at both points.
            double diameter = NetworkInput.WetWellElementInput().CircularTankSectionType_TankDiameter(nodeId);
            double sectionArea = (Math.PI * diameter * diameter) / 4.0;
            // The area is converted from square feet to acres. A diameter of 10 gives about 78.54
            // square feet, which is about 0.0018 acres.
            double area = Unit.Acres.ConvertFrom(sectionArea, Unit.SquareFeet);
            WetWellValidation.ValidateWetWellConstantArea(ScenarioId, area, nodeId, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

            elevations[0] = invert;
            elevations[1] = invert + maxDepth;
            areasOrVolumes[0] = area;
            areasOrVolumes[1] = area;
         }

         // Volume-function tanks write 0 because their storage comes from LAD code 5; every other
         // tank writes its point count.
         if (tankSectionType == TankSectionType.UserInputVolumeFunctionTankSectionType ||
             tankSectionType == TankSectionType.VolumeFunctionTankSectionType)
         {
            this.SW.Write(" {0, 9:G}", 0); // if LAD is 5 (Storage input type), no MHSW data is required.
         }
         else
         {
            this.SW.Write(" {0, 9:G}", elevations.Length); // normally, we provide elevations.length
         }
      }

      /// <summary>
      /// Operating ranges other than the two handled cases return invert and depth of 0. Level
      /// ranges are measured from the tank base: base 90 with levels 2 and 12 gives invert 92 and
      /// depth 10.
      /// </summary>
      private void GetWetWellInvertAndMaxDepth(int nodeID, out double invert, out double maxDepth)
      {
         invert = 0;
         maxDepth = 0;
         OperatingRangeTypeEnum operatingRange = NetworkInput.WetWellElementInput().OperatingRangeType(nodeID);
         double baseElevation = NetworkInput.WetWellElementInput().Physical_TankBaseElevation(nodeID);
         switch (operatingRange)
         {
            case OperatingRangeTypeEnum.ElevationRange:
               invert = NetworkInput.WetWellElementInput().Physical_TankMinimumElevation(nodeID);
               double maximumElevation = NetworkInput.WetWellElementInput().Physical_TankMaximumElevation(nodeID);

               maxDepth = maximumElevation - invert; 
               break;
            case OperatingRangeTypeEnum.LevelRange:
               double minimumLevel = NetworkInput.WetWellElementInput().Physical_TankMinimumLevel(nodeID);
               double maximumLevel = NetworkInput.WetWellElementInput().Physical_TankMaximumLevel(nodeID);
               invert = minimumLevel + baseElevation;

               maxDepth = maximumLevel - minimumLevel;
               break;
         }       
      }

      #endregion

      #region miscellaneous writers

      /// <summary>
      /// Writes the necessary inlet data for catchbasin nodes based on the inlet type..
      /// </summary>
      private void WriteCatchbasinInletData(int nodeId, double[] capturedFlows, double[] totalFlows)
      {
         // Writes the inlet rows that follow the MHSO/MHSW row; the curves passed in come from
         // WriteMHSOData for the same node.
         InletTypeEnum inletType = NetworkInput.CatchBasinElementInput().InletType(nodeId);
         
         double additionalCarryover = NetworkInput.CatchBasinElementInput().AdditionalCarryover(nodeId);
         // Only the carryover is read from the catch basin; the sweep and interior bypass flows go
         // to validation as 0.
         double additionalSweepFlow = 0;
         double additionalInteriorBypassFlow = 0;

         // This flow check runs for every catch basin, whatever the detailed validation setting.
         Garvivik.Validation.CatchbasinValidation.ValidateSTMCCatchbasinFlows(additionalCarryover, additionalSweepFlow, additionalInteriorBypassFlow, ScenarioId, nodeId, FileCreator.UserNotificationList, true);

         // A maximum-capacity inlet writes a single max flow value on its own line, matching the
         // MHSO value of 1.
         if (inletType == InletTypeEnum.MaximumCapacityType)
         {
            this.SW.WriteLine("      Max Flow");

            double maxFlow = this.InputData.GetCatchBasinInletMaxFlow(nodeId);
            if (FileCreator.ValidateDetailedData)
               CatchbasinValidation.ValidateCatchbasinInletCapacity(ScenarioId, nodeId, maxFlow, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

            this.WriteDoubleLine(" {0, 9:G}", maxFlow);
         }
         else if (inletType == InletTypeEnum.PercentCapture)
         {
            this.SW.WriteLine("      Inlet rating curve: Capture/Total");
            double percentCapture = InputData.GetInletPercentCapture(nodeId);

            // Percent capture becomes a two-point curve through the origin. With 80 percent, the
            // captured row is 0 and 0.8 and the total row is 0 and 1.
            double[] gptCaptured = new double[2];
            gptCaptured[0] = 0;
            gptCaptured[1] = percentCapture / 100.0;

            double[] gptTotal = new double[2];
            gptTotal[0] = 0;
            gptTotal[1] = 1;

            if (FileCreator.ValidateDetailedData)
               CatchbasinValidation.ValidateCatchbasinInletPercentCapture(ScenarioId, nodeId, percentCapture, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

            for (int i = 0; i < gptCaptured.Length; i++)
               this.WriteDouble(" {0, 9:G}", gptCaptured[i]);

            // The first WriteLine ends the captured row and the second leaves a blank line before
            // the total row; rating-curve inlets use the same layout.
            this.SW.WriteLine();
            this.SW.WriteLine();

            for (int i = 0; i < gptTotal.Length; i++)
               this.WriteDouble(" {0, 9:G}", gptTotal[i]);

            this.SW.WriteLine();
         }

         else if (inletType == InletTypeEnum.HydrologicRatingCurveType)
         {
            // Rating-curve inlets write the curve returned by MHSO as is, so its length matches
            // the count already in the MHSO column.
            this.SW.WriteLine("      Inlet rating curve: Capture/Total");

            if (FileCreator.ValidateDetailedData)
               CatchbasinValidation.ValidateCatchbasinInletRatingCurve(ScenarioId, nodeId, totalFlows, capturedFlows, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

            for (int i = 0; i < capturedFlows.Length; i++)
               this.WriteDouble(" {0, 9:G}", capturedFlows[i]);

            this.SW.WriteLine();
            this.SW.WriteLine();

            for (int i = 0; i < totalFlows.Length; i++)
               this.WriteDouble(" {0, 9:G}", totalFlows[i]);

            this.SW.WriteLine();
         }

         else if (inletType == InletTypeEnum.HEC22CatalogInletType)
         {
            // Catalog inlets use the same two-row layout, with their own header line.
            this.SW.WriteLine("      HEC22CatalogInletType rating curve: Capture/Total");

            if (FileCreator.ValidateDetailedData)
               CatchbasinValidation.ValidateCatchbasinInletRatingCurve(ScenarioId, nodeId, totalFlows, capturedFlows, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

            for (int i = 0; i < capturedFlows.Length; i++)
               this.WriteDouble(" {0, 9:G}", capturedFlows[i]);

            this.SW.WriteLine();
            this.SW.WriteLine();

            for (int i = 0; i < totalFlows.Length; i++)
               this.WriteDouble(" {0, 9:G}", totalFlows[i]);

            this.SW.WriteLine();
         }
      }

      /// <summary>
      /// Writes the storage curve for nodes whose MHSW column held a point count. The order is a
      /// blank line, the elevation row, a blank line, then the area or volume row.
      /// </summary>
      private void WriteNodeSurfaceStorageData(int nodeId, DomainElementType nodeType, double[] elevations, double[] areasOrVolumes)
      {
         // The early returns mirror the cases where MHSW wrote 0: volume-function ponds and wet
         // wells, and infinite or no-storage manholes and catch basins.
         if (nodeType == DomainElementType.PondElementManager &&
            (NetworkInput.PondElementInput().VolumeType(nodeId) == VolumeTypeEnum.VariableVolume ||
             NetworkInput.PondElementInput().VolumeType(nodeId) == VolumeTypeEnum.VariableCoefficientV))
            return;

         if (nodeType == DomainElementType.WetWellElementManager &&
            (NetworkInput.WetWellElementInput().TankSection(nodeId) == TankSectionType.VolumeFunctionTankSectionType ||
             NetworkInput.WetWellElementInput().TankSection(nodeId) == TankSectionType.UserInputVolumeFunctionTankSectionType))
            return;

         if (nodeType == DomainElementType.ManholeElementManager &&
            (NetworkInput.GravityStructureInput().SurfaceStorageType(nodeId) == SurfaceStorageTypeEnum.Infinite ||
             NetworkInput.GravityStructureInput().SurfaceStorageType(nodeId) == SurfaceStorageTypeEnum.NoStorageType))
            return;

         if (nodeType == DomainElementType.CatchBasinElementManager &&
            (NetworkInput.GravityStructureInput().SurfaceStorageType(nodeId) == SurfaceStorageTypeEnum.Infinite ||
             NetworkInput.GravityStructureInput().SurfaceStorageType(nodeId) == SurfaceStorageTypeEnum.NoStorageType))
            return;

         // Any other node type, including headwalls and cross-section nodes, writes no storage
         // rows.
         if (nodeType != DomainElementType.PondElementManager &&
             nodeType != DomainElementType.WetWellElementManager &&
             nodeType != DomainElementType.ManholeElementManager &&
             nodeType != DomainElementType.CatchBasinElementManager)
            return;

         this.SW.WriteLine();

         // Elevations and areas or volumes are paired by position, so both rows hold the same
         // number of values.
         for (int i = 0; i < elevations.Length; i++)
            this.WriteDouble(" {0, 9:G}", elevations[i]);

         this.SW.WriteLine();
         this.SW.WriteLine();

         for (int i = 0; i < areasOrVolumes.Length; i++)
            this.WriteDouble(" {0, 9:G}", areasOrVolumes[i]);

         this.SW.WriteLine();
      }
      #endregion

      #region Helper Calculations

      /// <summary>
      /// Gets the pond elevation volume.
      /// </summary>
      private void GetPondElevationVolumeFromPipeVolumeType(int pondNodeId, out double[] elevations, out double[] areas)
      {
         // Runs the pipe volume calculator for this pond and reads back the elevation-volume
         // results stored for its element ID and the scenario.
         PondElement pondElem = (PondElement)NetworkInput.DomainDataSet.PondElementManager.Element(pondNodeId);
         object[] inputs = null;
         bool calculationSucceeded = false;

         try
         {
            calculationSucceeded = PipeVolumeCalculator.Calculate(null, FileCreator.UserNotifications, pondElem);
         }
         catch(EngineWarningsException)
         {
            // Warnings from the engine do not count as failure, and the stored results are still
            // read.
            calculationSucceeded = true;
         }

         if (calculationSucceeded)
         {

            // The first result array holds elevations and the second holds volumes, despite the
            // out parameter's name.
            inputs = PipeVolumeCalculator.PipeVolumeOutputReader.ReadElevVolumeResults(pondElem.Id, ScenarioId);
            double[] outputElevations = (double[])inputs[0];
            double[] outputAreas = (double[])inputs[1];

            elevations = outputElevations;
            areas = outputAreas;

         }
         else
         {
            // A failed calculation stops writing with a ValidationException instead of writing a
            // pond with no curve.
            throw new ValidationException("ErrorPondElevationVolumnFromPipeVolume");
         }
      }

      /// <summary>
      /// Gets the pond elevation volume from storage chamber calculator.
      /// </summary>
      private void GetPondElevationVolumeFromStorageChamber(int nodeId, out double[] elevations, out double[] areasOrVolumes)
      {
         // Same flow as the pipe volume case, using the storage chamber calculator and its output
         // reader.
         PondElement pondElem = (PondElement)NetworkInput.DomainDataSet.PondElementManager.Element(nodeId);
         object[] inputs = null;
         bool calculationSucceeded = false;

         try
         {
            calculationSucceeded = StorageChamberVolumeCalculator.Calculate(null, FileCreator.UserNotifications, pondElem);
         }
         catch (EngineWarningsException)
         {
            calculationSucceeded = true;
         }

         if (calculationSucceeded)
         {

            inputs = StorageChamberVolumeCalculator.StorageChamberOutputReader.ReadElevVolumeResults(pondElem.Id, ScenarioId);
            double[] outputElevations = (double[])inputs[0];
            double[] outputAreas = (double[])inputs[1];

            elevations = outputElevations;
            areasOrVolumes = outputAreas;


            // After a successful calculation the void space is validated again, with the field
            // switched to a unitless percent.
            IField usePipeVolume = NetworkInput.DomainDataSet.FieldManager.DomainElementField("Physical_UseVoidSpace", "Physical", "Pond");
            IUnitizedField voidSpace = NetworkInput.DomainDataSet.FieldManager.DomainElementField("Physical_VoidSpace", "Physical", "Pond") as IUnitizedField;
            voidSpace.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessPercent;
            StorageValidation.ValidateVoidSpace(ScenarioId, nodeId, (bool)usePipeVolume.GetValue(nodeId), voidSpace.GetDoubleValue(nodeId), FileCreator.UserNotificationList, true);

         }
         else
         {
            // A failed calculation raises the same exception message as the pipe volume path.
            throw new ValidationException("ErrorPondElevationVolumnFromPipeVolume");
         }
      }

      /// <summary>
      /// Gets the pond infiltration method.
      /// </summary>
      private IField PondInfiltrationMethodField
      {
         // The first access to any of the three pond infiltration fields creates all three at
         // once.
         get
         {
            if (infiltrationMethodField == null)
               CreatePondInfiltrationFields();
            return infiltrationMethodField;
         }
      }

      /// <summary>
      /// Gets the constant flow.
      /// </summary>
      private IField ConstantFlowField
      {
         get
         {
            if (constantFlowField == null)
               CreatePondInfiltrationFields();
            return constantFlowField;
         }
      }

      /// <summary>
      /// Gets the average infiltration field.
      /// </summary>
      private IField AverageInfiltrationField
      {
         get
         {
            if (averageInfiltrationField == null)
               CreatePondInfiltrationFields();
            return averageInfiltrationField;
         }
      }

      /// <summary>
      /// Creates the pond infiltration fields.
      /// </summary>
      private void CreatePondInfiltrationFields()
      {
         // The three fields all come from the pond element manager under the Physical category.
         IDomainElementManager dem = NetworkInput.DomainDataSet.PondElementManager;


         this.infiltrationMethodField = dem.DomainElementField("PondInfiltrationMethod", "Physical");
         this.constantFlowField = dem.DomainElementField("ConstantFlowType_Flow", "Physical");
         this.averageInfiltrationField = dem.DomainElementField("AverageInfiltrationType_AverageInfiltration", "Physical");
      }

      /// <summary>
      /// Gets the pipe volume calculator.
      /// </summary>
      private IPipeVolumeCalculator PipeVolumeCalculator
      {
         // The calculator is created once per creator, using the domain data set and license, and
         // then reused for every pond.
         get
         {
            if (m_pipeVolumeCalculator == null)
               m_pipeVolumeCalculator = new Syrofen.Calculations.HandH.Calculations.Hydraulics.Volumes.PipeVolumeCalculator(NetworkInput.DomainDataSet, null, License);
            return m_pipeVolumeCalculator;
         }
      }

      /// <summary>
      /// Gets the storage chamber vole calculator.
      /// </summary>
      private IStorageChamberVolumeCalculator StorageChamberVolumeCalculator
      {
         // Created once on first use and shared by every storage chamber pond in this run.
         get
         {
            if (storageChamberVolumeCalculator == null)
               storageChamberVolumeCalculator = new Syrofen.Calculations.HandH.Calculations.Hydraulics.Volumes.StorageChamberVolumeCalculator(NetworkInput.DomainDataSet, null, License);
            return storageChamberVolumeCalculator;
         }
      }
      #endregion
      
      #region private field

       /// <summary>
       /// Map for Pond infiltration method.
       /// </summary>
       IField infiltrationMethodField;

       /// <summary>
       /// Map for constant flow.
       /// </summary>
       IField constantFlowField;

       /// <summary>
       /// Map for infiltration.
       /// </summary>
       IField averageInfiltrationField;

      /// <summary>
      /// The calculator to calculate your pond volume function based off the aggregate outputs of the selected pipe projects for each pond.
      /// </summary>
      IPipeVolumeCalculator m_pipeVolumeCalculator;

      /// <summary>
      /// The calculator to calculate your pond volume function based off the aggregate outputs of the selected storage chamber projects for each pond.
      /// </summary>
      IStorageChamberVolumeCalculator storageChamberVolumeCalculator;

      #endregion

      #region NodeAnalysis

      private IDictionary HasUserDefinedBendAngleMap
      {
         get
         {
            // The flag values for all conduits are loaded into one dictionary the first time any
            // bend angle needs them.
            if (m_hasUserDefinedBendAngleMap == null)
            {
               IField @field = GetAlternativeField("Physical_HasUserDefinedBendAngle", AlternativeType.Unknown, DomainElementType.ConduitElementManager);
               m_hasUserDefinedBendAngleMap = @field.GetValues();
            }
            return m_hasUserDefinedBendAngleMap;
         }
      }

      private IDictionary UserDefinedBendAngleMap
      {
         get
         {
            if (m_userDefinedBendAngleMap == null)
            {
               // The working unit is set to degrees before the values are read, so the clamp to 0
               // through 90 applies to degrees.
               IField @field = GetAlternativeField("Physical_UserDefinedBendAngle", AlternativeType.Unknown, DomainElementType.ConduitElementManager);
               ((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.AngleDegrees;
               m_userDefinedBendAngleMap = @field.GetValues(); 
            }
            return m_userDefinedBendAngleMap;
         }
      }

      private IField ConduitGeometryField
      {
         get
         {
            // The geometry field comes from the geometry alternative and is read per conduit when
            // a bend angle must be computed.
            if (m_conduitGeometryField == null)
            {
               m_conduitGeometryField = GetAlternativeField("HMIGeometry", AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.ConduitElementManager);
            }
            return m_conduitGeometryField;
         }
      }

      /// <summary>
      /// Gets node id to branch index mapping table
      /// </summary>
      private IDictionary<int, int> NodeIdBranchIndexMap
      {
         get
         {
            // Reading either node map builds both, so the branch and loop maps always come from
            // the same parser state.
            if (m_nodeIdBranchIndexMap == null)
               CreateNodeBrancheAndLoopMaps();

            return m_nodeIdBranchIndexMap;
         }   
      }

      /// <summary>
      /// Gets node id to loop branch mapping data
      /// </summary>
      private IDictionary<int, int> NodeIdLoopBranchIndexMap
      {
         get
         {
            if (m_nodeIdLoopBranchIndexMap == null)
               CreateNodeBrancheAndLoopMaps();
            return m_nodeIdLoopBranchIndexMap;
         }
      }


      #endregion

      #region IStormSewerCalculatorDisposable Members

      /// <summary>
      /// Mark this object for disposal.
      /// </summary>
      public override void Dispose()
      {
         // No resources of its own are released; disposal is left to the base class.
         base.Dispose();
      }
      #endregion
   }
}
