/*
 * Adapts the scenario and symbology definition columns of the view associations table to IField,
 * so a ChoiceFieldDefinition can bind to them. Each wrapper holds only the project manager and
 * finds the current mapping project's ViewAssociationsManager on every call. GetValue reads that
 * manager's field by name at the row index, and SetValue passes the chosen ID to the manager's
 * setter for that row. Without a current mapping project or its manager, reads give null and
 * writes do nothing. Bulk reads return null, while bulk writes and the settable metadata
 * properties ignore their input.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Mapping.Adapting
{
    public class ScenarioIdFieldWrapper: IField
    {
        #region Fields

        private IProjectManager m_projectManager;
        private IChoiceValidater m_validater;

        #endregion

        #region C'tor

        public ScenarioIdFieldWrapper(IProjectManager projectManager)
        {
            m_projectManager = projectManager;
        }

        #endregion
        #region IField implementation

        /// <summary>
        /// The setter is empty, so the category stays empty.
        /// </summary>
        public string Category { get { return string.Empty; } set { } }

        public FieldDataType FieldDataType { get { return FieldDataType.Enumerated; } }

        public int Id { get { return 1; } }

        public string Label { get { return TextManager.Current["ViewAssociationsScenario"]; } set { } }

        /// <summary>
        /// The table editor model looks this name up through FieldDefinitionNamed when it builds
        /// the Scenario column.
        /// </summary>
        public string Name { get { return "Scenario"; } }

        public string Notes { get { return string.Empty; } set { } }

        public object DefaultValue { get { return string.Empty; } }

        public Unit StorageUnit { get { return Unit.None; } }

        public System.Type Type { get { return typeof(string); } }

        public string TypeCategory
        {
            get { return string.Empty; }
        }

        public IChoiceValidater Validater
        {
            get
            {
                if (m_validater == null)
                {
                    // Created on first access from the factory's None validater and reused
                    // afterwards.
                    m_validater = ChoiceValidaterFactory.Current.None();
                }

                return m_validater;
            }
        }

        public object GetValue(int index)
        {
            IMappingProject mappingProject = m_projectManager.CurrentProject as IMappingProject;

            if (mappingProject == null || mappingProject.ViewAssociationsManager == null)
            {
                return null;
            }

            // The value comes from the manager's own field named ViewAssociationsScenariosField at
            // the same row index.
            IField scenariosField = mappingProject.ViewAssociationsManager.FieldNamed("ViewAssociationsScenariosField");
            return scenariosField.GetValue(index);
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            return null;
        }

        public IDictionary GetValues()
        {
            return null;
        }

        public void SetValue(int index, object value)
        {
            IMappingProject mappingProject = m_projectManager.CurrentProject as IMappingProject;

            if (mappingProject == null || mappingProject.ViewAssociationsManager == null)
            {
                return;
            }

            // The value must be a boxed int, the ID from the choice list, and anything else fails
            // the unboxing cast with InvalidCastException. The third argument is passed as false.
            mappingProject.ViewAssociationsManager.SetScenarioID(index, (int)value, false);
        }

        public void SetValues(SetValuesOperation operation, object value)
        {
        }

        #endregion
    }

    /// <summary>
    /// Follows the same pattern as ScenarioIdFieldWrapper but is bound to symbology definition IDs
    /// instead of scenario IDs.
    /// </summary>
    public class SymbologyDefinitionIDFieldWrapper : IField
    {
        #region Fields

        private IProjectManager m_projectManager;
        private IChoiceValidater m_validater;

        #endregion

        #region C'tor

        public SymbologyDefinitionIDFieldWrapper(IProjectManager projectManager)
        {
            m_projectManager = projectManager;
        }

        #endregion

        #region IField implementation

        public string Category { get { return string.Empty; } set { } }

        public FieldDataType FieldDataType { get { return FieldDataType.Enumerated; } }

        public int Id { get { return 1; } }

        public string Label { get { return TextManager.Current["ViewAssociationsSymbologyDefinition"]; } set { } }

        /// <summary>
        /// Must match the name the table editor model passes to FieldDefinitionNamed for the
        /// Symbology Definition column.
        /// </summary>
        public string Name { get { return "Symbology Definition"; } }

        /// <summary>
        /// Unlike in ScenarioIdFieldWrapper, Notes here is null rather than empty.
        /// </summary>
        public string Notes { get { return null; } set { } }

        public object DefaultValue { get { return string.Empty; } }

        public Unit StorageUnit { get { return Unit.None; } }

        public System.Type Type { get { return typeof(string); } }

        public string TypeCategory
        {
            get { return string.Empty; }
        }

        public IChoiceValidater Validater
        {
            get
            {
                if (m_validater == null)
                {
                    m_validater = ChoiceValidaterFactory.Current.None();
                }

                return m_validater;
            }
        }

        public object GetValue(int index)
        {
            IMappingProject mappingProject = m_projectManager.CurrentProject as IMappingProject;

            if (mappingProject == null || mappingProject.ViewAssociationsManager == null)
            {
                return null;
            }

            // Read from the manager's field named ViewAssociationsSymbologyDefinitionsField at the
            // row index.
            IField symbologyDefinition = mappingProject.ViewAssociationsManager.FieldNamed("ViewAssociationsSymbologyDefinitionsField");
            return symbologyDefinition.GetValue(index);
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            return null;
        }

        public IDictionary GetValues()
        {
            return null;
        }

        public void SetValue(int index, object value)
        {
            IMappingProject mappingProject = m_projectManager.CurrentProject as IMappingProject;

            if (mappingProject == null || mappingProject.ViewAssociationsManager == null)
            {
                return;
            }

            // Unboxes value as int, so only an integer ID is accepted.
            mappingProject.ViewAssociationsManager.SetSymbologyDefinitionID(index, (int)value, false);
        }

        public void SetValues(SetValuesOperation operation, object value)
        {
        }

        #endregion
    }
}
