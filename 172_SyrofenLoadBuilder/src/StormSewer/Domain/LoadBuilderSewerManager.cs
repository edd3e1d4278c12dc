/*
 * Chooses which load-builder element and result container to create for a new run, based on the
 * method currently set for new runs. Flow-monitoring distribution runs get one of two element
 * classes depending on the product number. Nearest-link property connection runs get a
 * nearest-element result container. Every other method falls back to the base manager.
 */
using System;
using System.Data;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.StormSewer.Domain
{
	public class LoadBuilderSewerManager : LoadBuilderManager
	{
		public LoadBuilderSewerManager(int capacity, int product)
			: base(capacity, product) { }

		public LoadBuilderSewerManager(DataSet ds, int product)
			: base(ds, product) { }

		protected override IElementListManagerElement NewElement()
		{
			Int32 intElementID = base.GetNextID();
			IElementListManagerElement element = null;

			// The method is read once, so the branch below and the element type stay consistent
			// for this call.
			LoadBuilderMethods loadBuilderMethod = ActiveLoadBuilderMethodForNewRuns;

			if (loadBuilderMethod == LoadBuilderMethods.FlowMonitoringDistribution)
			{
				// Products 2, 4, 9, 15 and 16 share one element class; product 11 has its own.
				switch (Product)
				{
					case 11:
						element = new SWRCFlowMonitoringDistribution(intElementID, this);
						break;

					case 2:
					case 4:
					case 9:
					case 15:
					case 16:
						element = new SWRGFlowMonitoringDistribution(intElementID, this);
						break;

					// Any other product fails with no element created, although the ID was already
					// taken by GetNextID.
					default:
						throw new InvalidOperationException("Unknown product");
				}
			}
			else
			{
				element = base.NewElement();
			}
			return element;
		}

		protected override LoadBuildResult GetNewLoadBuildResult(LoadBuildMethodBase methodRun)
		{
			// Keyed on the method for new runs, not on methodRun, which only reaches the base
			// implementation.
			switch (ActiveLoadBuilderMethodForNewRuns)
			{
				case LoadBuilderMethods.PropertyConnectionNearestLink:
					return new NearestLinkWithNearestElementResults();

				default:
					return base.GetNewLoadBuildResult(methodRun);
			}
		}
	}
}
