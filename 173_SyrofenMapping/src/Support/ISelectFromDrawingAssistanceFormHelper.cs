/*
 * Shows the assistance form bound to either a single pick or an extended multiple select, together
 * with the feature manager. Overloads add valid type ids, a title and prompt, extra named fields
 * with defaults, or an owner window.
 */
namespace Syrofen.Mapping.Support
{
	public interface ISelectFromDrawingAssistanceFormHelper
	{
		void ShowForm(ISinglePick singlePick, IFeatureManager featureManager);

		void ShowFormWithFind(ISinglePick singlePick, IFeatureManager featureManager, int[] validTypeIds);
				
		void ShowFormWithFind(ISinglePick singlePick, IFeatureManager featureManager, string title, string prompt, int[] validTypeIds);

		void ShowFormWithFindEx(ISinglePick singlePick, IFeatureManager featureManager, int[] validTypeIds, string title, string prompt, 
			string additionalFieldNamePrompt, string[] additionalFieldNames, object[] additionalFieldDefaults);

		void ShowForm(IMultipleSelectEx multiSelect, IFeatureManager featureManager, int[] validTypeIds, object ownerWindow);
	}
}
