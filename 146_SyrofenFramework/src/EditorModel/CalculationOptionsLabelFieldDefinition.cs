/*
 * Read-only label column for a CalculationOptionsManagerListViewModel. GetValueAt takes the
 * element at the given row of the editor model's Elements and returns its Label as
 * ICalculationOptions. Every position is read-only, SetValueAt ignores the value, and ValidateAt
 * accepts anything by returning null. The column heading comes from TextManager under the
 * lower-cased name "calculationoptionslabel".
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
	public class CalculationOptionsLabelFieldDefinition : IPositioningFieldDefinition
	{
		private CalculationOptionsManagerListViewModel editormodel;

		public CalculationOptionsLabelFieldDefinition(CalculationOptionsManagerListViewModel editormodel)
		{
			this.editormodel = editormodel;
		}

		private CalculationOptionsManagerListViewModel EditorModel
		{
			get
			{
				return editormodel;
			}
		}
		#region IPositioningFieldDefinition Members

		public string ValidateAt(int aiPosition, object aobject)
		{
			return null;
		}

		public void SetValueAt(int aiPosition, object aobject)
		{
			return;
		}

		public bool GetReadOnlyAt(int aiPosition)
		{
			return true;
		}

		public object GetValueAt(int aiPosition)
		{
			// Positions outside 0 to Count-1, such as -1 or Count, give null instead of throwing.
			// An element that is not ICalculationOptions makes the cast throw.
			if(aiPosition>-1 && aiPosition<(EditorModel.Elements.Count))
			{
				return ((ICalculationOptions)EditorModel.Elements[aiPosition]).Label;
			}
			else
				return null;
		}
		#endregion

		#region IFieldDefinitionEx Members

		public string Notes
		{
			get
			{
				return null;
			}
		}

		public CommandItemCollection ExtraEditCommands
		{
			get
			{
				return new CommandItemCollection();
			}
		}

		public object DefaultValue
		{
			get
			{
				return null;
			}
		}

		public FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Text;
			}
		}

		public string Category
		{
			get
			{
				return null;
			}
		}

		public IChoiceFieldDefinition AsChoiceFieldDefinition()
		{
			return null;
		}
		#endregion

		#region IFieldDefinition Members

		public string Label
		{
			get
			{
				return TextManager.Current[Name.ToLowerInvariant()];
			}
		}

		public string Name
		{
			get
			{
				return "CalculationOptionsLabel";
			}
		}

		#endregion
	}
}
