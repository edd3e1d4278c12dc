/*
 * Finds domain elements whose Label contains a given text, across a set of element types. The
 * constructor keeps only the type ids the data set type knows. SearchByLabel then queries each
 * remaining type's manager with a single Contains filter and appends the ids returned into one
 * collection exposed by Results. Results is null until the first search, and each search replaces
 * the previous results.
 */
namespace Syrofen.Framework.Adapting
{
	public class DomainElementSearch : Syrofen.Framework.Adapting.IDomainElementSearch
	{
		/// <summary>
		/// The constructor calls the virtual ElementTypeExists, so overrides run before a derived
		/// constructor's body. The search object must also be an IDomainDataSet, because
		/// DomainDataSet casts it.
		/// </summary>
		public DomainElementSearch(Syrofen.Domain.IDomainDataSetSearch domainDataSetSearch, Syrofen.Support.Support.HmIDCollection validDomainElementTypeIds)
		{
			m_domainDataSetSearch = domainDataSetSearch;

			m_validDomainElementTypeIds = VerifyElementTypeIDs(validDomainElementTypeIds);
		}

		#region IDomainElementSearch Members

		public void SearchByLabel(string label)
		{
			m_results = SearchByLabelImpl(label);
		}

		public Syrofen.Support.Support.HmIDCollection Results
		{
			get
			{
				return m_results;
			}
		}

		#endregion

		#region protected methods

		/// <summary>
		/// Overridable source of the manager queried for each element type; by default it comes
		/// from the data set.
		/// </summary>
		protected virtual Syrofen.Domain.ISelectableManager SelectableManager(int elementTypeID)
		{
			return DomainDataSet.DomainElementManager(elementTypeID);
		}

		protected virtual bool ElementTypeExists(int elementTypeID)
		{
			return DomainDataSet.DomainDataSetType().DomainElementTypeExists(elementTypeID);
		}

		protected Syrofen.Domain.IDomainDataSet DomainDataSet
		{
			get
			{
				return DomainDataSetSearch as Syrofen.Domain.IDomainDataSet;
			}
		}

		#endregion

		#region private methods

		private Syrofen.Support.Support.HmIDCollection SearchByLabelImpl(string label)
		{
			Syrofen.Support.Support.HmIDCollection results = new Syrofen.Support.Support.HmIDCollection();

			for (int i = 0; i < ValidDomainElementTypeIds.Count; ++i)
			{
				Syrofen.Domain.ISelectableManager sm = SelectableManager(ValidDomainElementTypeIds[i]);
				// An empty sort context is passed, and a result that is not an HmIDCollection is
				// skipped rather than failing the search.
				Syrofen.Support.Support.HmIDCollection hids = sm.SelectElementIDs(new Syrofen.Support.Support.SortContextCollection(), NewFilterContextCollection(sm as Syrofen.Domain.IModelingElementManager, label)) as Syrofen.Support.Support.HmIDCollection;
				if (hids != null)
				{
					results.AddRange(hids);
				}
			}

			return results;
		}

		private Syrofen.Support.Support.FilterContextCollection NewFilterContextCollection(Syrofen.Domain.IModelingElementManager manager, string label)
		{
			// The manager must also be an IModelingElementManager, since its "Label" field builds
			// the Contains filter.
			Syrofen.Support.Support.IFilterContext filterContext = new Syrofen.Support.Support.FilterContext(manager.ModelingElementField("Label"), Syrofen.Support.Support.ComparisonOperator.Contains, label);

			Syrofen.Support.Support.FilterContextCollection filterContextCollection = new Syrofen.Support.Support.FilterContextCollection(new Syrofen.Support.Support.IFilterContext[] { filterContext });

			filterContextCollection.UseSmartLabels = false;

			return filterContextCollection;
		}

		/// <summary>
		/// Keeps input order and drops unknown types; for example, {3, 8, 12} with 8 unknown
		/// becomes {3, 12}.
		/// </summary>
		private Syrofen.Support.Support.HmIDCollection VerifyElementTypeIDs(Syrofen.Support.Support.HmIDCollection validDomainElementTypeIds)
		{
			Syrofen.Support.Support.HmIDCollection verifiedHmIDCollection = new Syrofen.Support.Support.HmIDCollection(validDomainElementTypeIds.Count);

			for (int i = 0; i < validDomainElementTypeIds.Count; ++i)
			{
				if (ElementTypeExists(validDomainElementTypeIds[i]))
			{
					verifiedHmIDCollection.Add(validDomainElementTypeIds[i]);
			}
			}

			return verifiedHmIDCollection;
		}

		#endregion

		private Syrofen.Domain.IDomainDataSetSearch DomainDataSetSearch
		{
			get
			{
				return m_domainDataSetSearch;
			}
		}

		private Syrofen.Support.Support.HmIDCollection ValidDomainElementTypeIds
		{
			get
			{
				return m_validDomainElementTypeIds;
			}
		}

		private Syrofen.Domain.IDomainDataSetSearch m_domainDataSetSearch;

		private Syrofen.Support.Support.HmIDCollection m_results;

		private Syrofen.Support.Support.HmIDCollection m_validDomainElementTypeIds;
	}
}
