/*
 * Declares an operation that can be checked and invoked, a described collection of operations, and
 * a described collection of described objects that can keep an order and has a parent object.
 */
namespace Bentley.Ogc
{
	public interface IOgcOperation : IOgcDescribedObject
	{
		bool CanBeInvoked();
		bool Invoke();
	}

	/// <summary>
	/// Being a described object itself, an operation collection carries a key, a name and a
	/// description, like the operations it holds.
	/// </summary>
	public interface IOgcOperationCollection : IOgcDescribedObject
	{
		IOgcOperation[] Operations { get; }
		uint CountOperations();
		IOgcOperation GetOperation(uint Index);
		bool AddOperation(IOgcOperation operation);
	}

	/// <summary>
	/// A collection of described objects, which may be ordered.
	/// </summary>
	public interface IOgcObjectCollection : IOgcDescribedObject
	{
		/// <summary>
		/// The collection and its members are all IOgcDescribedObject, so a collection can itself
		/// be a member of another collection.
		/// </summary>
		IOgcDescribedObject ParentObject { get; set; }
		bool IsOrdered();
		void SetOrderedCollection(bool ordered);
		bool BringToStart(IOgcDescribedObject subNode);
		bool SendToEnd(IOgcDescribedObject subNode);
		bool BringStartward(IOgcDescribedObject subNode);
		bool SendEndward(IOgcDescribedObject subNode);
		bool MoveBefore(IOgcDescribedObject subNode, IOgcDescribedObject targetSubNode);
		bool MoveAfter(IOgcDescribedObject subNode, IOgcDescribedObject targetSubNode);
		IOgcDescribedObject[] GetObjects();
		uint CountObjects();
		IOgcDescribedObject GetObject(uint Index);
		IOgcDescribedObject GetObjectByKeyname(string objectKeyname);
		IOgcDescribedObject GetObjectByName(string objectName);
		bool InsertObject(IOgcDescribedObject objectInserted);
		bool InsertObjectBefore(IOgcDescribedObject insertedObject, IOgcDescribedObject existingObject);
		bool AddObjectAfter(IOgcDescribedObject addedObject, IOgcDescribedObject existingObject);
		bool AddObject(IOgcDescribedObject objectAdded);
		bool HasObject(IOgcDescribedObject objectToCheck);
		bool RemoveObject(IOgcDescribedObject objectToRemove);
		void ClearAllObjects();
	}
}
