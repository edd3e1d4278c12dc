/*
 * Loads a rectangular weir outlet structure. ReadDataImpl reads the weir length, the rectangular
 * weir type and the weir coefficient from the owner's OutletStructureList row, then hands off to
 * the weir base class. ValidateStructure adds a length check after the base checks.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using HDM = Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures
{
    public class RectangularWeirStructureDataLoader : WeirStructureDataLoaderBase
    {
        #region Constructors

        public RectangularWeirStructureDataLoader(int ownerId, int id, int tag, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, HDM.ICompositeOutletStructure cos, HDM.IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, tag, dataReader, domainDataSet, engineInput, cos, dataLoaderCache)
        {
        }

        #endregion

        #region DataLoaderBase members

        /// <summary>
        /// A single boolean argument sets IsValidating before any reading, and args is then passed
        /// unchanged to the base call.
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            if (args != null && args.Length == 1 && args[0] is bool)
            {
                IsValidating = (bool)args[0];
            }

            RectangularWeirStructure rectangularWeirStructure = OutletStructure as RectangularWeirStructure;
            var cfl = EngineInput.GetSupportElementValue("CompositeOutletStructure", "OutletStructureList", this.OwnerID) as ICollectionFieldListManager;
            // Length and coefficient are converted to feet and US weir-coefficient units, while
            // the type value is cast from the stored field value.
            rectangularWeirStructure.WeirLength = GetFieldValue(cfl, "RectangularWeirType_WeirLength", this.ID, UnitConversionManager.UnitIndex.Feet);
            rectangularWeirStructure.RectangularWeirType = (int)GetFieldValue(cfl, "RectangularWeirType", this.ID);
            rectangularWeirStructure.WeirCoefficient = GetFieldValue(cfl, "WeirType_WeirCoefficient", this.ID, UnitConversionManager.UnitIndex.WeirCoefficientUs);
            return base.ReadDataImpl(args);
        }

        #endregion

        #region WeirStructureDataLoaderBase members

        /// <summary>
        /// The OutletStructure getter calls this while Element is null, so the first access in
        /// ReadDataImpl creates the RectangularWeirStructure that it casts to.
        /// </summary>
        protected override IOutletStructure NewOutletStructure()
        {
            return new RectangularWeirStructure(this.OwnerID, this.ID, this.Tag);
        }

        protected override void ValidateStructure(IOutletStructure outletStructure)
        {
            // The base weir checks run first, and the length check adds to their messages.
            base.ValidateStructure(outletStructure);

            var rectWeir = outletStructure as IStructureWeirRectangular;

            // A length of zero is invalid as well as negative ones. The message carries the length
            // and the 0.0 bound, both in feet.
            if (rectWeir.WeirLength <= 0)
            {
                this.AddUserNotification(2, NotificationLevel.Error, "OutletStructureWeirLengthInvalid", "PreCalculationSource", this.OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                         new object[] { rectWeir.WeirLength, 0.0 }, new[] { Unit.Feet, Unit.Feet }, new[] { "length", "length" }, -1);
            }
        }
        #endregion

    }
}
