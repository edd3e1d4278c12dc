/*
 * Tree node for one row of the shutdown collection. It reads and writes its row through the parent
 * node's table model, using CollectionRowID as the row position. The checkbox maps to
 * ShutdownCollection_ShutdownEnabled, while the label, zoom target and element label all come from
 * ShutdownCollection_ShutdownPipeID. Writes follow a fixed order: reset the parent, set the parent
 * table's position to this row, change the value, then Commit. IsolatePipe runs the collection's
 * extra edit command and commits the table model returned by the multi-select event unless the
 * selection was cancelled.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.SCADA.UI;

namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
   public class ShutdownTreeNodeModel : SCADAConnectSimulatorRowTreeNodeModelBase
   {
      public ShutdownTreeNodeModel(object identifier, int index, IDomainProject project, SCADAConnectSimulatorTreeEditorModel treeModel,
         SCADAConnectSimulatorTreeNodeModelBase parent)
         : base((int)SCADAConnectNodeType.Shutdowns, identifier, index, project, treeModel, parent)
      {
      }

      /// <summary>
      /// Launches a field editor to allow the user to isolate the pipe(s) (or other nodes/links) involved in the break.
      /// </summary>
      /// <param name="parentForm">
      /// Used for setting the parent of the selection tool's request.
      /// </param>
      public void IsolatePipe(object parentForm) 
      {
         // Reset rebuilds the parent's table model from its collection field, so the position set
         // next applies to that rebuilt model.
         ParentNode.Reset();
         var shutdownTableModel = ParentNode.TableModel;
         shutdownTableModel.Position = CollectionRowID;

         IFieldDefinition shutdownElementFetchCommand = shutdownTableModel.FieldDefinitionNamed("ShutdownElementsCollection");
         Collections.SCADA.ShutdownCollectionTableModel shutdown = (Collections.SCADA.ShutdownCollectionTableModel)shutdownTableModel;
         // Subscribed before the command runs so that the end of the selection is caught; the
         // handler removes itself again when it fires.
         shutdown.MultiplSelectSelectionEnded += ShutdownTreeNodeModel_MultiplSelectSelectionEnded;

         // Only the first extra edit command is used. When it shows a form, the caller's form
         // becomes that form's parent.
         ICommandItem command = shutdownElementFetchCommand.ExtraEditCommands[0];
         if (command is IShowFormCommandItem)
            ((IShowFormCommandItem)command).ParentForm = parentForm; 
         command.Execute();
      }

      void ShutdownTreeNodeModel_MultiplSelectSelectionEnded(object sender, Mapping.Support.MultiSelectExSelectionEndedEventArgs e)
      {
         var shutdown = (Collections.SCADA.ShutdownCollectionTableModel)ParentNode.TableModel;
         // The handler unsubscribes from the parent's current table model before looking at the
         // result, whether or not the selection was cancelled.
         shutdown.MultiplSelectSelectionEnded -= ShutdownTreeNodeModel_MultiplSelectSelectionEnded;

         if (!e.Cancelled)
         {
            // The sender replaces the parent's table model before Commit, so the selection's
            // result is what gets written. A sender that is not a
            // CollectionElementTableEditorModelBase leaves the property null because of the as
            // cast.
            ParentNode.TableModel = sender as CollectionElementTableEditorModelBase;
            Commit();
         }
      }

      #region Public/Protected
      public override bool GetChecked()
      {
         var fieldDef = ParentNode.TableModel.FieldDefinitionNamed("ShutdownCollection_ShutdownEnabled") as IDomainFieldDefinition;
         return (bool)fieldDef.GetValue(CollectionRowID);
      }

      public override bool SetChecked(bool aboolChecked)
      {
         // Uses the same reset-then-position order as IsolatePipe. SetValue is keyed by this row,
         // Commit writes the change back, and the method always reports success.
         ParentNode.Reset();
         ParentNode.TableModel.Position = CollectionRowID;
         var fieldDef = ParentNode.TableModel.FieldDefinitionNamed("ShutdownCollection_ShutdownEnabled") as IDomainFieldDefinition;
         fieldDef.SetValue(CollectionRowID, aboolChecked);
         Commit();

         return true;
      }

      public override void Highlight(bool onOff)
      {
      }

      public override bool CanZoom()
      {
         var fieldDef = ParentNode.TableModel.FieldDefinitionNamed("ShutdownCollection_ShutdownPipeID") as IDomainFieldDefinition;

         int brokenPipeID = (int)fieldDef.GetValue(CollectionRowID);
         // A pipe ID of zero or below, or an ID no longer in the domain data set, disables
         // zooming. For example, ID 42 that has been deleted gives false.
         return brokenPipeID > 0 && Project.DomainDataSet.Exists(brokenPipeID);
      }

      public override void ZoomTo()
      {
         var fieldDef = ParentNode.TableModel.FieldDefinitionNamed("ShutdownCollection_ShutdownPipeID") as IDomainFieldDefinition;
         int brokenPipeID = (int)fieldDef.GetValue(CollectionRowID);
         
         // The same checks are repeated here, so calling ZoomTo without CanZoom does nothing for a
         // missing pipe. The view is centred on the pipe at the current zoom level.
         if(brokenPipeID > 0 && Project.DomainDataSet.Exists(brokenPipeID))
            TreeModel.FeatureManager.CenterOn(Project, (int)Syrofen.Domain.DomainElementType.IdahoPipeElementManager, brokenPipeID, TreeModel.FeatureManager.GetCurrentZoom());
      }
      #endregion Public/Protected

      #region Properties
      public override bool AllowLabelEdit
      {
         get { return false; }
      }

      public override bool AllowEdit
      {
         get { return true; }
      }

      public override SCADAConnectNodeType SCADAConnectNodeType
      {
         get { return SCADAConnectNodeType.Shutdown; }
      }

      public override string Label
      {
         get { return GetShutdownNodeLabel(); }
         // The setter ignores values; label editing is off, and the text is always derived from
         // the pipe.
         set { }
      }

      public override string ElementLabel 
      {
         get
         {
            var fieldDef = ParentNode.TableModel.FieldDefinitionNamed("ShutdownCollection_ShutdownPipeID") as IDomainFieldDefinition;
            return GetBrokenPipeLabel((int)fieldDef.GetValue(CollectionRowID));
         }
      }

      protected override int EnabledImageIndex
      {
         get { return 10; }
      }

      protected override int DisabledImageIndex
      {
         get { return 11; }
      }

      private string GetShutdownNodeLabel()
      {
         var fieldDef = ParentNode.TableModel.FieldDefinitionNamed("ShutdownCollection_ShutdownPipeID") as IDomainFieldDefinition;

         int brokenPipeId = (int)fieldDef.GetValue(CollectionRowID);
         string label = GetBrokenPipeLabel(brokenPipeId);

         // The broken pipe's label fills the ShutdownLabel text resource, so a missing pipe shows
         // the elementDeleted text inside it.
         return TextManager.Current["ShutdownLabel", label];
      }

      private string GetBrokenPipeLabel(int brokenPipeID)
      {
         // The default text covers IDs of zero or below and IDs that are no longer in the data
         // set.
         string label = TextManager.Current["elementDeleted"];

         if (brokenPipeID > 0 && Project.DomainDataSet.Exists(brokenPipeID))
         {
            label = GetDomainElementLabel(brokenPipeID);
         }

         return label;
      }
      #endregion
   }
}
