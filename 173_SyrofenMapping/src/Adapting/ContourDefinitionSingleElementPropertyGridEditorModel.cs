using System.Collections;
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Mapping.Adapting
{
	/// <summary>
	/// The contour definition selected in the contour list, as the property grid shows it: every
	/// field of the single element editor model.
	/// </summary>
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
	public class ContourDefinitionSingleElementPropertyGridEditorModel : ContourDefinitionSingleElementEditorModel, IPropertyGridEditorModel
	{
		public ContourDefinitionSingleElementPropertyGridEditorModel(object element, NumericPresentationManager npm, IDomainDataSet domainDataSet,
			InitializeFieldsDelegate fieldsInitializingDelegate, InitializeFieldsList initializeFieldsList)
			: base(element, npm, domainDataSet, fieldsInitializingDelegate, initializeFieldsList)
		{
		}

		public IList FilteredFieldDefinitions()
		{
			return new ArrayList(FieldDefinitions);
		}

		/// <summary>
		/// The model holds one contour definition object, not an element id, so there is nothing to
		/// move to.
		/// </summary>
		public void UpdateElementID(int id)
		{
		}
	}
}
