/*
 * Builds collections of modeling elements for a tree of elements: a tree data broker supplies
 * element ids, and each id is wrapped through NewModelingElement. BaseElements fetches the base
 * ids for the current domain data set, and ChildrenOfElement fetches the child ids of one parent.
 * Both reach the broker through a cast of the broker given to the constructor.
 */
using System;

using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	#region TreeElementManagerBase
	/// <summary>
	/// TreeElementManagerBase ABC.
	/// </summary>
	public abstract class TreeElementManagerBase : 
		ModelingElementManagerBase,
		ITreeElementManager
	{
		#region Construction

		/// <summary>TreeElementManagerBase constructor</summary>
		/// <param name="domainDataSet">Domain data set</param>
		/// <param name="type">Element type</param>
		/// <param name="modelingElementManagerDataBroker">IModelingElementManagerDataBroker</param>
		public TreeElementManagerBase(
			IDomainDataSet domainDataSet,
			ModelingElementType type,
			IModelingElementManagerDataBroker modelingElementManagerDataBroker) : base(domainDataSet, type, modelingElementManagerDataBroker) 
		{
		}
		#endregion

		#region Public methods

		/// <summary>Returns collection of base elements</summary>
		/// <returns>ModelingElementCollection</returns>
		public virtual ModelingElementCollection BaseElements()
		{
			HmIDCollection baseIDs =TreeElementManagerDataBroker.BaseIDs(DomainDataSetID);
            
			// Sized from the id count, with elements added in the order the broker returns ids.
			ModelingElementCollection results = new ModelingElementCollection(baseIDs.Count);

			foreach(int iD in baseIDs)
			{
				results.Add(NewModelingElement(iD));
			}

			return results;
		}

		/// <summary>Returns collection of child elements, of the element with the passed-in id</summary>
		/// <param name="parentID">Element id</param>
		/// <returns>ModelingElementCollection</returns>
		public virtual ModelingElementCollection ChildrenOfElement(int parentID)
		{
			ModelingElementCollection results = new ModelingElementCollection();

			// Only the parent id scopes this query; the domain data set id is not passed, unlike
			// in BaseElements.
			HmIDCollection childIDs = TreeElementManagerDataBroker.ChildIDs(parentID);
			
			foreach(int iD in childIDs)
			{
				results.Add(NewModelingElement(iD));
			}

			return results;
		}
		#endregion

		#region Implementation

		protected virtual ITreeElementManagerDataBroker TreeElementManagerDataBroker
		{
			// If the constructor's broker is not a tree broker, this cast throws
			// InvalidCastException on first use, not at construction.
			get{ return (ITreeElementManagerDataBroker)ModelingElementManagerDataBroker; }
		}
		#endregion
	}
	#endregion
}
