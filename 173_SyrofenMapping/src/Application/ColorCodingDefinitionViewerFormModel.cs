/*
 * Backs a read-only viewer for one color coding definition. The constructor builds a single
 * element manager from the definition's ID and options, the caller's colors, multipliers, values,
 * operator, count and above-range flag, and the legend column widths read from the definition. The
 * table editor model is built from that manager only when ColorCodingDefinitionViewrTableModel is
 * first read. Dispose releases the table model and clears its field, so reading the property
 * afterwards would build a new one.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.Mapping.Application
{
	public class ColorCodingDefinitionViewerFormModel : SyrofenFormModel
	{
		ElementSymbologyColorCodingDefinition m_colorCodingDefinition;
		string m_stringTitle;
		string m_stringDescription;
		ColorCodingDefinitionViewerTableEditorModel m_tableModelColorCodingDefinitionViewer;
		ColorCodingDefinitionViewerElementManager m_ColorCodingViewrManager;

		public ColorCodingDefinitionViewerFormModel(IApplicationModel aapplicationModel, ElementSymbologyColorCodingDefinition colorCodingDefinition, string title, string description,
			DrawingColor[] colors, double[] multipliers, string[] values, string inRangeOperator, int count, bool hasAboveRange) 
			: base("ColorCodingDefinitionViewerFormModel", aapplicationModel)
		{
			m_stringTitle = title;
			m_stringDescription = description;
			m_colorCodingDefinition = colorCodingDefinition;
			// The legend widths are read through the ColorCodingDefinition property, which returns
			// the field assigned just above, so that assignment has to come first; a null
			// colorCodingDefinition throws here on reading ID.
			m_ColorCodingViewrManager = new ColorCodingDefinitionViewerElementManager(colorCodingDefinition.ID, title, description, colors, multipliers, values,
				inRangeOperator, count, hasAboveRange, colorCodingDefinition.ColorCodingOptions, ColorCodingDefinition.LegendColorColumnWidth, ColorCodingDefinition.LegendOperatorColumnWidth,
				ColorCodingDefinition.LegendValueColumnWidth, ColorCodingDefinition.LegendSizeColumnWidth);
		}

		public override void Dispose()
		{
			if (m_tableModelColorCodingDefinitionViewer != null)
			{
				m_tableModelColorCodingDefinitionViewer.Dispose();
			}

			// Clearing the field after disposing means a later read of the table model property
			// builds a fresh instance instead of returning a disposed one.
			m_tableModelColorCodingDefinitionViewer = null;

			base.Dispose();
		}

		public void SaveColumnWidths()
		{
			// Reading the property creates the table model if none exists yet, so saving widths
			// before the table was ever shown still builds it.
			ColorCodingDefinitionViewrTableModel.SaveColumnWidths(ColorCodingDefinition);
		}

		public ElementSymbologyColorCodingDefinition ColorCodingDefinition
		{
			get
			{
				return m_colorCodingDefinition;
			}
		}

		public object OwnerWindow
		{
			get
			{
				return ApplicationModel.UserInterface.OwnerWindow;
			}
		}

		/// <summary>
		/// The model is created on first read and reused for every later read until Dispose clears
		/// it.
		/// </summary>
		public ColorCodingDefinitionViewerTableEditorModel ColorCodingDefinitionViewrTableModel
		{
			get
			{
				if (m_tableModelColorCodingDefinitionViewer == null)
				{
					m_tableModelColorCodingDefinitionViewer = new ColorCodingDefinitionViewerTableEditorModel(ColorCodingViewerManager);
				}

				return m_tableModelColorCodingDefinitionViewer;
			}
		}

		public string Title
		{
			get
			{
				return m_stringTitle;
			}
		}

		public string Description
		{
			get
			{
				return m_stringDescription;
			}
		}

		ColorCodingDefinitionViewerElementManager ColorCodingViewerManager
		{
			get
			{
				return m_ColorCodingViewrManager;
			}
		}
	}
}
