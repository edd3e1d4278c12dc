/*
 * Edits a ContourDefinition in place and keeps a copy of it, the memento, so the edit can be
 * cancelled. Begin takes the first copy. Apply sorts the color map and replaces the copy, so
 * Cancel only reverts changes made since the last Apply. Cancel copies the memento back into the
 * definition, and Ok sorts the color map after the base Ok. Color map commands go straight to the
 * definition, while min/max initialization goes to the single element editor model. The child
 * editor models are built on first read from the current project's numeric presentation manager
 * and data set.
 */
using System;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;
using Syrofen.Mapping.Adapting;

namespace Syrofen.Mapping.Application
{
    public class ContourDefinitionEditorFormModel : SyrofenFormModel
	{
		ContourDefinition m_contourDefinition;
		/// <summary>
		/// Set by Begin and replaced by Apply; Cancel restores the definition from it.
		/// </summary>
		ContourDefinition m_memento;
		ContourDefinitionSingleElementEditorModel m_contourDefinitionSingleElementEditorModel;
		ContourDefinitionColorRangeTableEditorModel m_contourDefinitionColorRangeTableEditorModel;
		InitializeFieldsDelegate m_FieldsInitializing;
		InitializeFieldsList m_initializeFieldsList;
        Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionUserControlModel m_QuickAttributeSelectionUserControlModel;
        /// <summary>
        /// Filled together with the quick attribute selection model and left null until that model
        /// is first read.
        /// </summary>
        System.Collections.IDictionary m_FieldIdToFieldIndexMap;

        public ContourDefinitionEditorFormModel(IApplicationModel applicationModel, ContourDefinition contourDefinition)
			: base("ContourDefinitionEditorFormModel", applicationModel)
		{
			m_contourDefinition = contourDefinition;
		}

		public override void Dispose()
		{
			if (m_contourDefinitionSingleElementEditorModel != null)
			{
				m_contourDefinitionSingleElementEditorModel.Dispose();
			}

			m_contourDefinitionSingleElementEditorModel = null;

			if (m_contourDefinitionColorRangeTableEditorModel != null)
			{
				m_contourDefinitionColorRangeTableEditorModel.Dispose();
			}

			m_contourDefinitionColorRangeTableEditorModel = null;

			base.Dispose();
		}

		public override void Begin()
		{
			// Begin must run before Cancel, since Cancel copies back from this snapshot.
			m_memento = ContourDefinition.CreateCopy();
			base.Begin();
		}

		public override void Ok()
		{
			base.Ok();
			// The color map is sorted after the base Ok has run, not before it.
			ContourDefinition.SortColorMap();
		}

		public virtual void Apply()
		{
			ContourDefinition.SortColorMap();
			// Taking a new snapshot after sorting means a later Cancel restores this applied state
			// rather than the one from Begin.
			m_memento = ContourDefinition.CreateCopy();
		}

		public override void Cancel()
		{
			// The definition is restored before the base Cancel runs.
			ContourDefinition.CopyFrom(m_memento);
			base.Cancel();
		}

		public void InitializeColorMap()
		{
			ContourDefinition.InitializeColorMap();
		}

		public void RampColorMap()
		{
			ContourDefinition.RampColorMap();
		}

		public void InvertColors()
		{
			ContourDefinition.InvertColors();
		}

		public void InitializeMinAndMax()
		{
			// Passes false; QuickInitializeMinAndMax below is the same call with true.
			ContourDefinitionSingleElementEditorModel.InitializeMinAndMax(false);
		}

		public void QuickInitializeMinAndMax()
		{
			ContourDefinitionSingleElementEditorModel.InitializeMinAndMax(true);
		}

		/// <summary>
		/// Delegate for initializing fields, passed on to the single element editor model.
		/// </summary>
		public InitializeFieldsDelegate InitializeFieldsDelegate
		{
			get
			{
				return m_FieldsInitializing;
			}
			set
			{
				m_FieldsInitializing = value;
			}
		}

		/// <summary>
		/// List of fields passed on to the single element editor model.
		/// </summary>
		public InitializeFieldsList InitializeFieldsList
		{
			get
			{
				return m_initializeFieldsList;
			}
			set
			{
				m_initializeFieldsList = value;
			}
		}

		/// <summary>
		/// ContourDefinition associated for editing.
		/// </summary>
		public ContourDefinition ContourDefinition
		{
			get
			{
				return m_contourDefinition;
			}
		}

		/// <summary>
		/// Owner window object.
		/// </summary>
		public object OwnerWindow
		{
			get
			{
				return ApplicationModel.UserInterface.OwnerWindow;
			}
		}

		public ContourDefinitionSingleElementEditorModel ContourDefinitionSingleElementEditorModel
		{
			get
			{
				if (m_contourDefinitionSingleElementEditorModel == null)
				{
					// The delegate and field list are captured only when this model is first
					// created, so InitializeFieldsDelegate and InitializeFieldsList must be set
					// before the first read; setting them later does not reach the existing model.
					m_contourDefinitionSingleElementEditorModel = 
						new ContourDefinitionSingleElementEditorModel(ContourDefinition, 
																	   DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
																	   (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet, 
																	   InitializeFieldsDelegate,
																	   InitializeFieldsList);
				}

				return m_contourDefinitionSingleElementEditorModel;
			}
		}

        public Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionUserControlModel QuickAttributeSelectionUserControlModel
        {
            get
            {
                if (m_QuickAttributeSelectionUserControlModel == null)
                {
                    // The application model is cast to IDomainApplicationModel, which throws if it
                    // does not implement that interface.
                    m_QuickAttributeSelectionUserControlModel = new Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionUserControlModel((IDomainApplicationModel)ApplicationModel, ContourDefinitionSingleElementEditorModel.ContourFields);
                    // Maps each field Id to its position in ContourFields; for fields with Ids 7
                    // and 3 in that order the map holds 7 to 0 and 3 to 1, and a repeated Id keeps
                    // the index of its last occurrence because the indexer overwrites.
                    m_FieldIdToFieldIndexMap = new System.Collections.Hashtable();
                    int fieldIndex = 0;
                    foreach (IField @field in ContourDefinitionSingleElementEditorModel.ContourFields)
                    {
                        m_FieldIdToFieldIndexMap[@field.Id] = fieldIndex++;
                    }
                }

                return m_QuickAttributeSelectionUserControlModel;
            }
        }

        /// <summary>
        /// Null until QuickAttributeSelectionUserControlModel has been read once.
        /// </summary>
        public System.Collections.IDictionary FieldIdToFieldIndexMap
        {
            get
            {
                return m_FieldIdToFieldIndexMap;
            }
        }

		public ContourDefinitionColorRangeTableEditorModel ContourDefinitionColorRangeTableEditorModel
		{
			get
			{
				if (m_contourDefinitionColorRangeTableEditorModel == null)
				{
					// Built over the definition's own ColorRangeManager, so edits in the table
					// change the definition directly and fall under the same memento.
					m_contourDefinitionColorRangeTableEditorModel = 
						new ContourDefinitionColorRangeTableEditorModel(ContourDefinition.ColorRangeManager,
																	   DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
				}

				return m_contourDefinitionColorRangeTableEditorModel;
			}
		}

		public bool DoesPlatformSupportContourPreview
		{
			get
			{
				// The application model must implement IMappingApplicationModel; otherwise the
				// as-cast gives null and this throws.
				return (DomainApplicationModel as IMappingApplicationModel).FeatureManager.HasSupportForContourPreview;
			}
		}
	}
}
