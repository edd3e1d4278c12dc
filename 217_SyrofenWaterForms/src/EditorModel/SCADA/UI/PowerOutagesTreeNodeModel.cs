/*
 * Represents the whole power outage collection as a tree node whose children are one
 * PowerOutageTreeNodeModel per table row. The collection lives in a collection field of the tree
 * model's SCADA property grid editor model. Reset discards that field's internal editor model and
 * takes its current value as TableModel, and Commit writes TableModel back into the field. The
 * checked state is the PowerOutageType field of the calculation options record, with 1 meaning on
 * and 0 off. To add an outage, this node turns the option on and raises a request on the tree
 * model rather than creating a child itself.
 */
namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
    using System.Collections.Generic;
    using Syrofen.Water.Forms.EditorModel.SCADA.UI;

    public class PowerOutagesTreeNodeModel : SCADAConnectSimulatorTreeNodeModelBase
    {
        public PowerOutagesTreeNodeModel(object identifier, IDomainProject project, SCADAConnectSimulatorTreeEditorModel treeModel, SCADAConnectSimulatorTreeNodeModelBase parent) : base(11, identifier, project, treeModel, parent)
        {
            // The field definition must be set before Reset, which reads it to obtain TableModel.
            this.PowerOutageCollectionFieldDefinition = base.TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("PowerOutageCollection") as CollectionDomainFieldDefinition;
            this.Reset();
        }

        /// <summary>
        /// Always returns null. The new outage comes from whatever handles the tree model's
        /// request, which is raised after IsAddingFireOrBreak is set.
        /// </summary>
        public override ITreeNodeModel Add(int nodeType)
        {
            if (!this.GetChecked())
            {
                this.SetChecked(true);
            }
            base.TreeModel.IsAddingFireOrBreak = true;
            base.TreeModel.OnSelectPowerOutageRequested();
            return null;
        }

        public override bool CanZoom()
        {
            return false;
        }

        public override void ZoomTo()
        {
        }

        /// <summary>
        /// The command asks the tree model to add an element of type 12, the same type code
        /// PowerOutageTreeNodeModel passes to its base. Ampersands are stripped from the localized
        /// label.
        /// </summary>
        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            return new CommandItem(StringLibrary.StripAmpersands(TextManager.Current["AddPowerOutage", new string[0]]), new SimpleCommand(delegate() {
                this.TreeModel.AddElement(this, 12);
            }));
        }

        public override void Commit()
        {
            // EndEdit closes pending edits before the table is assigned back to the field.
            // BeginEdit then reopens the table so later edits on the same TableModel keep working.
            this.TableModel.EndEdit();
            this.PowerOutageCollectionFieldDefinition.Value = this.TableModel;
            this.TableModel.BeginEdit();
            this.TableModel.UpdatePosition();
        }

        /// <summary>
        /// Returns false when the tree model has no property grid model. Otherwise it is true only
        /// for a stored value of exactly 1, so 0 or 2 both read as unchecked.
        /// </summary>
        public override bool GetChecked()
        {
            if (base.TreeModel.SCADAPropertyGridEditorModel != null)
            {
                IDomainFieldDefinition definition = base.TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("PowerOutageType") as IDomainFieldDefinition;
                return (((int) definition.GetValue(base.CalculationOptionsID)) == 1);
            }
            return false;
        }

        public override TreeNodeModelBaseEx[] GetChildren()
        {
            // The child list is rebuilt on every call, so each call returns new node objects for
            // the current rows; an empty table gives an empty array.
            this.Children = new List<TreeNodeModelBaseEx>();
            IDomainFieldDefinition definition = this.TableModel.FieldDefinitionNamed("PowerOutageCollection_Identifier") as IDomainFieldDefinition;
            int position = this.TableModel.Position;
            try
            {
                for (int i = 0; i < this.TableModel.Count; i++)
                {
                    // The table is positioned on each row while that row's node is built. The
                    // finally block puts the original position back even if a constructor throws.
                    this.TableModel.Position = i;
                    // The identifier is read by row index i, and the same index becomes the
                    // child's CollectionRowID.
                    this.Children.Add(new PowerOutageTreeNodeModel(definition.GetValue(i), i, base.Project, base.TreeModel, this));
                }
            }
            finally
            {
                this.TableModel.Position = position;
            }
            return this.Children.ToArray();
        }

        public override void Highlight(bool onOff)
        {
        }

        public override bool Remove()
        {
            return false;
        }

        public override void Reset()
        {
            this.PowerOutageCollectionFieldDefinition.DisposeInternalEditorModel();
            this.TableModel = this.PowerOutageCollectionFieldDefinition.Value as PowerOutageCollectionTableModel;
        }

        public override bool SetChecked(bool aboolChecked)
        {
            if (base.TreeModel.SCADAPropertyGridEditorModel == null)
            {
                return false;
            }
            IDomainFieldDefinition definition = base.TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("PowerOutageType") as IDomainFieldDefinition;
            if (aboolChecked)
            {
                definition.SetValue(base.CalculationOptionsID, 1);
            }
            else
            {
                definition.SetValue(base.CalculationOptionsID, 0);
            }
            // The grid commit stores the option, and Reset then reloads TableModel from the
            // collection field.
            base.TreeModel.SCADAPropertyGridEditorModel.Commit();
            this.Reset();
            return true;
        }

        public override void SetPosition(int position)
        {
            this.TableModel.Position = position;
        }

        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        public override bool AllowLabelEdit
        {
            get
            {
                return false;
            }
        }

        public override bool AllowNew
        {
            get
            {
                return true;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        protected override int DisabledImageIndex
        {
            get
            {
                return 1;
            }
        }

        protected override int EnabledImageIndex
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns false when there is no property grid model, and in that case the table count is
        /// not read.
        /// </summary>
        public override bool HasChildren
        {
            get
            {
                return ((base.TreeModel.SCADAPropertyGridEditorModel != null) && (this.TableModel.Count > 0));
            }
        }

        public override bool InitiallyExpanded
        {
            get
            {
                return true;
            }
        }

        public override string Label
        {
            get
            {
                return TextManager.Current["PowerOutagesNodeLabel", new string[0]];
            }
            set
            {
            }
        }

        private CollectionDomainFieldDefinition PowerOutageCollectionFieldDefinition { get; set; }

        public override SCADAConnectNodeType SCADAConnectNodeType
        {
            get
            {
                return SCADAConnectNodeType.PowerOutages;
            }
        }

        private System.Collections.Generic.List<TreeNodeModelBaseEx> Children { get; set; }
    }
}
