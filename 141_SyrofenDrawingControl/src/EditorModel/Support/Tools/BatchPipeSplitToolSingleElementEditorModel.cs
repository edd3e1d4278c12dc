/*
 * Presents one editable Tolerance value of a plain element object as a field in an editor view.
 * The field reads and writes the element's property named Tolerance and is described as a double
 * length in feet with a default of 1.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Control.EditorModel.Support.Tools
{
	public class BatchPipeSplitToolSingleElementEditorModel : SingleElementEditorModelBase
	{

		#region Constructor
        /// <summary>
        /// Constructor for the Editor View Model for the BatchPipe Split Tool
        /// </summary>
        /// <param name="numericPresentationManager">Numeric Presentation Manager instance</param>
        /// <param name="element">Element for which the edit box is to be shown</param>
        public BatchPipeSplitToolSingleElementEditorModel(NumericPresentationManager numericPresentationManager, object element)
            : base("BatchPipeSplitToolSingleElementEditorModel", numericPresentationManager, element)
        {
        }
		#endregion Constructor

		#region Protected Overrides 
        protected override void InitializeFieldDefinitions()
        {
            // The attribute model binds the definition to the element's property named Tolerance,
            // which the field then shows and edits.
            IField toleranceField = new ObjectAttributeModel(NewToleranceAttributeDefinition(), Element, "Tolerance");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, toleranceField, toleranceField.Name));

        }
		protected override string[] ElementProperties
		{
			// Names the same single property that the Tolerance field is bound to.
			get { return new string[]{"Tolerance"}; }
		}
		#endregion Protected Overrides 

		#region Private Helpers
        /// <summary>
        /// Define the Tolerance Attribute.
        /// </summary>
        private IAttributeDefinition NewToleranceAttributeDefinition()
        {
            // Described as a double formatted with the standard length formatter in feet, with no
            // choice validation, a localized Tolerance label and a default value of 1.
            IAttributeDefinition def = new DisconnectedAttributeDefinition("Tolerance",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
                Unit.Feet,
                ChoiceValidaterFactory.Current.None(),
                "Tolerance",
                TextManager.Current["Tolerance"],
                null,
                1d);
            return def;
        }
		#endregion Private Helpers
	}
	
}
