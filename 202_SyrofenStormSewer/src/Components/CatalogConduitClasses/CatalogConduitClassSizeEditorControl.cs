/*
 * A size editor pairs a property grid with a grid for the "IrregClosedDepthWidthCurve" collection
 * field, placed in a second split panel with New and Delete buttons. RefreshUserControl swaps the
 * bound model. It unhooks the old model's events and the curve binding, then binds the new model
 * and its curve field. It shows the second panel only for irregular closed section pipes, then
 * rehooks the events. Format and item changes from the bound model re-run RefreshBoundControls,
 * which redraws the curve grid only while a curve field is bound. CommitUserControl lets the curve
 * grid handle leaving before the model commits.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Application.Components.CatalogConduitClasses;
using Syrofen.StormSewer.EditorModel.Collections.Components.CatalogConduitClasses;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.StormSewer.Components.CatalogConduitClasses
{
    public class CatalogConduitClassSizeEditorControl : CatalogConduitClassEmptyUserControl
    {
        #region Constructors

        public CatalogConduitClassSizeEditorControl()
        {
            InitializeComponent();
        }

        #endregion

        public override void CommitUserControl()
        {
            // With no model bound, commit does nothing.
            if (propertyGridControl.ElementEditorModel != null)
            {
                // The grid's HandleLeave runs before the commit, so whatever the grid does on
                // leave takes effect before the model commits.
                collectionFieldDefinitionControlIrregularClosedSection.HandleLeave();

                propertyGridControl.ElementEditorModel.Commit();
            }
        }

        public override void RefreshUserControl()
        {
            RefreshBoundControls();
        }

        public override void RefreshUserControl(IPropertyGridEditorModel propertyGridEditorModel)
        {
            // The old model is detached first; otherwise its events would keep refreshing this
            // control after the swap.
            if (propertyGridControl.ElementEditorModel != null)
            {
                collectionFieldDefinitionControlIrregularClosedSection.CollectionDomainFieldDefinition = null;

                propertyGridControl.ElementEditorModel.FormatChanged -= ElementEditorModel_FormatChanged;
                propertyGridControl.ElementEditorModel.ItemsChanged -= ElementEditorModel_ItemsChanged;
            }

            // A null model leaves the curve grid unbound, so the final refresh does nothing.
            propertyGridControl.ElementEditorModel = propertyGridEditorModel;

            if (propertyGridControl.ElementEditorModel != null)
            {
                // The `as` cast yields null when the named field is not a collection definition,
                // and RefreshBoundControls then skips the grid.
                collectionFieldDefinitionControlIrregularClosedSection.CollectionDomainFieldDefinition =
                    ((IDomainElementEditorModel)propertyGridEditorModel).FieldDefinitionNamed(
                    "IrregClosedDepthWidthCurve") as CollectionDomainFieldDefinition;

                // The hard cast requires a ClassSizeCollectionEditorModel and throws for any other
                // type. For example, IrregularClosedSectionPipe shows Panel2 with a single border,
                // while every other shape collapses it and drops the border.
                if (((ClassSizeCollectionEditorModel)propertyGridEditorModel).GetCatalogConduitShape() ==
                    CatalogConduitShapeEnum.IrregularClosedSectionPipe)
                {
                    splitContainerEditor.Panel2Collapsed = false;
                    splitContainerEditor.BorderStyle = BorderStyle.FixedSingle;
                }
                else
                {
                    splitContainerEditor.Panel2Collapsed = true;
                    splitContainerEditor.BorderStyle = BorderStyle.None;
                }

                // Handlers are attached only after the curve field and panel state are set, so a
                // triggered refresh sees the new binding.
                propertyGridControl.ElementEditorModel.FormatChanged += ElementEditorModel_FormatChanged;
                propertyGridControl.ElementEditorModel.ItemsChanged += ElementEditorModel_ItemsChanged;
            }

            RefreshBoundControls();
        }

        protected override void InitializeBindings()
        {
        }

        protected override void InitializeEvents()
        {
        }

        protected override void DisposeEvents()
        {
        }

        protected override void InitializeVisually()
        {
            // Icons are added in a fixed order, so index 0 is "new" and index 1 is "delete". The
            // button ImageIndex values below depend on this order.
            ImageList imageList = new ImageList();
            imageList.Images.Add((Icon)GraphicResourceManager.Current["new"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
            toolStripIrregularClosedSection.ImageList = imageList;

            toolStripButtonNew.ImageIndex = 0;
            toolStripButtonDelete.ImageIndex = 1;
        }

        protected override void RefreshBoundControls()
        {
            // Without a bound curve field there is nothing to refresh.
            if (collectionFieldDefinitionControlIrregularClosedSection.CollectionDomainFieldDefinition != null)
            {
                collectionFieldDefinitionControlIrregularClosedSection.RefeshControls();
            }
        }

        protected override void InitializeText()
        {
            // The empty label replaces the designer's ambiguous-selection text.
            propertyGridControl.AmbiguousSelectionLabel = string.Empty;
            toolStripButtonNew.ToolTipText = TextManager.Current["tooltipNew"];
            toolStripButtonDelete.ToolTipText = TextManager.Current["tooltipDelete"];
        }

        private CatalogConduitClassSizeEditorControlModel ClassSizeControlModel
        {
            get
            {
                return UserControlModel as CatalogConduitClassSizeEditorControlModel;
            }
        }

        private void ClassSizesEditorModel_PositionChanged(object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea)
        {
            RefreshBoundControls();
        }

        private void ClassSizesEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            RefreshBoundControls();
        }

        private void ElementEditorModel_FormatChanged(object aobject,
            Syrofen.Framework.Support.FormatChangeEventArgs afea)
        {
            RefreshBoundControls();
        }

        private void ElementEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            RefreshBoundControls();
        }

        private void toolStripButtonNew_Click(object sender, EventArgs e)
        {
            // New appends a row to the bound curve collection.
            collectionFieldDefinitionControlIrregularClosedSection.AddNew();
        }

        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            // Delete removes the rows currently selected in the curve grid.
            collectionFieldDefinitionControlIrregularClosedSection.FlexGridControl.DeleteSelectedItems();
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The property grid goes in Panel1, and the curve grid plus its toolbar go in Panel2.
        /// Panel2's visibility and border are later overridden per model by RefreshUserControl.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CatalogConduitClassSizeEditorControl));
            propertyGridControl = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
            splitContainerEditor = new System.Windows.Forms.SplitContainer();
            collectionFieldDefinitionControlIrregularClosedSection = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            toolStripIrregularClosedSection = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            splitContainerEditor.Panel1.SuspendLayout();
            splitContainerEditor.Panel2.SuspendLayout();
            splitContainerEditor.SuspendLayout();
            toolStripIrregularClosedSection.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyGridControl
            // 
            propertyGridControl.AllowModelChange = true;
            propertyGridControl.AmbiguousSelectionLabel = "Ambiguous selection.  Select a single element.";
            resources.ApplyResources(propertyGridControl, "propertyGridControl");
            propertyGridControl.ElementEditorModel = null;
            propertyGridControl.HasUserDefinedAmbiguousSelectionLabel = false;
            propertyGridControl.IgnoreEqualCheck = false;
            propertyGridControl.Name = "propertyGridControl";
            propertyGridControl.PropertyGridHelpVisible = false;
            propertyGridControl.PropertyGridToolbarVisible = false;
            propertyGridControl.ShowCustomizations = false;
            propertyGridControl.ShowToolbar = false;
            // 
            // splitContainerEditor
            // 
            splitContainerEditor.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(splitContainerEditor, "splitContainerEditor");
            splitContainerEditor.Name = "splitContainerEditor";
            // 
            // splitContainerEditor.Panel1
            // 
            splitContainerEditor.Panel1.Controls.Add(propertyGridControl);
            // 
            // splitContainerEditor.Panel2
            // 
            splitContainerEditor.Panel2.Controls.Add(collectionFieldDefinitionControlIrregularClosedSection);
            splitContainerEditor.Panel2.Controls.Add(toolStripIrregularClosedSection);
            // 
            // collectionFieldDefinitionControlIrregularClosedSection
            // 
            collectionFieldDefinitionControlIrregularClosedSection.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(collectionFieldDefinitionControlIrregularClosedSection, "collectionFieldDefinitionControlIrregularClosedSection");
            collectionFieldDefinitionControlIrregularClosedSection.Name = "collectionFieldDefinitionControlIrregularClosedSection";
            collectionFieldDefinitionControlIrregularClosedSection.NoCollectionDisplayText = "<No Collection>";
            // 
            // toolStripIrregularClosedSection
            // 
            toolStripIrregularClosedSection.GripStyle = ToolStripGripStyle.Hidden;
            toolStripIrregularClosedSection.Items.AddRange(new ToolStripItem[] {
            toolStripButtonNew,
            toolStripButtonDelete});
            resources.ApplyResources(toolStripIrregularClosedSection, "toolStripIrregularClosedSection");
            toolStripIrregularClosedSection.Name = "toolStripIrregularClosedSection";
            toolStripIrregularClosedSection.RenderMode = ToolStripRenderMode.System;
            helpProviderSyrofenForm.SetShowHelp(toolStripIrregularClosedSection, ((bool)(resources.GetObject("toolStripIrregularClosedSection.ShowHelp"))));
            // 
            // toolStripButtonNew
            // 
            toolStripButtonNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(toolStripButtonNew, "toolStripButtonNew");
            toolStripButtonNew.Name = "toolStripButtonNew";
            toolStripButtonNew.Tag = "New";
            toolStripButtonNew.Click += new System.EventHandler(toolStripButtonNew_Click);
            // 
            // toolStripButtonDelete
            // 
            toolStripButtonDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(toolStripButtonDelete, "toolStripButtonDelete");
            toolStripButtonDelete.Name = "toolStripButtonDelete";
            toolStripButtonDelete.Tag = "Delete";
            toolStripButtonDelete.Click += new System.EventHandler(toolStripButtonDelete_Click);
            // 
            // CatalogConduitClassSizeEditorControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(splitContainerEditor);
            this.Name = "CatalogConduitClassSizeEditorControl";
            splitContainerEditor.Panel1.ResumeLayout(false);
            splitContainerEditor.Panel2.ResumeLayout(false);
            splitContainerEditor.Panel2.PerformLayout();
            splitContainerEditor.ResumeLayout(false);
            toolStripIrregularClosedSection.ResumeLayout(false);
            toolStripIrregularClosedSection.PerformLayout();
            ResumeLayout(false);

        }

        private Syrofen.Framework.Windows.Forms.Components.PropertyGridControl propertyGridControl;
        private SplitContainer splitContainerEditor;
        /// <summary>
        /// The curve grid is bound only while a model exposing the curve field is set.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlIrregularClosedSection;
        private ToolStripEx toolStripIrregularClosedSection;
        private ToolStripButton toolStripButtonNew;
        private ToolStripButton toolStripButtonDelete;

        private IContainer components;

        #endregion
    }
}
