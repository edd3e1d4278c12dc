/*
 * Builds the routing input for one modified Puls reach from the conduit record at OwnerID in the
 * domain data set. ReadHeaders reports the data headers the reach depends on: a channel header
 * chosen from conduit type and shape, a user table header when the conduit type is ModifiedPuls,
 * and an overflow table header for notch or pipe overflow. ReadDataImpl repeats the same type and
 * shape decisions to fill a ModifiedPuls object with length, subreach settings, channel and
 * overflow headers. Range checks on subreaches and extrapolation height run from ReadDataImpl when
 * IsValidating is false, or from ValidateImpl after a fresh ReadData.
 */
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Hydraulics.Reaches;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Hydraulics.Reaches
{
   /// <summary>
   /// Loads and provides data used in the data loading process. Contains an object that represents the hydraulic reach and one that represents hydraulic reach simulation results. 
   /// </summary>
   public class ModifiedPulsDataLoader : NetworkElementDataLoaderBase
   {
      /// <summary>
      /// Smallest subreach count accepted when the user sets the count; ValidateCriticalData flags
      /// 0 or any negative value, while 1 passes.
      /// </summary>
      private const int SUBREACHES_USERDEFINEDMINIMUM = 1;
      public ModifiedPulsDataLoader(
         int ownerId, 
         int id,                               
         IDomainDataSet domainDataSet, 
         INumericalEngineInput engineInput, 
         IDataLoaderFactory dataReader,
         IDataLoaderCache dataLoaderCache)
         : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache)
      {}

      /// <summary>
      /// Reports this loader as a routing calculation.
      /// </summary>
      public override CalculationType GetCalculationType()
      {
        return CalculationType.Route;
      }

      /// <summary>
      /// Lists the headers this reach needs, keyed on the conduit OwnerID. It returns an empty list
      /// when the conduit type is neither below Natural nor ModifiedPuls. The order of
      /// ConduitTypeEnum matters: every value below Natural is treated as a shaped conduit, so a
      /// member placed before Natural would take that path.
      /// </summary>
      public override IList<IDataHeader> ReadHeaders(params object[] args)
      {
         IList<IDataHeader> headers = new List<IDataHeader>();

         // FRMNONE here means the shaped conduit gets no channel header.
         DataType channelType = DataType.FRMNONE;

         //Check the domain to see what type of channel to return
         ConduitTypeEnum conduitType = 
            (ConduitTypeEnum)GetDomainElementValue("Conduit", "Physical", "ConduitType", OwnerID); 

         // Stays 0 unless a catalog reference is found or the non-catalog branch below assigns the
         // reach ID; a value of 0 or less suppresses the channel header.
         int channelID = 0;
         //Only headers for user shape or catalog pipes
         if (conduitType < ConduitTypeEnum.Natural)
         {
            if (conduitType == ConduitTypeEnum.CatalogConduit)
            {
               channelID = GetDomainElementReferencedID("Conduit", "Physical", "CatalogPipeType_CatalogPipeID", OwnerID);
            }

            ConduitShapeTypeEnum conduitShape = 
               (ConduitShapeTypeEnum)GetDomainElementValue("Conduit", "Physical", "ConduitShape", OwnerID);

            // Circular and Circularize map to the same circular channel type; any other shape
            // leaves FRMNONE and no channel header is emitted.
            switch (conduitShape)
            {
               case ConduitShapeTypeEnum.Bisymmetrical:
                  channelType = DataType.FRMCHNPARAB;
                  break;

               case ConduitShapeTypeEnum.Circular:
                  channelType = DataType.FRMCHNCIR;
                  break;

               case ConduitShapeTypeEnum.Circularize:
                  channelType = DataType.FRMCHNCIR;
                  break;

               case ConduitShapeTypeEnum.IrregularSection:
                  channelType = DataType.FRMCHNIRREG;
                  break;

               case ConduitShapeTypeEnum.Trapezoid:
                  channelType = DataType.FRMCHNTRAPZ;
                  break;

               default:
                  channelType = DataType.FRMNONE;
                  break;
            }
 
            if (channelType != DataType.FRMNONE)
            {
               //Use the catalog pipe id, if valid, otherwise use the route link's ID
               //as the references ID
               int channelTypeID = 3;
               int channelSubType = 3;

               // Catalog conduits use a different type and sub-type pair and keep the catalog pipe
               // ID found above; every other shaped conduit points at this reach's own ID.
               if (conduitType == ConduitTypeEnum.CatalogConduit)
               {
                  channelTypeID = 4;
                  channelSubType = 106;
               }
               else
               {
                  // Non-catalog conduits reference the reach's own ID, so their header is skipped
                  // only when ID is 0 or less.
                  channelID = ID;
               }

               //This can draw on the actual GVF channel ID if the scenario denotes that channel
               //since the data loader selects the correct header
               if (channelID > 0)
               {
                  // The label is looked up by channel ID, so for a catalog conduit it is the
                  // catalog pipe's label rather than the conduit's.
                  IDataHeader header = new DataHeader(channelType,
                                                      channelTypeID,
                                                      channelSubType,
                                                      OwnerID,
                                                      channelID,
                                                      (string)LabelField.GetValue(channelID),
                                                      string.Empty);

                  headers.Add(header);
               }
            }
         }
         //User defined
         else if(conduitType == ConduitTypeEnum.ModifiedPuls)
         {
            //For user defined table interpolation
            IDataHeader header = new DataHeader(DataType.FRMCHNTBL,
                                                3,
                                                3,
                                                OwnerID,
                                                OwnerID,
                                                Label,
                                                "EQA");
            // This table header uses OwnerID both as owner and as element ID, with the conduit's
            // own label.
            headers.Add(header); 
         }

         //Add headers for overflow if const or table       
         if (conduitType < ConduitTypeEnum.Natural)
         {
            // Only notch and pipe overflow give a nonzero overflowID, both pointing at the conduit
            // itself; any other overflow type adds no header.
            OverflowChannelTypeEnum overflowType = 
               (OverflowChannelTypeEnum)GetDomainElementValue("Conduit", "Physical", "OvefflowChannelType", OwnerID);

            int overflowID = 0;
            switch (overflowType)
            {
               //Pipe
               case OverflowChannelTypeEnum.Notch:
                  overflowID = OwnerID;
                  break;

               case OverflowChannelTypeEnum.Pipe:
                  overflowID = OwnerID;
                  break;
            }

            if (overflowID > 0)
            {
               channelType = DataType.FRMCHNTBL;
               IDataHeader header =
                  new DataHeader(DataType.FRMCHNTBL,
                                 3,
                                 3,
                                 overflowID,
                                 overflowID,
                                 (string)LabelField.GetValue(overflowID),
                                 "OVRFLW");
               headers.Add(header);
            }
         }

         return headers;
      }

      /// <summary>
      /// Always reads the conduit's label through OwnerID, not the reach ID; the setter discards
      /// any assigned value.
      /// </summary>
      public override string Label
      {
         get
         {
            //Manually gets the ID for a conduit
            return (string)LabelField.GetValue(OwnerID);
         }
         set { }
      }

      /// <summary>
      /// Builds the ModifiedPuls object for routing. Values come from the conduit record at
      /// OwnerID, while the channel element for a non-catalog conduit and the notification target
      /// use ID.
      /// </summary>
      protected override IHHElement ReadDataImpl(params object[] args)
      {
         ModifiedPuls modifiedPuls =
            new ModifiedPuls(OwnerID, ID);

         bool isUserDefinedLength = (bool)GetDomainElementValue("Conduit", "Physical", "Physical_IsUserDefinedLength", OwnerID);
         double continuousLength = GetDomainElementDoubleValue("Conduit", "Physical", "Physical_UserDefinedLength", OwnerID, UnitConversionManager.UnitIndex.Feet);
         double pipeLength = GetDomainElementDoubleValue("Conduit", "HmiDataSetGeometry", "HMIGeometryScaledLength", OwnerID, UnitConversionManager.UnitIndex.Feet);
         // Length in feet is the user-entered value when the user-defined flag is set, otherwise
         // the scaled geometry length; e.g. flag true with 250 ft entered and 240 ft scaled gives
         // 250.
         double length = double.NaN;
         if (isUserDefinedLength)
         {
            length = continuousLength;
         }
         else
         {
            length = pipeLength;
         }
         modifiedPuls.Length = length;

         modifiedPuls.RoutingSubreaches = 
            (RoutingSubreachesTypeEnum)GetDomainElementValue("Conduit", "Physical", "RoutingSubreachesType", OwnerID);
         // nSubreaches is read only for the UserDefined option; for other options it keeps
         // whatever ModifiedPuls starts with.
         if (modifiedPuls.RoutingSubreaches == RoutingSubreachesTypeEnum.UserDefined)
         {
            modifiedPuls.nSubreaches =
               (int)EngineInput.GetDomainElementValue("Physical", "Conduit", "UserDefinedSubreachesType_Subreaches", OwnerID);           
         }

         // Preset so that overflow types not handled by the switch further down still leave a
         // defined value.
         modifiedPuls.OverflowChannelType = OverflowChannelTypeEnum.UserDefinedConstantFlowRate;
         ConduitTypeEnum conduitType =
            (ConduitTypeEnum)GetDomainElementValue("Conduit", "Physical", "ConduitType", OwnerID);

         if (conduitType < ConduitTypeEnum.Natural)
         {
            ConduitShapeTypeEnum shapeType = 
               (ConduitShapeTypeEnum)GetDomainElementValue("Conduit", "Physical", "ConduitShape", OwnerID);
            // Unlike ReadHeaders, an unsupported shape here is reported as an error and Channel is
            // left unset.
            bool isValid = true;
            DataType channelType = DataType.FRMNONE;

            switch (shapeType)
            {
               case ConduitShapeTypeEnum.Bisymmetrical:
                  channelType = DataType.FRMCHNPARAB;
                  break;

               case ConduitShapeTypeEnum.Circular:
                  channelType = DataType.FRMCHNCIR;
                  break;

               case ConduitShapeTypeEnum.Circularize:
                  channelType = DataType.FRMCHNCIR;
                  break;

               case ConduitShapeTypeEnum.IrregularSection:
                  channelType = DataType.FRMCHNIRREG;
                  break;

               case ConduitShapeTypeEnum.Trapezoid:
                  channelType = DataType.FRMCHNTRAPZ;
                  break;

               default:
                  isValid = false;
                  break;
            }

            if (isValid == true)
            {
               int channelID = OwnerID;
               string channelLabel = string.Empty;
               int channelType2 = 3;
               int channelSubType = 3;

               // For catalog conduits the channel points at the referenced catalog pipe even when
               // that ID is invalid; only the label falls back to empty.
               if (conduitType == ConduitTypeEnum.CatalogConduit)
               {
                  //Channel will not have CID as it will not be created.  Therefore, use ownerid
                  int cpID = GetDomainElementReferencedID("Conduit", "Physical", "CatalogPipeType_CatalogPipeID", OwnerID);
                  if (IsValidElementID(ModelingElementType.SupportElement, cpID))
                  {
                     channelLabel = (string)LabelField.GetValue(cpID);
                  }
                  else
                  {
                     channelLabel = string.Empty;
                  }
                  channelID = cpID; 
                  channelType2 = 4;
                  channelSubType = 106;
               }
               else
               {
                  channelLabel = Label;
                  channelID = ID;
               }

               modifiedPuls.Channel = new DataHeader(channelType, 
                                                     channelType2,
                                                     channelSubType,
                                                     OwnerID,
                                                     channelID,
                                                     channelLabel,
                                                     string.Empty);
            }
            else
            {
               // Raised against ID in the engine input's active scenario; reading continues so the
               // remaining fields are still filled.
               AddUserNotification(ModelingTypeIndex.ModelingPipe,
                                   NotificationLevel.Error,
                                   ModelingMessages.NetworkChannelNotSpecifiedOrIncomplete,
                                   PreCalculationSource,
                                   ID,
                                   EngineInput.ActiveScenario);
            }
         }
         //User defined, use an EQA header
         else if(conduitType == ConduitTypeEnum.ModifiedPuls)
         {
            //For user defined table interpolation
            modifiedPuls.Channel = new DataHeader(DataType.FRMCHNTBL,
                                                  3,
                                                  3,
                                                  OwnerID,
                                                  ID,
                                                  Label,
                                                  "EQA");
         }

         int overflowID = 0;
         OverflowChannelTypeEnum overflowType = 
            (OverflowChannelTypeEnum)GetDomainElementValue("Conduit", "Physical", "OvefflowChannelType", OwnerID);

         //If modified puls 
         if (conduitType >= ConduitTypeEnum.Natural)
         {
            // Conduits at or above Natural get no overflow header in ReadHeaders, so their
            // overflow type is forced to constant flow rate and no overflow channel is created.
            overflowType = OverflowChannelTypeEnum.UserDefinedConstantFlowRate;
         }

         // Notch and pipe overflow point at a table keyed on the conduit itself; approximate
         // extrapolation instead stores a height in feet that ValidateCriticalData checks.
         switch (overflowType)
         {
            case OverflowChannelTypeEnum.UserDefinedConstantFlowRate:
               modifiedPuls.OverflowChannelType = overflowType;
               break;
               
            //Pipe
            case OverflowChannelTypeEnum.Notch:
               modifiedPuls.OverflowChannelType = overflowType;
               overflowID = OwnerID;
               break;

            //Pipe
            case OverflowChannelTypeEnum.Pipe:
               modifiedPuls.OverflowChannelType = overflowType;
               overflowID = OwnerID;
               break;

            case OverflowChannelTypeEnum.ApproximateExtrapolation:
               modifiedPuls.OverflowChannelType = overflowType;
               modifiedPuls.OverflowHeight = GetDomainElementDoubleValue("Conduit", "Physical", "ApproximateExtrapolationType_ApproximateExtrapolation", OwnerID, UnitConversionManager.UnitIndex.Feet);
               break;
         }

         if (overflowID > 0)
         {
            // Built with the conduit label and the overflow sublabel, matching the overflow header
            // ReadHeaders emits for the same conduit.
            modifiedPuls.OverflowChannel =
               new DataHeader(DataType.FRMCHNTBL,
                              3,
                              3,
                              overflowID,
                              overflowID);
            modifiedPuls.OverflowChannel.Label = Label;
            modifiedPuls.OverflowChannel.Sublabel =
               "OVRFLW";
         }

         //Only perform checks if Model validate is off.  Otherwise, model validate checks will catch these things
         if (!IsValidating)
         {
            ValidateCriticalData(modifiedPuls);
         }

         return modifiedPuls;
      }

      /// <summary>
      /// Rereads the data through ReadData and applies the same range checks regardless of
      /// IsValidating.
      /// </summary>
      protected override void ValidateImpl(bool isComputing)
      {
         //Force the network controller to read cross sections first
         INetworkReachModifiedPuls modifiedPuls =
            this.ReadData() as INetworkReachModifiedPuls;

         ValidateCriticalData(modifiedPuls);
      }

      /// <summary>
      /// Only reports errors through notifications; it does not change the object or stop reading.
      /// </summary>
      private void ValidateCriticalData(INetworkReachModifiedPuls modifiedPuls)
      {
         //If user subreaches, validate
         if (modifiedPuls.RoutingSubreaches == RoutingSubreachesTypeEnum.UserDefined)
         {
            // e.g. a user-defined count of 0 raises the error; 1 or more passes.
            if (modifiedPuls.nSubreaches < SUBREACHES_USERDEFINEDMINIMUM)
            {
               AddUserNotification(ModelingTypeIndex.ModelingPipe,
                                   NotificationLevel.Error,
                                   ModelingMessages.ModifiedPulsUserDefinedRoutingSubreachesInvalid,
                                   PreCalculationSource,
                                   ID,
                                   DomainDataSet.ScenarioManager.ActiveScenarioID);
            }
         }

         if (modifiedPuls.OverflowChannelType == OverflowChannelTypeEnum.ApproximateExtrapolation)
         {
            // A height of exactly zero passes; only negative heights are reported, with zero given
            // as the limit in the message.
            if (modifiedPuls.OverflowHeight < 0.0f)
            {
               AddUserNotification(ModelingTypeIndex.ModelingPipe,
                                   NotificationLevel.Error,
                                   ModelingMessages.ModifiedPulsApproximateExtrapolationInvalid,
                                   PreCalculationSource,
                                   ID,
                                   DomainDataSet.ScenarioManager.ActiveScenarioID,
                                   new object[] { modifiedPuls.OverflowHeight, 0.0 },
                                   new Unit[] { Unit.Feet, Unit.Feet },
                                   new string[] { constants.ELEVATION, constants.ELEVATION },
                                   -1);
            }
         }

      }
   }
}
