/*
 * Shows the same totalizing flow meter fields in a property grid, with every field read-only. It
 * leaves out the selected-elements collection, which the base adds first. Element id updates are
 * ignored.
 */
using System.Collections;
using System.ComponentModel;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Water.Forms.EditorModel.Components.Curves;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
	[TypeConverterAttribute(typeof(ElementEditorModelTypeConverter))]
	public class TotalizingFlowMeterSingleElementPropertyGridEditorModel : TotalizingFlowMeterSingleElementEditorModel, IPropertyGridEditorModel
	{
		#region Constructors (1) 

		public TotalizingFlowMeterSingleElementPropertyGridEditorModel(object element, NumericPresentationManager npm, IScenarioManager scenarioManager)
			:base(element, npm, scenarioManager)
		{
		}

		#endregion Constructors 

		#region Methods (3) 

		// Public Methods (2) 

		public void UpdateElementID( int id )
		{
			// no op;
		}
		

		public IList FilteredFieldDefinitions()
		{
			// The list is copied so that dropping index 0, the selected-elements collection,
			// leaves the model's own list intact.
			IList list = new ArrayList(FieldDefinitions);

			// Selected elements collection not on property grid
			list.RemoveAt(0);

			return list;
		}
		

		// Protected Methods (1)

		protected override void InitializeFieldDefinitions()
		{
			// The base builds the definitions first; each one that is a FieldDefinition or
			// FieldDefinitionBase is then set read-only, and any other kind is left unchanged.
			base.InitializeFieldDefinitions();

			for (int i = 0; i < FieldDefinitions.Count; i++)
			{
				if (FieldDefinitions[i] is FieldDefinition)
					((FieldDefinition)FieldDefinitions[i]).ReadOnly = true;
				else if (FieldDefinitions[i] is FieldDefinitionBase)
					((FieldDefinitionBase)FieldDefinitions[i]).ReadOnly = true;
			}
		}
		
		#endregion Methods 
	}
}
