/*
 * Maintains the root level of a tree of composite outlet structures. It turns the element ids held
 * by the composite outlet structure manager into root node models and keeps that list in step as
 * structures are added or removed. GetRootTreeNodeModels builds and caches the root list on its
 * first call. HasElements, AddElementBasic, AddRootNode and RemoveElementBasic all work on that
 * cached list, so it has to be built before they run. Adding at the root creates a new domain
 * element and its label as one undoable step, while adding under a parent and removing are handed
 * to the node models themselves.
 */
using System;
using System.Collections.Generic;
using Syrofen.StormSewer;
using Syrofen.StormSewer.EditorModel.Components.Hydraulics;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics
{
   public class StormSewerProductCompositeOutletStructureTreeEditorModel : CompositeOutletStructureTreeEditorModelBase
   {
      #region Constructors

      /// <summary>
      /// Both constructors keep the topology data and owner window locally because they are not
      /// among the arguments passed to the base; these values are only stored and handed on to
      /// every root node this class creates.
      /// </summary>
      public StormSewerProductCompositeOutletStructureTreeEditorModel(IMessageHandler messages,
         IDomainApplicationModel aapplicationModel,
         IDomainProject project,
         ISupportElementManager compositeOutletStructureManager,
         SupportElementEventChannel eventChannel,
         bool isPondMaker,
         IPondMakerHandler pondMakerHandler,
         IOutletStructureTopologyData topology,
         object ownerWindow)
         : base(messages, aapplicationModel, project, compositeOutletStructureManager, eventChannel, isPondMaker, pondMakerHandler)
      {         
        m_topology = topology;
        CompositeStructureWindow = ownerWindow;
      }

      public StormSewerProductCompositeOutletStructureTreeEditorModel(int id,
         IMessageHandler messages,
         IDomainApplicationModel aapplicationModel,
         IDomainProject project,
         ISupportElementManager compositeOutletStructureManager,
         SupportElementEventChannel eventChannel,
         bool isPondMaker,
         IPondMakerHandler pondMakerHandler,
         IOutletStructureTopologyData topology,
         object ownerWindow)
         : base(id, messages, aapplicationModel, project, compositeOutletStructureManager, eventChannel, isPondMaker, pondMakerHandler)
      {
        m_topology = topology;
        CompositeStructureWindow = ownerWindow;
      }

      #endregion //Constructors

      #region CompositeOutletStructureTreeEditorModelBase Overrides

      public override bool HasElements()
      {
         // Reads the cached root list, which stays null until GetRootTreeNodeModels has built it.
         return RootNodes.Count > 0;
      }

      public override ITreeNodeModel[] GetRootTreeNodeModels()
      {
        // The root list is built only once. Later calls return the cached nodes, which
        // AddElementBasic and RemoveElementBasic update in place instead of rebuilding.
        if (m_rootNodes == null)
        {
           HmIDCollection rootIds = this.CompositeOutletStructureManager.ElementIDs();

           // When filtered, the manager's full id list is replaced by the single RootID, so the
           // tree shows one root. For example, five stored structures with RootID 7 give one node,
           // for id 7.
           if (this.IsFiltered)
           {
              rootIds.Clear();
              rootIds.Add(this.RootID);
           }

           m_rootNodes = new List<ITreeNodeModel>(rootIds.Count);

           for (int i = 0; i < rootIds.Count; i++)
           {
              // Every root node is created with type 0 and no parent, and receives the shared
              // topology data and owner window.
              m_rootNodes.Add(new StormSewerProductCompositeStructureRootNodeModel(0, rootIds[i],
                  null,
                  this.CompositeOutletStructureManager,
                  this.ApplicationModel,
                  this.Project,
                  IsPondMaker,
                  PondMakerHandler,
                  Topology, CompositeStructureWindow));
           }
        }

         // Returns a new array, so callers that change the array do not change the cache. The cast
         // holds because m_rootNodes is only ever created as a List.
         return ((List<ITreeNodeModel>)RootNodes).ToArray();
      }

      protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel,
         int atype)
      {
     ITreeNodeModel newNodeModel = null;
        
     // A null parent means a new composite outlet structure at the root; otherwise the request
     // adds a child inside an existing structure.
     if (aparentNodeModel == null)
     {
            // The element creation and its label are both recorded in one composite action, so a
            // single undo removes the structure together with its label.
            CompositeUndoableAction action =
               Project.UndoManager.NewCompositeUndoableAction(TextManager.Current["OS_Add"]);

            UndoableDomainElementAddAction domainAction = new UndoableDomainElementAddAction(2,
               this.CompositeOutletStructureManager,
               this.SupportElementEventChannel,
               Project);
            domainAction.DoAction(action);

            // The new label comes from UntitledNameLibrary, which is given the localized name of
            // standard element type 2 and this manager.
            IEditField labelField = (IEditField)CompositeOutletStructureManager.ModelingElementField("Label");

            UndoableSupportFieldModifiedAction fieldAction =
               new UndoableSupportFieldModifiedAction(2,
                  domainAction.ElementId,
                  labelField,
                  UntitledNameLibrary.NewElementLabel(TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(2)],
                     this.CompositeOutletStructureManager),
                  Project.DomainDataSet);

            fieldAction.DoAction(action);

            // The composite action is registered with the undo manager only after both of its
            // parts have been done.
            Project.UndoManager.AddAction(action);

           StormSewerProductCompositeStructureRootNodeModel newOutletStructure = new StormSewerProductCompositeStructureRootNodeModel(0, domainAction.ElementId,
              null,
              this.CompositeOutletStructureManager,
              this.ApplicationModel,
              this.Project,
              IsPondMaker,
              PondMakerHandler,
              Topology,
              CompositeStructureWindow);

           // The new node is appended last, so reading the final entry returns it. This step
           // relies on the root list having already been built.
           m_rootNodes.Add(newOutletStructure);
           newNodeModel = RootNodes[RootNodes.Count - 1];

           // no reason to update HW from PondMaker pond if we're adding children to an OS
           if (IsPondMaker && PondMakerHandler != null)
             UpdateHWFromPondMakerPond(domainAction.ElementId);
     }
     else
     {
         ((ProjectBase)Project).MakeDirty();
         // The parent must implement ICompositeOutletStructureTreeNodeModel, and its own Add
         // creates the child of the requested type.
         newNodeModel = (aparentNodeModel as StormSewer.EditorModel.Components.ICompositeOutletStructureTreeNodeModel).Add(atype);
     }

         return newNodeModel;
      }

      protected override void AddRootNode(ITreeNodeModel node)
      {
         m_rootNodes.Add(node);
      }

      protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
      {
         // A null node removes nothing and reports false.
         if (anodeModel == null)
         {
            return false;
         }

         if (anodeModel is StormSewer.EditorModel.Components.ICompositeOutletStructureTreeNodeModel)
         {
            // For a composite outlet structure node, the first cached root with the same structure
            // id is dropped from the list. Every cached root is cast to that interface, so all
            // root nodes must implement it.
            int structureId = ((StormSewer.EditorModel.Components.ICompositeOutletStructureTreeNodeModel)anodeModel).CompositeOutletStructureID;

            // find/remove the corresponding root node
            int rootNodeIndex = -1;
            for (int i=0; i<m_rootNodes.Count; ++i)
            {
               if (((StormSewer.EditorModel.Components.ICompositeOutletStructureTreeNodeModel)m_rootNodes[i]).CompositeOutletStructureID == structureId)
               {
                  rootNodeIndex = i;
                  break;
               }
            }
            if (rootNodeIndex > -1 && rootNodeIndex < m_rootNodes.Count)
            {
               m_rootNodes.RemoveAt(rootNodeIndex);
            }
         }

        (anodeModel as StormSewer.EditorModel.Components.IStructureTreeNodeModel).RemoveElement();
      ((ProjectBase)Project).MakeDirty();

         // Reached after the node's own RemoveElement call and the dirty marking, so any non-null
         // node reports true. A node that reaches that call must implement
         // IStructureTreeNodeModel.
         return true;
      }
      #endregion //CompositeOutletStructureTreeEditorModelBase Overrides

      #region Methods

      /// <summary>
      /// Copies the headwater elevation range of the current PondMaker pond onto a new outlet
      /// structure as a user-defined headwater. A pond id of zero or less leaves the structure
      /// unchanged, and so does a range where either end is NaN; the three fields are written only
      /// together. Any exception is traced at Caution level and swallowed, so a failure here does
      /// not stop the add that called it.
      /// </summary>
      private void UpdateHWFromPondMakerPond(int outletStructureId)
      {
        try
        {
          int pondId = PondMakerHandler.GetCurrentPondMakerId();

          if (pondId > 0)
          {
            IEditField headwaterTypeField = (IEditField)CompositeOutletStructureManager.SupportElementField("HeadwaterType");
            IEditField minHwElevField = (IEditField)CompositeOutletStructureManager.SupportElementField("UserDefinedType_Minimum");
            IEditField maxHwElevField = (IEditField)CompositeOutletStructureManager.SupportElementField("UserDefinedType_Maximum");

            double minHWElev = 0;
            double maxHWElev = 0;

            Syrofen.Calculations.HandH.Library.PpkDynamicHeadwaterTailwaterRangeLibrary.GetHeadwaterRangeFromPondMakerPond(this.CompositeOutletStructureManager.DomainDataSet,
                                                                                                                           pondId,
                                                                                                                           out minHWElev,
                                                                                                                           out maxHWElev);

            if (!double.IsNaN(minHWElev) && !double.IsNaN(maxHWElev))
            {
              headwaterTypeField.SetValue(outletStructureId, Syrofen.Domain.StormSewer.HeadwaterTypeEnum.UserDefined);
              minHwElevField.SetValue(outletStructureId, minHWElev);
              maxHwElevField.SetValue(outletStructureId, maxHWElev);
            }
          }
        }
        catch (Exception e)
        {
          TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Caution, this, "UpdateHWFromPondMakerPond", e);
        }
      }

      #endregion Methods

      #region Properties

      private IList<ITreeNodeModel> RootNodes
      {
         get
         {
            return m_rootNodes;
         }
      }

      private IOutletStructureTopologyData Topology
      {
        get
        {
          return m_topology;
        }
      }

      private object CompositeStructureWindow { get; set; }

      #endregion Properties

      #region Fields

      /// <summary>
      /// Null until GetRootTreeNodeModels first runs; after that it is the root node cache, changed
      /// in place by adds and removals.
      /// </summary>
      IList<ITreeNodeModel> m_rootNodes;
      IOutletStructureTopologyData m_topology;

      #endregion Fields
   }
}
