/*
 * Acts as the group node for pipe breaks and holds a table model loaded from the pipe break
 * collection field of the tree's property grid editor model. Its check state is the pipe break
 * type: checked means PipeBreaks and unchecked means NoBreaks. Each table row becomes a
 * PipeBreakTreeNodeModel child built from the row's identifier and index. Adding does not create a
 * row directly. It checks the node if needed, flags the tree model and raises a pipe break
 * selection request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Water.Forms.EditorModel.SCADA.UI;

namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
    public class PipeBreaksTreeNodeModel : SCADAConnectSimulatorTreeNodeModelBase
    {
        #region Construction

        public PipeBreaksTreeNodeModel(Object identifier, Syrofen.Framework.Application.IDomainProject project, SCADAConnectSimulatorTreeEditorModel treeModel, SCADAConnectSimulatorTreeNodeModelBase parent)
            : base((int)SCADAConnectNodeType.PipeBreaks, identifier, project, treeModel, parent)
        {
            // The property grid editor model must already exist here. The collection field is
            // looked up once, and Reset loads TableModel from it.
            PipeBreakCollectionFieldDefinition = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed(SCADADemandAdjustmentFields.PipeBreakCollection) as CollectionDomainFieldDefinition;
            Reset();
        }

        #endregion

        #region Properties

        private CollectionDomainFieldDefinition PipeBreakCollectionFieldDefinition { get; set; }

        private List<TreeNodeModelBaseEx> Children { get; set; }

        
        #endregion
        
        #region Public Methods

        /// <summary>
        /// Closes the current edit and writes the table model back as the collection field's value.
        /// It then reopens editing and refreshes the position so the same table keeps serving later
        /// edits.
        /// </summary>
        public override void Commit()
        {
            TableModel.EndEdit();
            PipeBreakCollectionFieldDefinition.Value = TableModel;
            this.TableModel.BeginEdit();
            this.TableModel.UpdatePosition();
        }

        public override void Reset()
        {
            // The internal editor model is disposed before Value is read again, so TableModel is
            // reloaded from the field. A Value of another type leaves TableModel null.
            PipeBreakCollectionFieldDefinition.DisposeInternalEditorModel();
            TableModel = (PipeBreakCollectionFieldDefinition.Value as PipeBreakCollectionTableModel);
        }        

        public override void SetPosition(int position)
        {
            // Sets the table's current row directly to the given position.
            TableModel.Position = position;
        }

        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            return new CommandItem(
                StringLibrary.StripAmpersands(TextManager.Current[TextTokens.AddPipeBreak]),
                new SimpleCommand(new CommandDelegate(() => TreeModel.AddElement(this, (int)SCADAConnectNodeType.PipeBreak))));
        }

        public override ITreeNodeModel Add(int nodeType)
        {
            //if it is unchecked, lets check it 
            if (!GetChecked())
                SetChecked(true);

            TreeModel.IsAddingFireOrBreak = true;
            TreeModel.OnSelectPipeBreakRequested();
            return null;
        }

        public override bool Remove()
        {
            return false;
        }

        public override bool GetChecked()
        {
            // Reads as unchecked when there is no property grid model; otherwise it is checked
            // only when the stored type equals PipeBreaks.
            if (TreeModel.SCADAPropertyGridEditorModel == null)
                return false;
            IDomainFieldDefinition fieldDef = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed(SCADADemandAdjustmentFields.PipeBreakType) as IDomainFieldDefinition;            
            return ((int)fieldDef.GetValue(CalculationOptionsID) == (int)SCADAPipeBreakType.PipeBreaks) ? true : false;
        }

        public override bool SetChecked(bool aboolChecked)
        {
            if (TreeModel.SCADAPropertyGridEditorModel == null)
                return false;
            IDomainFieldDefinition fieldDef = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed(SCADADemandAdjustmentFields.PipeBreakType) as IDomainFieldDefinition;
            // True stores PipeBreaks and false stores NoBreaks. The grid is committed first and
            // TableModel is then reloaded from the collection field.
            if (aboolChecked) 
                fieldDef.SetValue(CalculationOptionsID,(int)SCADAPipeBreakType.PipeBreaks);
            else
                fieldDef.SetValue(CalculationOptionsID, (int)SCADAPipeBreakType.NoBreaks);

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

        #endregion

        #region Overrides

        public override TreeNodeModelBaseEx[] GetChildren()
        {            
            // The Children list is rebuilt on every call, with one child per row carrying that
            // row's identifier and index. Position is moved to each row while its child is built.
            Children = new List<TreeNodeModelBaseEx>();
            IDomainFieldDefinition pipeIDField = TableModel.FieldDefinitionNamed(
                SCADADemandAdjustmentFields.PipeBreakCollectionIdentifier) as IDomainFieldDefinition;
            int curPosition = TableModel.Position;
            try
            {
                for (int index = 0; index < TableModel.Count; index++)
                {
                    TableModel.Position = index;
                    Children.Add(new PipeBreakTreeNodeModel(pipeIDField.GetValue(index), index, this.Project, TreeModel, this));
                }
            }
            finally 
            {
                //Put the Position back so that it doesn't remove the wrong thing.
                TableModel.Position = curPosition;    
            }
            
            return Children.ToArray();
        }

        public override bool InitiallyExpanded
        {
            get { return true; }
        }
        public override SCADAConnectNodeType SCADAConnectNodeType
        {
            get { return SCADAConnectNodeType.PipeBreaks; }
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
            // The group node itself cannot be removed; Remove likewise returns false.
            get { return false; }
        }

        public override bool HasChildren
        {
            get 
            {
                // Reports no children without a property grid model; otherwise it reports children
                // when the table holds at least one row.
                if (TreeModel.SCADAPropertyGridEditorModel == null)
                    return false;
                return TableModel.Count > 0;
            }
        }

        public override string Label
        {
            get { return TextManager.Current[SCADAConnectFieldNames.PipeBreaksNodeLabel]; }
            set { }
        }

        protected override int EnabledImageIndex
        {
            get { return 0; }
        }

        protected override int DisabledImageIndex
        {
            get { return 1; }
        }
        
        #endregion

        
    }
}
