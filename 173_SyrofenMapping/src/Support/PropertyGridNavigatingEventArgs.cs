using System;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Describes a navigation request in the property grid for one element id.
	/// </summary>
	public class PropertyGridNavigatingEventArgs : EventArgs
	{
		private int m_intID;
		private bool m_boolAdd;
		private NavigationType m_navigationType;
		private bool m_boolIsMenuHandler;

		public PropertyGridNavigatingEventArgs(int id, bool add, NavigationType navigationType, bool isMenuHandler)
		{
			m_intID = id;
			m_boolAdd = add;
			m_navigationType = navigationType;
			m_boolIsMenuHandler=isMenuHandler;
		}

		#region properties
		/// <summary>
		/// Gets the id.
		/// </summary>
		/// <value>The id.</value>
		public int ID
		{
			get{return m_intID;}
		}

		/// <summary>
		/// Gets whether the id should be added.
		/// </summary>
		/// <value>Add.</value>
		public bool Add
		{
			// True means the id is added to the selection, false means it is removed.
			get{return m_boolAdd;}
		}

		/// <summary>
		/// Gets the navigation type.
		/// </summary>
		/// <value>The navigation type.</value>
		public NavigationType NavigationType
		{
			get
			{
				return m_navigationType;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is menu handler.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is menu handler; otherwise, <c>false</c>.
		/// </value>
		public bool IsMenuHandler
		{
			get
			{
				return m_boolIsMenuHandler;
			}
		}
		#endregion
	}

	/// <summary>
	/// Reports a navigation result. IDs and Completed are left for the handler to fill in.
	/// </summary>
	public class PropertyGridNavigationChangedEventArgs : EventArgs
	{
		private int m_intID;
		private HmIDCollection m_ids;
		private bool m_boolCompleted;

		public PropertyGridNavigationChangedEventArgs(int id)
		{
			m_intID = id;
		}

		public int ID
		{
			get{return m_intID;}
		}

		public HmIDCollection IDs
		{
			get{return m_ids;}
			set{m_ids = value;}
		}

		public bool Completed
		{
			get{return m_boolCompleted;}
			set{m_boolCompleted = value;}
		}
	}

	/// <summary>
	/// Lets a handler report whether the given editor model supports navigation, through
	/// SupportsNavigation.
	/// </summary>
	public class PropertyGridNavigationEventArgs
	{
		private IElementEditorModel m_editorModel;
		private bool m_boolSupportsNavigation;
		private bool m_boolAdd;

		public PropertyGridNavigationEventArgs( IElementEditorModel editorModel, bool add)
		{
			m_editorModel = editorModel;
			m_boolAdd = add;
		}

		public IElementEditorModel EditorModel
		{
			get
			{
				return m_editorModel;
			}
		}
		/// <summary>
		/// False until a handler sets it.
		/// </summary>
		public bool SupportsNavigation
		{
			get{return m_boolSupportsNavigation;}
			set{m_boolSupportsNavigation = value;}
		}
		public bool AddToSelection
		{
			get{return m_boolAdd;}
		}
	}
}
