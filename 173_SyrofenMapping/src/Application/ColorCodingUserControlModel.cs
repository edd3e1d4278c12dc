/*
 * Holds the feature manager, element symbology manager collection and assigned project given at
 * construction. From these it builds three child models on first access. The color coding
 * definition editor model comes from NewElementSymbologyColorCodingDefinitionEditorModel. The
 * quick attribute selection model and the color mapping model are both built from that editor
 * model, so reading either one creates the editor model first. The factory methods, the editor
 * model property and UpdatePosition are virtual so subclasses can change them. Dispose releases
 * all three child models and nulls their fields, so a later read would build new ones.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Application;

namespace Syrofen.Mapping.Application
{
	public class ColorCodingUserControlModel: SyrofenUserControlModel
	{
		ElementSymbologyColorCodingDefinitionEditorModel m_ElementSymbologyColorCodingDefinitionEditorModel;
		QuickAttributeSelectionUserControlModel m_QuickAttributeSelectionUserControlModel;
		ElementSymbologyManagerCollection m_managerElementSymbology;
		IFeatureAnnotationManager m_featureManager;
		IDomainProject m_assignedProject;
		ColorMappingUserControlModel m_userControlModelColorMapping;


		public ColorCodingUserControlModel(IApplicationModel aapplicationModel, IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection elementSymbologyManagerCollection, 
			IDomainProject assignedProject)
			: base("ColorCodingUserControlModel", aapplicationModel)
		{
			m_featureManager = featureManager;
			m_assignedProject = assignedProject;
			m_managerElementSymbology = elementSymbologyManagerCollection;
		}

		/// <summary>
		/// False when no project was assigned as well as when the assigned project is closed.
		/// </summary>
		public bool IsOpen()
		{
			return AssignedProject != null && AssignedProject.IsOpen;
		}

		/// <summary>
		/// This implementation ignores the field name and always returns -1; subclasses override it
		/// to return a real position.
		/// </summary>
		public virtual int UpdatePosition(string fieldName)
		{
			return -1;

		}

		public override void Dispose()
		{
			if (m_ElementSymbologyColorCodingDefinitionEditorModel != null)
			{
				m_ElementSymbologyColorCodingDefinitionEditorModel.Dispose();
			}

			// Nulling each field after disposal lets the lazy properties rebuild a model instead
			// of handing out a disposed one.
			m_ElementSymbologyColorCodingDefinitionEditorModel = null;

			if (m_QuickAttributeSelectionUserControlModel != null)
			{
				m_QuickAttributeSelectionUserControlModel.Dispose();
			}

			m_QuickAttributeSelectionUserControlModel = null;

			if (m_userControlModelColorMapping != null)
			{
				m_userControlModelColorMapping.Dispose();
			}

			m_userControlModelColorMapping = null;

			base.Dispose();
		}

		public ColorMappingManager ColorMappingManager
		{
			get
			{
				// Reading this creates the editor model if it does not exist yet.
				return ElementSymbologyColorCodingDefinitionEditorModel.ColorMappingManager;
			}
		}

		/// <summary>
		/// Built on first read through the virtual factory, so a subclass can supply a different
		/// editor model type.
		/// </summary>
		public virtual ElementSymbologyColorCodingDefinitionEditorModel ElementSymbologyColorCodingDefinitionEditorModel
		{
			get
			{
				if (m_ElementSymbologyColorCodingDefinitionEditorModel == null)
				{
					m_ElementSymbologyColorCodingDefinitionEditorModel = NewElementSymbologyColorCodingDefinitionEditorModel();
				}

				return m_ElementSymbologyColorCodingDefinitionEditorModel;
			}
		}

		public QuickAttributeSelectionUserControlModel QuickAttributeSelectionUserControlModel
		{
			get
			{
				if (m_QuickAttributeSelectionUserControlModel == null)
				{
					// Reads the lazy property, so the editor model is created here if it does not
					// exist yet.
					m_QuickAttributeSelectionUserControlModel = new QuickAttributeSelectionUserControlModel(DomainApplicationModel, ElementSymbologyColorCodingDefinitionEditorModel.AvailableFieldCollection, true);
				}

				return m_QuickAttributeSelectionUserControlModel;
			}
		}

		public ColorMappingUserControlModel ColorMappingUserControlModel
		{
			get
			{
				if (m_userControlModelColorMapping == null)
				{
					m_userControlModelColorMapping = NewColorMappingUserControlModel();
				}

				return m_userControlModelColorMapping;
			}
		}

		protected virtual ElementSymbologyColorCodingDefinitionEditorModel NewElementSymbologyColorCodingDefinitionEditorModel()
		{
			// The shared definition manager's Position is reset to 0 before being passed on, so
			// the new editor model always starts at the first definition, and the manager's
			// position changes as a side effect.
			ElementSymbologyColorCodingDefinitionManager.Position = 0;

			return new ElementSymbologyColorCodingDefinitionEditorModel(ElementSymbologyColorCodingDefinitionManager, "ElementSymbology", DomainApplicationModel,
				ElementSymbologyColorCodingDefinitionManager.Position, FeatureManager, ElementSymbologyManagerCollection, false);
		}

		protected virtual ColorMappingUserControlModel NewColorMappingUserControlModel()
		{
			// The lazy editor model property is passed in, so the color mapping model shares the
			// same editor instance that this control disposes.
			return new ColorMappingUserControlModel(ApplicationModel, ElementSymbologyColorCodingDefinitionEditorModel);
		}

		protected ElementSymbologyManagerCollection ElementSymbologyManagerCollection
		{
			get
			{
				return m_managerElementSymbology;
			}
		}

		protected ElementSymbologyColorCodingDefinitionManager ElementSymbologyColorCodingDefinitionManager
		{
			get
			{
				// Throws if a null manager collection was given to the constructor.
				return ElementSymbologyManagerCollection.ElementSymbologyColorCodingDefinitionManager;
			}
		}

		protected IFeatureAnnotationManager FeatureManager
		{
			get
			{
				return m_featureManager;
			}
		}

		protected IDomainProject AssignedProject
		{
			get
			{
				return m_assignedProject;
			}
		}
	}
}
