/*
 * Keeps a list of query sets, each tied to a selection set id, and stores them as XML. Lookups by
 * selection set id scan the list in order and act on the first match. Write emits each set's
 * header node followed by its query element nodes as siblings, and Read relies on that same order
 * and on the stored counts to rebuild them. Sets created by Read get no query element managers, so
 * their Execute returns an empty result until QueryElementManagers is assigned.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Manager
{
	public class QuerySetElementManager : ObjectListManagerBase, IStorageElement, IStorageAtom, INamable
	{
		public QuerySetElementManager()
		{
		}

		#region IListManager Members

		/// <summary>
		/// Adds a new set through the base Add, which builds it with NewElement, then fills it with
		/// the same manager dictionary and the same query element objects as querySet, so both sets
		/// share those objects. Any exception turns into a false result.
		/// </summary>
		public bool Copy(QuerySetElement querySet, int selectionSetID)
		{
			bool boolSuccess = true;
			try
			{
				QuerySetElement newSet = (QuerySetElement)Add(new object[0]);
				newSet.QueryElementManagers = querySet.QueryElementManagers;
				//Copy nodes to new set
				for(int i = 0; i < querySet.QueryElements.Count; i++)
				{
					newSet.QueryElements.Add(querySet.QueryElements[i]);
				}

				newSet.SelectionSetId = selectionSetID;
			}
			catch
			{
				boolSuccess = false;
			}
			return boolSuccess;
		}

		#endregion

		#region IFieldModel Members

		public override FieldCollection SupportedFields()
		{
			return null;
		}

		#endregion

		public bool IsQuerySelectionSet(int aintSelectionSetId)
		{
			// Linear scan that returns true on the first set whose SelectionSetId matches.
			for(int i = 0; i < Count; i++)
			{
				if(ElementAt(i).SelectionSetId == aintSelectionSetId)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the first set with the given selection set id, or null if none has it.
		/// </summary>
		public QuerySetElement QuerySetFor(int aintSelectionSetId)
		{
			for(int i = 0; i < Count; i++)
			{
				QuerySetElement element = ElementAt(i);
				if(element.SelectionSetId == aintSelectionSetId)
				{
					return element;
				}
			}

			return null;
		}

		/// <summary>
		/// Removes only the first matching set; with no match nothing is deleted.
		/// </summary>
		public void DeleteQuerySetFor(int aintSelectionSetId)
		{
			int intQuerySetPosition = -1;
			for(int i = 0; i < Count; i++)
			{
				QuerySetElement element = ElementAt(i);
				if(element.SelectionSetId == aintSelectionSetId)
				{
					intQuerySetPosition = i;
					break;
				}
			}

			if(intQuerySetPosition > -1)
			{
				Delete(intQuerySetPosition);
			}
		}

		public QuerySetElement ElementAt(int aintIndex)
		{
			return (QuerySetElement)ListManager[aintIndex];
		}
		#region IStorageAtom Members

		public void Write(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream xmlstream = (IStorageXmlWriteStream)astream;
			// The Count attribute tells Read how many QuerySet headers to expect.
			xmlstream.WriteAttribute("Count", Count);
			for( int i = 0; i < Count; i++)
			{
				QuerySetElement element = ElementAt(i);
				xmlstream.WriteStartElement("QuerySet");
				xmlstream.WriteAttribute("SelectionSetId", element.SelectionSetId);
				xmlstream.WriteAttribute("QueryElementCount", element.QueryElements.Count);
				// The QuerySet node is closed before its query elements are written, so they
				// follow it as siblings and QueryElementCount is the only link between a set and
				// its elements.
				xmlstream.WriteEndElement();

				for(int j = 0; j < element.QueryElements.Count; j++)
				{
					xmlstream.WriteStartElement("QueryElement");
					Support.IQueryElement queryelement = (Support.IQueryElement)element.QueryElements[j];
					// A query element that is not IStorageAtom still gets an empty QueryElement
					// node, which keeps the node count equal to QueryElementCount.
					if(queryelement is IStorageAtom)
					{
						((IStorageAtom)queryelement).Write(astream);
					}
					xmlstream.WriteEndElement();
				}
			}

		}

		public void Read(IStorageReadStream astream, Int32 aiVersion)
		{
			// Data stored with a version below 4 holds no query sets, so nothing is read and the
			// list is left as it is.
			if(aiVersion < 4)
			{
				return;
			}
			IStorageXmlReadStream xmlstream = (IStorageXmlReadStream)astream;
			int iCount = xmlstream.ReadIntAttribute("Count");

			for(int i = 0; i < iCount; i++)
			{
				int iSelectionSetId = 0;
				int iElementCount = 0;
				// If no further node is found, the set is still added, with id 0 and no elements.
				if(xmlstream.NextContentNode())
				{
					iSelectionSetId = xmlstream.ReadIntAttribute("SelectionSetId");
					iElementCount = xmlstream.ReadIntAttribute("QueryElementCount");
				}

				int position = this.Add();
				QuerySetElement element = ElementAt(position);
				element.SelectionSetId = iSelectionSetId;

				for(int j = 0; j < iElementCount; j++)
				{
					if(xmlstream.NextContentNode())
					{
						IQueryElementNodeModel queryelement = new DomainQueryElement();
						// The new element gets this manager's Version (5), while its Read is given
						// the version found in the stored data.
						queryelement.Version = this.Version;
						if(queryelement is IStorageAtom)
						{
							((IStorageAtom)queryelement).Read(astream, aiVersion);
						}
						element.QueryElements.Add(queryelement);
					}
				}

			}
		}

		#endregion
		#region IStorageElement Members

		public void PostRead()
		{
		}

		#endregion

		public void Clear()
		{
			ListManager.Clear();
		}
		#region IManagerBase Members

		public override System.Type ElementType
		{
			get
			{
				return typeof(QuerySetElement);
			}
		}

		public int Id
		{
			get
			{
				return 16;
			}
		}

		public int Version
		{
			get
			{
				return 5;
			}
		}

		public bool LazyRead
		{
			get
			{
				return false;
			}
		}

		#endregion

		public string Name
		{
			get
			{
				return "QuerySetManager";
			}
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			return new QuerySetElement();
		}

		protected override void SetDefaultValues(int aiPosition)
		{
		}
	}
}
