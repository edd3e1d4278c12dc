/*
 * Form model for editing shapefile field-name mappings, which are held in a manager and shown
 * through a table editor model. SetInitialMapping loads sorted copies of a caller's mappings into
 * the manager. GetFieldnameMappings returns the edited mappings with their shapefile field names
 * trimmed. The constructor needs a current project, because the table uses that project's numeric
 * presentation manager.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;


namespace Syrofen.Framework.Application
{
	public class ShapefileFieldnameEditorFormModel : SyrofenFormModel
	{
		#region Fields (2)

        private ShapefileFieldnameEditorTableEditorModel m_ShapefileFieldnameEditorTableEditorModel;
        private ShapefileFieldnameEditorManager m_ShapefileFieldnameEditorManager;

		#endregion Fields

		#region Constructors (1)

        public ShapefileFieldnameEditorFormModel(IApplicationModel applicationmodel)
			: base("ShapefileFieldnameEditorFormModel", applicationmodel)
		{
			// Reads the current project during construction; its numeric presentation manager goes
			// to the table editor model.
			IDomainProject domainProject = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
            m_ShapefileFieldnameEditorManager = new ShapefileFieldnameEditorManager();
            m_ShapefileFieldnameEditorTableEditorModel = new ShapefileFieldnameEditorTableEditorModel(ShapefileFieldnameEditorManager, domainProject.NumericPresentationManager);

    }

		#endregion Constructors

		#region Methods (3)

		// Public Methods (2) 

		public void SetInitialMapping(ArrayList shapefileFieldNameMapping)
		{
			// Replaces all existing rows. It clears the manager, then sorts the caller's list in
			// place, so the caller sees it reordered. For each entry it adds a new element and
			// copies the entry into it.
			ShapefileFieldnameEditorManager Manager = ShapefileFieldnameEditorManager;

			Manager.Elements().Clear();
			// ArrayList.Sort uses the default comparer, so every entry must be comparable with the
			// others.
			shapefileFieldNameMapping.Sort();

		    // One empty argument array is shared by every Add call.
		    object[] args = new object[0];
			for (int i = 0; i < shapefileFieldNameMapping.Count; i++)
			{
				ShapefileFieldnameMapping FieldnameValue = (ShapefileFieldnameMapping)Manager.Add(args);
				ShapefileFieldnameMapping newFieldnameValue = (ShapefileFieldnameMapping)shapefileFieldNameMapping[i];
				FieldnameValue.Copy(newFieldnameValue);
			}
		}

		/// <summary>
		/// Trims each shapefile field name on the manager's own elements; for example " Depth "
		/// becomes "Depth". The returned list holds those same element references, not copies.
		/// </summary>
		public IList GetFieldnameMappings()
		{
			ShapefileFieldnameEditorManager Manager = ShapefileFieldnameEditorManager;
			IList allMappings = Manager.Elements();
			ArrayList fieldnameMappings = new ArrayList(allMappings.Count);
			for (int i = 0; i < allMappings.Count; i++)
			{
				ShapefileFieldnameMapping Mapping = (ShapefileFieldnameMapping)allMappings[i];
                Mapping.ShapefileFieldname = Mapping.ShapefileFieldname.Trim();
				fieldnameMappings.Add(Mapping);
			}
			return fieldnameMappings;
		}

		#endregion Methods

		#region Properties (2)

		public ShapefileFieldnameEditorTableEditorModel ShapefileFieldnameEditorTableEditorModel
		{
			get
			{
				return m_ShapefileFieldnameEditorTableEditorModel;
			}
		}

		private ShapefileFieldnameEditorManager ShapefileFieldnameEditorManager
		{
			get
			{
				return m_ShapefileFieldnameEditorManager;
			}
		}

		#endregion Properties

	}
}
