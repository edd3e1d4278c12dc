/*
 * Places modeling elements in a parent-child tree whose links are stored by the tree element data
 * broker. Parent and child IDs are read from the broker on every call, not cached. Children wraps
 * each child ID through the subclass's NewTreeElement. A parent ID of 0 ends the upward walks in
 * GetLevelInHierarchy and IsDescendantOf.
 */
namespace Syrofen.Domain.ModelingObjects
{
	using Syrofen.Support.Support;
	using Syrofen.Domain.DataObjects;
	
	public abstract class TreeElementBase : ModelingElementBase, ITreeElement, ITreeElement2
	{
        protected abstract ITreeElement NewTreeElement(int id);
        
        #region ITreeElement Members
        
        public virtual int ParentID
        {
            get { return TreeElementManagerDataBroker.GetParentID(Id); }
            set { TreeElementManagerDataBroker.SetParentID(Id, value); }
        }
        
        public virtual ModelingElementCollection Children()
        {
            ModelingElementCollection collection = new ModelingElementCollection();
            HmIDCollection childIDs = TreeElementManagerDataBroker.ChildIDs(Id);
            foreach(int id in childIDs)
            {
                collection.Add(NewTreeElement(id));
            }
            
            return collection;
        }
        /// <summary>
        /// Counts the steps up to a parent ID of 0. If element 7 has parent 3 and element 3 has
        /// parent 0, the result is 1, and a root element gives 0.
        /// </summary>
        public int GetLevelInHierarchy()
        {
            int currentLevel = 0;
            int parentId = TreeElementManagerDataBroker.GetParentID(Id);
            while(parentId != 0)
            {
                ++currentLevel;
                parentId = TreeElementManagerDataBroker.GetParentID(parentId);
            }
            return currentLevel;
        }
        
        /// <summary>
        /// The check runs before each step up, so an element counts as its own descendant at 0
        /// levels. With element 7 whose parent is 3, passing element 3 returns true with
        /// numberOfLevels 1. On false, numberOfLevels holds the number of steps taken before
        /// reaching 0.
        /// </summary>
        public bool IsDescendantOf(ITreeElement treeElement, out int numberOfLevels)
        {
            numberOfLevels = 0;
            int currentId = Id;
            do
            {
                if (currentId == treeElement.Id)
                {
                    return true;
                }
                else
                {
                    currentId = TreeElementManagerDataBroker.GetParentID(currentId);
                    ++numberOfLevels;
                }
            } while ( currentId != 0);

            return false;
		}
        #endregion

		public TreeElementBase(int id, ITreeElementManager manager, Domain.DataObjects.ITreeElementManagerDataBroker treeElementManagerDataBroker)
			: base(id, manager, treeElementManagerDataBroker)
		{
		}
		
		protected virtual ITreeElementManagerDataBroker TreeElementManagerDataBroker
		{
			get { return (ITreeElementManagerDataBroker)ModelingElementDataBroker; }
		}
	}
}
