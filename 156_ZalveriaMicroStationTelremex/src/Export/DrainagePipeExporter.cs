/*
 * Copies conduit data from the domain data set into DrainageNetworkPipe objects that the project
 * keeps in LinkMap, keyed by pipe name. Each entry point initializes the processor fields on first
 * use. GetData then fills one pipe with its label, ditch geometry, either UDX attributes or a
 * library label, hydraulic and design limits, end node names and link geometry. LoadData creates a
 * pipe for each conduit and adds it to LinkMap, while SyncData and SyncHMIDs match pipes the
 * project already has to domain IDs by label. SyncData does its work only once per instance, and
 * SyncAll follows it with WriteData.
 */
using System;
using System.Collections.Generic;

using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Global;
using Syrofen.Support.User;

using Zalveria.MicroStation.Telremex.Data;


namespace Zalveria.MicroStation.Telremex.Export
{
   public class DrainagePipeExporter 
      : DrainagePipeProcessor
   {
      /// <summary>
      /// Set by SyncData after its first full pass and never cleared in this class, so later
      /// SyncData calls on the same instance do nothing.
      /// </summary>
      private bool m_isDataSynched = false;

      public DrainagePipeExporter(DrainageExporterProject pProj)
         : base(pProj)
      {
         
      }

      /// <summary>
      /// pipe.HMId must already hold a domain ID. A null pipe or an ID of zero or less returns
      /// without any change.
      /// </summary>
      public void GetData(DrainageNetworkPipe pipe, bool useUDX)
      {
         if (!Initialized)
            this.InitializeFields(useUDX);

         if (pipe != null)
         {
            int currentId = pipe.HMId;

            if (currentId > 0)
            {
               // The name is read before the type check, so a non-conduit pipe is renamed before
               // it is dropped.
               pipe.Name = this.GetValue(LabelField, currentId) as string;
               DomainElementType pipeType = ProjectData.DomainDataSet.DomainElementTypeID(currentId);

               // For a non-conduit ID, the pipe is removed from LinkMap under its newly read name
               // and nothing else is copied.
               if (pipeType != DomainElementType.Conduit)
               {
                  if (ProjectData.LinkMap.Contains(pipe.Name))
                     ProjectData.LinkMap.Remove(pipe.Name);
                  
                  return;
               }
               else
               {
                 

                  // This method only ever sets IsDitch to true. It never clears it for a non-ditch
                  // shape.
                  if ((int)GetValue(ConduitShapeField, currentId) == (int)GPKConduitShapeEnum.Ditch)
                  {
                    pipe.IsDitch = true;
                    pipe.DitchBottomWidth = (double)this.GetValue(this.BaseWidthField, currentId);
                    pipe.DitchLeftSlope = (double)this.GetValue(this.LeftSideSlopeField, currentId);
                    pipe.DitchRightSlope = (double)this.GetValue(this.RightSideSlopeField, currentId); 
                  }
                
                  // Without UDX, MaximumRise is not read here, which makes GetConduitData fall
                  // back to the diameter or rise for both rise limits.
                  if (useUDX) 
                  {
                    // pipe data
                    pipe.NetworkName = this.GetValue(this.NetworkField, currentId) as string;
                    pipe.LibraryItem = this.GetValue(this.LibraryField, currentId) as string;
                    pipe.LibraryItemDescription = 
                      this.GetValue(this.LibraryDescriptionField, currentId) as string;

                    pipe.IsOverridePayItem = (bool)this.GetValue(this.OverridePayItemBooleanField, currentId);
                    pipe.OverridePayItem = this.GetValue(this.OverridePayItemField, currentId) as string;

                    pipe.HasMSElement = (bool)this.GetValue(this.IsMSElementField, currentId);
                    pipe.ElementRef = this.GetValue(this.MSElementField, currentId) as string;

                    pipe.HoldSlope = (bool)this.GetValue(this.HoldSlopeField, currentId);

                    //Arched values
                    pipe.Corrugations = (int)GetValue(this.CorrugationsField, currentId);
                    pipe.MaximumRise = (double)this.GetValue(this.MaximumRiseField, currentId);
                    pipe.MinimumRise = (double)GetValue(this.MinimumRiseField, currentId);
                  }
                  else
                  {
                    if((int)GetValue(ConduitTypeField, currentId) == (int)DrainageLibraryChoice.Library)
                    {                      
                      // The conduit stores an ID into the conduit library support manager. That
                      // entry's Label replaces LibraryItem only when it is non-null.
                      int libraryIndex = (int)GetValue(this.ConduitLibraryField, currentId);
                      ISupportElementManager conLibraryMgr = 
                        ProjectData.DomainDataSet.SupportElementManager(ElementType.ConduitLibrary);

                      if (conLibraryMgr != null)
                      {
                        string libraryLabel = 
                          conLibraryMgr.ModelingElementField("Label").GetValue(libraryIndex) as string;
                        if (libraryLabel != null)
                          pipe.LibraryItem = libraryLabel;
                      }                      
                    }
                  }

                  // GPK Data
                  if( ( pipe.LinkType == DrainageLinkType.Circular_Conduit ) ||
                      ( pipe.LinkType == DrainageLinkType.NonCircular_Conduit ) )
                  {
                    // LinkType is not set anywhere in this method, so it must already be set for
                    // the conduit data to be read.
                    GetConduitData(pipe, currentId, useUDX);
                  }

                  int upstreamNode = (int)this.GetValue(this.StartNodeField, currentId);
                  int downstreamNode = (int)this.GetValue(this.StopNodeField, currentId);
                  // A node ID that ProjectData cannot resolve leaves UpName or DownName unchanged.
                  DrainageNetworkNode upstreamObject = ProjectData.Node(upstreamNode);
                  DrainageNetworkNode downstreamObject = ProjectData.Node(downstreamNode);

                  if (upstreamObject != null)
                     pipe.UpName = upstreamObject.Name;

                  if (downstreamObject != null)
                     pipe.DownName = downstreamObject.Name;

                  // The "as" cast yields null when the geometry value is not a GeometryPoint
                  // array.
                  pipe.Points = this.GetValue(this.LinkGeometryField, currentId) as GeometryPoint[];
               }
            }
         }
      }

      /// <summary>
      /// Always reads with UDX. The pipes are copied into a list first because GetData can remove
      /// entries from LinkMap, and changing the map during enumeration would invalidate the
      /// enumerator.
      /// </summary>
      public void GetData()
      {
         bool useUDX = true;

         if (!this.Initialized)
            this.InitializeFields(useUDX);

         System.Collections.IDictionaryEnumerator pipeEnumerator = ProjectData.LinkMap.GetEnumerator();
         if (pipeEnumerator != null)
         {


            List<DrainageNetworkPipe> pipes = new List<DrainageNetworkPipe>();
            while (pipeEnumerator.MoveNext() == true)
            {
               // A value that is not a DrainageNetworkPipe becomes null, and GetData ignores null.
               DrainageNetworkPipe pipe = pipeEnumerator.Value as DrainageNetworkPipe;
               pipes.Add(pipe);
            }

            foreach (DrainageNetworkPipe pipe in pipes)
               GetData(pipe, useUDX);
         }
      }

      public bool LoadData(bool useUDX)
      {
         if (!Initialized)
            InitializeFields(useUDX);

         DrainageNetworkPipe tempPipe;
         int pipeID;
         int index, pipesCount;

         HmIDCollection tempCol
            = ProjectData.DomainDataSet.DomainElementManager(DomainElementType.GutterInlet).ElementIDs();
         // Only one warning is added, against the first gutter inlet ID, however many inlets
         // exist.
         if (0 < tempCol.Count)
         {
           IDataNotification notify = ProjectData.DomainDataSet.DataNotification;
           notify.AddNotification(DomainElementType.GutterInlet, tempCol[0],
             NotificationLevel.Warning, "GPKLateralNotSupported");
         }

         HmIDCollection pipeCollection
            = ProjectData.DomainDataSet.DomainElementManager(DomainElementType.Conduit).ElementIDs();

         pipesCount = pipeCollection.Count;
         index = 0;

         while (index < pipesCount)
         {
            pipeID = pipeCollection[index];

            tempPipe = new DrainageNetworkPipe(ProjectData.Flags);
            tempPipe.HMId = pipeID;
            if (ProjectData.DomainDataSet.DomainElementTypeID(pipeID) == DomainElementType.Conduit)
            {
              GetData(tempPipe, useUDX);

              // The key is the conduit label that GetData just read. When two conduits share a
              // label, the first pipe is kept and the later one is discarded.
              if (!ProjectData.LinkMap.Contains(tempPipe.Name))
                ProjectData.LinkMap.Add(tempPipe.Name, tempPipe);
            }
            index++;
         }
         return true;
      }

      /// <summary>
      /// Initializes with UDX, runs SyncData (which works only once per instance) and returns the
      /// result of WriteData(true).
      /// </summary>
      public bool SyncAll()
      {
        if (!Initialized)
          InitializeFields(true);

        SyncData();
        return WriteData(true);
      }

      public void SyncHMIDs()
      {
         if (!Initialized)
         {
            this.InitializeFields(true);
         }

         int pipeID;
         DrainageNetworkPipe pipe;
         int index, pipesCount;

         HmIDCollection pipeCollection
            = ProjectData.DomainDataSet.DomainElementManager(DomainElementType.Conduit).ElementIDs();

         pipesCount = pipeCollection.Count;
         index = 0;

         while (index < pipesCount)
         {
            pipeID = pipeCollection[index];

            string pipeName = LabelField.GetValue(pipeID) as string;
            pipe = ProjectData.Pipe(pipeName);

            // Only a pipe the project already knows by this label gets the domain ID.
            if (pipe != null)
              pipe.HMId = pipeID;
            else
            {
              DrainageNetworkPipe tempPipe = new DrainageNetworkPipe(ProjectData.Flags);
              tempPipe.HMId = pipeID;
            }
            index++;
         }
      }

      /// <summary>
      /// For each conduit, finds the project's pipe by label or creates a new one, sets its ID and
      /// refreshes it with UDX data. Neither this method nor GetData adds a newly created pipe to
      /// LinkMap.
      /// </summary>
      public void SyncData()
      {
         if (!IsSynched)
         {
          if (!Initialized)
            InitializeFields(true);

            DrainageNetworkPipe tempPipe;
            int pipeID;
            int index, pipesCount;

            HmIDCollection pipeCollection
               = ProjectData.DomainDataSet.DomainElementManager(DomainElementType.Conduit).ElementIDs();

            pipesCount = pipeCollection.Count;
            index = 0;

            while (index < pipesCount)
            {
               pipeID = pipeCollection[index];

               //label is the only identical variable that comes from the conduit API
               string pipeName = LabelField.GetValue(pipeID) as string;
               tempPipe = ProjectData.Pipe(pipeName);

               if (tempPipe != null)
                  tempPipe.HMId = pipeID;
               else
               {
                  tempPipe = new DrainageNetworkPipe(ProjectData.Flags);
                  tempPipe.HMId = pipeID;
               }
               GetData(tempPipe, true);
               index++;
            }

            // Set only after every conduit has been visited. An exception part way through leaves
            // the flag false, so a later call starts the whole pass again.
            IsSynched = true;
         }
      }

      /// <summary>
      /// Reads sizes, inverts, length, design limits, hold flags, Manning's value, shape and
      /// material into the pipe, and finishes with the catalog description and the multiple-barrels
      /// flag.
      /// </summary>
      protected void GetConduitData(DrainageNetworkPipe pipe, int CurrentId, bool useUDX)
      {
        pipe.Diameter = (double)GetValue(DiameterField, CurrentId);
        pipe.DownstreamInvert = (double)GetValue(DownstreamInvertField, CurrentId);
        pipe.UpstreamInvert = (double)GetValue(UpstreamInvertField, CurrentId);

         bool use = (bool)GetValue(IsUserDefinedLengthField, CurrentId);
         // A user-defined length flag selects the scaled length field instead of the geometric
         // length.
         if (use == true)
         {
           pipe.ScaledLength = (double) GetValue(ScaleLengthField, CurrentId);
         }
         else
         {
           pipe.ScaledLength  = (double)GetValue(GeometricLengthField, CurrentId);
         }
        
         pipe.Rise = (double)GetValue(RiseField, CurrentId);
         pipe.Span = (double)GetValue(SpanField, CurrentId);

         pipe.IsDesign = (bool)GetValue(IsDesignField, CurrentId);
         pipe.MinimumSlope = (double)GetValue(MinimumSlopeField, CurrentId);
         pipe.MaximumSlope = (double)GetValue(MaximumSlopeField, CurrentId);

         pipe.MaximumVelocity = (double)GetValue(MaximumVelocityField, CurrentId);
         pipe.MinimumVelocity = (double)GetValue(MinimumVelocityField, CurrentId);

         // Without UDX, or when no maximum rise was read, both rise limits take the diameter if it
         // is positive, otherwise the rise. For example, diameter 0 and rise 0.9 give 0.9 for
         // both. A warning is added with element ID -1.
         if (!useUDX || (pipe.MaximumRise == 0d))
         {          
          double tempRise;
          if (pipe.Diameter > 0)
            tempRise = pipe.Diameter;
          else
            tempRise = pipe.Rise;

          IDataNotification notify = ProjectData.DomainDataSet.DataNotification;
          notify.AddNotification(DomainElementType.Conduit, -1,
            NotificationLevel.Warning, "TelremexUnavailableMaxRiseConstraint");
          pipe.MaximumRise = tempRise;
          pipe.MinimumRise = tempRise;
         }
        

        pipe.MinimumCover = (double)GetValue(MinimumCoverField, CurrentId);
        pipe.MaximumCover = (double)GetValue(MaximumCoverField, CurrentId);

        pipe.NumberBarrels = (int)GetValue(BarrelsField, CurrentId);

        // The stored flags are inverted: a stored false gives HoldUpstream true, and a stored true
        // gives false. The downstream flag works the same way.
        byte holdUpstreamNum = (byte)(((bool)GetValue(HoldUpstreamField, CurrentId) == false) ? 1 : 0);
        pipe.HoldUpstream = holdUpstreamNum != 0;

        byte holdDownstreamNum = (byte)(((bool)GetValue(HoldDownstreamField, CurrentId) == false) ? 1 : 0);
        pipe.HoldDownstream = holdDownstreamNum != 0;

        pipe.Mannings = (double)GetValue(Mannings, CurrentId);

        // Any shape code not listed below is treated as Circular.
        int shapeType = (int)GetValue(ShapeType, CurrentId);
        switch (shapeType)
        {          
          case (int)(TransitionTypeEnum.Circular):
            pipe.ShapeType = TelremexConduitShape.Circular;
            break;

          case (int)(TransitionTypeEnum.Elliptical):
            pipe.ShapeType = TelremexConduitShape.Elliptical;
            break;

          //IMPORTANT KEEP THIS ARCH OVER ARCH FOR BELOW
          case (int)(TransitionTypeEnum.PipeArch):
            pipe.ShapeType = TelremexConduitShape.PipeArch;
            break;

          //IMPORTANT KEEP THIS BOX OVER BOX FOR BELOW
          case (int)(TransitionTypeEnum.Box):
          case (int)(TransitionTypeEnum.Arch):
          case (int)(TransitionTypeEnum.Horseshoe):
          case (int)(TransitionTypeEnum.SpecialBoxes):
          case (int)(TransitionTypeEnum.Trapezoid):
            pipe.ShapeType = TelremexConduitShape.Box;
            break;

          default:
            pipe.ShapeType = TelremexConduitShape.Circular;
            break;
        }

        string strMaterial = GetValue(MaterialField, CurrentId) as string;

        // string.Compare is case-sensitive, so "plastic" or a null value falls to the final
        // branch, is treated as Plastic and adds a warning.
        if (string.Compare(strMaterial, "Plastic") == 0)
        {
          pipe.Material = Material.Plastic;
        }
        else if (string.Compare(strMaterial, "Steel") == 0)
        {
          pipe.Material = Material.Steel;
          // Steel and aluminum box-shaped pipes get a corrugation value of 1.
          if (pipe.ShapeType == TelremexConduitShape.Box)
            pipe.Corrugations = 1;
        }
        else if (string.Compare(strMaterial, "Concrete") == 0)
        {
          pipe.Material = Material.Concrete;
        }
        else if (string.Compare(strMaterial, "Aluminum") == 0)
        {
          pipe.Material = Material.Aluminum;
          if (pipe.ShapeType == TelremexConduitShape.Box)
            pipe.Corrugations = 1;
        }
        else
        {
          pipe.Material = Material.Plastic;
          
          //notify
          IDataNotification notify = ProjectData.DomainDataSet.DataNotification;
          notify.AddNotification(DomainElementType.Conduit, -1,
            NotificationLevel.Warning, "AssumingPlastic");
        }
      

        // This overrides any corrugation value set earlier. A span greater than the rise gives 10,
        // while an equal or smaller span gives 11.
        if (shapeType == (int)(TransitionTypeEnum.PipeArch)) 
        {
          if (pipe.Span > pipe.Rise)
            pipe.Corrugations = 10;
          else
            pipe.Corrugations = 11;
        }

        //conduit description
        pipe.LinkDescription = GetConduitCatalogReferenceLabel(CurrentId);
        pipe.AllowMultipleBarrels = (bool)GetValue(AllowMultipleBarrelsField, CurrentId);
      }

      protected void GetGutterData(DrainageNetworkPipe pipe, int CurrentId)
      {
      }

      #region Properties

      /// <summary>
      /// Wraps m_isDataSynched, which SyncData reads and sets.
      /// </summary>
      private bool IsSynched
      {
         get { return m_isDataSynched; }
         set { m_isDataSynched = value; }
      }

      #endregion
   }
}
