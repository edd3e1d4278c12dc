/*
 * Serves the input-data step of the wizard, whose control depends on which load builder method the
 * page model currently names. NewWizardPageControl records that method in LoadBuilderMethod and
 * creates the matching control through a switch; a method with no case yields null. The
 * WizardPageControl getter compares the recorded method with the model's current one and calls
 * InitializePageControl when they differ or when the base holds no control yet. As a result, going
 * back and picking another method gives a new control on the next read. Before a new control is
 * returned, it is unloaded, the page model is disposed, and the control is loaded from the model's
 * control model.
 */
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Forms.Components;

namespace Syrofen.LoadBuilder.Forms
{
    public class LoadBuilderMethodInputDataWizardPage : LoadBuilderWizardPageBase
    {
        #region Private Data

        /// <summary>
        /// The method type the current control was built for. It starts at the enum's default value
        /// and is updated only in NewWizardPageControl.
        /// </summary>
        private Syrofen.LoadBuilder.Domain.LoadBuilderMethods m_typeLoadBuilder;

        #endregion

        #region Constructors and Destructors
        public LoadBuilderMethodInputDataWizardPage(Syrofen.Framework.Windows.Forms.Application.WizardPageModel amodel) : base(amodel) { }
        #endregion

        #region Public Method

        public override void Dispose()
        {
        }

        public override IWizardPageControl WizardPageControl
        {
            get
            {
                // For example, if the control was built for NearestNode and the model now reports
                // UnitLine, the two values differ and the page is re-initialized before the base
                // control is returned.
                if (base.WizardPageControl == null || LoadBuilderMethod != LoadBuilderMethodInputDataWizardPageModel.LoadBuilderMethodType)
                {
                    InitializePageControl();
                }

                return base.WizardPageControl;
            }
        }

        /// <summary>
        /// Create new wizard page  user interface
        /// </summary>
        /// <returns>Return user control for wizard page.</returns>
        protected override Syrofen.Framework.Windows.Forms.Components.IWizardPageControl NewWizardPageControl()
        {
            Syrofen.Framework.Windows.Forms.Components.IWizardPageControl wizardPageControl = null;
            // The method is recorded before the switch, so it matches the model even when the
            // default branch returns null.
            LoadBuilderMethod = LoadBuilderMethodInputDataWizardPageModel.LoadBuilderMethodType;
            // Each supported method maps to exactly one control type; the three customer methods
            // and PropertyConnectionNearestLink have their own controls.
            switch (LoadBuilderMethodInputDataWizardPageModel.LoadBuilderMethodType)
            {
                case LoadBuilderMethods.BillingMeterAggregation:
                    wizardPageControl = new BillingMeterAggregationWizardPageControl();
                    break;
                case LoadBuilderMethods.NearestNode:
                    wizardPageControl = new NearestNodeWizardPageControl();
                    break;
                case LoadBuilderMethods.NearestPipe:
                    wizardPageControl = new NearestPipeWizardPageControl();
                    break;
                case LoadBuilderMethods.EqualFlowDistribution:
                    wizardPageControl = new EqualFlowDistributionWizardPageControl();
                    break;
                case LoadBuilderMethods.ProportionalDistributionByArea:
                    wizardPageControl = new PropDistributionByAreaWizardPageControl();
                    break;
                case LoadBuilderMethods.ProportionalDistributionByPopulation:
                    wizardPageControl = new PropDistributionByPopulationWizardPageControl();
                    break;
                case LoadBuilderMethods.ProjectionByLandUse:
                    wizardPageControl = new ProjectionLandUseWizardPageControl();
                    break;
                case LoadBuilderMethods.ProjectionByPopulation:
                    wizardPageControl = new ProjectionPopulationWizardPageControl();
                    break;
                case LoadBuilderMethods.UnitLine:
                    wizardPageControl = new UnitLineWizardPageControl();
                    break;
                case LoadBuilderMethods.CISDataImport:
                    wizardPageControl = new CISDataImportWizardPageControl();
                    break;
                case LoadBuilderMethods.CustomerAggregation:
                    wizardPageControl = new CustomerBillingMeterAggregationWizardPageControl();
                    break;
                case LoadBuilderMethods.CustomerNearestNode:
                    wizardPageControl = new CustomerNearestNodeWizardPageControl();
                    break;
                case LoadBuilderMethods.CustomerNearestPipe:
                    wizardPageControl = new CustomerNearestPipeWizardPageControl();
                    break;

                // Property Connection Nearest Link
                case LoadBuilderMethods.PropertyConnectionNearestLink:
                    wizardPageControl = new PropertyConnectionNearestLinkWizardPageControl();
                    break;


                // Any method without a case here yields no control; the caller receives null.
                default:
                    return null;
            }
            if (wizardPageControl != null)
            {
                ((WizardPageControlBase)wizardPageControl).UnloadWizardPageControl();
                // The steps run in this order: the new control is unloaded, the page model is
                // disposed, and then the control is loaded from the model's control model. Both
                // calls cast to WizardPageControlBase, so every control created above must derive
                // from it or the cast throws.
                LoadBuilderMethodInputDataWizardPageModel.Dispose();
                ((WizardPageControlBase)wizardPageControl).LoadWizardPageControl(LoadBuilderMethodInputDataWizardPageModel.WizardPageControlModel);
            }

            return wizardPageControl;

        }

        #endregion

        #region Properties

        /// <summary>
        /// Protected so that derived pages can read or override the recorded method type.
        /// </summary>
        protected LoadBuilderMethods LoadBuilderMethod
        {
            get { return m_typeLoadBuilder; }
            set { m_typeLoadBuilder = value; }
        }

        protected LoadBuilderMethodInputDataWizardPageModel LoadBuilderMethodInputDataWizardPageModel
        {
            // The cast throws InvalidCastException if the page was given a model of another type.
            get { return (LoadBuilderMethodInputDataWizardPageModel)WizardPageModel; }
        }
        #endregion

    }
}
