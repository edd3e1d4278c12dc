/*
 * Builds the field list, the column layout and the row set for a headloss report table whose rows
 * are elements with one particular headloss method. InitializeFieldDefinitions registers one
 * definition per value the table can show. Most are engine result fields; the rest are the node
 * label and a shaping-method field. InitializeColumnDefinitions looks those definitions up by name
 * and arranges them in either a full column set or a shorter one, depending on HeadlossTableType.
 * InitializeElementIds filters the manager's elements on the headloss method field against
 * HeadlossType, which this class fixes at 4. A name used in either column layout therefore needs a
 * field definition registered under the same name.
 */
using System;
using Syrofen.Domain;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.EditorModel.Domain.Polylines
{
    /// <summary>
    /// Gives HeadlossReportTableEditorModelBase the AASTHO-specific parts: which fields exist, how
    /// they are laid out in columns, and which headloss method value selects the rows.
    /// </summary>
    public class AASTHOHeadlossReportTableEditorModel : HeadlossReportTableEditorModelBase
    {
        /// <summary>
        /// headlossTableType and the fixed name string go to the base together with the element
        /// type and the shared services. The HeadlossTableType value read in
        /// InitializeColumnDefinitions then chooses the layout: 0 gives the full breakdown and any
        /// other value gives the shorter one.
        /// </summary>
        public AASTHOHeadlossReportTableEditorModel(int headlossTableType, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel eventChannel, UndoManager aundoManager, IDomainProject project)
            : base(headlossTableType, "AASTHOHeadlossReportTableEditorModel", elementTypeID, manager, npm, eventChannel, aundoManager, project)
        {
        }

        /// <summary>
        /// Each definition pairs a field taken from the data set's FieldManager with a display
        /// wrapper chosen by the kind of value. The label and the boolean flag get plain wrappers,
        /// conduit references and the shaping method get choice lists, and numbers get unitized
        /// wrappers. Column order is set separately in InitializeColumnDefinitions, which finds
        /// these definitions by name.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField field = null;
            // This conduit manager backs the three choice fields that hold conduit references: the
            // downstream conduit and the two controlling pipes. Their stored IDs can then be shown
            // as conduit identifiers rather than raw numbers.
            IModelingElementManager conduitManager = Manager.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);

            // The label comes from the SewerNode modeling element type rather than from the engine
            // results, and its default is an empty string.
            field = Manager.DomainDataSet.FieldManager.ModelingElementField(FieldCs.Label, ModelingElementTypeCs.SewerNode, GlobalNames.Categories.ForEditor);
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, string.Empty));

            // Each result field is found by field name, engine name and result element type. All
            // of them here come from the same engine, but from several result element types:
            // downstream results, bounding HGL, bounding EGL and the AASHTO headloss results.
            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFGravityStructureDownstreamResults_DownstreamConduit, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFGravityStructureDownstreamResults);
            // The choice definition resolves the stored ID against the conduit manager and formats
            // it with the project's element identifier format; 0 is the default passed in.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field, conduitManager, 0, this.Project.Options.ElementIdentifierFormat));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFGravityStructureDownstreamResults_DownstreamConduitFlow, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFGravityStructureDownstreamResults);
            // Unitized definitions default to 0.0 and take their number formatter from
            // NumericPresentationManager, keyed by the formatter name on the field's type. The
            // direct cast to IDomainField throws InvalidCastException if a returned field is not
            // one.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFGravityStructureDownstreamResults_DownstreamConduitVelocity, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFGravityStructureDownstreamResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFGravityStructureDownstreamResults_DownstreamConduitVelocityHead, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFGravityStructureDownstreamResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            // The outflow grade line values are registered here and the matching inflow values at
            // the end. Both column layouts use the same order.
            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.BoundingHydraulicGradeResults_HydraulicGradeLineOut, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.BoundingHydraulicGradeResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.BoundingEnergyGradeLineResults_EnergyGradeLineOut, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.BoundingEnergyGradeLineResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_AdjustedHeadloss, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            // Contraction, bend and expansion each get their own group of result fields. The bend
            // and expansion groups start with a controlling-pipe choice and then carry that pipe's
            // flow, velocity, velocity head, coefficient and loss.
            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_ContractionLossCoefficient, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_ContractionLoss, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            // The controlling pipe uses the same conduit-backed choice definition as the
            // downstream conduit, so it shows a conduit identifier.
            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_BendLossControllingPipe, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field, conduitManager, 0, this.Project.Options.ElementIdentifierFormat));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_BendLossPipeAngle, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_BendLossConduitFlow, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_BendLossPipeVelocity, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_BendLossPipeVelocityHead, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_BendLossCoefficient, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_BendLoss, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            // This is the same pattern as the bend group: a conduit-backed choice for the
            // controlling pipe, then numeric values for it.
            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_ExpansionLossControllingPipe, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field, conduitManager, 0, this.Project.Options.ElementIdentifierFormat));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_ExpansionLossPipeFlow, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_ExpansionLossPipeVelocity, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_ExpansionLossPipeVelocityHead, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_ExpansionLossCoefficient, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_ExpansionLoss, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            // This result is a boolean, so it gets a plain definition with false as its default
            // instead of a unitized one.
            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_IsNonPipedFlowSignifiant, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, false));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_NonPipedFlowCorrectionFactor, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            // Unlike its neighbours, this is a domain element field rather than a result field;
            // the 40 and the editor category are passed through as they stand.
            field = Manager.DomainDataSet.FieldManager.DomainElementField(FieldCs.AashtoShapingMethod, 40, GlobalNames.Categories.ForEditor);
            // The choice list is built from the field's enumeration. The 'as' cast yields null
            // when the field is not an IEnumeratedField, and that null goes straight to the
            // factory.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_StructureShapingCorrectionFactor, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            // Unadjusted and adjusted headloss are registered next to each other, in the order
            // they take in both column layouts.
            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_UnadjustedHeadloss, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.GVFAashtoHeadlossResults_AdjustedHeadloss, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.GVFAashtoHeadlossResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            // The inflow-side grade lines close the list, after all the losses and correction
            // factors.
            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.BoundingHydraulicGradeResults_HydraulicGradeLineIn, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.BoundingHydraulicGradeResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = Manager.DomainDataSet.FieldManager.ResultField(GlobalNames.Fields.BoundingEnergyGradeLineResults_EnergyGradeLineIn, GlobalNames.EngineName.IxsalioProductEngine, GlobalNames.ElementTypes.BoundingEnergyGradeLineResults);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
        }

        /// <summary>
        /// Rebuilds the column list from scratch on every call, so a repeated call does not stack
        /// duplicate columns. Every column is 15 wide, and each FieldDefinitionNamed lookup needs a
        /// definition registered under that name in InitializeFieldDefinitions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            // The label is the first column in both layouts, so column index 0 is always the node
            // label.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(FieldCs.Label), 15));
            // A value of 0 selects the full layout of 30 columns: the label plus 29. Any other
            // value selects 14 columns: the label, the downstream conduit, the outflow grade
            // lines, one total per loss type, the correction factors, shaping method, both
            // headloss values and the inflow grade lines.
            if (HeadlossTableType == 0)
            {
                // The downstream conduit and its flow, velocity and velocity head come first. The
                // outflow grade lines follow, and then each loss group in the order contraction,
                // bend, expansion.
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFGravityStructureDownstreamResults_DownstreamConduit), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFGravityStructureDownstreamResults_DownstreamConduitFlow), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFGravityStructureDownstreamResults_DownstreamConduitVelocity), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFGravityStructureDownstreamResults_DownstreamConduitVelocityHead), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.BoundingHydraulicGradeResults_HydraulicGradeLineOut), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.BoundingEnergyGradeLineResults_EnergyGradeLineOut), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_ContractionLossCoefficient), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_ContractionLoss), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_BendLossControllingPipe), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_BendLossPipeAngle), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_BendLossConduitFlow), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_BendLossPipeVelocity), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_BendLossPipeVelocityHead), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_BendLossCoefficient), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_BendLoss), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_ExpansionLossControllingPipe), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_ExpansionLossPipeFlow), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_ExpansionLossPipeVelocity), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_ExpansionLossPipeVelocityHead), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_ExpansionLossCoefficient), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_ExpansionLoss), 15));
                // The significance flag, the correction factor and the shaping method sit between
                // the loss groups and the unadjusted and adjusted headloss.
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_IsNonPipedFlowSignifiant), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_NonPipedFlowCorrectionFactor), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(FieldCs.AashtoShapingMethod), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_StructureShapingCorrectionFactor), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_UnadjustedHeadloss), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_AdjustedHeadloss), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.BoundingHydraulicGradeResults_HydraulicGradeLineIn), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.BoundingEnergyGradeLineResults_EnergyGradeLineIn), 15));
                return;
            }
            else
            {
                // Compared with the full layout, this drops the flows, velocities, velocity heads,
                // coefficients, controlling pipes, angle and significance flag, keeping one value
                // per loss type.
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFGravityStructureDownstreamResults_DownstreamConduit), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.BoundingHydraulicGradeResults_HydraulicGradeLineOut), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.BoundingEnergyGradeLineResults_EnergyGradeLineOut), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_ContractionLoss), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_BendLoss), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_ExpansionLoss), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_NonPipedFlowCorrectionFactor), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(FieldCs.AashtoShapingMethod), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_StructureShapingCorrectionFactor), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_UnadjustedHeadloss), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.GVFAashtoHeadlossResults_AdjustedHeadloss), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.BoundingHydraulicGradeResults_HydraulicGradeLineIn), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(GlobalNames.Fields.BoundingEnergyGradeLineResults_EnergyGradeLineIn), 15));
            }

            // Scans the columns built by the non-zero layout and throws on the first one whose
            // name lookup found no field definition; the zero layout returns before reaching this
            // loop.
            for (int i = 0; i < ColumnDefinitions.Count; i++)
            {
                ColumnDefinition cd = (ColumnDefinition)ColumnDefinitions[i];
                if (cd.FieldDefinition == null)
                {
                    // The index counts the label column as 0, so a missing BendLoss definition in
                    // this layout is reported as "FieldDefinition at index 5 is null."
                    throw new IndexOutOfRangeException("FieldDefinition at index " + i + " is null.");
                }
            }
        }

        /// <summary>
        /// Fills the rows with the IDs of elements whose HeadlossMethod field equals HeadlossType,
        /// with an empty sort collection, then assigns that same result as the selection.
        /// </summary>
        protected override void InitializeElementIds()
        {
            // Finds the headloss method field that the filter compares against HeadlossType.
            IField typeField = DomainElementManager.DomainElementField(FieldCs.HeadlossMethod, "Headloss");
            FilterContextCollection typeCollection = new FilterContextCollection();
            typeCollection.Add(typeField, ComparisonOperator.EqualTo, HeadlossType);
            // Manager must implement ISelectableManager and the result must be an HmIDCollection;
            // each direct cast throws InvalidCastException otherwise.
            ElementIds = (HmIDCollection)((ISelectableManager)Manager).SelectElementIDs(new SortContextCollection(), typeCollection);
            SelectedIds = ElementIds;
        }

        /// <summary>
        /// InitializeElementIds compares this value with each element's HeadlossMethod field, so
        /// only elements whose headloss method equals 4 become rows of this table.
        /// </summary>
        protected override int HeadlossType
        {
            get
            {
                return 4;
            }
        }
    }
}
