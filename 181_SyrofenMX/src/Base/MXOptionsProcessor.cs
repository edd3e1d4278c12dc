/*
 * Abstract base for options processors: it resolves a fixed set of calculation-option fields and
 * exposes them to subclasses. InitializeFields gets the calculation options manager for the engine
 * named "IxsalioProductEngine" from the scenario manager. It fetches eight option fields by name
 * and stores each through its protected property. Subclasses read and write option values through
 * these handles. The handles stay null until InitializeFields has run, so a subclass must call it
 * before using any of the properties.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework;
namespace Syrofen.MX.Base
{
    /// <summary>
    /// Base class for Options Data Processors.
    /// </summary>
    public abstract class MXOptionsProcessor : MXElementProcessor
    {
        #region Fields

        /// <summary>
        /// Handles to calculation-option fields. They are null until InitializeFields assigns them,
        /// and subclasses reach them only through the protected properties below.
        /// </summary>
        private IField m_FrictionMethodField;
        private IField m_FlowProfileMethodField;
        private IField m_AverageVelocityMethodField;
        private IField m_MinimumTimeOfConcentrationField;
        private IField m_ActiveSolverField;
        private IField m_TimeAnalysisTypeField;
        private IField m_CacheTravelTimeInCarrierPipesField;
        private IField m_EnsureNoRationalFlowReductionField;
        #endregion

        #region Constructors

        public MXOptionsProcessor(MXProjectBase proj)
            : base(proj)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Looks up every option field again on each call and overwrites the stored handles. This
        /// method takes no parameters and is a separate method from the InitializeFields(bool)
        /// override declared on pipe processors.
        /// </summary>
        public void InitializeFields()
        {
            // The fields are looked up through the scenario manager's calculation options, so they
            // are not tied to any element type or alternative.
            ICalculationOptionsManager options = this.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");

            this.FrictionMethodField = options.CalculationOptionsField("HmFrictionMethod");
            this.FlowProfileMethodField = options.CalculationOptionsField("FlowProfileMethod");
            this.AverageVelocityMethodField = options.CalculationOptionsField("AverageVelocityMethod");
            this.MinimumTimeOfConcentrationField = options.CalculationOptionsField("GVFEngine_MinimumTimeOfConcentration");
            this.ActiveSolverField = options.CalculationOptionsField("HmiActiveSubNumericalEngine");
            this.TimeAnalysisTypeField = options.CalculationOptionsField("TimeAnalysisType");
            this.CacheTravelTimeInCarrierPipesField = options.CalculationOptionsField("GVFEngine_CacheTravelTimeInCarrierPipes");
            this.EnsureNoRationalFlowReductionField = options.CalculationOptionsField("GVFEngine_EnsureNoRationalFlowReduction");
        }

        #endregion

        #region MXElementProcessor members

        /// <summary>
        /// Returns -1 instead of a DomainElementType value. Options are not bound to a domain
        /// element manager, unlike the pipe processor, which returns BaseLinkElementManager.
        /// </summary>
        public override Int32 DomainElementRefType()
        {
            return -1;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each property below is a plain get/set wrapper around the matching handle filled in by
        /// InitializeFields.
        /// </summary>
        protected IField CacheTravelTimeInCarrierPipesField
        {
            get { return m_CacheTravelTimeInCarrierPipesField; }
            set { m_CacheTravelTimeInCarrierPipesField = value; }
        }

        protected IField EnsureNoRationalFlowReductionField
        {
            get { return m_EnsureNoRationalFlowReductionField; }
            set { m_EnsureNoRationalFlowReductionField = value; }
        }

        protected IField FrictionMethodField
        {
            get { return m_FrictionMethodField; }
            set { m_FrictionMethodField = value; }
        }

        protected IField FlowProfileMethodField
        {
            get { return m_FlowProfileMethodField; }
            set { m_FlowProfileMethodField = value; }
        }

        protected IField AverageVelocityMethodField
        {
            get { return m_AverageVelocityMethodField; }
            set { m_AverageVelocityMethodField = value; }
        }

        protected IField MinimumTimeOfConcentrationField
        {
            get { return m_MinimumTimeOfConcentrationField; }
            set { m_MinimumTimeOfConcentrationField = value; }
        }

        protected IField ActiveSolverField
        {
            get { return m_ActiveSolverField; }
            set { m_ActiveSolverField = value; }
        }

        protected IField TimeAnalysisTypeField
        {
            get { return m_TimeAnalysisTypeField; }
            set { m_TimeAnalysisTypeField = value; }
        }
        #endregion
    }
}
