/*
 * Backs the wizard page that configures an equal flow distribution load build method. An
 * EqualFlowDistributionModel holds the page's edits, either blank or seeded from an existing
 * EqualFlowDistribution. Validate checks the boundary layer, flow field, manholes layer and
 * manhole field in that order and stops at the first problem. Commit copies the edited values onto
 * the method at the list view's current position. Dispose releases the edit model, after which the
 * EqualFlowDistribution property returns null.
 */
namespace Syrofen.LoadBuilder.Application
{
	#region Using Directives

	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Manager;
	using Syrofen.LoadBuilder.Adapting;
	using Syrofen.LoadBuilder.Calculations;
	using Syrofen.LoadBuilder.Domain;
	using Syrofen.LoadBuilder.Support;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	using Syrofen.Support.User;

	using System;

	#endregion Using Directives

	public class EqualFlowDistributionWizardPageControlModel : LoadBuilderPageControlModelBase
	{
        #region Member Variables

        EqualFlowDistributionModel m_modelEqualFlow;

        #endregion	Member Variables

        #region Constructor

        /// <summary>
        /// Starts from an edit model with no existing method data.
        /// </summary>
        public EqualFlowDistributionWizardPageControlModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
			: base(ahandler, alistviewmodel, acontext, amanager, anpm)
		{
            m_modelEqualFlow = new EqualFlowDistributionModel(this.LoadBuilderManager, NumericPresentationManager, this.Context);
		}

		/// <summary>
		/// Seeds the edit model from the given distribution.
		/// </summary>
		public EqualFlowDistributionWizardPageControlModel(IMessageHandler ahandler, EqualFlowDistribution adata, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
			: base(ahandler, alistviewmodel, acontext, amanager, anpm)
		{
			m_modelEqualFlow = new EqualFlowDistributionModel(adata, this.LoadBuilderManager, NumericPresentationManager, this.Context);
		}

		#endregion	Constructors

        #region LoadBuilderPageControlModelBase Members

        public override bool Validate()
        {
            // Cleared first, so a failure that sets no message, such as the proxy check below,
            // leaves it empty rather than holding text from an earlier call.
            ValidationMessage = String.Empty;

            // A boundary layer proxy, when present, must report its file up to date before the
            // layer name is checked at all.
            if(EqualFlowDistribution.FlowBoundaryLayerProxy != null && !EqualFlowDistribution.FlowBoundaryLayerProxy.EnsureFileIsUpToDate())
            {
                return false;
            }

            // The layer needs both a non-empty name and a match in LoadBuilderLibrary.LayerExists;
            // a name alone is not enough.
            if(EqualFlowDistribution.FlowBoundaryLayer == String.Empty || !LoadBuilderLibrary.LayerExists(EqualFlowDistribution.FlowBoundaryLayer))
            {
                ValidationMessage = TextManager.Current["FlowBoundaryLayer_NotProvided"];
                return false;
            }

            // A field equal to the localized "None" entry counts as not chosen. The compare
            // lowercases both the field and that text, so case does not matter.
            if(EqualFlowDistribution.FlowField == null || EqualFlowDistribution.FlowField != null && EqualFlowDistribution.FlowField == String.Empty || EqualFlowDistribution.FlowField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant())
            {
                ValidationMessage = TextManager.Current["FlowField_NotProvided"];
                return false;
            }

            if(EqualFlowDistribution.ManholesLayer == String.Empty || !LoadBuilderLibrary.LayerExists(EqualFlowDistribution.ManholesLayer))
            {
                // The message text takes the localized layer caption as its argument.
                ValidationMessage = TextManager.Current["ManholeLayer_NotProvided"
                                                       , TextManager.Current["ManholeLayer"]];
                return false;
            }

            // Same rule as the flow field: null, empty or the localized None entry, in any case,
            // counts as not chosen.
            if(EqualFlowDistribution.ManholeField == null || EqualFlowDistribution != null && EqualFlowDistribution.ManholeField == String.Empty || EqualFlowDistribution.ManholeField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant())
            {
                ValidationMessage = TextManager.Current["ManholeField_NotProvided"
                                                       , TextManager.Current["ManholeField"]];
                return false;
            }

			return true;
		}

		public override void Commit()
		{
			// The explicit cast throws InvalidCastException if the element at the current position
			// is some other method type.
			EqualFlowDistribution distribution = (EqualFlowDistribution)LoadBuilderManager.ElementAt(LoadBuilderListViewEditorModel.Position);

			distribution.FlowBoundaryLayer = EqualFlowDistribution.FlowBoundaryLayer;

			distribution.FlowField = EqualFlowDistribution.FlowField;

			//*********************************************
			//Set flow unit
			distribution.FlowUnit = UnitConversionManager.Current.UnitIndexFor(EqualFlowDistribution.FlowUnit);

			distribution.Label = EqualFlowDistribution.Label;

			// The page's manhole field and manholes layer become the method's node field and nodes
			// layer.
			distribution.NodeField = EqualFlowDistribution.ManholeField;

			distribution.NodesLayer = EqualFlowDistribution.ManholesLayer;

			// The proxy is stored twice: as a serialized string, or null when there is no proxy,
			// and as the object itself on the next line.
			distribution.FlowBoundaryLayerPWPersistenceString = EqualFlowDistribution.FlowBoundaryLayerProxy == null ? null : EqualFlowDistribution.FlowBoundaryLayerProxy.Serialize(
			);
			distribution.FlowBoundaryLayerProxy = EqualFlowDistribution.FlowBoundaryLayerProxy;
		}
		#endregion LoadBuilderPageControlModelBase Member

		#region IWizardPageControlModel Members

		public override void Dispose()
		{
			if(m_modelEqualFlow != null)
			{
				m_modelEqualFlow.Dispose();
			}

			m_modelEqualFlow = null;

			base.Dispose();
		}
		#endregion IWizardPageControlModel Member

		#region ISyrofenPageControlModel Members

		public override string Description
		{
			get
			{
				// Uses the generic form instructions rather than a page-specific description.
				return TextManager.Current["GenericFormInstructions"];
			}
		}

		public override string Title
		{
			get
			{
				return TextManager.Current[LoadBuilderFieldNames.EqualFlowDistributionTitle];
			}
		}
		#endregion ISyrofenPageControlModel Member

		#region Properties

		#region EqualFlowDistribution

		public EqualFlowDistributionModel EqualFlowDistribution
		{
			get
			{
				return m_modelEqualFlow;
			}
		}
		#endregion EqualFlowDistribution

		#region LoadBuilderManagerListViewModel

		LoadBuilderManagerListViewModel LoadBuilderManagerListViewModel
		{
			get
			{
				// Explicit cast, so it throws InvalidCastException if the list view editor model
				// is of another type.
				return (LoadBuilderManagerListViewModel)LoadBuilderListViewEditorModel;
			}
		}
		#endregion LoadBuilderManagerListViewModel
        #endregion Properties
	}
}
