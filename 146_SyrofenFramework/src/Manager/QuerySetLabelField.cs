using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;

namespace Syrofen.Framework.Manager
{
	/// <summary>
	/// This class is not a general field model and should only be used in the UI
	/// </summary>
	public class QuerySetLabelField : ObjectAttributeModelBase
	{
		/// <summary>
		/// Lists the labels of the query elements held by the given manager, for display in the UI.
		/// </summary>
		QueryElementManager m_managerQueries;

		public QuerySetLabelField(IAttributeDefinition aiad, QueryElementManager amanagerQueries)
			: base(aiad, typeof(IEditLabeled), "Label")
		{
			m_managerQueries = amanagerQueries;
		}

		protected override object ObjectAt(int aiIndex)
		{
			return QueryElementManager.ElementAt(aiIndex);
		}
		
		protected override int Count
		{
			get
			{
				return QueryElementManager.Count;
			}
		}

		private QueryElementManager QueryElementManager { get { return m_managerQueries; } }
	}
}
