/*
 * Represents one power outage row as a tree node. It uses CollectionRowID to read the row's
 * enabled flag, duration, outage element count and outage element collection from the parent
 * node's table model. Toggling the flag resets the parent, positions it on the row, writes the
 * value and commits through the inherited Commit. The zoom logic keeps only the element IDs that
 * still exist. ZoomTo sorts those IDs by element type into two selection items before selecting
 * them and zooming the map. The label's text key switches on the element count.
 */
namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
    using Syrofen.Drawing.Control.Adapting;
    using Syrofen.Drawing.Control.EditorModel.Collection;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Support;
    using Syrofen.Mapping.Support;
    using Syrofen.Support.Support;
    using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
    using Syrofen.Water.Forms.EditorModel.SCADA.UI;

    public class PowerOutageTreeNodeModel : SCADAConnectSimulatorRowTreeNodeModelBase
    {
        public PowerOutageTreeNodeModel(object identifier, int index, IDomainProject project, SCADAConnectSimulatorTreeEditorModel treeModel, SCADAConnectSimulatorTreeNodeModelBase parent) : base(12, identifier, index, project, treeModel, parent)
        {
        }

        private void PipeBreakTreeNodeModel_MultiplSelectSelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
        {
            ((PowerOutageCollectionTableModel) base.ParentNode.TableModel).SelectionEnded -= new MultiSelectExSelectionEndedEventHandler(this.PipeBreakTreeNodeModel_MultiplSelectSelectionEnded);
            if (!e.Cancelled)
            {
                base.ParentNode.TableModel = sender as CollectionElementTableEditorModelBase;
                this.Commit();
            }
        }

        /// <summary>
        /// Reads this row's enabled flag directly, without resetting or repositioning the parent;
        /// the value must unbox to bool.
        /// </summary>
        public override bool GetChecked()
        {
            IDomainFieldDefinition abstractFieldDefinition = ((PowerOutageCollectionTableModel) base.ParentNode.TableModel).FieldDefinitionNamed("PowerOutageCollection_Enabled") as IDomainFieldDefinition;
            return (bool) abstractFieldDefinition.GetValue(base.CollectionRowID);
        }

        /// <summary>
        /// Reset and positioning come first, so the write and the following Commit act on this row.
        /// Always returns true.
        /// </summary>
        public override bool SetChecked(bool aboolChecked)
        {
            base.ParentNode.Reset();
            ((PowerOutageCollectionTableModel) base.ParentNode.TableModel).Position = base.CollectionRowID;
            IDomainFieldDefinition abstractFieldDefinition = ((PowerOutageCollectionTableModel) base.ParentNode.TableModel).FieldDefinitionNamed("PowerOutageCollection_Enabled") as IDomainFieldDefinition;
            abstractFieldDefinition.SetValue(base.CollectionRowID, aboolChecked);
            this.Commit();
            return true;
        }

        public override void Highlight(bool onOff)
        {
        }

        /// <summary>
        /// The stored count is only a first filter. When it is positive, the IDs are recounted,
        /// keeping those above zero that still exist. For example, a count of 2 with IDs 15 and 0,
        /// where 15 exists, recounts to 1 and returns true. A count of 0 returns false without
        /// loading the collection.
        /// </summary>
        public override bool CanZoom()
        {
            IDomainFieldDefinition definition = ((PowerOutageCollectionTableModel) base.ParentNode.TableModel).FieldDefinitionNamed("OutageElementCollectionCount") as IDomainFieldDefinition;
            int num = (int) definition.GetValue(base.CollectionRowID);
            if (num > 0)
            {
                SelectMultipleElementsCollectionFieldDefinition definition2 = ((PowerOutageCollectionTableModel) base.ParentNode.TableModel).FieldDefinitionNamed("OutageElementCollection") as SelectMultipleElementsCollectionFieldDefinition;
                SelectMultipleElementsCollectionTableEditorModel model = definition2.GetValue(base.CollectionRowID) as SelectMultipleElementsCollectionTableEditorModel;
                // The count is cleared so the result reflects only the existing elements, not the
                // stored count.
                num = 0;
                HmIDCollection ids = model.CurrentIDCollection;
                for (int i = 0; i < ids.Count; i++)
                {
                    if ((ids[i] > 0) && base.Project.DomainDataSet.Exists(ids[i]))
                    {
                        num++;
                    }
                }
            }
            return (num > 0);
        }

        public override void ZoomTo()
        {
            SelectMultipleElementsCollectionFieldDefinition parkingFieldDefinition = ((PowerOutageCollectionTableModel) base.ParentNode.TableModel).FieldDefinitionNamed("OutageElementCollection") as SelectMultipleElementsCollectionFieldDefinition;
            SelectMultipleElementsCollectionTableEditorModel model = parkingFieldDefinition.GetValue(base.CollectionRowID) as SelectMultipleElementsCollectionTableEditorModel;
            HmIDCollection currentIdCollection = model.CurrentIDCollection;
            // Two selection items sit at fixed indices 0 and 1, one per element type ID; the loop
            // below fills them by matching each element's type.
            SelectionSetItemCollection selectionItems = new SelectionSetItemCollection();
            selectionItems.Add(new SelectionSetItem(0x44, new HmIDCollection()));
            selectionItems.Add(new SelectionSetItem(0x48, new HmIDCollection()));
            for (int i = 0; i < currentIdCollection.Count; i++)
            {
                int domainElementID = currentIdCollection[i];
                // Only zero is skipped before the existence check. IDs whose type matches neither
                // item are left out of both selection items.
                if ((domainElementID != 0) && base.Project.DomainDataSet.Exists(domainElementID))
                {
                    int elementType = base.Project.DomainDataSet.DomainElementTypeID(domainElementID);
                    if (elementType == 0x44)
                    {
                        selectionItems[0].Ids.Add(domainElementID);
                    }
                    else if (elementType == 0x48)
                    {
                        selectionItems[1].Ids.Add(domainElementID);
                    }
                }
            }
            // Selects and zooms only when at least one element was collected, so a row whose
            // elements are all gone leaves the map as it is.
            if ((selectionItems[0].Ids.Count > 0) || (selectionItems[1].Ids.Count > 0))
            {
                // Both calls get the same item list, which still holds an empty item when only one
                // of the two types was found.
                base.TreeModel.FeatureManager.SelectElements(base.Project, selectionItems, true);
                base.TreeModel.FeatureManager.ZoomToElements(base.Project, selectionItems);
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
                return SCADAConnectNodeType.PowerOutage;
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
                return "[ElementLabel]";
            }
        }

        protected override int EnabledImageIndex
        {
            get
            {
                return 12;
            }
        }

        protected override int DisabledImageIndex
        {
            get
            {
                return 13;
            }
        }

        /// <summary>
        /// Builds the label from the duration value, the duration field's display unit label and
        /// the outage element count.
        /// </summary>
        private string GetPipeBreakNodeLabel()
        {
            IUnitizedFieldDefinition unitizedFieldDef = ((PowerOutageCollectionTableModel) base.ParentNode.TableModel).FieldDefinitionNamed("PowerOutageCollection_Duration") as IUnitizedFieldDefinition;
            string strValue = (string) ((IDomainFieldDefinition) unitizedFieldDef).GetValue(base.CollectionRowID);
            string unit = unitizedFieldDef.DisplayUnitLabel;
            IDomainFieldDefinition fieldDef = ((PowerOutageCollectionTableModel) base.ParentNode.TableModel).FieldDefinitionNamed("OutageElementCollectionCount") as IDomainFieldDefinition;
            int outageElementCount = (int) fieldDef.GetValue(base.CollectionRowID);
            // Only a count above 1 uses the PowerOutageNodeLabel key; 0 and 1 both use the _Single
            // key. For example, a count of 3 picks PowerOutageNodeLabel with "3" as the first
            // argument.
            if (outageElementCount > 1)
            {
                return TextManager.Current["PowerOutageNodeLabel", new string[] { outageElementCount.ToString(), strValue, unit }];
            }
            return TextManager.Current["PowerOutageNodeLabel_Single", new string[] { outageElementCount.ToString(), strValue, unit }];
        }
    }
}
