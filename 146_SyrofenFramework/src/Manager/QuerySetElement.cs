using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Domain;

namespace Syrofen.Framework.Manager
{
	/// <summary>
	/// This class is not meant to be accessed directly, use QuerySetElementManager instead
	/// </summary>
	public class QuerySetElement
	{
		IHmIDToObjectDictionary m_dictionaryQueryElementManagers;
		IList m_listQueryElements = new ArrayList(10);
		int m_intSelectionSetId = -1;

		public QuerySetElement()
		{
			
		}

		public QuerySetElement(IHmIDToObjectDictionary amanagersQuery)
		{
			m_dictionaryQueryElementManagers = amanagersQuery;
		}

		public HmIDCollection Execute(IDomainProject aproject, NumericPresentationManager anpm, IMessageHandler ahandler)
		{
			return Execute(aproject, anpm, QueryElementManagers, ahandler);
		}

		/// <summary>
		/// Runs each query element whose manager still holds it, merges the ids, sorts them and
		/// drops duplicates, so an id matched by two elements comes back once. Elements whose
		/// manager is absent are skipped silently.
		/// </summary>
		public HmIDCollection Execute(IDomainProject aproject, NumericPresentationManager anpm, IHmIDToObjectDictionary amanagersQuery, IMessageHandler ahandler)
		{
			HmIDCollection collectionReturn = new HmIDCollection();
			IDomainDataSet dataset = aproject.DomainDataSet;
			for (int i = 0; i < this.QueryElements.Count;i++)
			{
				Support.IQueryElement element = (Support.IQueryElement)QueryElements[i];

				//Check if the manager is available before trying to get its tied id collection
				if(QueryExists(amanagersQuery,element))
				{
					//Execute the queryelement at this level
					string strQuery = String.Empty;
					// A null collection means the element's type was not found; it is traced as a
					// warning and contributes nothing.
					HmIDCollection collection = element.Execute(aproject, anpm, ahandler, out strQuery);

					if (collection != null)
					{
						//Add results to resulting id list to return
						for(int j = 0; j < collection.Count; j++)
						{
							collectionReturn.Add(collection[j]);
						}

						// The per-element result is disposed once its ids are copied out, so it
						// must not be kept past this point.
						if (collection is IDisposable)
						{
							((IDisposable)collection).Dispose();
						}
					}
					else
					{
						//Error, DomainElementTypeId not found in options
						TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "Execute", "HmIDCollection returned as null.  DomainElementTypeId for " + element.Id.ToString() + " not found.");
					}
				}
			}

			//Now we need to sort by ids and validate that there are no duplicates
			collectionReturn.Sort();

			//Validate that there are not collisions for hmidcollections
			IHmIDToObjectDictionary dictionary = new HmIDToObjectHashtable(collectionReturn.Count); //Need to ensure that we do not have collisions among queryelements
			HmIDCollection collectionValidated = new HmIDCollection(collectionReturn.Count);
			int ilCollisionCount = 0;
			for(int k = 0; k < collectionReturn.Count; k++)
			{
				int iID = collectionReturn[k];
				// Only the first occurrence is kept. For example, 3,5,5,9 comes out as 3,5,9 with
				// one collision traced.
				if(dictionary.Contains(iID) == false)
				{
					dictionary.Add(iID,iID);
					collectionValidated.Add(iID);
				}
				else
				{
					TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "Execute", "Id: " + iID.ToString(System.Globalization.CultureInfo.InvariantCulture) + " is a duplicate.");
					ilCollisionCount++;
				}
			}

			return collectionValidated;
		}

		public IList QueryElements { get {return m_listQueryElements;} }
		public int SelectionSetId { get{return m_intSelectionSetId;} set{m_intSelectionSetId = value;} }

		public IHmIDToObjectDictionary QueryElementManagers
		{
			get{return m_dictionaryQueryElementManagers;}
			
			set{m_dictionaryQueryElementManagers = value;}
		}

		/// <summary>
		/// False when there is no manager dictionary, when it lacks the element's manager type, or
		/// when that manager no longer contains the element's id.
		/// </summary>
		bool QueryExists(IHmIDToObjectDictionary amanagers, Support.IQueryElement aelement)
		{
			if (amanagers != null && amanagers.Contains(aelement.QueryElementManagerType))
			{
				QueryElementManager managerQuery = (QueryElementManager)amanagers[aelement.QueryElementManagerType];
				return managerQuery.Contains(aelement.Id);
			}
			return false;
		}

	}
}
