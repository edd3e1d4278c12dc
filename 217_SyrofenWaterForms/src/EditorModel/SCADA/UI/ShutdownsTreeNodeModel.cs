/*
 * Group node for the shutdown collection in the SCADA connect simulator tree. It takes the
 * ShutdownCollection field from the tree model's SCADA property grid model and keeps a table model
 * read from that field's value. Reset rebuilds the table model, and Commit writes it back into the
 * field. The checkbox maps ShutdownType for the active calculation options to Shutdown or
 * NoAction. Children are one ShutdownTreeNodeModel per table row, rebuilt on every GetChildren
 * call, and adding a shutdown is handed to the tree model as a selection request.
 */
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.SCADA.UI;

namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
   public class ShutdownsTreeNodeModel : SCADAConnectSimulatorTreeNodeModelBase
   {
      CollectionDomainFieldDefinition ShutdownCollectionFieldDefinition { get; set; }
      /// <summary>
      /// Holds the last list built by GetChildren; each call replaces it with a new list.
      /// </summary>
      List<TreeNodeModelBaseEx> Children { get; set; }

      public ShutdownsTreeNodeModel(object identifier, IDomainProject project, SCADAConnectSimulatorTreeEditorModel treeModel,
                                 SCADAConnectSimulatorTreeNodeModelBase parent)
         : base((int)SCADAConnectNodeType.Shutdowns, identifier, project, treeModel, parent) 
      {
         // Reset runs right away so that TableModel exists before the tree first asks for children
         // or HasChildren.
         ShutdownCollectionFieldDefinition = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("ShutdownCollection") as CollectionDomainFieldDefinition;
         Reset();
      }

      public override void Commit()
      {
         // EndEdit closes the pending edit before the table is stored into the field. BeginEdit
         // then opens a new edit session so later row changes keep working, and UpdatePosition
         // follows last.
         TableModel.EndEdit();
         ShutdownCollectionFieldDefinition.Value = TableModel;
         TableModel.BeginEdit();
         TableModel.UpdatePosition();
      }

      public override void Reset()
      {
         // Disposes the field's current internal model and then reads Value again. The as cast
         // leaves TableModel null if Value is not a ShutdownCollectionTableModel.
         ShutdownCollectionFieldDefinition.DisposeInternalEditorModel();
         TableModel = ShutdownCollectionFieldDefinition.Value as EditorModel.Collections.SCADA.ShutdownCollectionTableModel;
      }

      public override void SetPosition(int position)
      {
         TableModel.Position = position;
      }

      #region Commands
      public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
      {
         // Ampersands are stripped from the AddShutdown text. Running the command asks the tree
         // model to add a Shutdown child under this node.
         return new CommandItem(StringLibrary.StripAmpersands(TextManager.Current["AddShutdown"]), (new SimpleCommand(
                                       delegate() { TreeModel.AddElement(this, (int)SCADAConnectNodeType.Shutdown); })));
      }

      public override ITreeNodeModel Add(int nodeType)
      {
         // Check this node if needed
         if (GetChecked() == false)
            SetChecked(true);

         // No node is created here: the method flags the tree model and raises the shutdown
         // selection request, which is why null is returned.
         TreeModel.IsAddingFireOrBreak = true;
         TreeModel.OnSelectShutdownRequested();

         return null;
      }

      public override bool Remove()
      {
         // The group node can never be removed, which matches AllowRemove returning false.
         return false;
      }
      #endregion Commands

      public override bool GetChecked()
      {
         if(TreeModel.SCADAPropertyGridEditorModel == null)
            return false;

         var fieldDef = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("ShutdownType") as IDomainFieldDefinition;
         // Checked only when ShutdownType for the active calculation options equals Shutdown;
         // NoAction or any other value reads as unchecked.
         return (int)fieldDef.GetValue(CalculationOptionsID) == (int)Syrofen.Domain.ModelingObjects.Water.SCADAConnect.ShutdownTypes.Shutdown;
      }

      public override bool SetChecked(bool aboolChecked)
      {
         if (TreeModel.SCADAPropertyGridEditorModel == null)
            return false;

         // Checking writes Shutdown and unchecking writes NoAction, both for the active
         // calculation options row.
         var fieldDef = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("ShutdownType") as IDomainFieldDefinition;
         if (aboolChecked)
            fieldDef.SetValue(CalculationOptionsID, (int)Syrofen.Domain.ModelingObjects.Water.SCADAConnect.ShutdownTypes.Shutdown);
         else
            fieldDef.SetValue(CalculationOptionsID, (int)Syrofen.Domain.ModelingObjects.Water.SCADAConnect.ShutdownTypes.NoAction);

         // The grid model is committed first and Reset runs after, so TableModel is rebuilt once
         // the ShutdownType change has been stored.
         TreeModel.SCADAPropertyGridEditorModel.Commit();
         Reset();
         return true;
      }

      public override void Highlight(bool onOff)
      {
      }

      public override bool CanZoom()
      {
         return false;
      }

      public override void ZoomTo()
      {
      }

      #region TreeEditorModel overrides

      public override TreeNodeModelBaseEx[] GetChildren()
      {
         Children = new List<TreeNodeModelBaseEx>();

         var shutdownIdFieldDef = TableModel.FieldDefinitionNamed("ShutdownCollection_Identifier") as IDomainFieldDefinition;

         // The position is moved to each row while the children are built and restored in finally,
         // so the caller's row survives even if a child constructor throws. For example, with 3
         // rows at position 1, rows 0, 1 and 2 are visited and the position returns to 1.
         int currentPosition = TableModel.Position;

         try
         {
            for(int main = 0; main < TableModel.Count; main++)
            {
               TableModel.Position = main;
               // Each child gets its row's identifier and the loop index, which becomes the row it
               // addresses in this table.
               Children.Add(new ShutdownTreeNodeModel(shutdownIdFieldDef.GetValue(main), main, Project, TreeModel, this));
            }
         }
         finally
         {
            TableModel.Position = currentPosition;
         }
         
         return Children.ToArray();
      }

      #endregion TreeEditorModel overrides

      public override bool InitiallyExpanded
      {
         get { return true; }
      }

      #region Properties
      public override SCADAConnectNodeType SCADAConnectNodeType
      {
         get { return SCADAConnectNodeType.Shutdowns; }
      }

      public override bool AllowEdit
      {
         get { return true; }
      }

      public override bool AllowLabelEdit
      {
         get { return false; }
      }

      public override bool AllowNew
      {
         get { return true; }
      }

      public override bool AllowRemove
      {
         get { return false; }
      }

      public override bool HasChildren
      {
         get
         {
            // Without a SCADA property grid model there is no shutdown table to count, so the node
            // reports no children.
            if(TreeModel.SCADAPropertyGridEditorModel == null)
               return false;

            return TableModel.Count > 0;
         }
      }

      public override string Label
      {
         get
         {
            return TextManager.Current["ShutdownsNodeLabel"];
         }
         set
         {
         }
      }

      protected override int EnabledImageIndex
      {
         get { return 0; }
      }

      protected override int DisabledImageIndex
      {
         get { return 1; }
      }
      #endregion Properties
   }
}
