/*
 * Represents one row of the pipe break collection as a tree node. It reads and writes that row's
 * fields by name through the parent node's table model, using CollectionRowID as the row index.
 * Reads go straight to the field definitions. Both edit paths first reset the parent and move its
 * table position to this row, then commit through the inherited Commit. Isolating a break runs the
 * closed-elements field's first extra edit command and commits only when the multi-select that
 * follows ends without being cancelled. The zoom and the node label both depend on whether the
 * broken pipe ID still exists in the project's domain data set.
 */
namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Support;
    using Syrofen.Mapping.Support;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
    using Syrofen.Water.Forms.EditorModel.SCADA.UI;

    public class PipeBreakTreeNodeModel : SCADAConnectSimulatorRowTreeNodeModelBase
    {
        public PipeBreakTreeNodeModel(object identifier, int index, IDomainProject project, SCADAConnectSimulatorTreeEditorModel treeModel, SCADAConnectSimulatorTreeNodeModelBase parent) : base(6, identifier, index, project, treeModel, parent)
        {
        }

        /// <summary>
        /// The parent is reset and positioned on this row first, so the command edits this break's
        /// row. The handler is attached before Execute, so a selection that ends during the command
        /// is still caught.
        /// </summary>
        public void IsolateBreak(object parentForm)
        {
            base.ParentNode.Reset();
            ((PipeBreakCollectionTableModel) base.ParentNode.TableModel).Position = base.CollectionRowID;
            IFieldDefinition definition = ((PipeBreakCollectionTableModel) base.ParentNode.TableModel).FieldDefinitionNamed("ClosedElementsCollection");
            ((PipeBreakCollectionTableModel) base.ParentNode.TableModel).MultiplSelectSelectionEnded += new MultiSelectExSelectionEndedEventHandler(this.PipeBreakTreeNodeModel_MultiplSelectSelectionEnded);
            // Requires the closed-elements field to have at least one extra edit command; with an
            // empty list this index throws.
            ICommandItem commandItem = definition.ExtraEditCommands[0];
            // Only show-form commands get the caller's form as their parent; any other command
            // type runs unchanged.
            if ((commandItem is IShowFormCommandItem) && (((IShowFormCommandItem) commandItem) != null))
            {
                ((IShowFormCommandItem) commandItem).ParentForm = parentForm;
            }
            commandItem.Execute();
        }

        /// <summary>
        /// The handler removes itself on the first selection-ended event, cancelled or not, so each
        /// IsolateBreak call leads to at most one commit.
        /// </summary>
        private void PipeBreakTreeNodeModel_MultiplSelectSelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
        {
            ((PipeBreakCollectionTableModel) base.ParentNode.TableModel).MultiplSelectSelectionEnded -= new MultiSelectExSelectionEndedEventHandler(this.PipeBreakTreeNodeModel_MultiplSelectSelectionEnded);
            if (!e.Cancelled)
            {
                // The sender becomes the parent's table model before Commit, so the commit works
                // on the model that raised the event.
                base.ParentNode.TableModel = sender as CollectionElementTableEditorModelBase;
                this.Commit();
            }
        }

        /// <summary>
        /// Reads this row's enabled flag directly, without resetting or repositioning the parent;
        /// the stored value must unbox to bool.
        /// </summary>
        public override bool GetChecked()
        {
            IDomainFieldDefinition abstractFieldDefinition = ((PipeBreakCollectionTableModel) base.ParentNode.TableModel).FieldDefinitionNamed("PipeBreakCollection_PipeBreakEnabled") as IDomainFieldDefinition;
            return (bool) abstractFieldDefinition.GetValue(base.CollectionRowID);
        }

        /// <summary>
        /// Always returns true. The Commit after SetValue pushes the new flag up through the parent
        /// and the property grid model.
        /// </summary>
        public override bool SetChecked(bool aboolChecked)
        {
            base.ParentNode.Reset();
            ((PipeBreakCollectionTableModel) base.ParentNode.TableModel).Position = base.CollectionRowID;
            IDomainFieldDefinition abstractFieldDefinition = ((PipeBreakCollectionTableModel) base.ParentNode.TableModel).FieldDefinitionNamed("PipeBreakCollection_PipeBreakEnabled") as IDomainFieldDefinition;
            abstractFieldDefinition.SetValue(base.CollectionRowID, aboolChecked);
            this.Commit();
            return true;
        }

        public override void Highlight(bool onOff)
        {
        }

        /// <summary>
        /// Zoom is offered only for a positive broken pipe ID that still exists in the domain data
        /// set; an ID of 0, for example, gives false.
        /// </summary>
        public override bool CanZoom()
        {
            IDomainFieldDefinition fieldDef = ((PipeBreakCollectionTableModel) base.ParentNode.TableModel).FieldDefinitionNamed("PipeBreakCollection_BrokenPipeID") as IDomainFieldDefinition;
            int domainElementID = (int) fieldDef.GetValue(base.CollectionRowID);
            return ((domainElementID > 0) && base.Project.DomainDataSet.Exists(domainElementID));
        }

        public override void ZoomTo()
        {
            IDomainFieldDefinition abstractFieldDefinition = ((PipeBreakCollectionTableModel) base.ParentNode.TableModel).FieldDefinitionNamed("PipeBreakCollection_BrokenPipeID") as IDomainFieldDefinition;
            int domainElementID = (int) abstractFieldDefinition.GetValue(base.CollectionRowID);
            if ((domainElementID > 0) && base.Project.DomainDataSet.Exists(domainElementID))
            {
                // Centers on the broken pipe at the current zoom, so the view moves without
                // changing scale. The check above repeats CanZoom so that a deleted pipe is
                // ignored.
                base.TreeModel.FeatureManager.CenterOn(base.Project, 0x45, domainElementID, base.TreeModel.FeatureManager.GetCurrentZoom());
            }
        }

        public override bool AllowLabelEdit
        {
            get
            {
                return false;
            }
        }

        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        public override SCADAConnectNodeType SCADAConnectNodeType
        {
            get
            {
                return SCADAConnectNodeType.PipeBreak;
            }
        }

        public override string Label
        {
            get
            {
                return this.GetPipeBreakNodeLabel();
            }
            set
            {
            }
        }

        public override string ElementLabel
        {
            get
            {
                IDomainFieldDefinition abstractFieldDefinition = ((PipeBreakCollectionTableModel) base.ParentNode.TableModel).FieldDefinitionNamed("PipeBreakCollection_BrokenPipeID") as IDomainFieldDefinition;
                return this.GetBrokenPipeLabel((int) abstractFieldDefinition.GetValue(base.CollectionRowID));
            }
        }

        protected override int EnabledImageIndex
        {
            get
            {
                return 6;
            }
        }

        protected override int DisabledImageIndex
        {
            get
            {
                return 7;
            }
        }

        /// <summary>
        /// Starts from the localized deleted-element text and keeps it for an ID of 0, a negative
        /// ID or an ID no longer in the data set.
        /// </summary>
        private string GetBrokenPipeLabel(int brokenPipeID)
        {
            string domainElementLabel = TextManager.Current["elementDeleted", new string[0]];
            if ((brokenPipeID > 0) && base.Project.DomainDataSet.Exists(brokenPipeID))
            {
                domainElementLabel = this.GetDomainElementLabel(brokenPipeID);
            }
            return domainElementLabel;
        }

        /// <summary>
        /// Formats the PipeBreakLabel text with three arguments: the broken pipe label, the leakage
        /// flow value as text and the leakage field's display unit label.
        /// </summary>
        private string GetPipeBreakNodeLabel()
        {
            IDomainFieldDefinition domainFieldDef = ((PipeBreakCollectionTableModel) base.ParentNode.TableModel).FieldDefinitionNamed("PipeBreakCollection_BrokenPipeID") as IDomainFieldDefinition;
            IUnitizedFieldDefinition unitizedFieldDef = ((PipeBreakCollectionTableModel) base.ParentNode.TableModel).FieldDefinitionNamed("PipeBreakCollection_LeakageFlow") as IUnitizedFieldDefinition;
            int brokenPipeID = (int) domainFieldDef.GetValue(base.CollectionRowID);
            // Leakage is read through the domain interface of the same unitized field that
            // supplies the unit label on the next line.
            string strLeakage = ((IDomainFieldDefinition) unitizedFieldDef).GetValue(base.CollectionRowID).ToString();
            string strUnit = unitizedFieldDef.DisplayUnitLabel;
            string brokenPipeLabel = this.GetBrokenPipeLabel(brokenPipeID);
            return TextManager.Current["PipeBreakLabel", new string[] { brokenPipeLabel, strLeakage, strUnit }];
        }
    }
}
