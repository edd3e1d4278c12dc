/*
 * Builds the wizard page where the user enters input data for one load-build method, and chooses
 * which method-specific page control model backs that page. NewWizardPageControlModel picks
 * between two paths: a fresh control model keyed by LoadBuilderMethodType, or one seeded with the
 * method object passed to the second constructor. The seeded path is taken only when that stored
 * method's type equals the list view model's ActiveLoadBuilderMethodForNewRuns. Title and
 * Description are read from the control model the base class holds, so they follow whichever
 * method page was built.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Application
{
	/// <summary>
	/// Wizard page model whose control model depends on the selected method type and, where
	/// present, on an existing method object to edit.
	/// </summary>
	public class LoadBuilderMethodInputDataWizardPageModel : LoadBuilderPageModelBase
	{
		/// <summary>
		/// Leaves m_method null, so NewWizardPageControlModel always takes the fresh-model branch
		/// for pages built this way.
		/// </summary>
		public LoadBuilderMethodInputDataWizardPageModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
			: base(ahandler, alistviewmodel, acontext, amanager, anpm)
		{
		}


		/// <summary>
		/// Stores amethod so its settings can seed the control model, but only while its type still
		/// matches the active method for new runs.
		/// </summary>
		public LoadBuilderMethodInputDataWizardPageModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, LoadBuildMethodBase amethod, NumericPresentationManager anpm)
			: base(ahandler, alistviewmodel, acontext, amanager, anpm)
		{
			m_method = amethod;
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		public override string Description
		{
			// Delegates to the current control model, so the text differs per method, for example
			// the nearest-node page versus the unit-line page.
			get { return WizardPageControlModel.Description; }
		}

		public override String Title
		{
			get { return WizardPageControlModel.Title; }
		}

		/// <summary>
		/// Reported as dynamic, unlike the method-selection page, which reports false.
		/// </summary>
		public override bool IsDynamic
		{
			get { return true; }
		}

		/// <summary>
		/// Finish stays disabled on this page whatever the control model contains.
		/// </summary>
		public override bool IsFinishEnabled
		{
			get { return false; }
		}

		public override bool ShouldBeVisited
		{
			get { return true; }
		}

		protected override IWizardPageControlModel NewWizardPageControlModel(params Object[] aparameters)
		{
			// A fresh model is built when no method is stored or when the stored method's type
			// differs from the active type. For example, a stored NearestNode method with
			// NearestPipe active goes to the fresh branch and is not passed on. The cast throws
			// InvalidCastException if the list view editor model is not a
			// LoadBuilderManagerListViewModelBase.
			if (LoadBuilderMethod == null || (LoadBuilderMethod != null && LoadBuilderMethod.LoadBuilderMethod != ((LoadBuilderManagerListViewModelBase)LoadBuilderListViewEditorModel).ActiveLoadBuilderMethodForNewRuns))
			{
				// Fresh control models receive only the shared services, not a method object, so
				// they start without the stored method's settings.
				switch (LoadBuilderMethodType)
				{
					case LoadBuilderMethods.BillingMeterAggregation:
						return new BillingMeterAggregationWizardPageControlModel(this, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
					case LoadBuilderMethods.NearestNode:
						return new NearestNodeWizardPageControlModel(this, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
					case LoadBuilderMethods.NearestPipe:
						return new NearestPipeWizardPageControlModel(this, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
					case LoadBuilderMethods.EqualFlowDistribution:
						return new EqualFlowDistributionWizardPageControlModel(this, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
					case LoadBuilderMethods.ProportionalDistributionByArea:
						return new PropDistributionByAreaWizardPageControlModel(this, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
					case LoadBuilderMethods.ProportionalDistributionByPopulation:
						return new PropDistributionByPopulationWizardPageControlModel(this, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
					case LoadBuilderMethods.ProjectionByLandUse:
						return new ProjectionLandUseWizardPageControlModel(this, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
					case LoadBuilderMethods.ProjectionByPopulation:
						return new ProjectionPopulationWizardPageControlModel(this, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
					case LoadBuilderMethods.UnitLine:
						return new UnitLinePageControlModel(this, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
					case LoadBuilderMethods.CISDataImport:
						return new CISDataImportWizardPageControlModel(this, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
					case LoadBuilderMethods.CustomerAggregation:
						return new CustomerBillingMeterAggregationWizardPageControlModel(this, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);

					case LoadBuilderMethods.CustomerNearestNode:
						return new CustomerNearestNodeWizardPageControlModel(this, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
					case LoadBuilderMethods.CustomerNearestPipe:
						return new CustomerNearestPipeWizardPageControlModel(this, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
					case LoadBuilderMethods.PropertyConnectionNearestLink:
						return new PropertyConnectionNearestLinkWizardPageControlModel(this, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
					// A method type with no case here yields a null control model.
					default:
						return null;
				}
			}

			// Reached only when the stored method's type equals the active type. Each case casts
			// the stored method to its concrete class, and the cast throws InvalidCastException if
			// the object's class does not match its reported LoadBuilderMethod value.
			switch (LoadBuilderMethod.LoadBuilderMethod)
			{
				case LoadBuilderMethods.BillingMeterAggregation:
					return new BillingMeterAggregationWizardPageControlModel(this, (BillingMeterAggregation)LoadBuilderMethod, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
				case LoadBuilderMethods.NearestNode:
					return new NearestNodeWizardPageControlModel(this, (NearestNode)LoadBuilderMethod, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
				case LoadBuilderMethods.NearestPipe:
					return new NearestPipeWizardPageControlModel(this, (NearestPipe)LoadBuilderMethod, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
				case LoadBuilderMethods.EqualFlowDistribution:
					return new EqualFlowDistributionWizardPageControlModel(this, (EqualFlowDistribution)LoadBuilderMethod, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
				case LoadBuilderMethods.ProportionalDistributionByArea:
					return new PropDistributionByAreaWizardPageControlModel(this, (ProportionalDistributionByArea)LoadBuilderMethod, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
				case LoadBuilderMethods.ProportionalDistributionByPopulation:
					return new PropDistributionByPopulationWizardPageControlModel(this, (ProportionalDistributionByPopulation)LoadBuilderMethod, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
				case LoadBuilderMethods.ProjectionByLandUse:
					return new ProjectionLandUseWizardPageControlModel(this, (ProjectionByLandUse)LoadBuilderMethod, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
				case LoadBuilderMethods.ProjectionByPopulation:
					return new ProjectionPopulationWizardPageControlModel(this, (ProjectionByPopulation)LoadBuilderMethod, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
				case LoadBuilderMethods.UnitLine:
					return new UnitLinePageControlModel(this, (UnitLine)LoadBuilderMethod, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
				case LoadBuilderMethods.CISDataImport:
					return new CISDataImportWizardPageControlModel(this, (CISDataImport)LoadBuilderMethod, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
				case LoadBuilderMethods.CustomerAggregation:
					return new CustomerBillingMeterAggregationWizardPageControlModel(this, (CustomerBillingMeterAggregation)LoadBuilderMethod, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
				case LoadBuilderMethods.CustomerNearestNode:
					return new CustomerNearestNodeWizardPageControlModel(this, (CustomerNearestNode)LoadBuilderMethod, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
				case LoadBuilderMethods.CustomerNearestPipe:
					return new CustomerNearestPipeWizardPageControlModel(this, (CustomerNearestPipe)LoadBuilderMethod, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
				case LoadBuilderMethods.PropertyConnectionNearestLink:
					return new PropertyConnectionNearestLinkWizardPageControlModel(this, (PropertyConnectionNearestLink)LoadBuilderMethod, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
				// As in the fresh branch, an unlisted method type gives a null control model.
				default:
					return null;
			}

		}

		/// <summary>
		/// Null when the page came from the first constructor, and that null is what sends
		/// NewWizardPageControlModel to the fresh branch.
		/// </summary>
		protected LoadBuildMethodBase LoadBuilderMethod
		{
			get { return m_method; }
		}

		/// <summary>
		/// Set once in the second constructor and never reassigned in this class.
		/// </summary>
		private LoadBuildMethodBase m_method;
	}
}
