/*
 * Holds the state of the annotation properties editor: the definition editor model, parent tree
 * node, offset and multiplier flags, help id and whether the annotation is new. The quick
 * attribute selection model is created lazily on first read from the editor model's available
 * fields. During that build, the editor's active-solver filtering is switched off and then
 * restored. This model disposes both the editor model it was given and the quick attribute model
 * it built, so it owns them. FilterFieldsByActiveSolver here reads and writes the application's
 * user options, not the editor model's own flag.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Mapping.Support;
using Syrofen.Mapping.Adapting;

namespace Syrofen.Mapping.Application
{
	public class AnnotationPropertiesUserControlModel : SyrofenUserControlModel
	{
        ElementSymbologyAnnotationDefinitionEditorModel m_ElementSymbologyAnnotationDefinitionEditorModel;
		QuickAttributeSelectionUserControlModel		m_QuickAttributeSelectionUserControlModel;
        int m_DomainElementType;
        bool m_boolOffsetChecked;
        bool m_boolMultiplierChecked;
		ElementSymbologyTreeNodeModel m_parentNodeModel;

		string m_helpID;
        bool m_boolIsNewAnnotation;

        public AnnotationPropertiesUserControlModel(IApplicationModel aapplicationModel,
            ElementSymbologyAnnotationDefinitionEditorModel aEditorModel,
            int domainElementType,
            ElementSymbologyTreeNodeModel parentNodeModel,
            bool offsetChecked,
            bool multiplierChecked,
            string helpID,
            bool isNew)
            : base("AnnotationPropertiesUserControlModel", aapplicationModel)
		{
			m_helpID				= helpID;
			m_parentNodeModel		= parentNodeModel;
			m_boolOffsetChecked			= offsetChecked;
			m_boolMultiplierChecked		= multiplierChecked;
			m_ElementSymbologyAnnotationDefinitionEditorModel	= aEditorModel;
			m_DomainElementType	= domainElementType;
			m_boolIsNewAnnotation = isNew ;

		}

		/// <summary>
		/// The editor model came from the caller but is disposed here, so callers must not go on
		/// using it after this model is disposed.
		/// </summary>
		public override void Dispose()
		{
			if ( m_ElementSymbologyAnnotationDefinitionEditorModel != null )
			{
				m_ElementSymbologyAnnotationDefinitionEditorModel.Dispose();
			}
			if ( m_QuickAttributeSelectionUserControlModel != null )
			{
				m_QuickAttributeSelectionUserControlModel.Dispose();
			}
			base.Dispose ();
		}

		/// <summary>
		/// A new form model is returned on each call. Each one shares the same quick attribute
		/// selection model, and the first call creates it.
		/// </summary>
		public FreeFormAnnotationEditorFormModel NewFreeFormAnnotationEditorFormModel(IBindingFieldDefinition bfdFreeFormText)
		{
			return new FreeFormAnnotationEditorFormModel(DomainApplicationModel, 
                bfdFreeFormText, 
                QuickAttributeSelectionUserControlModel);

		}

        /// <summary>
        /// The current project must be an IDomainProject; otherwise the as-cast gives null and
        /// reading DomainDataSet throws NullReferenceException.
        /// </summary>
        public bool SupportsFieldFiltering()
        {
            return FlexTableLibrary.SupportsFieldFiltering((DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet);
        }

		public ElementSymbologyAnnotationDefinitionEditorModel ElementSymbologyAnnotationDefinitionEditorModel
		{
			get
			{
				return m_ElementSymbologyAnnotationDefinitionEditorModel;
			}
		}

		public QuickAttributeSelectionUserControlModel QuickAttributeSelectionUserControlModel
		{
			get
			{
				// Built at most once; later reads return the cached instance.
				if(m_QuickAttributeSelectionUserControlModel == null)
				{
                    // The editor's current filter setting is saved so it can be put back after the
                    // build.
                    bool boolOldFilter = m_ElementSymbologyAnnotationDefinitionEditorModel.FilterFieldsByActiveSolver;
                    // The field collection passed to the new model is therefore read while
                    // active-solver filtering is off.
                    m_ElementSymbologyAnnotationDefinitionEditorModel.FilterFieldsByActiveSolver = false;
                    try
                    {
                        m_QuickAttributeSelectionUserControlModel = new QuickAttributeSelectionUserControlModel(
                            DomainApplicationModel
                            , m_ElementSymbologyAnnotationDefinitionEditorModel.AvailableFieldCollection
                            , true/*aPreventDuplicateTables*/);
                    }
                    finally
                    {
                        // Runs even if construction throws, so the editor's filter flag is always
                        // restored. The field then stays null, and the next read tries again.
                        m_ElementSymbologyAnnotationDefinitionEditorModel.FilterFieldsByActiveSolver = boolOldFilter;
                    }
				}
				return m_QuickAttributeSelectionUserControlModel;     
			}
		}

		public ElementSymbologyTreeNodeModel ParentNodeModel
		{
			get
			{
				return m_parentNodeModel;
			}
		}

        public bool OffsetChecked
		{
			get
			{
				return m_boolOffsetChecked;
			}
		}

		public bool MultiplierChecked
		{
			get
			{
                return m_boolMultiplierChecked;
			}
		}

		public string HelpId 
		{
			get
			{
				return m_helpID;
			}
		}

        public bool IsNewAnnotation
        {
            get
            {
                return m_boolIsNewAnnotation;
            }
        }

        /// <summary>
        /// Reads and writes the shared user options of the application model, so a change here
        /// applies wherever those options are read, unlike the editor model's flag toggled above.
        /// </summary>
        public bool FilterFieldsByActiveSolver
        {
            get
            {
                return DomainApplicationModel.UserOptions.FilterFieldsByActiveSolver;
            }
            set
            {
                DomainApplicationModel.UserOptions.FilterFieldsByActiveSolver = value;
            }
        }
    }
}
