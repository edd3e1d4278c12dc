/*
 * Provides a domain field definition with an extra "edit" command that lets the user pick a
 * culvert inlet entry from the engineering libraries and copy its coefficients into the current
 * element. ExecuteImpl builds the field definition and attaches the command. When the command
 * runs, it calls SelectCoefficients, which shows a modal library browser and returns the chosen
 * reference or null. On a non-null result, nine reference fields are paired by name with nine
 * editor field definitions. Each value is read for the reference's Id and written into its target,
 * and the editor model is committed once at the end.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Forms.EngineeringLibraries;

namespace Syrofen.StormSewerProduct.Support.Actions.EditorModel.Domain
{
	/// <summary>
	/// Editor action for one domain field; DomainEditorModel and DomainField, which ExecuteImpl
	/// reads, come from the base class.
	/// </summary>
	public class SelectCulvertCoefficientsAction : CreateStandardDomainFieldDefinitionActionBase
	{
		//============================================================================================================
		/// <summary>Initializes a new instance of the <see cref="SelectCulvertCoefficientsAction" /> class.</summary>
		/// <param name="queryApplicationState">State of the query application.</param>
		//============================================================================================================
		public SelectCulvertCoefficientsAction( IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField field )
			: base( queryApplicationState, editorModel, field )
		{
		}

		#region Overrides of StormSewerActionBase

		//============================================================================================================
		/// <param name="queryApplicationState">State of the query application.</param>
		//============================================================================================================
		protected override IDomainFieldDefinition ExecuteImpl( IQueryApplicationState queryApplicationState )
		{
			IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

			// The definition starts from the field's own name and default value, and the cast
			// expects DomainField to implement IEditField.
			DomainFieldDefinition fieldDef = new DomainFieldDefinition( DomainEditorModel, DomainField, DomainField.Name, (DomainField as IEditField).DefaultValue );
			// The command body runs only when the user invokes the command, not while ExecuteImpl
			// runs, and it captures queryApplicationState for the later dialog call.
			fieldDef.ExtraEditCommands.Add( new CommandItem( TextManager.Current["edit"], new SimpleCommand(() =>
				{
					IEngineeringReference reference = SelectCoefficients( queryApplicationState );
					// A null result means the dialog was cancelled or nothing usable was chosen;
					// in that case no field is changed and nothing is committed.
					if( reference != null )
					{
						IField label = reference.EngineeringReferenceField( "Label" );
						// Load calcs...
						IUnitizedField k = reference.EngineeringReferenceField( "HmiCulvertInletK" ) as IUnitizedField;
						IUnitizedField c = reference.EngineeringReferenceField( "HmiCulvertInletC" ) as IUnitizedField;
						IUnitizedField m = reference.EngineeringReferenceField( "HmiCulvertInletM" ) as IUnitizedField;
						IUnitizedField y = reference.EngineeringReferenceField( "HmiCulvertInletY" ) as IUnitizedField;
						IUnitizedField ke = reference.EngineeringReferenceField( "HmiCulvertInletKe" ) as IUnitizedField;
						IUnitizedField kr = reference.EngineeringReferenceField( "HmiCulvertInletKr" ) as IUnitizedField;
						IUnitizedField slopeCorrection = reference.EngineeringReferenceField( "HmiCulvertInletSlopeCorrectionFactor" ) as IUnitizedField;
						IField equationForm = reference.EngineeringReferenceField( "HmiCulvertInletEquationForm" );

						// Load fields...
						DomainFieldDefinition kFd = DomainEditorModel.FieldDefinitionNamed( "CulvertK" ) as DomainFieldDefinition;
						DomainFieldDefinition cFd = DomainEditorModel.FieldDefinitionNamed( "CulvertC" ) as DomainFieldDefinition;
						DomainFieldDefinition mFd = DomainEditorModel.FieldDefinitionNamed( "CulvertM" ) as DomainFieldDefinition;
						DomainFieldDefinition yFd = DomainEditorModel.FieldDefinitionNamed( "CulvertY" ) as DomainFieldDefinition;
						DomainFieldDefinition keFd = DomainEditorModel.FieldDefinitionNamed( "CulvertKe" ) as DomainFieldDefinition;
						DomainFieldDefinition krFd = DomainEditorModel.FieldDefinitionNamed( "CulvertKr" ) as DomainFieldDefinition;
						DomainFieldDefinition labelFd = DomainEditorModel.FieldDefinitionNamed( "InletDescription" ) as DomainFieldDefinition;
						DomainFieldDefinition slopeCorrectionFd = DomainEditorModel.FieldDefinitionNamed( "CulvertSlopeCorrection" ) as DomainFieldDefinition;
						DomainFieldDefinition equationFormFd = DomainEditorModel.FieldDefinitionNamed( "CulvertEquationForm" ) as DomainFieldDefinition;

						// Each pair maps a library field (source) to an editor field definition
						// (target), and the list fixes the copy order, with the description label
						// first.
						IList<KeyValuePair<IField, DomainFieldDefinition>> keys = new List<KeyValuePair<IField, DomainFieldDefinition>>();
						keys.Add( new KeyValuePair<IField, DomainFieldDefinition>( label, labelFd ) );
						keys.Add( new KeyValuePair<IField, DomainFieldDefinition>( k, kFd ) );
						keys.Add( new KeyValuePair<IField, DomainFieldDefinition>( c, cFd ) );
						keys.Add( new KeyValuePair<IField, DomainFieldDefinition>( m, mFd ) );
						keys.Add( new KeyValuePair<IField, DomainFieldDefinition>( y, yFd ) );
						keys.Add( new KeyValuePair<IField, DomainFieldDefinition>( ke, keFd ) );
						keys.Add( new KeyValuePair<IField, DomainFieldDefinition>( kr, krFd ) );
						keys.Add( new KeyValuePair<IField, DomainFieldDefinition>( slopeCorrection, slopeCorrectionFd ) );
						keys.Add( new KeyValuePair<IField, DomainFieldDefinition>( equationForm, equationFormFd ) );

						// A library field holds values for many entries, so each one is read for
						// the selected reference's Id; for example, the CulvertK definition
						// receives that entry's HmiCulvertInletK value.
						for( int i = 0; i < keys.Count; i++ )
						{
							// Get the value for the right ID.
							object value = keys[i].Key.GetValue( reference.Id );
							keys[i].Value.Value = value;

						}

						// Explicitly commit.
						DomainEditorModel.Commit();
					}
				} ) ) );
			// The definition is returned at once, and the attached edit command can then be run
			// any number of times.
			return fieldDef;
		}

		/// <summary>
		/// Shows the engineering library browser modally and returns the chosen library object. It
		/// returns null on cancel, on no selection, or when the selection is not an
		/// IEngineeringReference.
		/// </summary>
		private IEngineeringReference SelectCoefficients( IQueryApplicationState queryApplicationState )
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

			// The browser opens on the culvert inlet dictionary and is limited to library object
			// nodes; the using block disposes the form even when the method returns from inside
			// it.
			using( StormSewerEngineeringLibrariesForm form = new StormSewerEngineeringLibrariesForm( applicationModel, true, "CulvertInletDictionary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.LibraryObject }, false ) )
			{
				// Library refresh, batch import and checkbox selection are switched off before the
				// dialog is shown.
				form.RefreshLibraries = false;
				form.SupportsBatchLibraryImport = false;
				form.UseCheckboxes = false;
				// The selection is read only after the dialog closes with OK, while the form is
				// still undisposed.
				if( FormLibrary.ShowDialog( form, applicationModel.UserInterface.OwnerWindow, false ) == DialogResult.OK )
				{
					if( form.SelectedEngineeringElement != null )
					{
						return form.SelectedEngineeringElement as IEngineeringReference;
					}
				}
			}

			return null;
		}
		#endregion



	}
}
