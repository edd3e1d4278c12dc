using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using HDM = Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures
{
    /// <summary>
    /// Base class for the orifice structure data loader classes.
    /// </summary>
    public abstract class OrificeStructureDataLoaderBase : OutletStructureDataLoaderBase
    {
        #region Constructors

        /// <summary>
        /// Instantiate an OrificeStructureDataLoaderBase
        /// </summary>
        /// <param name="ownerId">the Id of the ModelingLinkElement which owns this OutletStructure</param>
        /// <param name="id">The Id of the OutletStructure element</param>
        /// <param name="tag">The tag of the OutletStructure element, which is its index within its owner's collection</param>
        /// <param name="dataReader">the data loader factory which created this data loader</param>
        /// <param name="domainDataSet">the dataset owning this OutletStructure and ModelingLinkElement</param>
        /// <param name="engineInput">the support element container of input data for the Numerical Method element</param>
        /// <param name="cos">the collection of OutletStructures of which this element is a member</param>
        public OrificeStructureDataLoaderBase(int ownerId, int id, int tag, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, HDM.ICompositeOutletStructure cos, HDM.IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, tag, dataReader, domainDataSet, engineInput, cos, dataLoaderCache)

        {
        }

        #endregion


        #region DataLoaderBase members

        /// <summary>
        /// Fills the shared orifice fields. Validation runs here only when the loader is not in
        /// validating mode, because ValidateImpl calls the same checks after ReadData.
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            if (args != null && args.Length == 1 && args[0] is bool)
            {
                IsValidating = (bool)args[0];
            }

            OrificeStructureBase orificeStructure = OutletStructure as OrificeStructureBase;


            var cfl = EngineInput.GetSupportElementValue("CompositeOutletStructure", "OutletStructureList", this.OwnerID) as ICollectionFieldListManager;
            // The cast to int assumes the stored value is boxed as an int, since unboxing requires
            // the exact type.
            orificeStructure.NumberOfOpenings = (int)GetFieldValue(cfl, "OrificeType_NumberOfOpenings", this.ID);
            orificeStructure.OrificeCoefficient = GetFieldValue(cfl, "OrificeType_OrificeCoefficient", this.ID, UnitConversionManager.UnitIndex.UnitlessUnit);
            orificeStructure.InvertElevation = GetFieldValue(cfl, "OutletStructureList_Elevation", this.ID, UnitConversionManager.UnitIndex.Feet);
            // The stored value is cast directly to the enum, so it must hold a defined
            // OutletDirectionType value.
            orificeStructure.Direction = (OutletDirectionType)GetFieldValue(cfl, "LandaVioion", this.ID);
            orificeStructure.E1 = GetFieldValue(cfl, "OutletStructureList_E1", this.ID, UnitConversionManager.UnitIndex.Feet);
            orificeStructure.E2 = GetFieldValue(cfl, "OutletStructureList_E2", this.ID, UnitConversionManager.UnitIndex.Feet);
            this.SetStructureIDs(cfl, orificeStructure);

            // Skipping these checks in validating mode keeps ValidateImpl from adding the same
            // notifications twice.
            if (!this.IsValidating)
            {
                this.ValidateStructure(orificeStructure);
                this.ValidateOutletStructureIDs(orificeStructure, cfl);
            }

            return orificeStructure;
        }

        #endregion

        #region OutletStructureDataLoaderBase members

        /// <summary>
        /// A zero or negative opening count or coefficient is fatal. An invert below the minimum
        /// headwater is only a warning, and it compares against Headwater.Minimum alone, without
        /// the spot elevations.
        /// </summary>
        protected override void ValidateStructure(IOutletStructure outletStructure)
        {
            var orifice = outletStructure as IStructureOrifice;

            if (orifice.NumberOfOpenings <= 0)
            {
                AddOutletStructureUserNotification(NotificationLevel.Error, "OutletStructureOrificeNumberOpeningsInvalid",
                                                   new object[] { orifice.NumberOfOpenings, 0 }, new[] { Unit.None, Unit.None }, new string[2]);
            }

            if (orifice.OrificeCoefficient <= 0)
            {
                AddOutletStructureUserNotification(NotificationLevel.Error, "OutletStructureOrificeCoefficientInvalid",
                                                   new object[] { orifice.OrificeCoefficient, 0.0 }, new[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new[] { "coefficient", "coefficient" });
            }

            if (orifice.InvertElevation < this.CompositeOutletStructure.Headwater.Minimum)
            {
                AddOutletStructureUserNotification(NotificationLevel.Warning, "OutletStructureInvertLowerHeadwaterMinimum",
                                                    new object[] { orifice.InvertElevation, this.CompositeOutletStructure.Headwater.Minimum, orifice.OutletID }, new[] { Unit.Feet, Unit.Feet, Unit.None }, new[] { "elevation", "elevation", null });
            }
        }

        #endregion

    }
}
