/*
 * A WinForms user control that edits one conduit class from a catalog: its cross-section shape,
 * availability for design, material, roughness settings and size table. InitializeBindings ties
 * each input to a named field definition of the class editor model, and InitializeEvents hooks the
 * model's position, format and shape events plus the roughness grids' events. Those handlers route
 * through DisplayControl, which picks the layout for the current shape, and
 * InitializeRoughnessTypeFieldsVisually, which shows the group box for the current roughness type.
 * Delete buttons follow each roughness grid's row count and selection, and CommitUserControl
 * pushes pending grid edits before focus moves on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewer.Application.Components.CatalogConduitClasses;
using Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.EditorModel.Collections.Components.CatalogConduitClasses;

namespace Syrofen.StormSewer.Components.CatalogConduitClasses
{
    public partial class CatalogConduitClassEditorControl : CatalogConduitClassEmptyUserControl
    {
        #region Constructors
        /// <summary>
        /// Builds the designer layout first so every child control exists before any Initialize*
        /// override or refresh touches it.
        /// </summary>
        public CatalogConduitClassEditorControl()
        {
            InitializeComponent();

            // RefreshBoundControls returns at once while this flag is false, so it must be true
            // before the first refresh. No code here sets it back to false.
            ShouldRefresh = true;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Re-picks the shape-driven layout only when the model has a current row (Position above
        /// -1). With no row, only the bound controls are refreshed, and the field value is never
        /// read.
        /// </summary>
        public override void RefreshUserControl()
        {
            // Position -1 means no current record, so the shape value is not read or cast in that
            // case.
            if (CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.Position > -1)
            {
                IBindingFieldDefinition fieldDefinitionMethod = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.BindingFieldDefinitionNamed("CatalogConduitShape");

                DisplayControl((CatalogConduitShapeEnum)fieldDefinitionMethod.Value);
            }

            RefreshBoundControls();
        }

        /// <summary>
        /// Calls HandleLeave on the size grid and both roughness grids, then moves focus forward so
        /// the control that had focus loses it.
        /// </summary>
        public override void CommitUserControl()
        {
            collectionFieldDefinitionControlSizes.HandleLeave();
            collectionFieldDefinitionControlRoughnessFlow.HandleLeave();
            collectionFieldDefinitionControlRoughnessDepth.HandleLeave();

            // Arguments are: start from this control, go forward, tab stops only, include nested
            // children, wrap at the end.
            base.SelectNextControl(this, true, true, true, true);
        }
        #endregion Overrides

        #region SyrofenUserControl

        /// <summary>
        /// Tooltips for the two New and two Delete buttons share one text key per action. Each
        /// group box title is looked up by the control's Name, except the sizes box, which uses the
        /// "ClassSizeCollection" key.
        /// </summary>
        protected override void InitializeText()
        {
            toolStripButtonRoughnessDepthNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
            toolStripButtonRoughnessDepthDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];

            toolStripButtonRoughnessFlowNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
            toolStripButtonRoughnessFlowDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];

            groupBoxSizes.Text = TextManager.Current["ClassSizeCollection"];
            groupBoxRoughnessFrictionType.Text = TextManager.Current[groupBoxRoughnessFrictionType.Name];
            groupBoxAvailability.Text = TextManager.Current[groupBoxAvailability.Name];
            groupBoxCrossSectionShape.Text = TextManager.Current[groupBoxCrossSectionShape.Name];
            groupBoxRoughness.Text = TextManager.Current[groupBoxRoughness.Name];
            groupBoxRoughnessDepthCurve.Text = TextManager.Current[groupBoxRoughnessDepthCurve.Name];
            groupBoxRoughnessFlow.Text = TextManager.Current[groupBoxRoughnessFlow.Name];
        }

        /// <summary>
        /// Both roughness toolstrips share one ImageList. The ImageIndex values below depend on the
        /// order the icons are added: 0 is "new" and 1 is "delete".
        /// </summary>
        protected override void InitializeVisually()
        {
            ImageList imageListToolstripButtons = new ImageList();
            imageListToolstripButtons.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["new"]);
            imageListToolstripButtons.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["delete"]);
            toolStripRoughnessDepth.ImageList = imageListToolstripButtons;
            toolStripRoughnessFlow.ImageList = imageListToolstripButtons;

            toolStripButtonRoughnessDepthNew.ImageIndex = 0;
            toolStripButtonRoughnessDepthDelete.ImageIndex = 1;

            toolStripButtonRoughnessFlowNew.ImageIndex = 0;
            toolStripButtonRoughnessFlowDelete.ImageIndex = 1;
        }

        /// <summary>
        /// Binds each input to the editor model's field of the given name. The grids take a
        /// CollectionDomainFieldDefinition through an "as" cast, so a field of another type leaves
        /// that grid with a null collection definition.
        /// </summary>
        protected override void InitializeBindings()
        {
            fieldDefinitionControlConduitShape.FieldDefinition = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.BindingFieldDefinitionNamed("CatalogConduitShape");
            fieldDefinitionControlAvailableForDesign.FieldDefinition = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.BindingFieldDefinitionNamed("CatalogConduit_AvailableForDesign");
            fieldDefinitionControlFrictionMethod.FieldDefinition = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.BindingFieldDefinitionNamed("FrictionMethodType");

            // The availability group is hidden when the model has no
            // "CatalogConduit_AvailableForDesign" field, so the empty box does not show.
            if (fieldDefinitionControlAvailableForDesign.FieldDefinition == null)
            {
                groupBoxAvailability.Visible = false;
            }

            fieldDefinitionControlMaterial.FieldDefinition = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.BindingFieldDefinitionNamed("CatalogConduit_Material");

            fieldDefinitionControlManningsN.FieldDefinition = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.BindingFieldDefinitionNamed("ConstantRoughnessType_ManningsN");
            fieldDefinitionControlKuttersN.FieldDefinition = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.BindingFieldDefinitionNamed("ConstantRoughnessType_KuttersN");
            fieldDefinitionControlDarcyWeisbachE.FieldDefinition = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.BindingFieldDefinitionNamed("ConstantRoughnessType_DarcyWeisbachE");
            fieldDefinitionControlHazenWilliamsC.FieldDefinition = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.BindingFieldDefinitionNamed("ConstantRoughnessType_HazenWilliamsC");

            fieldDefinitionControlRoughnessType.FieldDefinition = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.BindingFieldDefinitionNamed("CatalogConduitRoughnessType");

            collectionFieldDefinitionControlRoughnessDepth.CollectionDomainFieldDefinition = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.BindingFieldDefinitionNamed("RoughnessDepthCurve") as CollectionDomainFieldDefinition;
            // ForceRefreshBindings makes the roughness grids load their rows now, so the Count
            // checks below reflect the bound curves.
            collectionFieldDefinitionControlRoughnessDepth.ForceRefreshBindings();

            collectionFieldDefinitionControlRoughnessFlow.CollectionDomainFieldDefinition = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.BindingFieldDefinitionNamed("RoughnessFlowCurve") as CollectionDomainFieldDefinition;
            collectionFieldDefinitionControlRoughnessFlow.ForceRefreshBindings();

            // A Delete button is enabled only while its grid has at least one row. For example, an
            // empty depth curve gives Count 0, so its Delete button is disabled.
            toolStripButtonRoughnessFlowDelete.Enabled = (collectionFieldDefinitionControlRoughnessFlow.Count > 0);
            toolStripButtonRoughnessDepthDelete.Enabled = (collectionFieldDefinitionControlRoughnessDepth.Count > 0);

            // The irregular-channel editor gets its own sub-model from the control model, not the
            // class editor model.
            irregularChannelEditorUserControl.LoadUserControl(CatalogConduitClassEditorControlModel.ConduitCatalogIrregularChannelEditorUserControlModel);

            // Unlike the other fields, the size collection is fetched with FieldDefinitionNamed
            // rather than BindingFieldDefinitionNamed.
            collectionFieldDefinitionControlSizes.CollectionDomainFieldDefinition = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.FieldDefinitionNamed("ClassSizeCollection") as CollectionDomainFieldDefinition;

            toolStripButtonRoughnessFlowDelete.Enabled = (collectionFieldDefinitionControlRoughnessFlow.Count > 0);
            toolStripButtonRoughnessDepthDelete.Enabled = (collectionFieldDefinitionControlRoughnessDepth.Count > 0);

            // Do not move this line.
            CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.InitializeCurrentPosition();

            // Loads the sizes toolbar with the table model the size grid created from the binding
            // above, so it must run after that binding.
            collectionEditorToolbar.LoadToolbar(collectionFieldDefinitionControlSizes.CollectionTableModel, true, true);
        }

        /// <summary>
        /// Every handler added here is removed in DisposeEvents. Any new subscription needs a
        /// matching removal there, or the model keeps calling into this control.
        /// </summary>
        protected override void InitializeEvents()
        {
            CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.PositionChanged += new PositionChangeHandler(CatalogConduitClassEditorModel_PositionChanged);
            CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(CatalogConduitClassEditorModel_FormatChanged);

            ((FieldDefinitionBase)CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.FieldDefinitionNamed("CatalogConduitShape")).ValueSet += new EventHandler(CatalogConduitEditorFormShape_ValueSet);

            // The grids' position and item-count events keep the roughness Delete buttons in step
            // with the rows.
            collectionFieldDefinitionControlRoughnessDepth.PositionChanged += new PositionChangeHandler(collectionFieldDefinitionControlRoughnessDepth_PositionChanged);
            collectionFieldDefinitionControlRoughnessFlow.PositionChanged += new PositionChangeHandler(collectionFieldDefinitionControlRoughnessFlow_PositionChanged);

            collectionFieldDefinitionControlRoughnessDepth.ItemsChanged += new ItemsChangedEventHandler(collectionFieldDefinitionControlRoughnessDepth_ItemsChanged);
            collectionFieldDefinitionControlRoughnessFlow.ItemsChanged += new ItemsChangedEventHandler(collectionFieldDefinitionControlRoughnessFlow_ItemsChanged);
        }

        /// <summary>
        /// Removes the same handlers InitializeEvents added. C# delegates with the same target and
        /// method compare equal, so the new delegate instances here detach the original ones.
        /// </summary>
        protected override void DisposeEvents()
        {
            CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.PositionChanged -= new PositionChangeHandler(CatalogConduitClassEditorModel_PositionChanged);
            CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(CatalogConduitClassEditorModel_FormatChanged);

            ((FieldDefinitionBase)CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.FieldDefinitionNamed("CatalogConduitShape")).ValueSet -= new EventHandler(CatalogConduitEditorFormShape_ValueSet);

            collectionFieldDefinitionControlRoughnessDepth.PositionChanged -= new PositionChangeHandler(collectionFieldDefinitionControlRoughnessDepth_PositionChanged);
            collectionFieldDefinitionControlRoughnessFlow.PositionChanged -= new PositionChangeHandler(collectionFieldDefinitionControlRoughnessFlow_PositionChanged);

            collectionFieldDefinitionControlRoughnessDepth.ItemsChanged -= new ItemsChangedEventHandler(collectionFieldDefinitionControlRoughnessDepth_ItemsChanged);
            collectionFieldDefinitionControlRoughnessFlow.ItemsChanged -= new ItemsChangedEventHandler(collectionFieldDefinitionControlRoughnessFlow_ItemsChanged);
        }

        /// <summary>
        /// Re-reads every bound input from its field definition. The irregular-channel editor is
        /// refreshed as a whole user control.
        /// </summary>
        protected override void RefreshBoundControls()
        {
            if (!ShouldRefresh)
            {
                return;
            }
            fieldDefinitionControlConduitShape.RefreshControls();
            fieldDefinitionControlConduitShape2.RefreshControls();

            fieldDefinitionControlAvailableForDesign.RefreshControls();

            fieldDefinitionControlMaterial.RefreshControls();
            fieldDefinitionControlManningsN.RefreshControls();
            fieldDefinitionControlKuttersN.RefreshControls();
            fieldDefinitionControlDarcyWeisbachE.RefreshControls();
            fieldDefinitionControlHazenWilliamsC.RefreshControls();

            fieldDefinitionControlAvailableForDesign.RefreshControls();

            fieldDefinitionControlRoughnessType.RefreshControls();

            collectionFieldDefinitionControlRoughnessDepth.RefeshControls();
            collectionFieldDefinitionControlRoughnessFlow.RefeshControls();

            irregularChannelEditorUserControl.RefreshUserControl();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the layout for a shape. The irregular-channel shape shows the channel editor and
        /// the weighting-method field. Any other shape forces roughness type 0, hides the
        /// channel-specific inputs and brings the size table forward. Both paths then set the
        /// roughness group boxes when a current row exists.
        /// </summary>
        private void DisplayControl(CatalogConduitShapeEnum type)
        {
            if (type == CatalogConduitShapeEnum.IrregularChannel)
            {
                UpdateRoughnessDisplay(RoughnessType.Constant);

                // Reuses fieldDefinitionControlConduitShape2 for the "OpenChannelWeightingMethod"
                // field. It is rebound only if it is not bound to that field already.
                BindConduitShapeAttributeField(fieldDefinitionControlConduitShape2, "OpenChannelWeightingMethod");

                // The weighting-method field shows only for a roughness type above 0. For example,
                // a stored value of 2 makes it visible, and 0 hides it.
                int roughness = (int)fieldDefinitionControlRoughnessType.FieldDefinition.Value;
                if (roughness > 0)
                {
                    fieldDefinitionControlConduitShape2.Visible = true;
                }
                else
                {
                    fieldDefinitionControlConduitShape2.Visible = false;
                }

                irregularChannelEditorUserControl.Visible = true;

                // The channel editor was just made visible, so its values, graph and validation
                // markers are reloaded for the current record.
                irregularChannelEditorUserControl.RefreshUserControl();
                irregularChannelEditorUserControl.RefreshGraph();
                irregularChannelEditorUserControl.RefreshValidations();

                irregularChannelEditorUserControl.BringToFront();

                fieldDefinitionControlFrictionMethod.RefreshControls();
            }
            else
            {
                // Non-irregular shapes always use roughness type 0. Writing 0 here changes the
                // stored record, not just the display.
                fieldDefinitionControlRoughnessType.FieldDefinition.Value = 0;
                UpdateRoughnessDisplay(RoughnessType.Constant);

                fieldDefinitionControlConduitShape2.Visible = false;
                irregularChannelEditorUserControl.Visible = false;
                fieldDefinitionControlFrictionMethod.Visible = false;

                // The size table model may not exist yet, for example before bindings are loaded,
                // hence the null check before the cast.
                if (collectionFieldDefinitionControlSizes.CollectionTableModel != null)
                {
                    ((ClassSizeCollectionEditorModel)collectionFieldDefinitionControlSizes.CollectionTableModel).FilterColumnDefinitions(true); 
                }

                this.groupBoxSizes.BringToFront();
            }

            fieldDefinitionControlRoughnessType.RefreshControls();

            // The roughness layout needs a current row to read its roughness type. With no rows or
            // Position -1, the group boxes keep their previous visibility.
            if (CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.Count > 0 && CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.Position > -1)
            {
                InitializeRoughnessTypeFieldsVisually((RoughnessType)fieldDefinitionControlRoughnessType.FieldDefinition.Value);
                RefreshBoundControls();
            }
        }

        private void UpdateRoughnessDisplay(RoughnessType type)
        {
        }

        /// <summary>
        /// Rebinds the given input only when it is unbound or bound to a field with another name.
        /// Repeated calls with the same field name keep the existing binding, so its state
        /// survives.
        /// </summary>
        private void BindConduitShapeAttributeField(FieldDefinitionControl afieldDefinitionControl, string astrStandardFieldName)
        {
            if (afieldDefinitionControl.FieldDefinition == null || (afieldDefinitionControl.FieldDefinition != null && !afieldDefinitionControl.FieldDefinition.Name.Equals(astrStandardFieldName)))
            {
                afieldDefinitionControl.FieldDefinition = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.BindingFieldDefinitionNamed(astrStandardFieldName);
            }
        }

        /// <summary>
        /// First hides every roughness group and the friction method input, then the switch reveals
        /// only the ones for the given type. The friction-type group starts visible and is hidden
        /// only in the default case without the channel editor.
        /// </summary>
        private void InitializeRoughnessTypeFieldsVisually(RoughnessType aroughnessType)
        {
            this.groupBoxRoughnessFrictionType.Visible = true;

            this.groupBoxRoughnessDepthCurve.Visible = false;
            this.groupBoxRoughnessFlow.Visible = false;
            this.groupBoxRoughness.Visible = false;
            this.fieldDefinitionControlFrictionMethod.Visible = false;

            switch (aroughnessType)
            {
                // RoughnessType.Flow reveals groupBoxRoughnessDepthCurve and RoughnessType.Normal
                // reveals groupBoxRoughnessFlow, as written.
                case RoughnessType.Flow:
                    this.groupBoxRoughnessDepthCurve.Visible = true;
                    this.groupBoxRoughnessDepthCurve.BringToFront();
                    this.fieldDefinitionControlFrictionMethod.Visible = false;
                    break;

                case RoughnessType.Normal:
                    this.groupBoxRoughnessFlow.Visible = true;
                    this.groupBoxRoughnessFlow.BringToFront();
                    this.fieldDefinitionControlFrictionMethod.Visible = false;
                    break;

                // LogLaw and PowerLaw show no roughness group, only the friction method input.
                case RoughnessType.LogLaw:
                case RoughnessType.PowerLaw:
                    this.groupBoxRoughnessDepthCurve.Visible = false;
                    this.groupBoxRoughnessFlow.Visible = false;
                    this.groupBoxRoughness.Visible = false;
                    this.fieldDefinitionControlFrictionMethod.Visible = true;
                    break;

                // Covers every other type, including the constant roughness set by DisplayControl.
                // The friction-type group and the four coefficient inputs show only while the
                // irregular-channel editor is visible, so other shapes see the material input
                // alone.
                default:
                    this.groupBoxRoughness.Visible = true;
                    this.groupBoxRoughness.BringToFront();
                    this.fieldDefinitionControlFrictionMethod.Visible = false;

                    if (!this.irregularChannelEditorUserControl.Visible)
                    {
                        this.groupBoxRoughnessFrictionType.Visible = false;
                        this.fieldDefinitionControlManningsN.Visible = false;
                        this.fieldDefinitionControlKuttersN.Visible = false;
                        this.fieldDefinitionControlDarcyWeisbachE.Visible = false;
                        this.fieldDefinitionControlHazenWilliamsC.Visible = false;
                    }
                    else
                    {
                        this.groupBoxRoughnessFrictionType.Visible = true;
                        this.fieldDefinitionControlManningsN.Visible = true;
                        this.fieldDefinitionControlKuttersN.Visible = true;
                        this.fieldDefinitionControlDarcyWeisbachE.Visible = true;
                        this.fieldDefinitionControlHazenWilliamsC.Visible = true;
                    }

                    this.groupBoxRoughnessDepthCurve.Visible = false;
                    this.groupBoxRoughnessFlow.Visible = false;
                    break;
            }
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// The "as" cast gives null when UserControlModel is of another type, and each member
        /// access through this property would then throw NullReferenceException.
        /// </summary>
        private CatalogConduitClassEditorControlModel CatalogConduitClassEditorControlModel
        {
            get { return UserControlModel as CatalogConduitClassEditorControlModel; }
        }

        private bool ShouldRefresh
        {
            get;
            set;
        }

        /// <summary>
        /// Set only while fieldDefinitionControlConduitShape_ComboSelectionCommitted runs Commit,
        /// so a nested call during that commit returns without committing again.
        /// </summary>
        private bool IsCommitting
        {
            get;
            set;
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// On moving to a row (Position above -1), re-picks the layout for that row's shape and
        /// refreshes the inputs. The channel editor and size group are enabled only while a row is
        /// current. For example, Position -1 disables both.
        /// </summary>
        void CatalogConduitClassEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
        {
            if (apea.Position > -1)
            {
                IBindingFieldDefinition fieldDefinitionMethod = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.BindingFieldDefinitionNamed("CatalogConduitShape");
                DisplayControl((CatalogConduitShapeEnum)fieldDefinitionMethod.Value);

                RefreshBoundControls();
            }

            irregularChannelEditorUserControl.Enabled = apea.Position > -1;
            groupBoxSizes.Enabled = apea.Position > -1;
        }

        /// <summary>
        /// A format change can alter how bound values are shown, so all inputs are redrawn.
        /// </summary>
        void CatalogConduitClassEditorModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
        {
            RefreshBoundControls();
        }

        /// <summary>
        /// Runs whenever the shape field's value is set. Any shape other than an irregular channel
        /// resets roughness type to 0 before the layout is rebuilt, so that layout sees the reset
        /// value.
        /// </summary>
        void CatalogConduitEditorFormShape_ValueSet(object sender, EventArgs e)
        {
            IBindingFieldDefinition fieldDefinitionMethod = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.BindingFieldDefinitionNamed("CatalogConduitShape");

            CatalogConduitShapeEnum shape = (CatalogConduitShapeEnum)fieldDefinitionMethod.Value;
            if (shape != CatalogConduitShapeEnum.IrregularChannel)
            {
                fieldDefinitionControlRoughnessType.FieldDefinition.Value = 0;
            }

            DisplayControl((CatalogConduitShapeEnum)fieldDefinitionMethod.Value);
        }

        /// <summary>
        /// Item-count changes re-evaluate the Delete button. Removing the last row disables it.
        /// </summary>
        void collectionFieldDefinitionControlRoughnessFlow_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            toolStripButtonRoughnessFlowDelete.Enabled = (collectionFieldDefinitionControlRoughnessFlow.Count > 0);
        }

        void collectionFieldDefinitionControlRoughnessDepth_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            toolStripButtonRoughnessDepthDelete.Enabled = (collectionFieldDefinitionControlRoughnessDepth.Count > 0);
        }

        /// <summary>
        /// The position check also requires a selected row. For example, three rows with Position
        /// -1 leave Delete disabled.
        /// </summary>
        void collectionFieldDefinitionControlRoughnessFlow_PositionChanged(object aobject, PositionEventArgs apea)
        {
            toolStripButtonRoughnessFlowDelete.Enabled = (collectionFieldDefinitionControlRoughnessFlow.Count > 0 && apea.Position > -1);
        }

        void collectionFieldDefinitionControlRoughnessDepth_PositionChanged(object aobject, PositionEventArgs apea)
        {
            toolStripButtonRoughnessDepthDelete.Enabled = (collectionFieldDefinitionControlRoughnessDepth.Count > 0 && apea.Position > -1);
        }

        /// <summary>
        /// When the channel editor is showing, moves the model to -1 and back to the same row. This
        /// raises PositionChanged twice, which re-runs the layout and refresh for the same record,
        /// and then the graph and validations are redrawn for the new friction method.
        /// </summary>
        private void fieldDefinitionControlFrictionMethod_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            if (irregularChannelEditorUserControl.Visible)
            {
                int lastPosition = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.Position;
                CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.Position = -1;
                CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.Position = lastPosition;

                irregularChannelEditorUserControl.RefreshGraph();
                irregularChannelEditorUserControl.RefreshValidations();
            }
        }

        /// <summary>
        /// Rebuilds the roughness group boxes from the newly selected value. With the channel
        /// editor showing, it also reloads the record through the -1 round trip and applies the
        /// same above-0 rule for the weighting-method field as DisplayControl.
        /// </summary>
        private void fieldDefinitionControlRoughnessType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            InitializeRoughnessTypeFieldsVisually((RoughnessType)e.Value);

            if (irregularChannelEditorUserControl.Visible)
            {
                int lastPosition = CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.Position;
                CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.Position = -1;
                CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.Position = lastPosition;

                irregularChannelEditorUserControl.RefreshGraph();
                irregularChannelEditorUserControl.RefreshValidations();

                int roughness = (int)e.Value;
                if (roughness > 0)
                {
                    fieldDefinitionControlConduitShape2.Visible = true;
                }
                else
                {
                    fieldDefinitionControlConduitShape2.Visible = false;
                }
            }
        }

        /// <summary>
        /// Commits the model as soon as a shape is chosen. The IsCommitting flag blocks re-entry,
        /// and the finally block clears it even when Commit throws, so later selections still
        /// commit.
        /// </summary>
        private void fieldDefinitionControlConduitShape_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            if (!IsCommitting)
            {
                try
                {
                    IsCommitting = true;

                    CatalogConduitClassEditorControlModel.CatalogConduitClassEditorModel.Commit();
                }
                finally
                {
                    IsCommitting = false;
                }
            }
        }

        /// <summary>
        /// The sizes toolbar's Delete removes whatever rows are selected in the size grid.
        /// </summary>
        private void collectionEditorToolbar_DeleteClicked(object sender, EventArgs e)
        {
            collectionFieldDefinitionControlSizes.FlexGridControl.DeleteSelectedItems();
        }
        #endregion
    }
}
