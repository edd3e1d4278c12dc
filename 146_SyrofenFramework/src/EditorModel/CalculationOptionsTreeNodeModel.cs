/*
 * Builds a two-level editor tree for calculation options: a root node for one numerical engine
 * type, and one child node for each calculation options element that the manager holds. The root
 * lists its children by walking the manager's element IDs, and it creates new elements through an
 * undoable add action. Each child renames, copies or deletes its element through undoable actions
 * that run on the project's undo manager, and a child's Add simply forwards to its parent node.
 * Both node kinds read the manager, the event channel and the project from the abstract base,
 * which also gives new elements their generated label.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.EditorModel
{
   // ******************************************************************
   public class CalculationOptionsRootTreeNodeModel : CalculationOptionsTreeNodeModelBase
   // ******************************************************************
   {
      // ==================
      public CalculationOptionsRootTreeNodeModel(
         int identifier,
         string numericalEngineTypeName,
         ICalculationOptionsManager calculationOptionsManager,
         DomainElementEventChannel achannel, 
         IDomainProject domainProject)
         : base(CalculationOptionsNodeType.NumericalEngine, identifier, numericalEngineTypeName, calculationOptionsManager, achannel, domainProject, null)
      {
      }

      #region IEditorModel Members

      /// <summary>
      /// The root never reports itself as active; only child nodes are checked against scenarios.
      /// </summary>
      public override Boolean IsActive() { return false; }
      public override Boolean AllowNew() { return true; }
      /// <summary>
      /// Runs an undoable add action keyed by the root's identifier, and InitializeNewElement is
      /// passed in to label the new element. The action's ElementId is read only after DoAction has
      /// run, and the returned child wraps that new ID under this root with the root's engine type
      /// name.
      /// </summary>
      public override ITreeNodeModel Add()
      {
         UndoableCalculationOptionsAddNodeAction undoableAction;
         undoableAction = new UndoableCalculationOptionsAddNodeAction(
            (Int32)Identifier,
            CalculationOptionsManager,
            DomainElementEventChannel,
            DomainProject,
            ScenarioEventChannel,
            new InitializeNewElementDelegate(InitializeNewElement));
         undoableAction.DoAction(DomainProject.UndoManager);

         return new CalculationOptionsTreeNodeModel(
            undoableAction.ElementId,
            NumericalEngineTypeName,
            CalculationOptionsManager,
            DomainElementEventChannel,
            DomainProject, this);
      }

      /// <summary>
      /// Restoring a removed element is handed straight to the manager; child nodes throw instead,
      /// so restores go through the root.
      /// </summary>
      public override void Restore(Int32 id)
      {
         CalculationOptionsManager.Restore(id);
      }

      public override Boolean AllowRemove() { return false; }
      /// <summary>
      /// Does nothing, which matches AllowRemove returning false for the root.
      /// </summary>
      public override void Delete() { }
      public override Boolean AllowEdit() { return false; }
      public override Boolean AllowLabelEdit() { return false; }
      public override Boolean AllowCopy() { return false; }
      /// <summary>
      /// Returns null, in line with AllowCopy returning false.
      /// </summary>
      public override ITreeNodeModel Copy() { return null; }
      /// <summary>
      /// Both conditions must hold: the manager has at least one element, and it supports more than
      /// four fields. For example, 3 elements with exactly 4 supported fields still gives false, so
      /// the root shows no expander.
      /// </summary>
      public override Boolean GetHasChildren()
      {
         FieldCollection fc = CalculationOptionsManager.SupportedFields();
         return CalculationOptionsManager.Count > 0 && fc.Count > 4;
      }

      /// <summary>
      /// Creates one child per element ID, in the order the manager returns them. Each child takes
      /// its engine type name from its own element rather than from the root, and has this root as
      /// its parent.
      /// </summary>
      public override ITreeNodeModel[] GetChildTreeNodeModels()
      {
         ICalculationOptions lco;
         IList tnmc = new ArrayList(CalculationOptionsManager.Count);

         HmIDCollection eIDs = CalculationOptionsManager.ElementIDs();
         for (int i = 0; i < eIDs.Count; ++i)
         {
            lco = (ICalculationOptions)CalculationOptionsManager.Element(eIDs[i]);
            tnmc.Add(new CalculationOptionsTreeNodeModel(
               eIDs[i],
               lco.NumericalEngineTypeName,
               CalculationOptionsManager,
               DomainElementEventChannel,
               DomainProject,
               this));
         }
         // Converts the untyped list to the ITreeNodeModel[] that the interface requires; an empty
         // manager yields an empty array.
         return (ITreeNodeModel[])((ArrayList)tnmc).ToArray(typeof(ITreeNodeModel));
      }

      public override ITreeNodeModel[] GetNodeModelPathBasic()
      {
         return new ITreeNodeModel[] { this };
      }

      /// <summary>
      /// Image index 2 is reserved for the root; children return 0 or 1.
      /// </summary>
      public override Int32 GetIndexOfImage()
      {
         return 2;
      }

      #endregion

      #region ITreeNodeModel Members

      /// <summary>
      /// Root labels cannot be edited, so every proposed label is rejected.
      /// </summary>
      public override Boolean ValidateLabel(String label)
      {
         return false;
      }

      public override string Label
      {
         get
         {
            // The root's label is the localized text for its engine type name, and the setter
            // discards any value.
            return TextManager.Current[NumericalEngineTypeName];
         }
         set { }
      }

      #endregion
   }

   // ******************************************************************
   public class CalculationOptionsTreeNodeModel : CalculationOptionsTreeNodeModelBase
   // ******************************************************************
   {
      // ==================
      public CalculationOptionsTreeNodeModel(
         int identifier,
         string numericalEngineTypeName,
         ICalculationOptionsManager calculationOptionsManager, 
         DomainElementEventChannel achannel, 
         IDomainProject domainProject, 
         CalculationOptionsTreeNodeModelBase parent)
         : base(CalculationOptionsNodeType.CalculationOptions, identifier, numericalEngineTypeName, calculationOptionsManager, achannel, domainProject, parent)
      {
         // Looks up the Label field once per node; the LabelField getter and the Label getter
         // reuse this reference.
         this.m_fieldLabel = (IEditField)CalculationOptionsManager.ModelingElementField("Label");
      }

      #region IEditorModel Members

      public override Boolean AllowNew() { return false; }
      /// <summary>
      /// Delegates to the parent's Add, so a child behaves like its root when asked for a new
      /// element. It returns null when the node has no parent.
      /// </summary>
      public override ITreeNodeModel Add()
      {
         if (Parent == null)
         {
            return null;
         }

         return Parent.Add();
      }

      /// <summary>
      /// Children cannot restore elements; only the root can.
      /// </summary>
      public override void Restore(Int32 id)
      {
         throw new NotSupportedException();
      }

      /// <summary>
      /// Scans every scenario and stops at the first one whose calculation options ID for this
      /// engine type equals this node's identifier. With no scenarios, or no match, it returns
      /// false.
      /// </summary>
      public override Boolean IsActive()
      {
         bool active = false;
         ModelingElementCollection elementIDs = DomainProject.DomainDataSet.ScenarioManager.Elements();
         for (int i = 0; i < elementIDs.Count; ++i)
         {
            IScenario sc = (IScenario)elementIDs[i];
            if (sc.CalculationOptionsID(NumericalEngineTypeName) == (Int32)Identifier)
            {
               active = true;
               break;
            }
         }

         return active;
      }

      /// <summary>
      /// Options that any scenario uses cannot be removed, so Delete is only offered for unused
      /// ones.
      /// </summary>
      public override Boolean AllowRemove() { return !IsActive(); }
      /// <summary>
      /// Removes this single element through an undoable action keyed by the parent's identifier.
      /// Parent must be set here because its Identifier is read.
      /// </summary>
      public override void Delete()
      {
         UndoableCalculationOptionsRemoveNodeAction undoableAction;
         undoableAction = new UndoableCalculationOptionsRemoveNodeAction(
            (Int32)Parent.Identifier,
            CalculationOptionsManager,
            DomainElementEventChannel,
            DomainProject,
            new HmIDCollection(new Int32[] { (Int32)Identifier }));
         undoableAction.DoAction(DomainProject.UndoManager);
      }
      public override Boolean AllowEdit() { return true; }
      public override Boolean AllowLabelEdit() { return true; }
      public override Boolean GetHasChildren()
      {
         return false;
      }
      public override ITreeNodeModel[] GetChildTreeNodeModels()
      {
         return new ITreeNodeModel[0];
      }

      /// <summary>
      /// The path runs from the root down: the parent first, then this node.
      /// </summary>
      public override ITreeNodeModel[] GetNodeModelPathBasic()
      {
         return new ITreeNodeModel[] { Parent, this };
      }

      public override Boolean AllowCopy() { return true; }
      /// <summary>
      /// Copies this element through an undoable action; HandleCopyElement then relabels the copy.
      /// After DoAction, the action's ElementId names the copy, which becomes a sibling under the
      /// same parent with the same engine type.
      /// </summary>
      public override ITreeNodeModel Copy()
      {
         UndoableCalculationOptionsCopyNodeAction undoableAction;
         undoableAction = new UndoableCalculationOptionsCopyNodeAction(
            (Int32)Parent.Identifier,
            CalculationOptionsManager,
            DomainElementEventChannel,
            DomainProject,
            new InitializeCopiedElementDelegate(HandleCopyElement),
            (Int32)Identifier,
            ScenarioEventChannel);
         undoableAction.DoAction(DomainProject.UndoManager);

         return new CalculationOptionsTreeNodeModel(
            undoableAction.ElementId,
            NumericalEngineTypeName,
            CalculationOptionsManager,
            DomainElementEventChannel,
            DomainProject,
            Parent);
      }

      /// <summary>
      /// Unlike IsActive, which checks every scenario, this checks only the active scenario. An
      /// element that another scenario uses still gets image 1.
      /// </summary>
      public override Int32 GetIndexOfImage()
      {
         // if the current element is active then return an image of an 
         // element that has a page on it...
         Int32 activeCalcEngineID = DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
         // Fetches the active scenario by its ID and reads which calculation options it uses for
         // this node's engine type.
         IScenario activeScenario = (IScenario)DomainProject.DomainDataSet.ScenarioManager.Element(activeCalcEngineID);
         Int32 calcengID = activeScenario.CalculationOptionsID(NumericalEngineTypeName);
         if (calcengID == (Int32)Identifier)
         {
            return 0;
         }

         return 1;
      }

      #endregion

      #region ITreeNodeModel Members

      public override Boolean ValidateLabel(String label)
      {
         return true;
      }

      /// <summary>
      /// Reading goes directly to the cached Label field for this element. Writing goes through an
      /// undoable modify action so a rename can be undone.
      /// </summary>
      public override string Label
      {
         get
         {
            return (String)LabelField.GetValue((Int32)Identifier);
         }
         set
         {
            UndoableCalculationOptionsModifyLabelAction undoableAction;
            undoableAction = new UndoableCalculationOptionsModifyLabelAction(
               (Int32)Parent.Identifier,
               CalculationOptionsManager,
               (Int32)Identifier,
               value,
               DomainElementEventChannel,
               DomainProject);
            undoableAction.DoAction(DomainProject.UndoManager);
         }
      }

      #endregion

      // ==================
      private void HandleCopyElement(Int32 elementiD)
      {
         // Fetches the Label field fresh instead of using the cached m_fieldLabel, then writes it
         // on the copied element's ID.
         IEditField ifValidatableField = (IEditField)CalculationOptionsManager.ModelingElementField("Label");
         // Label here is the source node's label, because it reads this node's Identifier, so the
         // copy is named from the "CopyOf" text around the original's name.
         ifValidatableField.SetValue(elementiD, TextManager.Current["CopyOf", Label]);
      }

      private IEditField LabelField
      {
         get { return m_fieldLabel; }
      }

      /// <summary>
      /// Set only in the constructor; read through LabelField.
      /// </summary>
      IEditField m_fieldLabel;
   }

   // ******************************************************************
   public abstract class CalculationOptionsTreeNodeModelBase : TreeNodeModelBase
   // ******************************************************************
   {
      #region Constructors
      /// <summary>
      /// The node type enum is cast to an Int32 for TreeNodeModelBase together with the identifier.
      /// Parent is null for the root and is the owning node for children.
      /// </summary>
      public CalculationOptionsTreeNodeModelBase(
         CalculationOptionsNodeType nodeType,
         int identifier,
         string numericalEngineTypeName,
         ICalculationOptionsManager calculationOptionsManager,
         DomainElementEventChannel achannel, 
         IDomainProject domainProject, 
         CalculationOptionsTreeNodeModelBase parent)
         : base((Int32)nodeType, identifier)
      {
         this.m_parent = parent;
         this.m_stringNumericalEngineTypeName = numericalEngineTypeName;
         this.m_calculationOptionsManager = calculationOptionsManager;
         this.m_domainProject = domainProject;
         this.m_domainElementEventChannel = achannel;
      }
      #endregion

      #region Properties
      public String NumericalEngineTypeName
      {
         get { return this.m_stringNumericalEngineTypeName; }
      }

      public CalculationOptionsTreeNodeModelBase Parent
      {
         get { return m_parent; }
      }

      #endregion

      #region Methods
      /// <summary>
      /// Forms a base name from the "NewElementLabel" text and this node's Label, then lets
      /// UntitledNameLibrary derive the final name against the manager's elements. The name is
      /// written to the new element's Label field. When the root's Add triggers this, Label is the
      /// root's localized engine name.
      /// </summary>
      protected virtual void InitializeNewElement(Int32 elementID)
      {
         string newName = UntitledNameLibrary.NewElementLabel(TextManager.Current["NewElementLabel", this.Label], CalculationOptionsManager);
         IField field = CalculationOptionsManager.ModelingElementField("Label");

         IEditField ifValidatableField = (IEditField)field;
         ifValidatableField.SetValue(elementID, newName);
      }

      protected ICalculationOptionsManager CalculationOptionsManager
      {
         get { return this.m_calculationOptionsManager; }
      }

      protected DomainElementEventChannel DomainElementEventChannel
      {
         get { return this.m_domainElementEventChannel; }
      }

      protected IDomainProject DomainProject
      {
         get { return this.m_domainProject; }
      }

      /// <summary>
      /// Resolved from the application model on every access instead of being stored, and it
      /// assumes the application model implements IDomainApplicationModel.
      /// </summary>
      protected ScenarioEventChannel ScenarioEventChannel
      {
         get { return ((IDomainApplicationModel)DomainProject.ProjectManager.ApplicationModel).ScenarioEventChannel; }
      }

      #endregion

      #region ITreeNodeModel Members
      /// <summary>
      /// Declared abstract here so that the root and child classes must each supply every editor
      /// and tree behaviour.
      /// </summary>
      public abstract Boolean IsActive();
      public abstract Boolean AllowNew();
      public abstract ITreeNodeModel Add();
      public abstract Boolean AllowRemove();
      public abstract void Delete();
      public abstract void Restore(Int32 id);
      public abstract Boolean AllowEdit();
      public abstract Boolean AllowLabelEdit();
      public abstract Boolean AllowCopy();
      public abstract ITreeNodeModel Copy();
      public abstract Int32 GetIndexOfImage();
      public abstract Boolean GetHasChildren();
      public abstract ITreeNodeModel[] GetChildTreeNodeModels();
      public abstract ITreeNodeModel[] GetNodeModelPathBasic();

      public abstract Boolean ValidateLabel(String label);
      public abstract string Label {get;set;}

      #endregion

      #region Fields
      /// <summary>
      /// All five fields are assigned once in the constructor, and no setters are exposed.
      /// </summary>
      private CalculationOptionsTreeNodeModelBase m_parent;
      private String m_stringNumericalEngineTypeName;
      private ICalculationOptionsManager m_calculationOptionsManager;
      private DomainElementEventChannel m_domainElementEventChannel;
      private IDomainProject m_domainProject;
      #endregion
   }
} 
