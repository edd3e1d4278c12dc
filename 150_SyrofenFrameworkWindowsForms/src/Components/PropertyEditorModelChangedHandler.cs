/*
 * Carries a changed element editor model to handlers of the PropertyEditorModelChangedHandler
 * delegate; the constructor sets the model once and EditorModel only reads it.
 */
using System;

using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Windows.Forms.Components
{
	public delegate void PropertyEditorModelChangedHandler(object sender, PropertyEditorModelChangedArgs e);

	/// <summary>
	/// The editor model that the property grid shows now.
	/// </summary>
	public class PropertyEditorModelChangedArgs : EventArgs
	{
		/// <summary>
		/// Readonly, so every handler of one event sees the same model.
		/// </summary>
		private readonly IElementEditorModel m_editorModel;

		public PropertyEditorModelChangedArgs(IElementEditorModel aeditorModel)
		{
			m_editorModel = aeditorModel;
		}

		public IElementEditorModel EditorModel
		{
			get { return m_editorModel; }
		}
	}
}
