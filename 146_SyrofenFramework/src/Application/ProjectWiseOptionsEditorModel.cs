/*
 * Edits the ProjectWise options held in the global user options through two fields. The first is a
 * read-only display of the default ProjectWise data source, changed only through an extra edit
 * command that runs the interactive ProjectWise data source change. The second is the
 * UpdateServerOnSave flag, bound to the options element. The data source text is fetched from the
 * project manager on each read. When ProjectWise is unavailable or has no named default, a
 * localized label is shown instead.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.Framework.Application
{
    public class ProjectWiseOptionsEditorModel : SingleElementEditorModelBase
    {
        private IDomainApplicationModel m_ApplicationModel = null;
        private FieldDefinition m_DefaultProjectWiseDataSourceFieldDef = null;
        private IProjectWiseNotInstalled m_IProjectWiseNotInstalled = null;
        /// <summary>
        /// Localized fallback text, read once in the constructor.
        /// </summary>
        private string m_DefaultDefaultDataSourceLabel;

        public ProjectWiseOptionsEditorModel(GlobalUserOptionsBase aglobaluseroptions, IApplicationModel applicationModel) : base("ProjectWiseOptions", aglobaluseroptions)
        {
            m_ApplicationModel = (IDomainApplicationModel)applicationModel;
            m_DefaultDefaultDataSourceLabel = TextManager.Current["projectWiseDefaultDataSource"];
        }

        /// <summary>
        /// Writes the freshly queried value into the field's first row; the field exists only after
        /// InitializeFieldDefinitions has run.
        /// </summary>
        public void UpdateDefaultDataSourceControl()
        {
            m_DefaultProjectWiseDataSourceFieldDef.SetValueAt(0, DefaultProjectWiseDataSource);
        }

        /// <summary>
        /// Optional callback, used only when the edit command runs while ProjectWise is
        /// unavailable; if it is unset, nothing is shown in that case.
        /// </summary>
        public IProjectWiseNotInstalled IProjectWiseNotInstalled
        {
            set {m_IProjectWiseNotInstalled = value; }
        }

        public string DefaultProjectWiseDataSource
        {
            get
            {
                // ProjectWise is queried on every read; nothing is cached.
                string defaultDataSource = GetCurrentDefaultDataSourceFromProjectWise();
                if (defaultDataSource == null)
                {
                    return DefaultDefaultProjectWiseDataSource;
                }
                else
                {
                    return defaultDataSource;
                }
            }
            // this setter is necessary for the data binding on the tagfield.
            // It does not need to do anything.
            set
            {
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            IAttributeDefinition attributeDefinition = null;
            IField field = null;

            // DefaultProjectWiseDataSource is read-only in the dialog. Use OptionButton action.
            attributeDefinition = new DisconnectedAttributeDefinition("DefaultProjectWiseDataSource", typeof(String), null, Syrofen.Support.Units.Unit.None, null, "defaultProjectWiseDataSource", null, null, 0);
            // Bound to this editor model rather than to Element, so binding reads the
            // DefaultProjectWiseDataSource property above instead of a stored option.
            field = new ObjectAttributeModel(attributeDefinition, this, "DefaultProjectWiseDataSource");
            m_DefaultProjectWiseDataSourceFieldDef = FieldDefinition.NewFieldDefinition(this, field);
            // ReadOnly blocks typing; the value changes only through the extra edit command added
            // next.
            m_DefaultProjectWiseDataSourceFieldDef.ReadOnly = true;
            ((IFieldDefinition)m_DefaultProjectWiseDataSourceFieldDef).ExtraEditCommands.Add(new CommandItem(TextManager.Current["editDefaultProjectWiseDataSource"], new SimpleCommand(EditDefaultProjectWiseDataSource)));
            FieldDefinitions.Add(m_DefaultProjectWiseDataSourceFieldDef);

            attributeDefinition = new DisconnectedAttributeDefinition("UpdateServerOnSave", typeof(bool), null, Syrofen.Support.Units.Unit.None, null, "updateServerOnSave", null, null, 0);
            // Bound to Element, the global user options object, so edits go to its stored
            // UpdateServerOnSave value.
            field = new ObjectAttributeModel(attributeDefinition, Element, "UpdateServerOnSave");
            FieldDefinition fd = FieldDefinition.NewFieldDefinition(this, field);
            FieldDefinitions.Add(fd);
        }

        protected override string[] ElementProperties
        {
            // Lists only UpdateServerOnSave, matching the single field bound to Element.
            get { return new string[] { "UpdateServerOnSave"}; }
        }

        private void EditDefaultProjectWiseDataSource()
        {
            if (ProjectWiseProjectManager.IsProjectWiseAvailable)
            {
                ProjectWiseProjectManager.ProjectWiseChangeDatasourceInteractive();
                // The field is refreshed after the interactive change, because the field does not
                // re-read the getter by itself.
                UpdateDefaultDataSourceControl();
            }
            else if (m_IProjectWiseNotInstalled != null)
            {
                m_IProjectWiseNotInstalled.ShowProjectWiseMissingInformation();
            }

            // Raised in every branch with an empty item list, including when ProjectWise was
            // unavailable and nothing changed.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayListEx()));
        }

        // Gets the current default datasource, if there is one in ProjectWise
        private string GetCurrentDefaultDataSourceFromProjectWise()
        {
            // Returns null when ProjectWise is unavailable, has no default data source, or the
            // default's name is null or empty; the getter then substitutes the localized label.
            Datasource defaultDataSource = null;
            string result = null;

            if (ProjectWiseProjectManager.IsProjectWiseAvailable)
            {
                defaultDataSource = ProjectWiseProjectManager.ProjectWiseDefaultDatasource;
                if (defaultDataSource != null)
                {
                    string name = defaultDataSource.Name;
                    if ((name != null) && (name != String.Empty))
                    {
                        result = name;
                    }
                }
            }

            return result;
        }

        private IProjectWiseAwareProjectManager ProjectWiseProjectManager
        {
            // The application's project manager must implement IProjectWiseAwareProjectManager, or
            // this cast throws.
            get { return (IProjectWiseAwareProjectManager)m_ApplicationModel.ProjectManager; }
        }

        private string DefaultDefaultProjectWiseDataSource
        {
            get { return m_DefaultDefaultDataSourceLabel; }
        }
    }

}
