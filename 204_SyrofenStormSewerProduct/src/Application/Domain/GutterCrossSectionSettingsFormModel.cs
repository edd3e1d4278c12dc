/*
 * Settings form model for gutter cross sections, built on the batch-run form model from its base
 * class. The constructor passes null for the base's third argument and keeps the given project in
 * a field. The CurrentProject override returns that project to the base. Label reads a localized
 * string and HelpId returns a fixed identifier.
 */
using TextManager = Syrofen.Support.Support.TextManager;
namespace Syrofen.StormSewerProduct.Application.Domain
{
    using Support.EditorModel.Components.DTM;
    using Components.DTM;
    using Support.Tools;
    using Mapping.Support;
    using Framework.Application;

    public class GutterCrossSectionSettingsFormModel : DTMDeriveGutterCrossSectionBatchRunFormModel
    {

        private IDomainProject _project;

        //*****************************************************************************
        /// <summary>
        /// Initializes a new instance of the GutterCrossSectionSettingsFormModel class.
        /// </summary>
        //*****************************************************************************
        public GutterCrossSectionSettingsFormModel(IApplicationModel applicationModel, DTMSettingElementManager dtmSettingMan, IFeatureManager featureManager, IDomainProject currentProject)
            : base(applicationModel, dtmSettingMan, null, featureManager)
        {
        _project = currentProject;
        }

 
		public override string Label
		{
			get { return TextManager.Current["GutterSections.Options"]; }
		}

		public override string HelpId
		{
			get { return "81770"; }
		}

        #region Protected properties

        protected override IDomainProject CurrentProject
        {
            get { return _project; }
        }

        #endregion
    }
}
