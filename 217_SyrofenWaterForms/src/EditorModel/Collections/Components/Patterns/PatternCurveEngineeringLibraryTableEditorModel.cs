/*
 * A pattern curve table editor that lets the base class build its field definitions and then calls
 * SetSupportsSetValues(false) on every one of them. Because of the cast, each definition has to be
 * a DomainFieldDefinition.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns
{
	#region PatternCurveEngineeringLibraryTableEditorModel class

	public class PatternCurveEngineeringLibraryTableEditorModel : PatternCurveTableEditorModel
    {
		public PatternCurveEngineeringLibraryTableEditorModel(ICollectionFieldListManager aicflm, string stringName, Syrofen.Framework.Manager.NumericPresentationManager anpm) : base(aicflm, stringName, anpm) {}

		#region Overrides
		protected override void InitializeFieldDefinitions()
		{
			base.InitializeFieldDefinitions();

			for (int i = 0; i < FieldDefinitions.Count; i++) 
			{
				((DomainFieldDefinition)FieldDefinitions[i]).SetSupportsSetValues(false);
			}
		}
		#endregion
	}
	#endregion

}
