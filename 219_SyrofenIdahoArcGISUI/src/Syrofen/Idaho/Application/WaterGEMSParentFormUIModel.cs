// Written for the build: the water product's parent form UI model, as the plug-in's dockable windows
// and commands reach it inside the GIS host (namespace Syrofen.Idaho.Application, which no part
// declares), with only the members they use: its parent form model and the docking proxies of the
// water panels that the graphical base does not hold. The water product that derives from it is not
// in the first commit.
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Water.Forms.UserControls.Components;
using Syrofen.WaterProduct.Application;

namespace Syrofen.Idaho.Application
{
	public abstract class WaterGEMSParentFormUIModel : GraphicalParentFormUIModelBase
	{
		protected WaterGEMSParentFormUIModel(WaterProductParentFormModel parentFormModel, bool isComClient)
			: base(parentFormModel, isComClient)
		{
		}

		/// <summary>The water product's parent form model this UI model was made over.</summary>
		public WaterProductParentFormModel IdahoParentFormModel
		{
			get { return (WaterProductParentFormModel)SyrofenParentFormModel; }
		}

		/// <summary>The fire-flow results navigator's panel; its control is the water product's own.</summary>
		public SyrofenDockingUserControlProxy FireFlowNavigatorProxy { get; protected set; }

		/// <summary>The flushing results navigator's panel; its control is the water product's own.</summary>
		public SyrofenDockingUserControlProxy FlushingNavigatorProxy { get; protected set; }

		public TotalizingFlowMeterProxy TotalizingFlowMeterProxy { get; private set; }

		public HydrantFlowCurveProxy HydrantFlowCurveProxy { get; private set; }

		public SystemHeadCurveProxy SystemHeadCurveProxy { get; private set; }

		public CombinationPumpCurveProxy CombinationPumpCurveProxy { get; private set; }

		/// <summary>Adds the water curve panels to the graphical base's panels, activated the same way.</summary>
		protected override void InitializeUserControls()
		{
			base.InitializeUserControls();

			TotalizingFlowMeterProxy = new TotalizingFlowMeterProxy("TotalizingFlowMeterProxy");
			TotalizingFlowMeterProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

			HydrantFlowCurveProxy = new HydrantFlowCurveProxy("HydrantFlowCurveProxy");
			HydrantFlowCurveProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

			SystemHeadCurveProxy = new SystemHeadCurveProxy("SystemHeadCurveProxy");
			SystemHeadCurveProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

			CombinationPumpCurveProxy = new CombinationPumpCurveProxy("CombinationPumpCurveProxy");
			CombinationPumpCurveProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
		}
	}
}
