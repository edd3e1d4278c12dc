/*
 * Loads a rational catchment that uses a Qqp template, building on the rational catchment base
 * loader. ReadHeaders adds two rainfall headers and a header for the referenced template to the
 * base list. ReadDataImpl repeats the same template lookup to attach that header to the loaded
 * catchment. Both look up the template id in the catchment's hydrologic data by this.ID, and they
 * fetch its label only when the id is positive and a valid support element. NewCatchment and
 * GetCatchmentDataType supply the concrete catchment and the data type that the base loader works
 * with.
 */
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.Rational;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.Rational
{
	public class QqpRationalCatchmentDataLoader : RationalCatchmentDataLoaderBase
	{
		#region Constructors

		public QqpRationalCatchmentDataLoader(int ownerId,
			int id,
			IDataLoaderFactory dataReader,
			IDomainDataSet domainDataSet,
			INumericalEngineInput engineInput,
			IDataLoaderCache dataLoaderCache)
			:base(ownerId, id, dataReader, domainDataSet, engineInput, dataLoaderCache)
		{
		}

		#endregion

		public override IList<IDataHeader> ReadHeaders(params object[] args)
		{
			IList<IDataHeader> headerList = base.ReadHeaders();

			IDataHeader header = null;
			header = new DataHeader(DataType.FRMRNFIDF, 3, 6, this.OwnerID, this.ID, this.Label, "RAT");
			headerList.Add(header);
			header = new DataHeader(DataType.FRMRNFSTRM2, 3, 6, this.OwnerID, this.ID, this.Label, "RAT");
			headerList.Add(header);

			// The label stays empty when the id is zero, negative or not a valid support element,
			// but the header is still added with that id.
			int id = GetDomainElementReferencedID(Constants.CATCHMENT, Constants.HYDROLOGIC,Constants.RATIONALQQPTYPE_QQPTEMPLATEID, this.ID);
			string templateLabel = string.Empty;
			if (id > 0 && EngineInput.IsValidElementID(ModelingElementType.SupportElement, id))
			{
				templateLabel = (string)EngineInput.GetModelingElementFieldValue(Constants.LABEL, ModelingElementType.SupportElement, 118, id);
			}
			header = new DataHeader(DataType.FRMHYDQQPT, 4, 118, id, id, templateLabel, string.Empty);
			
			headerList.Add(header);
			return headerList;
		}

        
		protected override IHHElement ReadDataImpl(params object[] args)
		{
			QqpRationalCatchment catchment = base.ReadDataImpl(args) as QqpRationalCatchment;

			int id = GetDomainElementReferencedID(Constants.CATCHMENT, Constants.HYDROLOGIC,Constants.RATIONALQQPTYPE_QQPTEMPLATEID, this.ID);
			string templateLabel = string.Empty;
			if (id > 0 && EngineInput.IsValidElementID(ModelingElementType.SupportElement, id))
			{
				templateLabel = (string)EngineInput.GetModelingElementFieldValue(Constants.LABEL, ModelingElementType.SupportElement, 118, id);
			}
			
			catchment.QqpTemplate = new DataHeader(DataType.FRMHYDQQPT, 4, 118, id, id, templateLabel, string.Empty);
			catchment.QqpTemplate.Label = templateLabel;

			// A missing template (id 0), or a positive id that is not a valid support element,
			// raises an error. Loading still returns the catchment with its empty-labelled
			// template header.
			if (id == 0 || (id > 0 && !EngineInput.IsValidElementID(ModelingElementType.SupportElement, id)))
			{
				AddUserNotification(6,
				                    NotificationLevel.Error,
				                    HHLoadingMessages.CATCHMENTQQPTEMPLATENOTSPECIFIED.ToString(), 
				                    PreCalculationSource,
				                    this.ID, 
				                    this.DomainDataSet.ScenarioManager.ActiveScenarioID);
			}

			
			return catchment;
		}

		protected override void ValidateImpl(bool isComputing)
		{
			// Both message lists are emptied before the base read so that entries from an earlier
			// pass are not mixed with those of this one.
			FatalErrorMessages.Clear();
			WarningMessages.Clear();
			base.ReadData();
		}
		#region Required Overridable Methods

		protected override DataType GetCatchmentDataType()
		{
			return DataType.FRMRATNETQQP;
		}

		protected override ICatchment NewCatchment()
		{
			return new QqpRationalCatchment(this.OwnerID, this.ID);
		}
		#endregion

	}// end class QqpRationalCatchmentDataLoader
}
