/*
 * Turns a collection of element ids into element identifiers and hands them to a new
 * XtraGenericReportFormModel, which either opens a preview or prints. Each id is paired with the
 * element type id that the domain data set reports for it. Each call builds a fresh form model
 * that carries the stored application model, title and string-measuring delegate.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Application
{
	public class ReportInteraction : IReportInteraction
	{
		#region Private Fields

		//Private Fields
		private IDomainDataSet m_domainDataSet;
		private IApplicationModel m_applicationModel;
		private string m_stringTitle;
        private MeasureStringDelegate m_measureStringDelegate;

        #endregion

		#region Constructors

		//Constructors
		public ReportInteraction( IApplicationModel aapplicationModel, IDomainDataSet domainDataSet, string title, MeasureStringDelegate measureStringDelegate )
		{
			m_domainDataSet = domainDataSet;
			m_applicationModel = aapplicationModel;
			m_stringTitle = title;
            m_measureStringDelegate = measureStringDelegate;
        }

        #endregion

        #region IReportInteraction Members

		//IReportInteraction Members
		public void PrintPreview( HmIDCollection ids )
		{
			// A new form model is built on every call because RunAndOpenReport and Print dispose
			// it in their finally blocks.
			XtraGenericReportFormModel model = new XtraGenericReportFormModel("ReportInteraction",ApplicationModel,HmIDCollectionIdentifier(ids), Title);
            // Must be set before running, since ReportFor copies this delegate onto the report
            // model it creates.
            model.MeasureStringDelegate = m_measureStringDelegate;
			model.RunAndOpenReport();
		}

		public void Print( HmIDCollection ids )
		{
            XtraGenericReportFormModel model = new XtraGenericReportFormModel("ReportInteraction", ApplicationModel, HmIDCollectionIdentifier(ids), Title);
            model.MeasureStringDelegate = m_measureStringDelegate;
			model.Print();
		}

		#endregion

		#region Private Methods

		//Private Methods
		private ElementIdentifier[] HmIDCollectionIdentifier( HmIDCollection ids )
		{
			// One slot per id, in input order. An empty collection gives an empty array rather
			// than null, so the form model takes its identifier loop and yields no generators.
			ElementIdentifier[] identifiers = new ElementIdentifier[ids.Count];

			for(int i = 0; i < ids.Count; i++ )
			{
				// The element type is looked up per id, so ids of different types can be mixed in
				// one report.
				int id = DomainDataSet.DomainElementTypeID(ids[i]);
				identifiers[i] = new ElementIdentifier(id, ids[i]);
			}

			return identifiers;
		}

		#endregion

		#region Private Properties

		//Private Properties
		private IDomainDataSet DomainDataSet
		{
			get
			{
				return m_domainDataSet;
			}
		}

		private IApplicationModel ApplicationModel
		{
			get 
			{
				return m_applicationModel;
			}
		}


		private string Title
		{
			get
			{
				return m_stringTitle;
			}
		}

		#endregion
	}
}
