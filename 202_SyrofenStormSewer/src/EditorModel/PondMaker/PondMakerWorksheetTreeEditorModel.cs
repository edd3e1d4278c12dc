/*
 * Tree editor model that shows every worksheet of a PondMakerWorksheetEditorModel as a flat list
 * of root nodes, one per element id, in the editor model's index order. Adding, copying and
 * removing worksheets go through that editor model, and labels are read and written through a
 * DomainElementLabelActionHelper. Each of these changes is bracketed by the DoingActionLocally
 * flag, which is reset in a finally block. DuplicateElement sets IsDuplicating and
 * DuplicatedElement around AddElement, and AddElementBasic reads these to copy a worksheet instead
 * of creating one. Drag and drop, check boxes, expansion and commit do nothing, so edits are not
 * buffered here.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.EditorModel.PondMaker
{
   public class PondMakerWorksheetTreeEditorModel : TreeEditorModelBaseEx
   {
      private PondMakerWorksheetEditorModel m_pondMakerWorksheetEditorModel;
      private DomainElementLabelActionHelper m_domainElementLabelActionHelper;
      private bool m_doingActionLocally;
      private ITreeNodeModel m_nodeDuplicatedElement;
      private bool m_isDuplicating;

      public PondMakerWorksheetTreeEditorModel(IMessageHandler aimh, 
         PondMakerWorksheetEditorModel pondMakerWorksheetEditorModel, 
         DomainElementLabelActionHelper domainElementLabelActionHelper) : base(aimh)
      {
         PondMakerWorksheetEditorModel = pondMakerWorksheetEditorModel;
         DomainElementLabelActionHelper = domainElementLabelActionHelper;
      }

      public override void Dispose()
      {
         DisposeEvents();
         base.Dispose();
      }

      public bool FindWorksheetNode(int worksheetID)
      {
         ITreeNodeModel[] rootNodes = GetRootTreeNodeModels();
         // Each cast succeeds because GetRootTreeNodeModels builds only
         // PondMakerWorksheetTreeNodeModel nodes. Matching is by worksheet id, since every call
         // returns new node objects.
         foreach (PondMakerWorksheetTreeNodeModel node in rootNodes)
         {
            if (node.WorksheetId == worksheetID)
            {
               SelectedNodeModel = node;
               return true;
            }
         }
         return false;
      }

      public void DuplicateElement(ITreeNodeModel anodeModel)
      {
         if (anodeModel is PondMakerWorksheetTreeNodeModel)
         {
            // These flags make AddElementBasic copy the node's worksheet. The finally block clears
            // them even when adding throws, so a later plain add is not turned into a copy.
            IsDuplicating = true;
            try
            {
               DuplicatedElement = anodeModel;
               AddElement(null, 0);
            }
            finally
            {
               IsDuplicating = false;
               DuplicatedElement = null;
            }
         }
      }

      public override bool SupportsDragDrop
      {
         get { return false; }
      }

      public override bool SupportsCheckBoxes
      {
         get { return false; }
      }

      protected override bool AllowNewRoot
      {
         get { return true; }
      }

      /// <summary>
      /// Removal permission comes from the node itself, which must derive from TreeNodeModelBaseEx
      /// or the cast throws.
      /// </summary>
      public override bool AllowRemove(ITreeNodeModel anodeModel)
      {
         return ((TreeNodeModelBaseEx)anodeModel).AllowRemove;
      }

      protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
      {
         try
         {
            DoingActionLocally = true;
            int index;
            int elementId;
            // A plain add creates a new worksheet; during duplication the worksheet named by the
            // duplicated node's Identifier is copied. Either way the returned index is turned into
            // an element id.
            if (!IsDuplicating)
            {
               index = PondMakerWorksheetEditorModel.AddNew();
               elementId = PondMakerWorksheetEditorModel.ElementIdAt(index);
            }
            else
            {
               index = PondMakerWorksheetEditorModel.Copy((int)DuplicatedElement.Identifier);
               elementId = PondMakerWorksheetEditorModel.ElementIdAt(index);
            }
            // The returned node wraps only the element id; its label is read later through
            // GetLabel.
            return new PondMakerWorksheetTreeNodeModel(elementId, null);
         }
         finally
         {
            DoingActionLocally = false;
         }
      }

      protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
      {
         PondMakerWorksheetTreeNodeModel worksheetNode = (PondMakerWorksheetTreeNodeModel)anodeModel;
         // Linear search for the index holding this worksheet id. If no index matches, nothing is
         // removed and false is returned.
         for (int index = 0; index < PondMakerWorksheetEditorModel.Count; index++)
         {
            if (PondMakerWorksheetEditorModel.ElementIdAt(index) == worksheetNode.WorksheetId)
            {
               try
               {
                  DoingActionLocally = true;
                  PondMakerWorksheetEditorModel.RemoveIndices(new int[] { index });
               }
               finally
               {
                  DoingActionLocally = false;
               }
               return true;
            }
         }
         return false;
      }

      protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
      {
      }

      protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
      {
         return true;
      }

      protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
      {
         // Non-worksheet nodes return false without any relabel attempt.
         return anodeModel is PondMakerWorksheetTreeNodeModel && 
            SetWorksheetLabel(((PondMakerWorksheetTreeNodeModel)anodeModel).WorksheetId, alabel);
      }

      protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
      {
      }

      public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
      {
      }

      public override bool GetChecked(ITreeNodeModel anodeModel)
      {
         return false;
      }

      public override string GetLabel(ITreeNodeModel anodeModel)
      {
         if (anodeModel is PondMakerWorksheetTreeNodeModel)
         {
            return GetWorksheetLabel(((PondMakerWorksheetTreeNodeModel)anodeModel).WorksheetId);
         }
         return base.GetLabel(anodeModel);
      }

      public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
      {
         // The ampersand marks N as the menu access key; running the command adds a new root
         // worksheet.
         ICommandItem commandItem = new CommandItem("&New PondMaker Worksheet", 
            new SimpleCommand(new CommandDelegate(PerformAddPondMakerWorksheet)));
         return commandItem;
      }

      public override ITreeNodeModel[] GetRootTreeNodeModels()
      {
         // The array is sized to the editor model's current Count, so an empty model yields an
         // empty array and no root nodes.
         ITreeNodeModel[] rootNodes = new ITreeNodeModel[PondMakerWorksheetEditorModel.Count];
         for (int index = 0; index < PondMakerWorksheetEditorModel.Count; index++)
         {
            rootNodes[index] = new PondMakerWorksheetTreeNodeModel(PondMakerWorksheetEditorModel.ElementIdAt(index), null);
         }
         return rootNodes;
      }

      /// <summary>
      /// Changes already go straight to the worksheet editor model, so Commit reports success and
      /// IsDirty is false.
      /// </summary>
      public override int Commit()
      {
         return 1;
      }

      public override bool IsDirty
      {
         get { return false; }
      }

      public override string Label
      {
         get { return "<pondmaker worksheet treeeditormodel label>"; }
      }

      private bool DoingActionLocally
      {
         get { return m_doingActionLocally; }
         set { m_doingActionLocally = value; }
      }

      private PondMakerWorksheetEditorModel PondMakerWorksheetEditorModel
      {
         get { return m_pondMakerWorksheetEditorModel; }
         set
         {
            // Events are unhooked from the old editor model before the swap and hooked to the new
            // one after, so handlers never stay bound to a replaced model.
            DisposeEvents();
            m_pondMakerWorksheetEditorModel = value;
            InitializeEvents();
         }
      }

      private DomainElementLabelActionHelper DomainElementLabelActionHelper
      {
         get { return m_domainElementLabelActionHelper; }
         set { m_domainElementLabelActionHelper = value; }
      }

      private bool IsDuplicating
      {
         get { return m_isDuplicating; }
         set { m_isDuplicating = value; }
      }

      private ITreeNodeModel DuplicatedElement
      {
         get { return m_nodeDuplicatedElement; }
         set { m_nodeDuplicatedElement = value; }
      }

      private string GetWorksheetLabel(int worksheetid)
      {
         return DomainElementLabelActionHelper.GetElementLabel(worksheetid);
      }

      /// <summary>
      /// Returns true whenever RelabelElement does not throw; if it throws, the exception
      /// propagates after the flag is reset.
      /// </summary>
      private bool SetWorksheetLabel(int worksheetid, string label)
      {
         try
         {
            DoingActionLocally = true;
            DomainElementLabelActionHelper.RelabelElement(worksheetid, label);
         }
         finally
         {
            DoingActionLocally = false;
         }
         return true;
      }

      private void DisposeEvents()
      {
      }

      private void InitializeEvents()
      {
      }

      private void PerformAddPondMakerWorksheet()
      {
         // A null parent and type 0 add the worksheet as a new root node.
         AddElement(null, 0);
      }
   }
}
