/*
 * Backs the SWMM executive calculation summary, a single-record editor model bound to one element
 * ID. The constructor stores the ID and calls Reset, which makes it the model's only element.
 * InitializeFieldDefinitions lists the columns: Label and ElementID from the element manager, then
 * result fields found by name in the scenario manager. AddFieldDefinition(IField) picks a
 * definition kind from each field's FieldDataType. Date and time fields go through
 * AddDateTimeFieldDefinition so that they can carry a display format.
 */
using System;

using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.LandXML;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Application;


namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
    /// <summary>
    /// Summary editr model for SWMM5 Executive Summary
    /// </summary>
    public class SwmmExecutitveSummaryEditorModel : DomainElementEditorModelBase
    {
        #region Private Fields

        /// <summary>
        /// The one element ID whose summary is shown. Reset reads it each time it rebuilds
        /// ElementIds.
        /// </summary>
        private int _SourceID;

        #endregion

        #region Constructors

        /// <overloads>Creates a new instance of the <see cref="SwmmExecutitveSummaryEditorModel"/> class</overloads>
        /// <summary>
        /// Contructor for <see cref="SwmmExecutitveSummaryEditorModel"/> with the specified DomainElement.
        /// </summary>
        /// <param name="id">DomainElement.Id of the DomainElement whose calculation summary is shown.</param>
        /// <param name="manager"></param>
        public SwmmExecutitveSummaryEditorModel(int id, IModelingElementManager manager, NumericPresentationManager npm,
            DomainElementEventChannel channel, IDomainProject project) :
            base("SWMMExecutiveCalculationSummaryEditorModel", (int)DomainElementType.BaseNodeElementManager, manager, npm, channel, new UndoManager(10), project)
        {
            // Must be assigned before Reset runs, because Reset copies this value into ElementIds.
            _SourceID = id;

            //set the element ids behind us.
            Reset();
        }



        #endregion

        #region Properties


        /// <summary>
        /// Replaces ElementIds with a new collection holding only _SourceID and moves Position to
        /// 0. After it runs, the model points at exactly that element.
        /// </summary>
        public void Reset()
        {
            ElementIds = new HmIDCollection(0);
            ElementIds.Add(_SourceID);
            Position = 0;
        }


        /// <summary>
        /// If the table editor model supports a drop down list that allows
        /// the user to enter a new child table row.
        /// </summary>
        public override bool AllowNew
        {
            get { return false; }
        }

        /// <summary>
        /// If the table editor model supports a drop down list that allows
        /// the user to edit an existing child table row.
        /// </summary>
        public override bool AllowEdit
        {
            get { return false; }
        }

        /// <summary>
        /// If the table editor model supports a drop down list that allows
        /// the user to remove an existing child table row.
        /// </summary>
        public override bool AllowRemove
        {
            get { return false; }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Column order follows call order. It starts with Label and ElementID, then the
        /// calculation settings, flow routing totals, runoff totals and time step statistics.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField localField = Manager.ModelingElementField("Label");
            AddFieldDefinition(localField);

            localField = Manager.ModelingElementField("ElementID");
			AddFieldDefinition(localField);
			
			AddFieldDefinition("SwmmCalcSummary_RunsRainfallRunoff");
			AddFieldDefinition("SwmmCalcSummary_RunsRDII");
			AddFieldDefinition("SwmmCalcSummary_RunsSnowmelt");
			AddFieldDefinition("SwmmCalcSummary_RunsGroundwater");
			AddFieldDefinition("SwmmCalcSummary_RunsFlowRouting");
			AddFieldDefinition("SwmmCalcSummary_RunsQuality");
			AddFieldDefinition("SwmmCalcSummary_HasVariableTimeStep");
			// Start and stop are read from separate date and time result fields. Each one gets its
			// own Date or Time format.
			AddDateTimeFieldDefinition("SwmmCalcSummary_StartDate", DateTimeFormat.Date);
			AddDateTimeFieldDefinition("SwmmCalcSummary_StartTime", DateTimeFormat.Time);
			AddDateTimeFieldDefinition("SwmmCalcSummary_StopDate", DateTimeFormat.Date);
			AddDateTimeFieldDefinition("SwmmCalcSummary_StopTime", DateTimeFormat.Time);
			AddFieldDefinition("SwmmCalcSummary_Duration");
			AddFieldDefinition("SwmmCalcSummary_StartDryDays");
			AddFieldDefinition("SwmmCalcSummary_OutputIncrement");
			AddFieldDefinition("SwmmCalcSummary_SwmmHydrologicIncrement");
			AddFieldDefinition("SwmmCalcSummary_DryStep");
			AddFieldDefinition("SwmmCalcSummary_RouteStep");
			AddFieldDefinition("SwmmCalcSummary_MaxTrials");
			AddFieldDefinition("SwmmCalcSummary_ThreadCount");
			AddFieldDefinition("SwmmCalcSummary_HeadTolerance");
			AddFieldDefinition("SwmmCalcSummary_FlowRoutingMethod");
			AddFieldDefinition("SwmmCalcSummary_SwmmInfiltrationMethod");
			AddFieldDefinition("SwmmCalcSummary_AllowsPonding");

			AddFieldDefinition("SwmmFlowRouting_DryWeatherInflow");
			AddFieldDefinition("SwmmFlowRouting_WetWeatherInflow");
			AddFieldDefinition("SwmmFlowRouting_GroundwaterInflow");
			AddFieldDefinition("SwmmFlowRouting_RDIIInflow");
			AddFieldDefinition("SwmmFlowRouting_ExtInflow");
			AddFieldDefinition("SwmmFlowRouting_ExtOutflow");
			AddFieldDefinition("SwmmFlowRouting_FloodLoss");
			AddFieldDefinition("SwmmFlowRouting_EvapLoss");
			AddFieldDefinition("SwmmFlowRouting_ExfilLoss");
			AddFieldDefinition("SwmmFlowRouting_InitialStoredVolume");
			AddFieldDefinition("SwmmFlowRouting_FinalStoredVolume");
			AddFieldDefinition("SwmmFlowRouting_FlowContinuityError");

			AddFieldDefinition("SwmmRunoff_InitialLIDStorage");
			AddFieldDefinition("SwmmRunoff_InitialSnowCover");
			AddFieldDefinition("SwmmRunoff_TotalPrecipitation");
			AddFieldDefinition("SwmmRunoff_OutfallRunon");
			AddFieldDefinition("SwmmRunoff_EvapLoss");
			AddFieldDefinition("SwmmRunoff_InfilLoss");
			AddFieldDefinition("SwmmRunoff_SurfaceRunoff");
			AddFieldDefinition("SwmmRunoff_LIDDrain");
			AddFieldDefinition("SwmmRunoff_SnowRemoved");
			AddFieldDefinition("SwmmRunoff_FinalSnowCover");
			AddFieldDefinition("SwmmRunoff_FinalStorage");
			AddFieldDefinition("SwmmRunoff_RunoffQuantityContinuity");

			AddFieldDefinition("SwmmSysStats_MinimumTimeStep");
			AddFieldDefinition("SwmmSysStats_AverageTimeStep");
			AddFieldDefinition("SwmmSysStats_MaxTimeStep");
			AddFieldDefinition("SwmmSysStats_PercentSteadyState");
			AddFieldDefinition("SwmmSysStats_AverageIterationPerStep");
			AddFieldDefinition("SwmmSysStats_PercentNotConverging");
		}


		/// <summary>
		/// Resolves the name through GetField, then hands the field to the type-based overload.
		/// </summary>
		private void AddFieldDefinition(string fieldLabel)
		{
			IField localField = GetField(fieldLabel);
			AddFieldDefinition(localField);
		}

		/// <summary>
		/// Boolean, Text and Real fields share the plain DomainFieldDefinition. A type not listed
		/// here throws ArgumentOutOfRangeException, which stops InitializeFieldDefinitions partway
		/// through the list.
		/// </summary>
		private void AddFieldDefinition(IField field)
		{
            IFieldDefinition fieldDefinition = null;

			switch (field.FieldDataType)
			{
				case FieldDataType.Boolean:
				case FieldDataType.Text:
				case FieldDataType.Real:
					fieldDefinition = CreateBasicDomainElementFieldDefinition(field);
					break;
				case FieldDataType.Integer:
                    fieldDefinition = CreateIntegerResultFieldDefinition(field);
					break;
				case FieldDataType.UnitizedDouble:
					fieldDefinition = CreateUnitizedDomainElementFieldDefinition(field);
					break;
				case FieldDataType.Referenced:
					fieldDefinition = CreateReferenceDomainElementFieldDefinition(field);
                    break;
				case FieldDataType.Enumerated:
					fieldDefinition = CreateEnumeratedDomainElementFieldDefinition(field);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			// CreateReferenceDomainElementFieldDefinition returns null, so a Referenced field adds
			// no column.
			if (fieldDefinition != null)
			{
				FieldDefinitions.Add(fieldDefinition);
			}
		}

        /// <summary>
        /// The non-time-variant check runs first, so a field that passes both type tests gets
        /// NonUnitizedResultNonTimeVariantFieldDefinition. A field that passes neither test falls
        /// back to the basic definition.
        /// </summary>
        private IFieldDefinition CreateIntegerResultFieldDefinition(IField field)
        {
            if (field is IResultNonTimeVariantField)
            {
                return new NonUnitizedResultNonTimeVariantFieldDefinition(this, field as IResultNonTimeVariantField, Project.DomainDataSet.ScenarioManager);
            }

            if (field is IResultTimeVariantField)
            {
                return new ResultNonUnitizedFieldDefinition(this, field as IResultField, Project.DomainDataSet.ScenarioManager);
            }

            return CreateBasicDomainElementFieldDefinition(field);
        }

		// Get a field inside the current scenario
		private IField GetField(string fieldLabel)
		{
			// Looks up the name among the scenario manager's result fields.
			return Project.DomainDataSet.ScenarioManager.ResultField(fieldLabel);
		}

		private IFieldDefinition CreateBasicDomainElementFieldDefinition(IField sourceField)
		{
			// The default value is null for every field built this way.
			return new DomainFieldDefinition(this, sourceField, sourceField.Name, null);
		}

		private IFieldDefinition CreateUnitizedDomainElementFieldDefinition(IField sourceField)
		{
			// The default is NaN. The formatter is chosen from the NumericPresentationManager by
			// the field type's NumericFormatterName, so the column follows that type's units and
			// precision.
			return new UnitizedDomainFieldDefinition(this, sourceField, sourceField.Name, double.NaN, 
                NumericPresentationManager[((IDomainField)sourceField).FieldType.NumericFormatterName]);
		}

		private IFieldDefinition CreateReferenceDomainElementFieldDefinition(IField sourceField)
		{
			return null;
		}

		private IFieldDefinition CreateEnumeratedDomainElementFieldDefinition(IField sourceField)
		{
            // The enumerated field is passed to ChoiceFieldDefinitionFactory, which builds the
            // choice column.
            return ChoiceFieldDefinitionFactory.New(sourceField.Name, this, (IEnumeratedField)sourceField);
		}

		private void AddCollectionDomainElementFieldDefinition(string sourceFieldName, Type acollectEditorModelType)
		{
			IField localField = GetField(sourceFieldName);
			CollectionDomainFieldDefinition definition = new CollectionDomainFieldDefinition(localField.Name, acollectEditorModelType,
				this, NumericPresentationManager, 
				localField, localField.Name, ((ICollectionField)localField).GetEmptyCollectionFieldListManager(),
				new CollectionEventArgs(null));
			FieldDefinitions.Add(definition);
		}

		private void AddDateTimeFieldDefinition(string sourceFieldName, DateTimeFormat format)
		{
			IField localField = GetField(sourceFieldName);
			// A fixed default DateTime is given to the definition.
			DomainDateTimeFieldDefinition definition = new DomainDateTimeFieldDefinition(this, localField,
				localField.Name, new DateTime(2000, 1, 1));
			// Format is set before the definition is added, so the column shows only the date part
			// or only the time part from the start.
			definition.Format = format;

			FieldDefinitions.Add(definition);
		}

		#endregion
	}
}
