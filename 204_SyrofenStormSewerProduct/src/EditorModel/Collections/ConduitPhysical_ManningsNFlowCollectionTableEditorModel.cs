/*
 * Configures a two-column table editor for a conduit's roughness-versus-flow curve, pairing a flow
 * value with a Manning's n value in each row. Field definitions are built first, and column
 * definitions then look them up by name, so the names used in both methods must match. The
 * Manning's n field carries an extra edit command. That command opens the engineering library so
 * the user can pick a material, and it copies that material's Manning's coefficient into the
 * field's binding value.
 */
#region Using directives

using System.Data;

using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Adapting;

#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
	//======================================================================
	public class ConduitPhysical_ManningsNFlowCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
	{
        public ConduitPhysical_ManningsNFlowCollectionTableEditorModel(ICollectionFieldListManager aicflm,
            string stringName, Syrofen.Framework.Manager.NumericPresentationManager anpm, CollectionEventArgs arguments)
			: base(aicflm, stringName, anpm, arguments)
		{
		}

		protected override void InitializeFieldDefinitions()
		{
            // Both fields are unitized and take their display formatting from the shared numeric
            // presentation manager. Each formatter is looked up by standard formatter name:
            // roughness here, flow below.
            AddNewDomainFieldDefinition("RoughnessFlowCurve_ManningsN", FieldDefinitionType.UnitizedDomainFieldDefinition,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness)]);

            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(
                Syrofen.Support.Support.TextManager.Current["SelectManningsN"],
                new SimpleCommand(new CommandDelegate(SelectManningsN))
                ));

            AddNewDomainFieldDefinition("RoughnessFlowCurve_Flow", FieldDefinitionType.UnitizedDomainFieldDefinition,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]);
			
		}

		protected override void InitializeColumnDefinitions()
		{
            // Flow is shown first even though Manning's n is defined first, because column order
            // comes from this list, not from field definition order.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("RoughnessFlowCurve_Flow"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("RoughnessFlowCurve_ManningsN"), 20));
		}

		private void SelectManningsN()
		{
			// The library form opens on the material library and is limited to material element
			// nodes, so the selection can be treated as an engineering reference below.
			EngineeringLibrariesForm manningForm = new StormSewerEngineeringLibrariesForm(CollectionArguments.ApplicationModel, true,
                "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.EngineeringMaterialElementElement }, false);

			manningForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			FormLibrary.ShowDialog(manningForm, CollectionArguments.ApplicationModel.UserInterface.OwnerWindow, false);
			// Nothing is written when the dialog is cancelled or closed without a selection.
			if(manningForm.DialogResult == System.Windows.Forms.DialogResult.OK && manningForm.SelectedEngineeringElement != null)
			{
                IEngineeringReference engineeringReference = (IEngineeringReference)manningForm.SelectedEngineeringElement;
                IBindingFieldDefinition bindingFieldDefinition = BindingFieldDefinitionNamed("RoughnessFlowCurve_ManningsN");
                IField manningsFieldFromLibrary = engineeringReference.EngineeringReferenceField("MaterialLibraryManningsCoefficient");
                // The coefficient is read from the library's own field for the selected element's
                // id. It is then assigned through the binding definition of the Manning's n field.
                bindingFieldDefinition.Value = manningsFieldFromLibrary.GetValue(engineeringReference.Id); 
			}
			// The form is disposed after the dialog whether or not a value was chosen.
			manningForm.Dispose();
		}
	}
}
