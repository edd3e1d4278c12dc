/*
 * Runs a keyword user search against a configured search service using a jabber:iq:search query
 * that carries a submitted data form. Search builds the form and sends a set-type IQ through the
 * client's IqFilter, which routes the reply to Client_OnSearch. That handler raises
 * OnSearchResultsEvent with the fields of the first result item. The handler is registered per
 * request, so this class holds no subscription to remove.
 */
using Matrix;
using Matrix.Xml;
using Matrix.Xmpp;
using Matrix.Xmpp.Client;
using Matrix.Xmpp.XData;
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.Core.Utilities;
using Bentley.Collaboration.Core.Models;
using System;
using System.Linq;

namespace Bentley.Collaboration.Core.Providers
{
    public class SearchProvider
    {
		private XmppClient m_client;
		private string m_searchServer;

		public event EventHandler<FieldItemEventArgs> OnSearchResultsEvent;

		public SearchProvider(ClientManager clientManager, string searchProvider)
		{
			m_client = clientManager.Client;
			// The searchProvider argument is used as the IQ destination address.
			m_searchServer = searchProvider;
		}

		public void Search(string keyword)
		{
			try
			{
				Data formData = new Data(FormType.Submit);
				formData.AddField(Utility.GetField("FORM_TYPE", FieldType.Hidden, "jabber:iq:search"));
				formData.AddField(Utility.GetField("search", FieldType.TextSingle, keyword));
				// The Username, Name and Email boolean fields, each set to "1", select which user
				// attributes the keyword is matched against.
				formData.AddField(Utility.GetField("Username", FieldType.Boolean, "1"));
				formData.AddField(Utility.GetField("Name", FieldType.Boolean, "1"));
				formData.AddField(Utility.GetField("Email", FieldType.Boolean, "1"));

				Iq iqsp = new Iq();
				// A generated id lets IqFilter match the reply to this request and call
				// Client_OnSearch.
				iqsp.GenerateId();
				iqsp.Type = IqType.Set;
				iqsp.To = m_searchServer;
				iqsp.Query = new XmppXElement("jabber:iq:search", "query");
				iqsp.Query.Add(formData);

				m_client.IqFilter.SendIq(iqsp, Client_OnSearch);
			}
			catch (Exception exception)
			{
				Bentley.Collaboration.Logging.Logging.OperationError("execute Search () in SearchProvider", exception);
			}
		}

		private void Client_OnSearch(object sender, IqEventArgs e)
		{
			try
			{
				Iq iq = e.Iq;
				// Error replies and any other non-result type are ignored, so no event is raised
				// for them.
				if (iq.Type == IqType.Result)
				{
					if (OnSearchResultsEvent != null && iq.Query != null && iq.Query.FirstNode != null)
					{
						Data data = iq.Query.FirstNode as Data;
						// Only the first result item is reported. An empty result set raises
						// nothing.
						var item = data.GetItems().FirstOrDefault();
						if (item != null)
						{
							var fields = item.Fields.ToList();
							OnSearchResultsEvent(this, new FieldItemEventArgs(fields));
						}
					}
				}
			}
			catch (Exception exception)
			{
				Bentley.Collaboration.Logging.Logging.OperationError("execute event Client_OnSearch () in SearchProvider", exception);
			}
		}
	}
}
