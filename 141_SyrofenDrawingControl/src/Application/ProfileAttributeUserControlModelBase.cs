/*
 * Abstract profile user control model whose list shows profile attribute elements; subclasses
 * supply the form model used to view one attribute element.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.Control.Application
{
	public abstract class ProfileAttributeUserControlModelBase : ProfileUserControlModel
	{

        public abstract ProfileAttributeViewerFormModelBase NewProfileAttributeViewerFormModel(ProfileAttributeElement aelement);

		/// <summary>
		/// Replaces the inherited list model with a ProfileAttributeListViewEditorModel, the type
		/// the inherited ProfileWaypointsCollection casts to. Fields resolve through the inherited
		/// GetField, which yields null when there is no data set.
		/// </summary>
		protected override IListViewEditorModel NewProfileListViewEditorModel()
        {
            return new ProfileAttributeListViewEditorModel(new FieldDelegate(GetField), null, null,
                this.DomainApplicationModel.ModelingElementEventChannel, null,
                DomainApplicationModel.ProjectManager, DomainApplicationModel,FeatureManager);
		}

        public ProfileAttributeUserControlModelBase(IParentFormUIModel parentFormUIModel)
            : base(parentFormUIModel)
        {
        }

	}


}
