/*
 * Holds a text-primitive properties element and a flag saying whether its text may be edited, for
 * use by an editor form. The editor model built from them is created on the first read of
 * EditorModel through the overridable NewEditorModel. It is disposed and dropped in Dispose before
 * the base class is disposed.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.EditorModel;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Application
{
	public class CanvasTextPrimitivePropertiesElementEditorFormModel : SyrofenFormModel
	{
		public CanvasTextPrimitivePropertiesElementEditorFormModel(IApplicationModel applicationModel,
			CanvasTextPrimitivePropertiesElement element, bool isTextEditable) :
				base("CanvasTextPrimitivePropertiesElementEditorFormModel", applicationModel)
		{
			m_element				= element;
			m_isTextEditable    = isTextEditable;
		}

		public CanvasTextPrimitivePropertiesElement Element
		{
			get
			{
				return m_element;
			}
		}

		public CanvasTextPrimitivePropertiesElementEditorModel EditorModel
		{
			get
			{
				// The model is cached after the first read, so an override of NewEditorModel takes
				// effect only if it runs before anything reads EditorModel.
				if (m_editorModel == null)
					m_editorModel	= NewEditorModel();
				return m_editorModel;
			}
		}

		public bool IsTextEditable
		{
			get
			{
				return m_isTextEditable;
			}
		}
		public override string HelpId
		{
			get
			{
				return "50011";
			}
		}
		
		public override void Dispose()
		{
			if (m_editorModel != null)
				m_editorModel.Dispose();
			// Clearing the field means a read after Dispose builds a new model instead of
			// returning the disposed one.
			m_editorModel = null;
			base.Dispose();
		}

		/// <summary>
		/// This method exists to enable for proper inheritance.
		/// </summary>
		protected virtual CanvasTextPrimitivePropertiesElementEditorModel NewEditorModel()
		{
			// The model gets the base class's current numeric presentation manager along with the
			// same element and editability flag this form model holds.
			return new CanvasTextPrimitivePropertiesElementEditorModel(
				base.CurrentNumericPresentationManager, Element, IsTextEditable);
		}
		#region Private Fields

		CanvasTextPrimitivePropertiesElement             m_element;
		CanvasTextPrimitivePropertiesElementEditorModel    m_editorModel;

		bool m_isTextEditable;
		#endregion
	}
}
