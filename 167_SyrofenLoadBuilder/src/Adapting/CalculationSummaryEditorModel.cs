/*
 * Editor model for the summary of a load-build result. It uses the demand type manager of a
 * LoadBuildDemandResult as its element manager and keeps a global multiplier that starts at 1.0.
 * It also builds a demand type table model on first request. Field definitions, a calculated total
 * demand and the multiplier, are created only when an element manager is present.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Adapting
{
    public class CalculationSummaryEditorModel: DisconnectedObjectEditorModelBase
    {
        /// <summary>
        /// A non-null result is cast to LoadBuildDemandResult, and its demand type manager becomes
        /// the base's element manager; a result of another type throws InvalidCastException. A null
        /// result gives a null manager.
        /// </summary>
        public CalculationSummaryEditorModel(
            LoadBuildResult aresults,
            NumericPresentationManager anpm,
            InputDataContext acontext)
            : base("CalculationSummaryEditorModel", aresults != null ? (IObjectListManager)((LoadBuildDemandResult)aresults).DemandTypeManager : null, anpm)
        {
            m_context = acontext;
            m_results = aresults;
            
        }

        #region Properties

        public double GlobalMultiplier
        {
            get
            {
                return m_doubleGlobalMultiplier;
            }
            set
            {
                m_doubleGlobalMultiplier = value;
            }
        }

        /// <summary>
        /// Built once on first access and then cached. With no result, it is built with a null
        /// demand type manager.
        /// </summary>
        public DemandTypeManagerTableModel DemandTypeManagerTableModel
        {
            get
            {
                if (m_tableDemandTypeManager == null)
                {
                    m_tableDemandTypeManager = new DemandTypeManagerTableModel(LoadBuildResult != null ? LoadBuildResult.DemandTypeManager : null, this.NumericPresentationManager, this.Context);
                }
                return m_tableDemandTypeManager;
            }
        }

        /// <summary>
        /// Casts the stored result on every read.
        /// </summary>
        public LoadBuildDemandResult LoadBuildResult
        {
            get
            {
                return (LoadBuildDemandResult)m_results;
            }
        }

        public InputDataContext Context
        {
            get
            {
                return m_context;
            }
        }
        #endregion // Properties
        #region Methods

        /// <summary>
        /// With no manager there is no list to place the element in, so -1 is returned instead of
        /// the base position.
        /// </summary>
        protected override int DefaultPosition(IDisconnectedElementManager amanager)
        {
            if (amanager == null)
            {
                return -1;
            }
            else
            {
                return base.DefaultPosition (amanager);
            }
        }
        protected override void InitializeFieldDefinitions()
        {
            // Without an element manager, no field definitions are added.
            if (m_ielementmanager == null)
            {
                return;
            }
            // The element manager is cast to DemandTypeListManager for the total demand
            // calculation.
            TotalDemandCalculatedFieldDefinition fieldDefinition = new TotalDemandCalculatedFieldDefinition(this, NumericPresentationManager, (DemandTypeListManager)ElementManager);
            FieldDefinitions.Add(fieldDefinition);
            // The formatter name is the Number formatter's name in lower case. The value is
            // unitless, and its 1.0 default matches the backing field.
            IField fieldGlobalMultiplier = new ObjectAttributeModel(
                new DisconnectedAttributeDefinition("GlobalMultiplier", typeof(double), StandardNumericFormatters.Number.ToString().ToLowerInvariant(), Unit.UnitlessUnit, null, string.Empty, string.Empty, string.Empty, 1.0),
                this, "GlobalMultiplier");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fieldGlobalMultiplier));
        }
        #endregion // Methods

        #region Non-Public Members

        #region Non-Public Methods

        #endregion // Non-Public Methods

        #region Non-Public Data Members
 
        #endregion // Non-Public Data Members

        InputDataContext m_context;
        private LoadBuildResult m_results;
        /// <summary>
        /// Starts at 1.0, the same default the field definition gives.
        /// </summary>
        private double m_doubleGlobalMultiplier = 1.0;
        private DemandTypeManagerTableModel m_tableDemandTypeManager;
        #endregion // Non-Public Members
    }
}
