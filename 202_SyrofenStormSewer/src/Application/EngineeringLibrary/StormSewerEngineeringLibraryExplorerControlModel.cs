/*
 * Chooses and builds the editor model for an engineering library entry selected in the explorer,
 * based on the library's type name string. Each handled name gets a new editor built from the same
 * shared parts: the library, a numeric presentation manager, the engineering libraries event
 * channel, the current project's undo manager and the reference id. Any name not listed here is
 * passed on to the base class.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.StormSewer.EditorModel.EngineeringLibrary;
using Syrofen.StormSewer.EditorModel.EngineeringLibrary.Rainfall;
using Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Application.EngineeringLibraries;
using Syrofen.StormSewer.EditorModel.Components.EngineeringLibraries.Hydraulics;

namespace Syrofen.StormSewer.Application.EngineeringLibrary
{
	/// <summary>
	/// Adds storm sewer library types to the shared water library explorer model by overriding only
	/// the editor factory.
	/// </summary>
	public class StormSewerEngineeringLibraryExplorerControlModel : WaterEngineeringLibraryExplorerControlModel
	{
		/// <summary>
		/// Passes its arguments unchanged to the base constructor, with null as the base's fourth
		/// argument, and does no setup of its own.
		/// </summary>
		public StormSewerEngineeringLibraryExplorerControlModel(EngineeringLibraryExplorerTreeEditorModel treeEditorModel, IApplicationModel application, SupportElementEventChannel engineeringLibrariesEventChannel) : base(treeEditorModel, application, engineeringLibrariesEventChannel, null) { }

		/// <summary>
		/// Builds a new editor on every call and keeps no cache. Each listed case reads
		/// AppModel.ProjectManager.CurrentProject when it runs, so a project must be current
		/// whenever a handled type name arrives.
		/// </summary>
		public override IElementEditorModel NewElementEditorModel(IEngineeringReference aReference, bool isPropertiesReadOnly)
		{
			IElementEditorModel editorModelRet;

			// A C# string switch compares exact, case-sensitive values. A name that differs only
			// in letter case, such as "inletlibrary", matches no case and goes to the default
			// branch.
			switch (aReference.EngineeringLibrary.EngineeringLibraryTypeName)
			{
				
				case "InletLibrary":
					// Unlike the other branches, this one reaches the project manager by casting
					// AppModel to IProjectApplicationModel. The cast throws InvalidCastException
					// if AppModel does not implement that interface.
					editorModelRet = new InletEngineeringPropertyGridEditorModel(aReference.EngineeringLibrary, ((IProjectApplicationModel)AppModel).ProjectManager.CurrentProject.NumericPresentationManager, EngineeringLibrariesEventChannel, ((IProjectApplicationModel)AppModel).ProjectManager.CurrentProject.UndoManager,
						(IDomainProject)AppModel.ProjectManager.CurrentProject, AppModel, aReference.Id, isPropertiesReadOnly);
					break;
				case "VortexValveLibrary":
					// Editors built with a leading name string and an integer get the negated
					// flag, !isPropertiesReadOnly, which makes it an "editable" flag. For example,
					// when isPropertiesReadOnly is true they receive false. These editors also
					// take CurrentNumericPresentationManager and DomainApplicationModel, not the
					// project's manager and AppModel.
					editorModelRet = new VortexValveEngineeringLibraryEditorModel("VortexValveLibrary", 0, aReference.EngineeringLibrary, CurrentNumericPresentationManager,
						EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager, DomainApplicationModel, aReference.Id, !isPropertiesReadOnly);
					break;
				case "CatalogConduitLibrary":
					// The property-grid editors take isPropertiesReadOnly unchanged as their last
					// argument, and the current project cast to IDomainProject.
					editorModelRet = new CatalogConduitEngineeringPropertyGridEditorModel(aReference.EngineeringLibrary, AppModel.ProjectManager.CurrentProject.NumericPresentationManager, EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager,
						(IDomainProject)AppModel.ProjectManager.CurrentProject, AppModel, aReference.Id, isPropertiesReadOnly);
					break;
				
				case "StormEventGroupLibrary":
					// Here the reference id comes first, not near the end as in
					// CatalogConduitEngineeringPropertyGridEditorModel above, so the position of
					// the id differs between editor types.
					editorModelRet = new StormEventGroupLibraryPropertyGridEditorModel(aReference.Id, aReference.EngineeringLibrary, AppModel.ProjectManager.CurrentProject.NumericPresentationManager, EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager,
						(IDomainProject)AppModel.ProjectManager.CurrentProject, AppModel, isPropertiesReadOnly);
					break;
				// The two type names share one editor, so entries of either name open the same
				// kind of editor.
				case "StormEventLibrary":
				case "StormEvent":
					// Of the editors that take a leading name and an integer, this one passes 10
					// where most pass 0.
					editorModelRet = new StormEventEngineeringLibraryElementEditorModel("StormEventEngineeringLibraryElementEditorModel", 10, aReference.EngineeringLibrary, CurrentNumericPresentationManager,
						EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager, DomainApplicationModel, aReference.Id, !isPropertiesReadOnly);
					break;
				// Both the single-curve name and the dictionary name open the same dictionary
				// editor.
				case "DimensionlessRainfallCurve":
				case "DimensionlessRainfallCurveDictionary":
					editorModelRet = new RainfallDictionaryEngineeringLibraryElementEditorModel("DimensionlessRainfallCurve", 0,
						aReference.EngineeringLibrary, CurrentNumericPresentationManager, EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager,
						DomainApplicationModel, aReference.Id, !isPropertiesReadOnly);
					break;
				
				case "FlowHeadlossCurveLibrary":
					editorModelRet = new FlowHeadlossLibraryPropertyGridEditorModel(aReference.Id, aReference.EngineeringLibrary, AppModel.ProjectManager.CurrentProject.NumericPresentationManager,
						EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager, (IDomainProject)AppModel.ProjectManager.CurrentProject, AppModel, isPropertiesReadOnly);
					break;
				
				case "LiquidLibrary":
					editorModelRet = new LiquidReferencePropertyEditorModel(aReference.Id, aReference.EngineeringLibrary, AppModel.ProjectManager.CurrentProject.NumericPresentationManager,
						EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager, (IDomainProject)AppModel.ProjectManager.CurrentProject, AppModel, isPropertiesReadOnly);
					break;

				case "MinorLossDictionary":
					// This editor gets the project and the id but not AppModel, and it passes 101
					// as its integer argument.
					editorModelRet = new MinorLossReferencePropertyEditorModel("MinorLossReferencePropertyEditorModel", 101, aReference.EngineeringLibrary, AppModel.ProjectManager.CurrentProject.NumericPresentationManager,
						EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager, (IDomainProject)AppModel.ProjectManager.CurrentProject, aReference.Id, isPropertiesReadOnly);
					break;
				
				case "ExtremeFlowFactorLibrary":
					editorModelRet = new ExtremeFlowFactorEngineeringPropertyGridEditorModel(aReference.EngineeringLibrary, AppModel.ProjectManager.CurrentProject.NumericPresentationManager, EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager,
						(IDomainProject)AppModel.ProjectManager.CurrentProject, AppModel, aReference.Id, isPropertiesReadOnly);
					break;
		
				case "UnitSanitaryLoadLibrary":
					editorModelRet = new UnitSanitaryLoadLibraryPropertyGridEditorModel(aReference.EngineeringLibrary, AppModel.ProjectManager.CurrentProject.NumericPresentationManager, EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager,
						(IDomainProject)AppModel.ProjectManager.CurrentProject, AppModel, aReference.Id, isPropertiesReadOnly);
					break;

				case "WeirDepthCoefficientLibrary":
					editorModelRet = new WeirDepthCoefficientEngineeringLibraryEditorModel("WeirDepthCoefficientLibrary", 0,
						aReference.EngineeringLibrary, CurrentNumericPresentationManager, EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager,
						DomainApplicationModel, aReference.Id, !isPropertiesReadOnly);
					break;

				case "WeirSubmergenceLibrary":
					editorModelRet = new WeirSubmergenceEngineeringLibraryEditorModel("WeirSubmergenceLibrary", 0, aReference.EngineeringLibrary, CurrentNumericPresentationManager,
						EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager, DomainApplicationModel, aReference.Id, !isPropertiesReadOnly);
					break;

				case "DimensionlessUnitHydrographLibrary":
					editorModelRet = new DimensionlessUnitHydrographLibraryEditorModel("DimensionlessUnitHydrographLibrary", 0,
						aReference.EngineeringLibrary, CurrentNumericPresentationManager, EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager,
						DomainApplicationModel, aReference.Id, !isPropertiesReadOnly);
					break;


				case "CulvertInletDictionary":
					// In the two culvert editors the reference id comes before
					// DomainApplicationModel, the reverse of the other editors that take a name
					// and an integer. Reordering these arguments to match the others would be a
					// mistake.
					editorModelRet = new CulvertCoefficientEngineeringLibraryEditorModel("CulvertCoefficientEngineeringLibraryEditorModel", 0,
						aReference.EngineeringLibrary, CurrentNumericPresentationManager, EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager,
						aReference.Id, DomainApplicationModel, !isPropertiesReadOnly);
					break;

				case "CulvertInletCoefficients":
					// "CulvertInletCoefficients" opens a different editor class from
					// "CulvertInletDictionary", though both take the same argument list.
					editorModelRet = new CulvertInletCoefficientEngineeringLibraryEditorModel("CulvertInletCoefficientEngineeringLibraryEditorModel", 0,
						aReference.EngineeringLibrary, CurrentNumericPresentationManager, EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager,
						aReference.Id, DomainApplicationModel, !isPropertiesReadOnly);
					break;
				
				case "CatalogGutterLibrary":
					// This gutter editor follows the property-grid argument pattern: the flag is
					// not negated and the id comes last.
					editorModelRet = new CatalogGutterLibraryEditorModel(aReference.EngineeringLibrary, AppModel.ProjectManager.CurrentProject.NumericPresentationManager, EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager,
						(IDomainProject)AppModel.ProjectManager.CurrentProject, AppModel, aReference.Id, isPropertiesReadOnly);
					break;
				
				case "LIDControlsLibrary":
					// The id comes first here, as in the storm event group, flow headloss and
					// liquid editors.
					editorModelRet = new LIDControlsLibraryPropertyGridEditorModel(aReference.Id, aReference.EngineeringLibrary, AppModel.ProjectManager.CurrentProject.NumericPresentationManager, EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager,
						(IDomainProject)AppModel.ProjectManager.CurrentProject, AppModel, isPropertiesReadOnly);
					break;
				
				case "StorageChamberLibrary":
					// The storage chamber editor follows the name-and-integer pattern, so it
					// receives the negated read-only flag.
					editorModelRet = new StorageChamberEngineeringLibraryEditorModel("StorageChamberLibrary", 0, 
						aReference.EngineeringLibrary, CurrentNumericPresentationManager, EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager, 
						DomainApplicationModel, aReference.Id, !isPropertiesReadOnly);
					break;
				
				default:
					// Any type name not matched above, including those this class does not handle,
					// is handled by the base implementation with the same arguments.
					editorModelRet = base.NewElementEditorModel(aReference, isPropertiesReadOnly);
					break;
			}

			// Every branch assigns editorModelRet before the break, so the variable is always set
			// when it is returned.
			return editorModelRet;
		}
	}

}
