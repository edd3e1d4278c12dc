/*
 * Control model for the calculation summary wizard page, which exposes a summary editor model and
 * its demand type table. It does not validate, commit or run anything. The load build results come
 * from the list view editor model on first use and are then cached. The editor model is built
 * lazily from those cached results, so reading either public property triggers the whole chain.
 * Dispose releases the editor model and clears both caches.
 */
using System;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.LoadBuilder.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.Domain;

namespace Syrofen.LoadBuilder.Application
{
	public class CalculationSummaryPageControlModel : LoadBuilderPageControlModelBase
	{
		#region Constructor and Destructor

        public CalculationSummaryPageControlModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            : base(ahandler, alistviewmodel, acontext, amanager, anpm)
		{
		}

		public override void Dispose()
		{
            // The editor model exists only if one of the public properties was read, so it may
            // still be null here.
            if (m_modelCalculationSummary != null)
            {
                m_modelCalculationSummary.Dispose();
            }

            // Both caches are cleared after disposal, so any later property read would build new
            // instances from scratch.
            m_modelCalculationSummary = null;
            m_results = null;
			base.Dispose();
		}


		#endregion Constructor and Destructor


		#region IWizardPageControlModel

		/// <summary>
		/// Always false, whatever the page state.
		/// </summary>
		public override bool Validate()
		{
			return false;
		}

		/// <summary>
		/// Empty on purpose, because this page holds nothing to write back.
		/// </summary>
		public override void Commit()
		{
        }

        public override bool Run(IProgressIndicator aindicator)
        {
            // Running is not a valid action for this page, and any call throws.
            throw new NotSupportedException("Run method for this page is not supported.");
        }

		#endregion IWizardPageControlModel


		#region Properties

		public override string Title
		{
			get { return TextManager.Current[LoadBuilderFieldNames.CalculationSummaryTItle]; }
		}

		public override string Description
		{
            get { return TextManager.Current[LoadBuilderFieldNames.CalculationSummaryDescription]; }
		}

        public CalculationSummaryEditorModel CalculationSummaryEditorModel
        {
            get
            {
                // Built once; later reads return the same instance even if the list view model's
                // results change afterwards.
                if( m_modelCalculationSummary == null )
                {
                    m_modelCalculationSummary = new CalculationSummaryEditorModel(LoadBuildResult, NumericPresentationManager, Context);
                }

                return m_modelCalculationSummary;
            }
        }

        public DemandTypeManagerTableModel DemandTypeManagerTableModel
        {
            get
            {
                // Delegates to the editor model, so reading this first also creates the editor
                // model and fetches the results.
                return CalculationSummaryEditorModel.DemandTypeManagerTableModel;
            }
        }

		#endregion Properties


        #region Event Handlers

        private NumericPresentationManager NewNumericPresentationManager()
        {
            return NumericPresentationManager;
        }

        private LoadBuildResult OnLoadBuildResultChanged()
        {
            // This is a direct cast: if the list view editor model is not a
            // LoadBuilderManagerListViewModelBase, an InvalidCastException is thrown.
            return ((LoadBuilderManagerListViewModelBase)LoadBuilderListViewEditorModel).LoadBuildResults;
        }

        #endregion Event Handlers


        #region Properties

        private LoadBuildResult LoadBuildResult
        {
            get
            {
                // Only a non-null result stays cached. If the fetch returns null, the next read
                // asks the list view model again.
                if (m_results == null)
                {
                    m_results = OnLoadBuildResultChanged();
                }

                return m_results;
            }
        }

        #endregion Properties


        #region Fields

        private LoadBuildResult m_results;
        private CalculationSummaryEditorModel m_modelCalculationSummary;

        #endregion Fields
    }
}
