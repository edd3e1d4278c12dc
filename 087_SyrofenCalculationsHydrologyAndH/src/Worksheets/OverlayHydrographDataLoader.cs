/*
 * Loads an overlay-hydrograph worksheet that pairs an inflow hydrograph with an outflow
 * hydrograph, each referenced by a support-element field. GetHydrographDataHeader turns a field
 * into a DataHeader, filling in the label and tag only when EngineInput accepts the referenced ID.
 * ReadHeaders and ReadDataImpl both rely on it, and ReadDataImpl runs the critical checks itself
 * unless a validation pass is under way.
 */
using System.Collections.Generic;

using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Library;
using Syrofen.Calculations.HHSolver.Domain.Worksheets;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Worksheets
{
    public class OverlayHydrographDataLoader : HHDomainElementLoaderBase
    {
        /// <summary>
        /// Passed as the element type ID for label lookups and for every hydrograph DataHeader
        /// built here.
        /// </summary>
        private const int HydrographElementTypeID = 113;

        #region Constructors

        public OverlayHydrographDataLoader(int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
            : base(id, id, domainDataSet, engineInput, dataLoaderCache)
        {
        }
                
        #endregion

        #region Public Methods

        /// <summary>
        /// Always returns exactly two headers, inflow then outflow, even when a reference is
        /// invalid; such a header just has an empty label and tag.
        /// </summary>
        public override IList<IDataHeader> ReadHeaders(params object[] args)
        {
            List<IDataHeader> retVal = new List<IDataHeader>();
            retVal.Add(GetHydrographDataHeader("OverlayHydrograph_InflowHydrograph"));
            retVal.Add(GetHydrographDataHeader("OverlayHydrograph_OutflowHydrograph"));
            return retVal;
        }

        #endregion
                
        #region Internal Methods

        public override CalculationType GetCalculationType()
        {
            return CalculationType.Other;
        }

        public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
        {
            configuration.IncrementCountFor(CalculationType.Other);
        }

        /// <summary>
        /// With false, no empty table row is produced for this worksheet.
        /// </summary>
        public override bool GetTableOutput()
        {
            // returning false since there is no table output. This way we won't show an empty row 
            return false;
        }
        
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            OverlayHydrographWorksheet worksheet = new OverlayHydrographWorksheet(ID);
            worksheet.InflowHydrograph = GetHydrographDataHeader("OverlayHydrograph_InflowHydrograph");
            worksheet.OutflowHydrograph = GetHydrographDataHeader("OverlayHydrograph_OutflowHydrograph");

            // The storage collection is seeded with one entry for the inflow hydrograph, using
            // true and two zero values.
            worksheet.PeakEstimatedStorageCollection.Add(true, worksheet.InflowHydrograph, 0.0, 0.0);

            // ValidateImpl reads and then validates, so the checks are skipped here during a
            // validation pass to avoid duplicate notifications.
            if (!IsValidating)
            {
                ValidateCriticalData(worksheet);
            }

            return worksheet;
            
        }

        protected override void ValidateImpl(bool isComputing)
        {
            OverlayHydrographWorksheet worksheet = (OverlayHydrographWorksheet)ReadData();
            ValidateCriticalData(worksheet);
        }


        /// <summary>
        /// Each hydrograph whose ID EngineInput rejects (an unset 0 included) raises its own error.
        /// A worksheet missing both references therefore reports two errors.
        /// </summary>
        private void ValidateCriticalData(OverlayHydrographWorksheet worksheet)
        {
            if (!EngineInput.IsValidElementID(ModelingElementType.SupportElement, worksheet.InflowHydrograph.ID))
            {
                AddUserNotification(NotificationSource.OverlayHydrograph, NotificationLevel.Error, "OverlayHydrographNoInflowSpecified", "PreCalculationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID);
            }

            if (!EngineInput.IsValidElementID(ModelingElementType.SupportElement, worksheet.OutflowHydrograph.ID))
            {
                AddUserNotification(NotificationSource.OverlayHydrograph, NotificationLevel.Error, "OverlayHydrographNoOutflowSpecified", "PreCalculationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID);
            }
        }
         
        /// <summary>
        /// The hydrograph ID fills both the fourth and fifth DataHeader arguments. The label comes
        /// from EngineInput and the tag from the "Hydrographs" support element. Both stay empty for
        /// an invalid ID.
        /// </summary>
        private IDataHeader GetHydrographDataHeader(string fieldName)
        {
            int hydrographID = GetSupportElementReferencedID("OverlayHydrograph", fieldName, ID);
            string dataLabel = string.Empty;
            string dataTag = string.Empty;

            if (EngineInput.IsValidElementID(ModelingElementType.SupportElement, hydrographID))
            {
                dataLabel = (string)EngineInput.GetModelingElementFieldValue("Label", ModelingElementType.SupportElement, HydrographElementTypeID, hydrographID);
                dataTag = (string)GetSupportElementValue("Hydrographs", "Hydrographs_Tag", hydrographID);
            }

            return new DataHeader(DataType.Hydrograph, (int)ModelingElementType.SupportElement, HydrographElementTypeID, hydrographID, hydrographID, dataLabel, dataTag);
        }

        #endregion
    }
}
