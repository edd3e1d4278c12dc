/*
 * Presents one pick-only choice field for a QuickGraph settings element, whose choices are that
 * element's common fields or, when there are none, its default fields. GetFieldList builds the
 * choice list on demand from the element at the requested id. If no listed entry matches the
 * field's current value, it appends that value, so the current selection can be shown. Elements
 * are read through the settings manager passed to the base constructor.
 */
namespace Syrofen.Framework.EditorModel
{
    using System.Collections;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Manager;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    /// <summary>
    /// QuickGraph editor model.
    /// </summary>
    public class QuickGraphEditorModel : DisconnectedObjectEditorModelBase
    {
        private QuickGraphSettingsManager m_quickGraphSettingsManager;

        #region Constructors
        /// <summary>
        /// Constructor for a QuickGraph editor model.
        /// </summary>
        /// <param name="quickGraphSettingsManager">QuickGraph settings manager</param>
        public QuickGraphEditorModel(QuickGraphSettingsManager quickGraphSettingsManager)
            : base("QuickGraphEditorModel", quickGraphSettingsManager, null)
        {
            m_quickGraphSettingsManager = quickGraphSettingsManager;
        }
        #endregion // Constructors

        #region ElementEditorModelBase Overrides
        /// <summary>
        /// Initialize the ObjectFieldDefinition.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // The edited field is the first one the settings manager reports as supported, so the
            // manager must report at least one field.
            IField field = ElementManager.SupportedFields()[0];
            ChoiceFieldDefinition cfd = new ChoiceFieldDefinition(this, field, field.Name);
            // Each choice is a DictionaryEntryEx: its Key is what the user sees and its Value, a
            // QuickGraphCommonField, is what gets selected.
            cfd.ChoiceDisplayMember = "Key";
            cfd.ChoiceValueMember = "Value";
            cfd.PickOnly = true;
            cfd.DoMapping = false;
            cfd.ChoicesDelegate = new ChoicesDelegate(GetFieldList);
            FieldDefinitions.Add(cfd);
        }

        /// <summary>
        /// Get the field list
        /// </summary>
        /// <param name="fd">Field definition.</param>
        /// <param name="id">Element ID</param>
        /// <returns>Field List</returns>
        private IList GetFieldList(IFieldDefinition fd, int id)
        {
            IList list = null;

            // Example: a settings element with three common fields offers those three; one with
            // none offers its default fields list instead.
            if (((QuickGraphSettings) QuickGraphSettingsManager.Elements()[id]).CommonFieldsList.Count > 0)
                list = ((QuickGraphSettings) QuickGraphSettingsManager.Elements()[id]).CommonFieldsList;
            else
                list = ((QuickGraphSettings) QuickGraphSettingsManager.Elements()[id]).DefaultFieldsList;

            // The element's current value is read here so the loop below can tell whether the list
            // already holds it.
            QuickGraphCommonField cgf = (QuickGraphCommonField) ((IPositioningFieldDefinition) fd).GetValueAt(id);

            bool found = false;
            foreach (DictionaryEntryEx de in list)
            {
                QuickGraphCommonField cgfTemp = (QuickGraphCommonField) de.Value;
                // An entry matches only when the element type id, the common field's key, and the
                // inner key and value all equal those of the current value; the loop keeps
                // scanning after a match.
                if (cgfTemp.ElementTypeID == cgf.ElementTypeID)
                {
                    if (cgfTemp.CommonField.Value.Key == cgf.CommonField.Value.Key)
                    {
                        if (cgfTemp.CommonField.Value.Value == cgf.CommonField.Value.Value)
                        {
                            found = true;
                        }
                    }
                }
            }

            // Appends to the same list object the settings property returned, so the current
            // selection appears among the choices.
            if (found == false)
                list.Add(new DictionaryEntryEx(cgf.CommonField.Key, cgf));

            return list;
        }
        #endregion //ElementEditorModelBase Overrides

        #region Properties
        /// <summary>
        /// Quik Graph Settings Manager.
        /// </summary>
        private IObjectListManager QuickGraphSettingsManager
        {
            get
            {
                // The `as` cast yields null when the element manager is not an IObjectListManager,
                // and GetFieldList would then fail on Elements().
                return ElementManager as IObjectListManager;
            }
        }

        /// <summary>
        /// Property names
        /// </summary>
        protected override string[] ElementProperties
        {
            get
            {
                // No element properties are bound directly; the only field comes from
                // InitializeFieldDefinitions.
                return new string[] { };
            }
        }
        #endregion
    }
}
