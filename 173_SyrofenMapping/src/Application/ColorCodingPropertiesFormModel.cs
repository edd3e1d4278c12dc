/*
 * Wraps a color coding definition editor model supplied by the caller. The form takes its name
 * from that editor model and disposes it in its own Dispose. The form exposes the editor's color
 * mapping manager and builds a quick attribute selection model on first use. It also reads and
 * writes the field-filtering user option, answers platform queries, and stores an optional
 * validation callback that takes this model and an int.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Framework.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Application
{
	public class ColorCodingPropertiesFormModel: SyrofenFormModel
	{
		ElementSymbologyColorCodingDefinitionEditorModel m_ElementSymbologyColorCodingDefinitionEditorModel;
		QuickAttributeSelectionUserControlModel m_QuickAttributeSelectionUserControlModel;

		/// <summary>
		/// Chains to the full constructor with no validation callback.
		/// </summary>
		public ColorCodingPropertiesFormModel(IApplicationModel aApplicationModel, ElementSymbologyColorCodingDefinitionEditorModel aEditorModel, int domainElementType) : this(aApplicationModel, aEditorModel, domainElementType, null) { }

		/// <summary>
		/// Defaults to true until a caller sets it.
		/// </summary>
		public bool IncludeUndefined { get; set; } = true;

		/// <summary>
		/// The base name is read from aEditorModel.Name, so a null editor model throws before any
		/// field is set.
		/// </summary>
		public ColorCodingPropertiesFormModel(IApplicationModel aApplicationModel, ElementSymbologyColorCodingDefinitionEditorModel aEditorModel, 
			int domainElementType, Func<ColorCodingPropertiesFormModel, int, bool> validateFunction = null) : base(aEditorModel.Name, aApplicationModel)
		{
			ValidationFunction = validateFunction;
			m_ElementSymbologyColorCodingDefinitionEditorModel = aEditorModel;
			m_DomainElementType = domainElementType;
		}

		public override void Dispose()
		{
			if (m_ElementSymbologyColorCodingDefinitionEditorModel != null)
			{
				m_ElementSymbologyColorCodingDefinitionEditorModel.Dispose();
			}
			
			base.Dispose();
		}

        public bool SupportsFieldFiltering()
        {
            // The current project must implement IDomainProject; otherwise the as-cast yields null
            // and reading DomainDataSet throws.
            return FlexTableLibrary.SupportsFieldFiltering((DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet);
        }

        public bool IsArcGISPlatform
        {
            get
            {
                // While a test unit is running this returns false without touching the feature
                // manager.
                if (TestUnitPermission.IsTestUnitRunning())
                {
                    return false;
                }

                // True only when both hold: the feature manager reports the ArcGIS platform and
                // the process runs as 64-bit.
                return (DomainApplicationModel as IMappingApplicationModel).FeatureManager.PlatformType == Syrofen.Framework.Support.PlatformType.ArcGIS
                                                                                  && ProcessLibrary.IsRunningAs64Bit;
            }
        }

        /// <summary>
        /// Stays null when the short constructor is used, so callers must check before invoking it.
        /// </summary>
        public Func<ColorCodingPropertiesFormModel, int, bool> ValidationFunction { get; }

        public ColorMappingManager ColorMappingManager
        {
			get
			{
				return ElementSymbologyColorCodingDefinitionEditorModel.ColorMappingManager;
			}
		}

		public ElementSymbologyColorCodingDefinitionEditorModel ElementSymbologyColorCodingDefinitionEditorModel
		{
			get
			{
				return m_ElementSymbologyColorCodingDefinitionEditorModel;
			}
		}

		public QuickAttributeSelectionUserControlModel QuickAttributeSelectionUserControlModel
		{
			get
			{
				if (m_QuickAttributeSelectionUserControlModel == null)
				{
					// The editor model's solver filter is switched off while its field collection
					// is read, so the quick selection list is built with that filter off; the
					// saved value is put back afterwards.
					bool fieldFilter = m_ElementSymbologyColorCodingDefinitionEditorModel.FilterFieldsByActiveSolver;
					m_ElementSymbologyColorCodingDefinitionEditorModel.FilterFieldsByActiveSolver = false;
					try
					{
						m_QuickAttributeSelectionUserControlModel = new QuickAttributeSelectionUserControlModel(DomainApplicationModel, m_ElementSymbologyColorCodingDefinitionEditorModel.AvailableFieldCollection, true);
					}
					finally
					{
						// Restoring in finally keeps the editor model's flag unchanged even if
						// building the quick selection model throws.
						m_ElementSymbologyColorCodingDefinitionEditorModel.FilterFieldsByActiveSolver = fieldFilter;
					}
				}

				return m_QuickAttributeSelectionUserControlModel;
			}
		}

		/// <summary>
		/// Unlike the editor model's own flag used above, this reads and writes the
		/// application-wide user option.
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

		private int m_DomainElementType;
	}
}
