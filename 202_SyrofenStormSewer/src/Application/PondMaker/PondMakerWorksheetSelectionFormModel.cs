/*
 * Form model for picking one pond maker worksheet from those associated with a design pond. The
 * constructor stores the data set and the associated ids. GetAssociatedPondMakerLabels reads the
 * Label field for each id in order, so list position i matches AssociatedPondMakerIds[i]. The
 * chosen id is stored in SelectedPondMakerWorksheetId, which stays 0 until it is set.
 */
#region Using Directives

using System.Collections;

using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.EditorModel.PondMaker;

#endregion

namespace Syrofen.StormSewer.Application.PondMaker
{
	public class PondMakerWorksheetSelectionFormModel
	{
		private IDomainDataSet					m_DomainDataSet;			//domain dataset for selected alternative

		private HmIDCollection					m_AssociatedPondMakerIds;	//associated pond maker worksheets

		private int								m_DesignPondId;				//design pond id

		private int								m_SelectedPondMakerId;		//selected pond maker worksheet

		public PondMakerWorksheetSelectionFormModel(IDomainDataSet domainDataSet, int designPondId, HmIDCollection associatedPondMakerIds)
		{
			m_DomainDataSet = domainDataSet;
			m_DesignPondId = designPondId;
			m_AssociatedPondMakerIds = associatedPondMakerIds;
		}

		/// <summary>
		/// Returns one label per associated id in the same order, or an empty list when there are
		/// no ids.
		/// </summary>
		public IList GetAssociatedPondMakerLabels()
		{
			ISupportElementManager supportElementManager = m_DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);

			IField labelField = supportElementManager.ModelingElementField("Label");

			ArrayList labels = new ArrayList();

			for(int ii = 0; ii < AssociatedPondMakerIds.Count; ii++)
			{
				labels.Add(labelField.GetValue(m_AssociatedPondMakerIds[ii]));
			}
			
			return labels;
		}

		public HmIDCollection AssociatedPondMakerIds
		{
			get { return m_AssociatedPondMakerIds; }
		}

		/// <summary>
		/// Holds 0 until the form sets a worksheet id.
		/// </summary>
		public int SelectedPondMakerWorksheetId
		{
			get { return m_SelectedPondMakerId; }
			set { m_SelectedPondMakerId = value; }
		}
	}
}
