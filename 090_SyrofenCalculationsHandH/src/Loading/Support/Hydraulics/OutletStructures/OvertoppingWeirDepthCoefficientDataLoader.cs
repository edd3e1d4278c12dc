/*
 * Builds a WeirDepthCoefficientTable from a conduit's weir depth table in the domain data set.
 * Each row's depth and weir coefficient are read in fixed units and added in row order. The
 * finished table is then checked: an empty table raises a user error notification instead of an
 * exception. The table is returned whether or not that check finds a problem.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Calculations.HandH.Loading.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain.Support;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HandH.Loading.Support.Hydraulics.OutletStructures
{
    /// <summary>
    /// This reads in the weir depth coefficients that are part of the outlet
    /// </summary>
    public class OvertoppingWeirDepthCoefficientDataLoader : WeirDepthCoefficientDataLoader
    {
        #region Constructors

        public OvertoppingWeirDepthCoefficientDataLoader(int ownerId, int id, IDomainDataSet domainDataSet,INumericalEngineInput engineInput,
            IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput,dataLoaderCache)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads in the table data
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            WeirDepthCoefficientTable wct = new WeirDepthCoefficientTable(OwnerID, ID);
            wct.Label = Label;

            // The value is looked up under the "Conduit", "Physical", "WeirCDepthTable" path for
            // this loader's ID, and the two columns are then taken from it by field name.
            ICollectionFieldListManager table = GetDomainElementValue("Conduit", "Physical", "WeirCDepthTable", ID) as ICollectionFieldListManager;
            IUnitizedField depthField = (object)table.Field("WeirCDepthTable_Depth") as IUnitizedField;
            IUnitizedField flowField = (object)table.Field("WeirCDepthTable_WeirCoefficient") as IUnitizedField;

            // The working units are set before the loop so that every GetDoubleValue call returns
            // depths in feet and coefficients in US weir coefficient units. Reading first would
            // give values in whatever unit was active before.
            depthField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
            flowField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.WeirCoefficientUs;

            // Rows are added in stored order, with no sorting or duplicate check. A table with
            // zero rows leaves wct empty, which the validation step below catches.
            for (int rowIndex = 0; rowIndex < table.Count; rowIndex++)
            {
                double depth = depthField.GetDoubleValue(rowIndex);
                double weirCoefficient = flowField.GetDoubleValue(rowIndex); 
                wct.Add(depth, weirCoefficient);
            }

            // Perform validation
            if (!IsValidating)
            {
                // The validation runs only when IsValidating is false. The built table is returned
                // either way.
                ValidateStructure(wct);
            }

            return wct;
        }

        /// <summary>
        /// This function performs wer depth coeffcient table validation.
        /// </summary>
        /// <param name="wct"></param>
        private void ValidateStructure(IWeirDepthCoefficientTable wct)
        {
            // An empty table is reported rather than thrown, so loading continues and the caller
            // still receives the empty table.
            if (wct.Count == 0)
            {
                // The notification is tied to this element's ID and the active scenario. Its
                // message arguments are the value 2 and the lower-cased localized depth label,
                // paired with two Unit.None entries and a two-slot string array.
                AddUserNotification(111, Syrofen.Support.User.NotificationLevel.Error, "TableNoItemsTable".ToString(), "PreCalculationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { 2, TextManager.Current["WeirDepthCoefficientTable_WeirDepth"].ToLower() },
                    new Syrofen.Support.Units.Unit[] { Syrofen.Support.Units.Unit.None, Syrofen.Support.Units.Unit.None }, new string[2], -1);
            }   

        }

        #endregion

    }
}
