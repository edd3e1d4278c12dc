/*
 * Report form model for the land use manager. It wraps one report editor model handed in by the
 * caller and answers every report request with it. The base class is set up with the land use
 * manager element type. ReportFor and ReportEditorModelFor ignore their type and id arguments.
 * ReportFor asks the application's report form model factory for a generic detailed report built
 * from the stored editor model and its element id.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;
using Syrofen.Support.User;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations;

namespace Syrofen.StormSewerProduct.Application.Components.SWMM
{
    #region Class LandUseManagerReportFormModel

    public class LandUseManagerReportFormModel : ReportFormModelBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="LandUseManagerReportFormModel"/> class.
        /// </summary>
        public LandUseManagerReportFormModel(IApplicationModel aapplicationmodel, IReportEditorModelEx areporteditormodel, string astringTitle)
            : base("LandUseManagerReportFormModel", aapplicationmodel, (int)SupportElementType.LandUseElementManager, -1, astringTitle)
        {
            m_editormodelReport = areporteditormodel;
        }

        #endregion  // Constructors

        #region Methods

        protected override IReportModel ReportFor(int elementTypeId)
        {
            // DomainApplicationModel must be a DomainApplicationModel, because the as cast gives
            // null otherwise and the call throws NullReferenceException. The stored editor model
            // must also implement IDomainElementEditorModel, or the explicit cast throws.
            return (DomainApplicationModel as DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor((int)SupportElementType.LandUseElementManager,
                                                                                                                             ((IDomainElementEditorModel)LandUseReportEditorModel).ElementId,
                                                                                                                             LandUseReportEditorModel,
                                                                                                                             true,
                                                                                                                             null,
                                                                                                                             null);            
        }

        protected override IReportEditorModelEx ReportEditorModelFor(int elementTypeId, int elementId)
        {
            // Whatever type and id are requested, this always returns the one editor model given
            // to the constructor.
            return LandUseReportEditorModel;
        }

        #endregion  // Methods
        #region Properties
        private IReportEditorModelEx LandUseReportEditorModel
        {
            get
            {
                return m_editormodelReport; 
            }
        }

        #endregion  // Properties
        #region HelpKeyword
        public override string HelpKeyword
        {
            get
            {
                return "35088";
            }
        }
        #endregion
        #region Fields

        /// <summary>
        /// Set only in the constructor. If null is passed in, ReportFor throws when it reads
        /// ElementId.
        /// </summary>
        private IReportEditorModelEx m_editormodelReport;

        #endregion  // Fields
    }

    #endregion  // Class LandUseManagerReportFormModel
}
