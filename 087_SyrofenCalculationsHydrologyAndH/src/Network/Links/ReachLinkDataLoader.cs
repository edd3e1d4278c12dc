/*
 * Loads a network reach link: the conduit's end nodes, its reach or channel reference,
 * infiltration settings and base flow. ReadHeaders first collects upstream and downstream node
 * headers through AddNodeHeaders and stops early unless both were made; it then adds a reach
 * header chosen from ReachType and, for modified Puls reaches, the headers of the loader the
 * factory returns for the Puls header. ReadDataImpl builds the ReachLink from the same domain
 * fields and takes the node headers that AddNodeHeaders stored, since this class sets them nowhere
 * else. One range-check method serves both ReadDataImpl and ValidateImpl.
 */
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Links;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Links
{
   /// <summary>
   /// Most domain values are read with ID, while OwnerID is used for header owners, base flow and
   /// the same-node notification.
   /// </summary>
   public class ReachLinkDataLoader : LinkDataLoaderBase
   {
      public ReachLinkDataLoader(
         int ownerId,
         int id,
         IDomainDataSet domainDataSet,
         INumericalEngineInput engineInput,
         IDataLoaderFactory dataReader,
         IDataLoaderCache dataLoaderCache)
         : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache)
      { }

      /// <summary>
      /// Counts this link as one reach in the calculation configuration.
      /// </summary>
      public override void IncrementCalculationCount(
         ICalculationTypeConfiguration configuration)
      {
         configuration.nReach += 1;
      }

      /// <summary>
      /// Accepts an optional single bool argument; when it is true the final CheckFatalErrors call
      /// is skipped. Any other argument shape leaves validate false.
      /// </summary>
      public override IList<IDataHeader> ReadHeaders(
         params object[] args)
      {
         bool validate = false;
         if ((args != null) && (args.Length == 1))
         {
            if (args[0] is bool)
            {
               validate = (bool)args[0];
            }
         }
      
         IList<IDataHeader> headers = new List<IDataHeader>();

         ((List<IDataHeader>)headers).AddRange(AddNodeHeaders());
         // Fewer than two node headers means an end node was not a junction or usable outfall; the
         // list returns with only those nodes, no reach header, and no CheckFatalErrors. e.g. a
         // start node that is an outfall yields one header and returns here.
         if (headers.Count < 2)
         {
            return headers;
         }

         IDomainElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);

         //Must check ReachType first.  If Modified Puls, 
         //Modulus includes additional labeling requirements
         ReachTypeEnum reachType = 
            (ReachTypeEnum)GetDomainElementValue("Conduit", "Physical", "ReachType", ID);

         // Fully dynamic and pipe network reaches get the same link header with OwnerID as owner
         // and ID as element; any other reach type adds no reach header.
         if (reachType == ReachTypeEnum.FullyDynamic)
         {
            headers.Add(new DataHeader(DataType.FRMLINKREACH, 3, 3, OwnerID, ID, Label, string.Empty)); 
         }
         else if (reachType == ReachTypeEnum.ModifiedPuls)
         {
            //Get Channel labels for this particular reach
            IDataHeader headerPuls = GetModifiedPulsHeader(false);
            headers.Add(headerPuls);
               
            // The Puls header is resolved to its own loader, whose headers follow the Puls header
            // in the list.
            IHHDataLoader plsDataSource = DataReader.GetDataLoader(headerPuls);

            //allow the channel dataloader to add its headers
            ((List<IDataHeader>)headers).AddRange(plsDataSource.ReadHeaders());  
         }
         else if (reachType == ReachTypeEnum.PipesNetwork)
         {
            headers.Add(new DataHeader(DataType.FRMLINKREACH, 3, 3, OwnerID, ID, Label, string.Empty)); 
         }


         if (!validate)
         {
            CheckFatalErrors();
         }
         return headers;
      }


      /// <summary>
      /// Fills a ReachLink from the conduit at ID. Infiltration values are converted to cubic feet
      /// per second, inches per hour and unitless values, and ValidateCriticalData compares them in
      /// those units.
      /// </summary>
      protected override IHHElement ReadDataImpl(params object[] args)
      {
         //ReadData should only be called when all the child modules (channels) are not
         //read.  However, these are checks to enforce nothing changes
         ReachLink reachLink = 
            new ReachLink(OwnerID, ID);

         IDomainElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);

         reachLink.InfiltrationType = 
            (InfiltrationMethodEnum)GetDomainElementValue("Conduit", "InfiltrationAndInflow", "InfiltrationMethod", ID);
         reachLink.ConstantInfiltration = 
            GetDomainElementDoubleValue("Conduit", "InfiltrationAndInflow", "ConstantType_FlowRate", ID, UnitConversionManager.UnitIndex.CubicFeetPerSecond);
         reachLink.AverageInfiltration = 
            GetDomainElementDoubleValue("Conduit", "InfiltrationAndInflow", "AverageInfiltrationType_AverageRate", ID, UnitConversionManager.UnitIndex.InfiltrationRateInchesPerHour);
         reachLink.InfiltrationRate = 
            GetDomainElementDoubleValue("Conduit", "InfiltrationAndInflow", "InfiltrationHeadDepthType_InfiltrationRate", ID, UnitConversionManager.UnitIndex.UnitlessUnit);
         reachLink.KExponent = 
            GetDomainElementDoubleValue("Conduit", "InfiltrationAndInflow", "InfiltrationHeadDepthType_Exponent", ID, UnitConversionManager.UnitIndex.UnitlessUnit);

         IDataHeader reachHeader = null;

         
         IField fieldReachType = 
            manager.DomainElementField("ReachType", "Physical");

         ReachTypeEnum reachType = 
            (ReachTypeEnum)GetDomainElementValue("Conduit", "Physical", "ReachType", ID);

         if (reachType == ReachTypeEnum.FullyDynamic)
         {
            // Here the link header uses ID as both owner and element, whereas ReadHeaders uses
            // OwnerID as owner.
            reachHeader = new DataHeader(DataType.FRMLINKREACH, 3, 3, ID, ID, Label, string.Empty); 
         }
         else if (reachType == ReachTypeEnum.ModifiedPuls)
         {
            // Passing true makes an invalid catalog pipe reference raise a notification, which the
            // ReadHeaders call suppresses.
            reachHeader = GetModifiedPulsHeader(true);      
         }
         else if (reachType == ReachTypeEnum.PipesNetwork)
         {
            reachHeader = new DataHeader(DataType.FRMLINKREACH, 3, 3, ID, ID, Label, string.Empty); 
         }

         // Stays null for reach types other than the three handled above.
         reachLink.Reach = reachHeader;

         // Base flow is read from OwnerID, unlike the infiltration fields above, which use ID.
         reachLink.BaseFlow = GetDomainElementDoubleValue("Conduit", "InitialCondition", "InitialCondition_BaseFlow", OwnerID, UnitConversionManager.UnitIndex.CubicFeetPerSecond); 

         //Only perform checks if Model validate is off.  Otherwise, model validate checks will catch these things
         if (!IsValidating)
         {
            ValidateCriticalData(reachLink);
         }

         // These are the headers last stored by AddNodeHeaders; this method does not look up the
         // nodes itself.
         reachLink.UpstreamNode = UpstreamNodeHeader;
         reachLink.DownstreamNode = DownstreamNodeHeader;

         // Runs regardless of IsValidating, after any notifications raised above.
         CheckFatalErrors();
         return reachLink;
      }

      /// <summary>
      /// Returns valid Modified Puls header based on scenario condition (if selected specified is a 
      /// non-modified puls channel, swaps GVF pipe header).
      /// </summary>
      private IDataHeader GetModifiedPulsHeader(bool validate)
      {
         //GetHeader not working due to multiple IDs for channel init
         IDomainElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);


         // Defaults describe the reach's own channel; only a catalog conduit switches the type
         // pair and the referenced ID.
         int channelID = ID;
         string channelLabel = Label;

         //Assume channel is a GVF pipe
         int channelType = 3;
         int channelSubType = 3;


         ConduitTypeEnum scenarioConduitType =  
            (ConduitTypeEnum)manager.DomainElementField("ConduitType", "Physical").GetValue(ID);

         if (scenarioConduitType == ConduitTypeEnum.CatalogConduit)
         {
            channelType = 4;
            channelSubType = 106;
            channelID = GetDomainElementReferencedID("Conduit", "Physical", "CatalogPipeType_CatalogPipeID", ID);
            
            // With an invalid catalog reference the header still carries that ID but keeps the
            // reach label, and a notification is raised only when validate is true.
            if (EngineInput.IsValidElementID(ModelingElementType.SupportElement, channelID))
            {
               channelLabel = (string)LabelField.GetValue(channelID);
            }
            else if (validate)
            {
               this.AddUserNotification(ModelingTypeIndex.ModelingPipe,
                                        NotificationLevel.Error,
                                        ModelingMessages.NetworkChannelNotSpecified,
                                        PreCalculationSource,
                                        ID,
                                        DomainDataSet.ScenarioManager.ActiveScenarioID);
            }
         }

         return new DataHeader(DataType.FRMCHNPULS,
                               channelType,
                               channelSubType,
                               OwnerID,
                               channelID,
                               channelLabel,
                               string.Empty);
      }

      /// <summary>
      /// Rereads the link through ReadData and applies the range checks whether or not IsValidating
      /// is set.
      /// </summary>
      protected override void ValidateImpl(bool isComputing)
      {
         //Force the network controller to read cross sections first
         INetworkReachRouteLink reachRoute =
            this.ReadData() as INetworkReachRouteLink;

         ValidateCriticalData(reachRoute);
      }

      /// <summary>
      /// Each failing value raises its own notification, so a head-depth reach with both rate and
      /// exponent at 0 gets two errors.
      /// </summary>
      private void ValidateCriticalData(INetworkReachRouteLink reachRoute)
      {
         //If constant infiltration is selected, must be greater than 0
         if (reachRoute.InfiltrationType != InfiltrationMethodEnum.None)
         {
            // Constant flow may be zero, while average and head-depth values must be strictly
            // positive.
            if (reachRoute.InfiltrationType == InfiltrationMethodEnum.Constant)
            {
               // Zero constant infiltration passes; only negative flow is reported.
               if (reachRoute.ConstantInfiltration < 0.0)
               {
                  AddUserNotification(ModelingTypeIndex.ModelingPipe,
                                      NotificationLevel.Error,
                                      ModelingMessages.InfiltrationConstantFlowRateInvalid,
                                      PreCalculationSource,
                                      ID,
                                      DomainDataSet.ScenarioManager.ActiveScenarioID,
                                      new object[] { reachRoute.ConstantInfiltration, 0.0 },
                                      new Unit[] { Unit.CFS, Unit.CFS },
                                      new string[] { constants.FLOW, constants.FLOW },
                                      -1);
               }
            }
            else if (reachRoute.InfiltrationType == InfiltrationMethodEnum.Average)
            {
               //Greater than 0
               if (reachRoute.AverageInfiltration <= 0.0)
               {
                  AddUserNotification(ModelingTypeIndex.ModelingPipe,
                                      NotificationLevel.Error,
                                      ModelingMessages.InfiltrationAverageInvalid,
                                      PreCalculationSource,
                                      ID,
                                      DomainDataSet.ScenarioManager.ActiveScenarioID,
                                      new object[] { reachRoute.AverageInfiltration, 0.0 },
                                      new Unit[] { Unit.InfiltrationRateInchesPerDay, Unit.InfiltrationRateInchesPerHour },
                                      new string[] { constants.INFILTRATIONRATE, constants.INFILTRATIONRATE },
                                      -1);
               }
            }
            else if (reachRoute.InfiltrationType == InfiltrationMethodEnum.HeadDepth)
            {
               //Greater than 0
               if (reachRoute.InfiltrationRate <= 0.0)
               {
                  AddUserNotification(ModelingTypeIndex.ModelingPipe,
                                      NotificationLevel.Error,
                                      ModelingMessages.InfiltrationHeadDepthInvalid,
                                      PreCalculationSource,
                                      ID,
                                      DomainDataSet.ScenarioManager.ActiveScenarioID,
                                      new object[] { reachRoute.InfiltrationRate, 0.0 },
                                      new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit },
                                      new string[] { constants.COEFFICIENT, constants.COEFFICIENT },
                                      -1);
               }

               //Greater than 0
               if (reachRoute.KExponent <= 0.0)
               {
                  AddUserNotification(ModelingTypeIndex.ModelingPipe,
                                      NotificationLevel.Error,
                                      ModelingMessages.InfiltrationKExponentInvalid,
                                      PreCalculationSource,
                                      ID,
                                      DomainDataSet.ScenarioManager.ActiveScenarioID,
                                      new object[] { reachRoute.KExponent, 0.0 },
                                      new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit },
                                      new string[] { constants.COEFFICIENT, constants.COEFFICIENT },
                                      -1);
               }
            }
         }

         //Greater than 0
         if (reachRoute.BaseFlow < 0.0)
         {
            // Checked for every infiltration type, including None; 0 passes and only negative base
            // flow is reported.
            AddUserNotification(ModelingTypeIndex.ModelingPipe,
                                NotificationLevel.Error,
                                ModelingMessages.NetworkBaseFlowInvalid,
                                PreCalculationSource,
                                ID,
                                DomainDataSet.ScenarioManager.ActiveScenarioID,
                                new object[] { reachRoute.BaseFlow, 0.0 },
                                new Unit[] { Unit.CFS, Unit.CFS },
                                new string[] { constants.FLOW, constants.FLOW },
                                -1);
         }
      }

      /// <summary>
      /// Looks up the conduit's start and stop nodes and makes a header for each end it can model:
      /// a generic node becomes a junction header, and a stop node in the outfall manager becomes
      /// an outfall header. The headers made are also stored on the loader as UpstreamNodeHeader
      /// and DownstreamNodeHeader for ReadDataImpl.
      /// </summary>
      private IList<IDataHeader> AddNodeHeaders()
      {
         IList<IDataHeader> headers = new List<IDataHeader>(2);

         IDomainElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);

         //Conduit.HMITopologyStartNode
         IField fieldStartNodeID =
            manager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");

         IField fieldStopNodeID = 
            manager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

         int startNodeID =
            (int)fieldStartNodeID.GetValue(ID);
         int stopNodeID = 
            (int)fieldStopNodeID.GetValue(ID);

         // Identical ends are reported against OwnerID, but headers are still built, so two
         // headers for the same node may be added.
         if (startNodeID == stopNodeID)
         {
            AddUserNotification(ModelingTypeIndex.ModelingPipe,
                                NotificationLevel.Error,
                                ModelingMessages.NetworkTopologyUpstreamDownstreamSame,
                                PreCalculationSource,
                                OwnerID,
                                DomainDataSet.ScenarioManager.ActiveScenarioID);
         }

         // A start node of any other type adds no header and leaves UpstreamNodeHeader unchanged.
         if (EngineInput.GetDomainElementTypeID(startNodeID) == (int)DomainElementType.GenericNode)
         {
            UpstreamNodeHeader = CreateJunctionHeader(startNodeID);
            headers.Add(UpstreamNodeHeader);
         }

         DomainElementType stopNodeDomainType = 
            (DomainElementType)EngineInput.GetDomainElementTypeID(stopNodeID);
         if (stopNodeDomainType == DomainElementType.GenericNode)
         {
            DownstreamNodeHeader = CreateJunctionHeader(stopNodeID);
            headers.Add(DownstreamNodeHeader);
         }
         else if (stopNodeDomainType == DomainElementType.OutfallElementManager)
         {
            IDataHeader outfallHeader = CreateOutfallNode(stopNodeID);
            // A null outfall header means the boundary element was invalid; it is not added, so
            // ReadHeaders stops early.
            if (outfallHeader != null)
            {
               DownstreamNodeHeader = outfallHeader;
               headers.Add(outfallHeader);
            }
         }
         return headers;
      }

      /// <summary>
      /// Used for both ends despite the parameter name; the node ID serves as owner and element ID,
      /// and the sub-type is the generic node type.
      /// </summary>
      private IDataHeader CreateJunctionHeader(int startNodeID)
      {
         DataHeader header = new DataHeader(DataType.FRMNODEJCT,
                                                     3,
                                                     (int)DomainElementType.GenericNode,
                                                     startNodeID,
                                                     startNodeID);
         ((IEditLabeled)header).Label = (string)LabelField.GetValue(startNodeID);
         return header;
      }

      /// <summary>
      /// Returns the outfall's own header, or, when its boundary condition names another element, a
      /// header keyed on that element with the pond manager sub-type; returns null after a
      /// notification if that element ID is invalid.
      /// </summary>
      private IDataHeader CreateOutfallNode(int nodeID)
      {
         IDataHeader nodeHeader = null;

         BoundaryConditionTypeEnum type =
            (BoundaryConditionTypeEnum)GetDomainElementValue("Outfall", "BoundaryCondition", "BoundaryConditionType", nodeID);

         if (type == BoundaryConditionTypeEnum.BoundaryElementType)
         {
            int elementId = GetDomainElementReferencedID("Outfall", "BoundaryCondition", "BoundaryElementType_ElementID", nodeID);

            if (EngineInput.IsValidElementID(ModelingElementType.SupportElement, elementId) == false)
            {
               AddUserNotification(ModelingTypeIndex.ModelingOutfall,
                                             NotificationLevel.Error,
                                             ModelingMessages.NetworkOutfallBoundaryElementInvalid,
                                             PreCalculationSource,
                                             nodeID,
                                             DomainDataSet.ScenarioManager.ActiveScenarioID);

               nodeHeader = null;
            }
            else
            {
               // The header and its label use the referenced element, not the outfall node.
               nodeHeader = new DataHeader(DataType.FRMNODEOUT, 3, (int)DomainElementType.PondElementManager, elementId, elementId);
               nodeHeader.Label = (string)LabelField.GetValue(elementId);
            }
         }
         else
         {
            nodeHeader = new DataHeader(DataType.FRMNODEOUT, 3, (int)DomainElementType.OutfallElementManager, nodeID, nodeID);
            nodeHeader.Label = (string)LabelField.GetValue(nodeID);
         }

         return nodeHeader;
      }
   }
}
