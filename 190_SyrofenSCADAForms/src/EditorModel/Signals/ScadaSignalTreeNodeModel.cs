/*
 * Models a signal as a leaf node under a data source node in the SCADA tree. Its parent's
 * identifier serves as the data source id and its own identifier as the signal id. Label and
 * signal name are read through fields looked up once in the constructor, and renaming goes through
 * an undoable action.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;


namespace Syrofen.SCADA.Forms.EditorModel.Signals
{
   public class ScadaSignalTreeNodeModel : ScadaTreeNodeModelBase
   {
      public ScadaSignalTreeNodeModel(int atype, object aidentifier, TreeNodeModelBaseEx aparent, ScadaTreeModel treeModel)
         : base(atype, aidentifier, aparent, treeModel)
      {
         // Label is a generic modeling element field for the ScadaSignal type, while the signal
         // name is a ScadaSignal-specific support field, so the two can differ.
         LabelField = TreeModel.Project.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)SupportElementType.ScadaSignal) as IEditField;
         SignalNameField = treeModel.Project.DomainDataSet.FieldManager.SupportElementField("ScadaSignal_SignalLabel", (int)SupportElementType.ScadaSignal);
      }
      public override TreeNodeModelBaseEx[] GetChildren()
      {
         // Returns an empty array rather than null.
         return new TreeNodeModelBaseEx[0];
      }
      public override int DatasourceID
      {
         get
         {
            // Assumes the parent's identifier is a boxed int; any other type throws on the cast.
            return (int)Parent.Identifier;
         }
      }
      public override int SignalID
      {
         get
         {
            return (int)Identifier;
         }
      }
      public override bool AllowNew
      {
         get { return false; }
      }
      public override bool AllowEdit
      {
         get { return true; }
      }
      public override bool AllowRemove
      {
         get { return true; }
      }
      public override bool HasChildren
      {
         get { return false; }
      }

      public override bool AllowLabelEdit
      {
         get { return true; }
      }

      public override string Label
      {
         get { return (string)LabelField.GetValue((int)Identifier); }
         set
         {
            // Wrapping the rename in an undoable action run through the tree model's UndoManager
            // lets it be undone; the getter then reads the new value from LabelField.
            UndoableActionBase setValues = new UndoableDomainElementModifyLabelAction((int)SupportElementType.ScadaSignal, TreeModel.Project.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal), (int)Identifier, value, ((IDomainApplicationModel)TreeModel.Project.ProjectManager.ApplicationModel).SupportElementEventChannel, TreeModel.Project);
            setValues.DoAction(TreeModel.UndoManager);
         }
      }
      public override string SignalName
      {
         get { return (string)SignalNameField.GetValue((int)Identifier); }
      }
      public override int ImageIndex { get { return 0x1; } }

      public override bool InitiallyExpanded
      {
         get
         {
            return false;
         }
      }

      IEditField LabelField { get; set; }
      IField SignalNameField { get; set; }

      IScadaDatasourceTreeNodeModel DatasourceNodeModel
      {
         // Null when the parent does not implement IScadaDatasourceTreeNodeModel.
         get { return Parent as IScadaDatasourceTreeNodeModel; }
      }
   }
}
