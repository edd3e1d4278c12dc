using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.LicensingFacade;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Water.Forms.Adapting.Scenarios;
using Syrofen.Water.Forms.EditorModel.SCADA;
using Syrofen.Water.Forms.Support.SCADA;
using Syrofen.SCADA.Domain.Application;
using Syrofen.Water.Forms.Application;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Water.Forms.Application.Scenarios
{
    /// <summary>
    /// Defines the base class for 
    /// <see cref="Syrofen.Framework.Application.ICalculationOptionsViewerFormModel"/> 
    /// shells (i.e. dialogs) that encapsulate other user controls.  This form defines the 
    /// shell for the Current Scenario ?? Edit Scenario ?? Adjustments (or Defaults) Calculation Options 
    /// form.
    /// </summary>
    /// <remarks>
    /// This form shell also contains the Water Reporting Parameters information added 
    /// to the Edit Scenario ?? Adjustments form (after 4/3/2008).
    /// </remarks>
    public class AdjustmentsEditorFormModel : SyrofenFormModel
    {
		#region Fields (4) 

        /// <summary>
        /// Set only by the constructor; read through HasUnitDemands.
        /// </summary>
        private bool m_boolHasUnitDemands;
        private bool m_hasRoughnesses;
        private CalculationOptionsManagerEditorModel m_editorModel;
        private int m_intSelectedTabIndex;
        
        //SCADA
        private DemandCalculatorElementEditorModel m_demandEditorModel;
        
		#endregion Fields 

		#region Constructors (2) 

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aapplicationModel"></param>
        public AdjustmentsEditorFormModel(
            IApplicationModel aapplicationModel,
            bool hasUnitDemands,
            CalculationOptionsManagerEditorModel editorModel,
            int selectedTabIndex)
            : this(aapplicationModel, hasUnitDemands, true, editorModel, selectedTabIndex, false, null)
        {
            
        }

        /// <summary>
        /// Defaults to true, so every edit path is enabled unless SetAllowEdit(false) is called
        /// before Begin, Ok or Cancel.
        /// </summary>
        private bool m_boolAllowEdit = true;
        /// <summary>
        /// The four-argument constructor chains here with hasRoughnesses true, isScada false and no
        /// demand calculator.
        /// </summary>
        public AdjustmentsEditorFormModel(
            IApplicationModel aapplicationModel,
            bool hasUnitDemands,
            bool hasRoughnesses,
            CalculationOptionsManagerEditorModel editorModel,
            int selectedTabIndex,
            bool isScada, 
            DemandCalculatorElement demandCalculator)
            : base("AdjustmentsEditorFormModel", aapplicationModel)
        {
            m_boolHasUnitDemands = hasUnitDemands;
            m_hasRoughnesses = hasRoughnesses;
            m_editorModel = editorModel;
            m_intSelectedTabIndex = selectedTabIndex;

            // Both values are needed for ShouldShowDemandCalculator, and the calculator may be
            // null.
            DemandCalculatorElement = demandCalculator;
            IsSCADA = isScada;
        }

		#endregion Constructors 

		#region Methods (6) 

		// Public Methods (6) 

        public override void Dispose()
        {
            // The demand editor model is built lazily, so it may never have been created.
            if (m_demandEditorModel != null)
            {
                m_demandEditorModel.Dispose();
            }
            // Cleared so that a later DemandCalculatorElementEditorModel access builds a fresh
            // model.
            m_demandEditorModel = null;

            base.Dispose();
        }

        /// <summary>
        /// Changes the behaviour of Begin, Ok and Cancel, which all check AllowEdit, so it has to
        /// be called before they run.
        /// </summary>
        public void SetAllowEdit(bool allowEdit)
        {
            m_boolAllowEdit = allowEdit;
        }
		public override void Begin()
        {
            // For non-SCADA editing, the pending changes are committed as the form begins. For
            // SCADA editing, Commit waits until Ok.
            if ((AllowEdit)&&(!IsSCADA))
            {
                //The CalculationOptionsManagerEditorModel does not actually make the changes to 
                //the Scenario element on End()... so they must be called here.
                //Below call is not reqd for SCADA as we handle the commit in Ok command.
                this.CalculationOptionsEditorModel.Commit();
            }

            //Call the base class implementation.
            base.Begin();
		}

        /// <summary>
        /// This Command Handler was created to fix 120539.
        /// This Command Handler does not currently serve any purpose because only CANCEL commits the form.
        /// The multi-level Advanced Options dialog like the Battery dialog requires an OK command that 
        /// commits the changes to the object of edit and also updates the Cancel form's object of edit 
        /// for subsequent use.  
        /// </summary>
        public override void Ok()
        {
            if (AllowEdit)
            {
                if (IsSCADA)
                {
                    AdjustmentsCollectionFieldDefinition normalAdjustmentsCollection = (AdjustmentsCollectionFieldDefinition)this.CalculationOptionsEditorModel.FieldDefinitionNamed("SCADANormalDemandAdjustmentsCollection");
                    AdjustmentsCollectionFieldDefinition unitAdjustmentsCollection = (AdjustmentsCollectionFieldDefinition)this.CalculationOptionsEditorModel.FieldDefinitionNamed("SCADAUnitDemandAdjustmentsCollection");
                }

                // Runs for both SCADA and non-SCADA forms whenever editing is allowed.
                this.CalculationOptionsEditorModel.Commit();
            }

            //Call the base class implementation.
            base.Ok();
        }

        /// <summary>
        /// This Command Handler overrides the default behavior of the SaveCanceDlg 
        /// CancelCommandHandler() because we want to avoid setting the form's DialogResult to OK.
        /// This multi-level options dialog needs to always set DialogResult to Cancel.  The Cancel 
        /// Command Handler of the SaveCancelOptionsComponent seen by the user (that owns this form) 
        /// is responsible for comitting the multi-level options and 
        /// <see cref="System.Windows.Forms.DialogResult.OK"/>.
        /// </summary>
        public override void Cancel()
        {
            if(AllowEdit)
            {
                // CancelEdit discards the pending changes, and BeginEdit then reopens an edit
                // session on the same editor model.
                this.CalculationOptionsEditorModel.CancelEdit();
                //Reset UnitDemands as well (100381)
                this.CalculationOptionsEditorModel.BeginEdit();
            }
            
            //Call the base class implementation.
            base.Cancel();
        }

        /// <summary>
        /// Empty default implementation to prevent breaking inheriting classes when they refactor.
        /// </summary>
        public override void End()
        {
            base.End();
        }
		#endregion Methods 

		#region Properties (5) 

        public bool AllowEdit
        {
            get
            {
                return m_boolAllowEdit;
            }
        }

		/// <summary>
		/// Tells if this form has additional options for a unit demand calculation engine.
		/// </summary>
		public bool HasUnitDemands
		{
			get { return m_boolHasUnitDemands; }
		}

		public bool HasRoughnesses
		{
			get { return m_hasRoughnesses; }
		}

		public CalculationOptionsManagerEditorModel CalculationOptionsEditorModel
		{
			get { return m_editorModel; }
		}

		public int SelectedTabIndex
		{
			get { return m_intSelectedTabIndex; }
		}

		#endregion Properties 

        #region SCADA other stuff

        /// <summary>
        /// SCADA Demand Calculator.
        /// </summary>
        public bool IsSCADA { get; private set; }

        /// <summary>
        /// Given the current demand calculator, this function returns whether
        /// or not we should show the calculator for Normal - Adjustment. 
        /// </summary>
        public bool ShouldShowDemandCalculator
        {
            get
            {
                // False when no calculator was passed in, even on a SCADA form.
                return IsSCADA && (null != DemandCalculatorElement);
            }
        }

        public bool IsDisposed()
        {
            return m_demandEditorModel == null;
        }

        /// <summary>
        /// SCADA Demand Calculator
        /// </summary>
        public DemandCalculatorElementEditorModel DemandCalculatorElementEditorModel
        {
            get
            {
                // The two adjustment-collection delegates are passed in once, at creation.
                // Assigning GetAdjustmentsCollection or GetUnitDemandAdjustmentsCollection
                // afterwards does not reach an existing model, so set them before the first
                // access.
                if (null == m_demandEditorModel)
                {
                    m_demandEditorModel = NewDemandCalculatorElementEditorModel();
                }

                return m_demandEditorModel;
            }
        }

        /// <summary>
        /// SCADA Demand Calculator
        /// </summary>
        public GetCurrentDemandAdjustmentsCollection GetAdjustmentsCollection { get; set; }

        /// <summary>
        /// SCADA Demand Calculator
        /// </summary>
        public GetCurrentUnitDemandAdjustmentsCollection GetUnitDemandAdjustmentsCollection { get; set; }

        private DemandCalculatorElementEditorModel NewDemandCalculatorElementEditorModel()
        {
            // AssociatedProject must be an IDomainProject, or the cast throws
            // InvalidCastException.
            return new DemandCalculatorElementEditorModel("DemandCalculatorElement",
                this.CurrentNumericPresentationManager,
                this.DemandCalculatorElement,
                ((IDomainProject)this.AssociatedProject).DomainDataSet,
                this.GetAdjustmentsCollection,
                this.GetUnitDemandAdjustmentsCollection);
        }

        /// <summary>
        /// Set only in the constructor and may be null.
        /// </summary>
        private DemandCalculatorElement DemandCalculatorElement { get; set; }

        #endregion
    }
}
