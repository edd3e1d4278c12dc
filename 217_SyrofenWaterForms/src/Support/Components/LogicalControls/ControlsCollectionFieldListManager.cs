/*
 * Empty collection manager: it reports zero items, Add and Insert return 0, Field and
 * SupportedFields return null, and Delete and Clear do nothing, so the controls collection field
 * always presents an empty list.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
	/// <summary>
    /// ControlsCollectionFieldListManager
	/// </summary>
	public class ControlsCollectionFieldListManager : ICollectionFieldListManager
	{
		public int Count
		{
			get
			{return 0;}
		}

        public ControlsCollectionFieldListManager()
        {  }

        #region ICollectionFieldListManager Members



        public void Delete(int id)
        {
        }

        public FieldCollection SupportedFields()
        {
            return null;
        }

        public int Add()
        {
            return 0;
        }

        public int Insert(int position)
        {
            return 0;
        }

        public IField Field(string name)
        {
            return null;
        }

        public void Clear()
        {
        }

        #endregion
    }
}
