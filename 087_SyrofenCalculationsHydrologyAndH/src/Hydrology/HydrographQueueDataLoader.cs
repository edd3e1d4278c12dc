/*
 * Builds a hydrograph queue element whose one header points at the rainfall hydrograph that the
 * catchment's RainfallRunoff record references. Both ReadHeaders and ReadDataImpl get that header
 * from GetHydrographHeader; only the data path passes isLoading as false, so only it reports a
 * missing or invalid hydrograph ID. ValidateImpl just reads the data, so validation errors come
 * from that same notification. The header's tag comes from the calculation options when one
 * applies, and otherwise from the hydrograph support element itself.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydrology;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology
{
	/// <summary>
	/// Loads the hydrograph queue that references a catchment's rainfall hydrograph.
	/// </summary>
	public class HydrographQueueDataLoader : HHDomainElementLoaderBase 
	{
        private const int HydrographModelingElementType = 4;
        private const int HydrographElementTypeId = 113;
        /// <summary>
        /// Passed as the first argument of the error notification raised when the catchment has no
        /// valid hydrograph.
        /// </summary>
        private const int InputDataMissingRequired = 6;

		#region Constructors

		public HydrographQueueDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, domainDataSet, engineInput, dataLoaderCache) 
		{
		}

		#endregion // Constructors

        /// <summary>
        /// Return's the calculation type for the specific calculation.
        /// </summary>
        /// <returns>CalculationType</returns>
        public override CalculationType GetCalculationType()
        {
            return CalculationType.Hydrograph;
        }

        /// <summary>
        /// Increments the calculation count for the calculation engine.
        /// </summary>
        /// <param name="configuration">Configuration to increment</param>
        public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
        {
            configuration.IncrementCountFor(CalculationType.Hydrograph);
        }

		#region HHDomainElementLoaderBase Members

        public override IList<IDataHeader> ReadHeaders(params object[] args)
        {
            List<IDataHeader> headers = new List<IDataHeader>();
            // Passing true keeps header reading quiet: an invalid hydrograph ID still yields a
            // header but adds no notification.
            headers.Add(GetHydrographHeader(true));
            return headers;
        }

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            HydrographQueue hydrographQueue = new HydrographQueue(ID, Label);

            // Passing false means a missing or invalid hydrograph ID is reported as an error while
            // the element is built.
            hydrographQueue.Hydrograph = GetHydrographHeader(false);

            return hydrographQueue;
        }

        protected override void ValidateImpl(bool isComputing)
        {
            // There is no separate check here; the error for a bad hydrograph ID is added as a
            // side effect of reading the data.
            ReadData();
        }

        protected virtual IDataHeader GetHydrographHeader(bool isLoading)
        {
            IDataHeader hydrographHeader = null;
            // Zero means the catchment has no hydrograph; a positive ID must also be a valid
            // support element to be used.
            int hydrograph_S_ID = GetDomainElementReferencedID("Catchment", "RainfallRunoff", "RainfallRunoff_RainfallHydrographID", base.ID);

            // hydrograph ID == 0 menas there is no hydrograph.
            // hydrograph ID > 0 means there is a hydrograph calculated from catchment.
            if ((hydrograph_S_ID > 0) && (EngineInput.IsValidElementID(ModelingElementType.SupportElement, hydrograph_S_ID)))
            {
                string hydrographLabel = (string)EngineInput.GetModelingElementFieldValue("Label", ModelingElementType.SupportElement, HydrographElementTypeId, hydrograph_S_ID);
                string hydrographTag = GetHydrographTag();

                // A null tag from the options means no storm event tag applies, so the tag stored
                // on the hydrograph itself is used instead.
                if (hydrographTag == null)
                {
                    hydrographTag = (string)EngineInput.GetSupportElementValue("Hydrographs", "Hydrographs_Tag", hydrograph_S_ID);
                }

                hydrographHeader = new DataHeader(Calculations.HHSolver.Domain.DataType.Hydrograph, HydrographModelingElementType, HydrographElementTypeId, base.ID, hydrograph_S_ID, hydrographLabel, hydrographTag);
            }
            else
            {
                if (!isLoading)
                {
                    AddUserNotification(InputDataMissingRequired, NotificationLevel.Error, "CatchmentHydrographIDInvalid", "PreCalculationSource", base.ID, DomainDataSet.ScenarioManager.ActiveScenarioID);
                }

                // Even when nothing is found, a header is returned rather than null. It carries
                // the owner ID, hydrograph ID 0 and empty label and tag, so callers can detect the
                // missing hydrograph.
                hydrographHeader = new DataHeader(Calculations.HHSolver.Domain.DataType.Hydrograph, HydrographModelingElementType, HydrographElementTypeId, base.OwnerID, 0, string.Empty, string.Empty);
            }

            return hydrographHeader;
        }

        protected virtual string GetHydrographTag()
        {
            int prefix = (int)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "StormTagPrefix");

            // With a prefix of 0, an empty option tag is turned into null, which makes the caller
            // fall back to the hydrograph's own tag.
            if (prefix == 0)
            {
                string hydrographTag = (string)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_StormEventTag");

                if (hydrographTag == string.Empty)
                {
                    //There is no hydrograph file information.  Null will be used to say this is a normal hydrograph result.
                    return null;
                }
                else
                {
                    //This Hydrograph belongs to a hydrograph file.  Return the hydrograph tag to the caller.
                    return hydrographTag;
                }
            }
            else
            {
                // With a non-zero prefix, the option tag is returned even when it is empty. An
                // empty string is not null, so the caller keeps it and does not read the stored
                // tag.
                return (string)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_StormEventTag");
            }
        }
		#endregion // HHDomainElementLoaderBase Members
	}
}
