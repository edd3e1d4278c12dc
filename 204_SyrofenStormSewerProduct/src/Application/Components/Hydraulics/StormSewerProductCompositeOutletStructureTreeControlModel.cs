/*
 * Runs, validates and batch-computes composite outlet structures from a tree editor, and closes
 * pond maker and PondPack result connections before a run. A single-structure compute or
 * validation first resolves the composite structure id from the selected tree node: either the
 * node itself or the parent of an outlet structure node. Each run builds one modeling element per
 * structure, pairs it with one outlet topology (a clone of the stored topology, or a placeholder
 * carrying only the id), and hands both lists to a newly created HydrologyHydraulicsRunner's
 * composite structure calculator. Calculator notifications are shown to the user, and the
 * application is told that computing ended. The stored topology and window are also passed to the
 * tree editor model this class creates.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Calculations.HydrologyHydraulics.Calculations;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Application.Components.Hydraulics;
using Syrofen.StormSewer.EditorModel.Components;
using Syrofen.StormSewer.EditorModel.Components.Hydraulics;
using Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Application.Components.Hydraulics
{
  public class StormSewerProductCompositeOutletStructureTreeControlModel : CompositeOutletStructureTreeControlModelBase
  {
    #region Fields

    /// <summary>
    /// Topology given at construction; when it has a topology, Compute and ComputeAll clone it for
    /// each run, and Validate uses it directly only for a matching structure id.
    /// </summary>
    private IOutletStructureTopologyData m_topology;

    #endregion

    #region Constructors

    public StormSewerProductCompositeOutletStructureTreeControlModel(IApplicationModel aapplicationModel, bool isPondMaker, object ownerWindow, IPondMakerHandler pondMakerHandler, IOutletStructureTopologyData topology, object compositeStructureWindow)
      : base(aapplicationModel, isPondMaker, ownerWindow, pondMakerHandler)
    {
      m_topology = topology;
      CompositeStructureWindow = compositeStructureWindow;
    }

    #endregion

    #region Properties

    private IOutletStructureTopologyData Topology
    {
      get { return m_topology; }
    }

    private object CompositeStructureWindow { get; set; }
    #endregion

    /// <summary>
    /// Resolves the structure to compute from the selected node. A composite node gives its own id;
    /// any other node is cast to an outlet structure node, and a parent-less one ends the call with
    /// false. For example, selecting an outlet under composite structure 7 computes structure 7. A
    /// selected node of neither type makes the cast throw.
    /// </summary>
    public override bool Compute(bool isBatchrun, object ownerWindow)
    {
      ClosePondMakerRelatedResults();

      int cosId = 0;
      if (CompositeOutletStructureTreeEditorModel.SelectedNodeModel is ICompositeOutletStructureTreeNodeModel)
      {
        cosId = ((ICompositeOutletStructureTreeNodeModel)CompositeOutletStructureTreeEditorModel.SelectedNodeModel).CompositeOutletStructureID;
      }
      else if (((StormSewerProductOutletStructureTreeNodeModel)CompositeOutletStructureTreeEditorModel.SelectedNodeModel).Parent == null)
      {
        return false;
      }
      else
      {
        cosId = ((ICompositeOutletStructureTreeNodeModel)(((StormSewerProductOutletStructureTreeNodeModel)CompositeOutletStructureTreeEditorModel.SelectedNodeModel).Parent)).CompositeOutletStructureID;
      }

      // Delegates to the id-based overload, which again closes pond maker results and commits the
      // edits of the tree that holds the selected node.
      return Compute(cosId, isBatchrun, ownerWindow);
    }

    public override bool Compute(int outletStructureId, bool isBatchrun, object ownerWindow)
    {
      ClosePondMakerRelatedResults();
      // Commits the whole tree that holds the selected node, so pending edits in the grid reach
      // the data set before the calculator reads them.
      IStructureTreeNodeModel rootNode = GetRootNodeFor((IStructureTreeNodeModel)CompositeOutletStructureTreeEditorModel.SelectedNodeModel);
      CompositeOutletStructureTreeEditorModel.Commit(rootNode);

      IList<IOutletStructureTopologyData> supportComponentTopologies = new List<IOutletStructureTopologyData>();
      IOutletStructureTopologyData th = null;
      if (Topology.HasTopology)
      {
        // The clone is retargeted to the requested id, so the stored topology itself keeps its own
        // id across runs.
        th = Topology.Clone() as IOutletStructureTopologyData;
        ((OutletStructureTopologyData)th).CompositeOutletStructureId = outletStructureId;
      }
      else
      {
        // Without a topology, a placeholder is built that carries only the structure id, with
        // zeros and the conduit element type for everything else. The calculator then always
        // receives exactly one topology per modeling element.
        th = new OutletStructureTopologyData(false, false, 0, outletStructureId, 0, DomainElementType.ConduitElementManager, 0, 0, 0);
      }
      // Exactly one topology goes with the single modeling element added below.
      supportComponentTopologies.Add(th);

      ISupportElementManager manager = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager);
      // The label is read from the data set by id rather than from the tree node, because the id
      // may have been passed in directly.
      string label = (string)manager.ModelingElementField("Label").GetValue(outletStructureId);
      // Element type 2 and the FRMOUTLETS data type are passed the same way in Compute, ComputeAll
      // and Validate.
      IHHModelingElement modelingElement = NewModelingElement(outletStructureId, 2, label, string.Empty, manager, DataType.FRMOUTLETS);
      HydrologyHydraulicsRunner calculatorRunner =
        new HydrologyHydraulicsRunner(manager.DomainDataSet, ownerWindow, ApplicationModel.LicensedFeatureSet.GetActiveLicense());

      bool calculatorSuccess = false;
      try
      {
        ModelingElementCollection modelingElementCollection = new ModelingElementCollection();
        modelingElementCollection.Add(modelingElement);
        calculatorSuccess = calculatorRunner.CompositeStructureCalculator.Calculate(modelingElementCollection, NewUserNotificationManager(), supportComponentTopologies);

        // Notifications are shown both on failure and when a successful run still produced
        // notifications.
        if (!calculatorSuccess || calculatorRunner.CompositeStructureCalculator.UserNotifications.Count > 0)
        {
          IUserNotification[] userNotifications = ((List<IUserNotification>)calculatorRunner.CompositeStructureCalculator.UserNotifications).ToArray();
          ShowUserNotifications(userNotifications, ownerWindow, isBatchrun);
        }
      }
      finally
      {
        // The runner is disposed in finally so it is released even when Calculate throws.
        calculatorRunner.Dispose();
      }

      // In a batch run the end-of-compute notification is left to the caller; here it is raised
      // once per interactive compute.
      if (!isBatchrun)
      {
        DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndCompute);
      }

      return calculatorSuccess;
    }

    /// <summary>
    /// Computes every root composite structure in one calculator call. EndCompute is raised before
    /// building the inputs and again after the run.
    /// </summary>
    public override void ComputeAll(object ownerWindow)
    {
      ClosePondMakerRelatedResults();
      DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndCompute);
      ITreeNodeModel[] rootTreeNodeModels = CompositeOutletStructureTreeEditorModel.GetRootTreeNodeModels();

      IList<IOutletStructureTopologyData> supportComponentTopologies = new List<IOutletStructureTopologyData>();
      // Sized to the number of roots; each loop pass adds one modeling element and one topology,
      // so index i of both lists refers to the same structure.
      ModelingElementCollection modelingElementCollection = new ModelingElementCollection(rootTreeNodeModels.Length);
      for (int treeIndex = 0; treeIndex < rootTreeNodeModels.Length; treeIndex++)
      {
        ITreeNodeModel treeNodeModel = rootTreeNodeModels[treeIndex];
        int cosId = ((ICompositeOutletStructureTreeNodeModel)treeNodeModel).CompositeOutletStructureID;
        IHHModelingElement modelingElement = NewModelingElement(
                              cosId,
                              2,
                              ((ICompositeOutletStructureTreeNodeModel)treeNodeModel).Label,
                              string.Empty,
                              ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager),
                              DataType.FRMOUTLETS);

        IOutletStructureTopologyData th = null;
        if (Topology.HasTopology)
        {
          th = Topology.Clone() as IOutletStructureTopologyData;
          ((OutletStructureTopologyData)th).CompositeOutletStructureId = cosId;
        }
        else
        {
          th = new OutletStructureTopologyData(false, false, 0, cosId, 0, DomainElementType.ConduitElementManager, 0, 0, 0);
        }
        supportComponentTopologies.Add(th);


        // Added after its topology so the two lists stay in step.
        modelingElementCollection.Add(modelingElement);
      }

      IDomainProject project = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
      HydrologyHydraulicsRunner bestCompositeRunner = new HydrologyHydraulicsRunner(project.DomainDataSet, ownerWindow, ApplicationModel.LicensedFeatureSet.GetActiveLicense());

      try
      {
        bool calculateSuccess = bestCompositeRunner.CompositeStructureCalculator.Calculate(modelingElementCollection, NewUserNotificationManager(), supportComponentTopologies);

        // Unlike single compute, notifications are shown only on failure, and always in batch
        // mode.
        if (!calculateSuccess)
        {
          IUserNotification[] userNotifications = ((List<IUserNotification>)bestCompositeRunner.CompositeStructureCalculator.UserNotifications).ToArray();
          ShowUserNotifications(userNotifications, ownerWindow, true);
        }
      }
      finally
      {
        bestCompositeRunner.Dispose();
      }

      DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndCompute);
    }

    /// <summary>
    /// Commits the given node, but resolves the structure id and label from the selected node,
    /// using the same rules as Compute, including the false return for a parent-less outlet node.
    /// </summary>
    public override bool Validate(ITreeNodeModel node, bool isComputing, bool isBatchrun, object ownerWindow)
    {
      CompositeOutletStructureTreeEditorModel.Commit(node);

      int cosId = 0;
      string label = string.Empty;
      if (CompositeOutletStructureTreeEditorModel.SelectedNodeModel is ICompositeOutletStructureTreeNodeModel)
      {
        cosId = ((ICompositeOutletStructureTreeNodeModel)CompositeOutletStructureTreeEditorModel.SelectedNodeModel).CompositeOutletStructureID;
        label = ((ICompositeOutletStructureTreeNodeModel)CompositeOutletStructureTreeEditorModel.SelectedNodeModel).Label;
      }
      else if (((StormSewerProductOutletStructureTreeNodeModel)CompositeOutletStructureTreeEditorModel.SelectedNodeModel).Parent == null)
      {
        return false;
      }
      else
      {
        cosId = ((ICompositeOutletStructureTreeNodeModel)(((StormSewerProductOutletStructureTreeNodeModel)CompositeOutletStructureTreeEditorModel.SelectedNodeModel).Parent)).CompositeOutletStructureID;
        label = ((ICompositeOutletStructureTreeNodeModel)(((StormSewerProductOutletStructureTreeNodeModel)CompositeOutletStructureTreeEditorModel.SelectedNodeModel).Parent)).Label;
      }

      IList<IOutletStructureTopologyData> supportComponentTopologies = new List<IOutletStructureTopologyData>();

      IOutletStructureTopologyData th = null;
      // The stored topology is used as it is, without cloning, only when it exists and already
      // targets the same structure; otherwise a placeholder with only the id is validated.
      if (Topology.HasTopology && (Topology.CompositeOutletStructureId == cosId))
      {
        supportComponentTopologies.Add(Topology);
        th = Topology;
      }
      else
      {
        th = new OutletStructureTopologyData(false, false, 0, cosId, 0, DomainElementType.ConduitElementManager, 0, 0, 0);
        supportComponentTopologies.Add(th);
      }

      IHHModelingElement modelingElement = NewModelingElement(
                            cosId,
                            2,
                            label,
                            string.Empty,
                            ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager),
                            DataType.FRMOUTLETS);
      ModelingElementCollection modelingElementCollection = new ModelingElementCollection();
      modelingElementCollection.Add(modelingElement);

      IDomainProject project = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
      HydrologyHydraulicsRunner bestCompositeRunner = new HydrologyHydraulicsRunner(project.DomainDataSet, ownerWindow, ApplicationModel.LicensedFeatureSet.GetActiveLicense());
      // Validate checks the inputs through the same calculator, taking the same three kinds of
      // argument as Calculate.
      bool success = bestCompositeRunner.CompositeStructureCalculator.Validate(modelingElementCollection, NewUserNotificationManager(), supportComponentTopologies);

      // The success message box appears only for an explicit validation, not during computing and
      // not while a test unit runs.
      if (success && !isComputing && !TestUnitPermission.IsTestUnitRunning())
      {
        Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowInfo(
            ApplicationModel.UserInterface.OwnerWindow as IWin32Window,
            TextManager.Current["NoValidationMessages"],
            ApplicationModel.Description.Label);
      }
      else if (!success && !TestUnitPermission.IsTestUnitRunning())
      {
        ShowUserNotifications(((List<IUserNotification>)bestCompositeRunner.CompositeStructureCalculator.UserNotifications).ToArray(), ownerWindow, isBatchrun);
      }

      return success;
    }

    protected override void SetOwnerSize(INumericalEngine numericalEngine)
    {
      // Returns early while a test unit runs.
      if (TestUnitPermission.IsTestUnitRunning())
      {
        return;
      }

      if (ApplicationModel.UserInterface.OwnerWindow is Form)
      {
        Form windowForm = (Form)ApplicationModel.UserInterface.OwnerWindow;
        IHHNumericalEngine concreteEngine = (IHHNumericalEngine)numericalEngine;
      }
    }

    protected override object SetupStatusForm(INumericalEngine numericalEngine)
    {
      // No status form is created, so the teardown below has nothing to release.
      return null;
    }

    protected override void TearDownStatusForm(INumericalEngine numericalEngine, object statusForm)
    {
    }

    /// <summary>
    /// Builds the tree editor model for the current project's composite outlet structure manager,
    /// passing on the pond maker flags, topology and window given to this control model.
    /// </summary>
    protected override CompositeOutletStructureTreeEditorModelBase NewCompositeOutletStructureTreeModel()
    {
      IDomainProject project = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
      ISupportElementManager manager = project.DomainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager);

      return new StormSewerProductCompositeOutletStructureTreeEditorModel(this,
                DomainApplicationModel,
                project,
                manager,
                DomainApplicationModel.SupportElementEventChannel,
                IsPondMaker,
                PondMakerHandler,
                Topology,
                CompositeStructureWindow);
    }

    /// <summary>
    /// Wraps the arguments in an HHModelingElement; callers pass the composite outlet structure
    /// manager as the manager.
    /// </summary>
    protected IHHModelingElement NewModelingElement(int id, int elementTypeID, string label, string notes, IModelingElementManager manager, DataType fType)
    {
      IHHModelingElement obj = new HHModelingElement(id, elementTypeID, manager, label, notes, fType);
      return obj;
    }

    private IUserNotificationManager NewUserNotificationManager()
    {
      // A new notification manager is built for each calculator call, tied to the current project.
      return new UserNotificationManager(DomainApplicationModel.ProjectManager, DomainApplicationModel.ProjectManager.CurrentProject);
    }

    /// <summary>
    /// Closes active result connections so a new run does not work against result connections still
    /// open. Runs only when this is a pond maker and a handler exists.
    /// </summary>
    private void ClosePondMakerRelatedResults()
    {
      if (IsPondMaker && PondMakerHandler != null)
      {
        int currentPondMakerId = PondMakerHandler.GetCurrentPondMakerId();

        IDomainProject project = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
        // The composite engine is looked up by name; each worksheet row's scenario selects one of
        // its active sub-engines.
        ICompositeNumericalEngine compositeEngine = project.DomainDataSet.NumericalEngine("IxsalioProductEngine") as ICompositeNumericalEngine;
        ISupportElementManager manager = project.DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);
        
        IField collectionField = manager.SupportElementField("PondMakerWorksheetCollection");
        ICollectionFieldListManager cfManager = (ICollectionFieldListManager)collectionField.GetValue(currentPondMakerId);
        IField scenarioField = cfManager.Field("PondMakerWorksheetCollection_DesignScenarioID");
        IField targetSourceField = cfManager.Field("PondMakerWorksheetCollection_TargetSource");
        IField targetScenarioField = cfManager.Field("ScenarioType_TargetScenario");

        // For each worksheet row of the current pond maker, closes the design scenario engine's
        // active connections; inactive ones are left alone.
        for (int index = 0; index < cfManager.Count; index++)
        {
          int pondMakerScenario = (int)scenarioField.GetValue(index);
          
          INumericalEngine pondMakerSubEngine = compositeEngine.GetActiveNumericalEngine(pondMakerScenario);
          HmIDCollection connIds = pondMakerSubEngine.ResultDataConnection.ResultConnectionIDs();
          for (int i = 0; i < connIds.Count; i++)
          {
            if (pondMakerSubEngine.ResultDataConnection.IsActive(connIds[i]))
            {
              pondMakerSubEngine.ResultDataConnection.Close(connIds[i]);
            }
          }

          // When the row's target source is 0, the engine of the row's target scenario has its
          // active connections closed as well.
          if ((int)targetSourceField.GetValue(index) == 0)
          {
            int targetScenario = (int)targetScenarioField.GetValue(index);
            pondMakerSubEngine = compositeEngine.GetActiveNumericalEngine(targetScenario);
            connIds = pondMakerSubEngine.ResultDataConnection.ResultConnectionIDs();
            for (int i = 0; i < connIds.Count; i++)
            {
              if (pondMakerSubEngine.ResultDataConnection.IsActive(connIds[i]))
              {
                pondMakerSubEngine.ResultDataConnection.Close(connIds[i]);
              }
            }
          }
        }

        // After the pond maker rows, every active PondPack engine connection is closed too.
        INumericalEngine pondPackEngine = project.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
        HmIDCollection connectionIds2 = pondPackEngine.ResultDataConnection.ResultConnectionIDs();
        for (int index = 0; index < connectionIds2.Count; index++)
        {
          if (pondPackEngine.ResultDataConnection.IsActive(connectionIds2[index]))
          {
            pondPackEngine.ResultDataConnection.Close(connectionIds2[index]);
          }
        }
      }
    }
  }
}
