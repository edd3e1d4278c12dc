using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Adapting
{
	/// <summary>
	/// Editor model of the project properties dialog: the properties are edited on an element of
	/// their own (ProjectPropertiesManager), apart from the project, which takes them only when the
	/// dialog is confirmed.
	/// </summary>
	public class ProjectPropertiesPropertyEditorModel
	{
		private readonly ProjectPropertiesManager m_manager;

		public ProjectPropertiesPropertyEditorModel(ProjectPropertiesManager amanager)
		{
			m_manager = amanager;
		}

		public ProjectPropertiesManager Manager
		{
			get { return m_manager; }
		}

		/// <summary>
		/// Adds the element to be edited; it becomes the current element.
		/// </summary>
		public void AddNew()
		{
			m_manager.Add();
		}

		public ProjectPropertiesElement CurrentElement
		{
			get { return m_manager.CurrentElement; }
		}
	}
}
