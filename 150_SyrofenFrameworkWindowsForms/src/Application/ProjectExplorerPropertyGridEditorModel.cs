/*
 * Shows one project from the project explorer's list in the property grid by fixing the inherited
 * list model's Position at construction. The grid receives the base's full FieldDefinitions, and
 * element id updates are ignored.
 */
using System.Collections;
using System.ComponentModel;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Application
{
	/// <summary>
	/// The project explorer's selected project as the property grid shows it.
	/// </summary>
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
	public class ProjectExplorerPropertyGridEditorModel : ProjectExplorerListViewEditorModel, IPropertyGridEditorModel
	{
		public ProjectExplorerPropertyGridEditorModel(IListManager amanagerProject, int aintPosition) : base(amanagerProject)
		{
			Position = aintPosition;
		}

		public void UpdateElementID(int id)
		{
		}

		public IList FilteredFieldDefinitions()
		{
			return FieldDefinitions;
		}
	}
}
