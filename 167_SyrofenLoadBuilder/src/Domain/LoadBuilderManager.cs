/*
 * Creates the concrete load build method objects for the manager. NewElement reads
 * ActiveLoadBuilderMethodForNewRuns and constructs the matching type with the next ID and this
 * manager as owner. NearestPipe and CustomerNearestPipe also receive default settings. A method
 * value with no case yields null. The DataSet constructors let the base load saved runs, and it
 * reaches this switch once per row.
 */
using System.Data;

using Syrofen.Domain;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Library;
using Syrofen.Framework.Application;

namespace Syrofen.LoadBuilder.Domain
{
    public class LoadBuilderManager : LoadBuilderManagerBase
    {
        #region Constructors

        public LoadBuilderManager(int capacity, int product)
            : base(capacity, product)
        {
        }

        /// <summary>
        /// This overload loads without an input context.
        /// </summary>
        public LoadBuilderManager(DataSet ds, int product)
            : base(ds, null, product)
        {
        }

        public LoadBuilderManager(DataSet ds, InputDataContext context, int product)
            : base(ds, context, product)
        {
        }

        #endregion

        protected override IElementListManagerElement NewElement()
        {
            int id = GetNextID();
            IElementListManagerElement newElement = null;
            // The base Load sets this property from each saved row before calling Add, which is
            // how every loaded run gets its own type.
            switch (ActiveLoadBuilderMethodForNewRuns)
            {
                case LoadBuilderMethods.BillingMeterAggregation:
                    newElement = new BillingMeterAggregation(id, this);
                    break;
                case LoadBuilderMethods.NearestNode:
                    newElement = new NearestNode(id, this);
                    break;
                case LoadBuilderMethods.NearestPipe:
                    newElement = new NearestPipe(id, this);
                    (newElement as NearestPipe).DemandAssignmentStrategy = DemandAssignmentStrategy.DistanceWeighted;
                    (newElement as NearestPipe).PolylineDistributionMethod = PolylineDistributionMethod.EqualDistribution;
                    break;
                case LoadBuilderMethods.EqualFlowDistribution:
                    newElement = new EqualFlowDistribution(id, this);
                    break;
                case LoadBuilderMethods.ProportionalDistributionByArea:
                    newElement = new ProportionalDistributionByArea(id, this);
                    break;
                case LoadBuilderMethods.ProportionalDistributionByPopulation:
                    newElement = new ProportionalDistributionByPopulation(id, this);
                    break;
                case LoadBuilderMethods.ProjectionByLandUse:
                    newElement = new ProjectionByLandUse(id, this);
                    break;
                case LoadBuilderMethods.ProjectionByPopulation:
                    newElement = new ProjectionByPopulation(id, this);
                    break;
                case LoadBuilderMethods.UnitLine:
                    newElement = new UnitLine(id, this);
                    break;
                case LoadBuilderMethods.CISDataImport:
                    newElement = new CISDataImport(id, this);
                    break;
                case LoadBuilderMethods.CustomerAggregation:
                    newElement = new CustomerBillingMeterAggregation(id, this);
                    break;
                case LoadBuilderMethods.CustomerNearestNode:
                    newElement = new CustomerNearestNode(id, this);
                    break;
                case LoadBuilderMethods.CustomerNearestPipe:
                    newElement = new CustomerNearestPipe(id, this);
                    (newElement as CustomerNearestPipe).PipeAssignmentStrategy = DemandAssignmentStrategy.DistanceWeighted;
                    break;
                case LoadBuilderMethods.PropertyConnectionNearestLink:
                    newElement = new PropertyConnectionNearestLink(id, this);
                    break;
                default:
                    // Unmatched values fall through and the method returns null.
                    break;
            }

            return newElement;
        }

        /// <summary>
        /// New elements need no position-based setup here.
        /// </summary>
        protected override void InitializeNewElement(int position)
        {
        }
    }
}
