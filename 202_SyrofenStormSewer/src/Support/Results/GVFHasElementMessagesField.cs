/*
 * Reports, as a Boolean field, whether an element has any user notifications. GetValue filters the
 * notification manager's records on its ElementId field for the given id, and answers true when
 * the selection returns at least one ID. Only the per-element lookup works: both bulk GetValues
 * overloads throw, and the label and category come from the text manager.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.Results
{
	public class GVFHasElementMessagesField : IField
	{
		#region Constructors
		public GVFHasElementMessagesField(IUserNotificationManager unmanager)
		{
			m_unmanager = unmanager;
		}
		#endregion

		#region IField Methods
		public object GetValue(int id)
		{
			IField field = UserNotificationManager.Field("ElementId");

			FilterContextCollection filters = new FilterContextCollection();

			// Records match only when ElementId equals id, so an element with no notifications
			// reads as false.
			IFilterContext filterContext = new FilterContext(field, ComparisonOperator.EqualTo,
				id);
			filters.Add(filterContext);
			((ISelectableManager)UserNotificationManager).SelectElementIDs(null, null);
			HmIDCollection col = (HmIDCollection)((ISelectableManager)UserNotificationManager).SelectElementIDs(new SortContextCollection(), filters);
			return col.Count > 0;
		}
		public IDictionary GetValues(HmIDCollection ids)
		{
			throw new NotSupportedException();
		}
		public IDictionary GetValues()
		{
			throw new NotSupportedException();
		}

		public int Id
		{
			get { return 0; }
		}
		public string Notes
		{
			get { return m_notes; }
			set	{ m_notes = value; }
		}
		public string Name
		{
			get { return "GVFDomainElementResults_HasMessages"; }
		}
		public FieldDataType FieldDataType
		{
			get { return FieldDataType.Boolean; }
		}
		public string Label
		{
			get	{ return Syrofen.Support.Support.TextManager.Current[this.Name]; }
			// Assignments are discarded, and the label follows the text entry keyed by Name.
			set { }
		}
		public string Category
		{
			get { return Syrofen.Support.Support.TextManager.Current["ElementMessagesCategory"]; }
			set { }
		}
		#endregion

		#region Member Variables and Properties
		private IUserNotificationManager UserNotificationManager { get { return m_unmanager; } }
		#endregion

		#region Member Variables
		private IUserNotificationManager m_unmanager;
		private string m_notes;
		#endregion
	}
}
