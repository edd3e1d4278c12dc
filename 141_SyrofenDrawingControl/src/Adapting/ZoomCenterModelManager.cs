/*
 * Keeps ZoomCenterData objects in an in-memory ArrayList and serves them through
 * IObjectListManager. Add creates each element with the next free Id. Delete removes by index.
 * Commit only returns the count, since there is nowhere else to write. Each call to
 * SupportedFields builds four new attribute models over this manager: Id, X and Y as lengths in
 * feet, and Zoom as a unitless value limited to mapped choices.
 */
using System;
using System.Collections;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.Drawing.Control.Adapting
{
    //This manager simulates a full database manager.
    public class ZoomCenterModelManager : IObjectListManager
    {
        private ArrayList m_list; 
        
        public ZoomCenterModelManager()
        {
            m_list = new ArrayList();
        }
        
        #region Composition
        
        public object Add( object[] aarrayArgs )
        {
            ZoomCenterData zoomCenterData = null;
            // Zero arguments add a default center, and three arguments must be boxed doubles for
            // x, y and zoom. Any other count adds nothing and returns null, and a boxed int among
            // the three fails to unbox.
            if ( aarrayArgs.Length == 0 )
            {
                zoomCenterData = new ZoomCenterData(NextId());
                m_list.Add(zoomCenterData);
            }
            else if ( aarrayArgs.Length == 3)
            {
                zoomCenterData = new ZoomCenterData(NextId(),(double)aarrayArgs[0],(double)aarrayArgs[1],(double)aarrayArgs[2]);
                m_list.Add(zoomCenterData);
            }
            return zoomCenterData;
        }

        public int Count
        {
            get
            {     
                return m_list.Count;
            }
        }

        public void Delete( int index )
        {
            // Later elements shift down one index, and their Ids are left unchanged.
            m_list.RemoveAt(index);
        }

		public FieldCollection SupportedFields()
		{
			// A new collection is built on each call, so field objects are not shared between
			// callers.
			FieldCollection fields = new FieldCollection();            
			fields.Add(NewIdAttributeModel());
            fields.Add(NewXAttributeModel());
            fields.Add(NewYAttributeModel());
            fields.Add(NewZoomAttributeModel());
      
			return fields;
		}
        #endregion
        
        #region IDisconnectedElementManager Members

        public IList Elements()
        {
            // Returns the internal list itself, so anything a caller adds or removes changes this
            // manager.
            return m_list;
        }

        public int Commit()
        {
            // Nothing is persisted; the result is just the current element count.
            return Count;
        }

        public Type ElementType
        {
            get { return typeof(ZoomCenterData); }
        }
     
        #endregion
        
        #region To Support IListManager

        public int Add()
        {
            Add(new object[0]);
            // The new element is appended, so its index is Count - 1; this holds even if Add
            // returned null, because the zero-argument branch always adds.
            return Count - 1;
        }

        /// <summary>
        /// Returns one more than the largest existing Id, or 0 when the list is empty. Ids 0, 1 and
        /// 4 give 5, and deleting the highest Id lets that value be reused.
        /// </summary>
        private int NextId()
        {
            int i = -1;
            foreach (ZoomCenterData zcd in m_list)
                i = Math.Max(i, zcd.Id);
            return i + 1;
        }
        #endregion

        #region FieldLibrary

		private IField NewIdAttributeModel()
		{
			// Id is an int attribute bound to the element's Id property.
			return new ObjectListAttributeModel(
				new DisconnectedAttributeDefinition( "ZoomCenterData.Id", 
                           typeof(int), 
                           "id"),
				this, 
				"Id");
		}

		private IField NewXAttributeModel()
		{
			// X is a length in feet with no choice restriction and is bound to the element's X
			// property; Y is built the same way.
			return new ObjectListAttributeModel(
				new DisconnectedAttributeDefinition( "ZoomCenterData.X", 
						 typeof(double), 
						 "length", 
						 Unit.Feet, 
						 ChoiceValidaterFactory.Current.None(), 
						 "x",
						 null,
						 null,
						 0.0),
				this, 
				"X");
		}

		private IField NewYAttributeModel()
		{
			return new ObjectListAttributeModel(
				new DisconnectedAttributeDefinition( "ZoomCenterData.Y", 
						 typeof(double), 
						 "length", 
						 Unit.Feet, 
						 ChoiceValidaterFactory.Current.None(), 
						 "y",
						 null,
						 null,
						 0.0),
				this, 
				"Y");
		}

		private IField NewZoomAttributeModel()
		{
			// Only the listed values are accepted, and each number is paired with a text key, from
			// 0.25 with 25percent up to 4.0 with 400percent.
			return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("ZoomCenterData.Zoom", 
				typeof( double ), 
				"zoom", 
				Unit.None, 
                ChoiceValidaterFactory.Current.FromString("valuesMappedOnly, 0.25, 25percent, 0.50, 50percent, 0.75, 75percent, 1.0, 100percent, 1.25, 125percent, 1.5, 150percent, 2.0, 200percent, 4.0, 400percent", typeof(double)), 
				"zoom",
				null,
				null,
				1.0), 
				this, 
				"Zoom");
		}
		#endregion

    }
}
