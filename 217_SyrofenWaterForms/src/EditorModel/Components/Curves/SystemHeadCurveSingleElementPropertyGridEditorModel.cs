using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.EditorModel.Components.Curves;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
	/// <summary>
	/// Provides an editor model for the isKindOf SystemHeadCurveGraphGenerator Element for the Property Grid.
	/// </summary>
	[TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
	public class SystemHeadCurveSingleElementPropertyGridEditorModel : SystemHeadCurveSingleElementEditorModel, IPropertyGridEditorModel
	{
		public SystemHeadCurveSingleElementPropertyGridEditorModel(NumericPresentationManager npm, object element, IDomainDataSet domainDataSet, Syrofen.Framework.Application.IProject project)
			: base(npm, element, domainDataSet, project)
		{
		}

		public void UpdateElementID(int id)
		{
			//not used here
		}

		/// <summary>
		/// Sets every field definition to read-only in place and returns the same list, so the
		/// change stays for the life of this model.
		/// </summary>
		public System.Collections.IList FilteredFieldDefinitions()
		{
			//all properties are readonly (the same as model results)
			for(int index = 0; index < this.FieldDefinitions.Count; index++)
			{
				((FieldDefinition)this.FieldDefinitions[index]).ReadOnly = true;
			}
			return this.FieldDefinitions;
	}
	}
}
