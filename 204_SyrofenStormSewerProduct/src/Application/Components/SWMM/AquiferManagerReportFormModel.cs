/*
 * Report form model for the aquifer manager. It wraps one report editor model supplied by the
 * caller and answers every report request with it. The base class is set up with the aquifer
 * manager element type. Both ReportFor and ReportEditorModelFor ignore their type and id
 * arguments. ReportFor asks the application's report form model factory for a generic detailed
 * report built from the stored editor model and that model's element id.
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
    #region Class AquiferManagerReportFormModel

    public class AquiferManagerReportFormModel : ReportFormModelBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="AquiferManagerReportFormModel"/> class.
        /// </summary>
        public AquiferManagerReportFormModel(IApplicationModel aapplicationmodel, IReportEditorModelEx areporteditormodel, string astringTitle)
            : base("AquiferManagerReportFormModel", aapplicationmodel, (int)SupportElementType.AquifersElementManager, -1, astringTitle)
        {
            m_editormodelReport = areporteditormodel;
        }

        #endregion  // Constructors

        #region Methods

        protected override IReportModel ReportFor(int elementTypeId)
        {
            // DomainApplicationModel must be a DomainApplicationModel, because the as cast gives
            // null otherwise and the call then throws NullReferenceException. The stored editor
            // model must also implement IDomainElementEditorModel, or the explicit cast throws.
            return (DomainApplicationModel as DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor((int)SupportElementType.AquifersElementManager,
                                                                                                                             ((IDomainElementEditorModel)AquiferReportEditorModel).ElementId,
                                                                                                                             AquiferReportEditorModel,
                                                                                                                             true,
                                                                                                                             null,
                                                                                                                             null);            
        }

        protected override IReportEditorModelEx ReportEditorModelFor(int elementTypeId, int elementId)
        {
            // Whatever element type and id are asked for, this always returns the one editor model
            // given to the constructor.
            return AquiferReportEditorModel;
        }

        #endregion  // Methods
        #region Properties
        private IReportEditorModelEx AquiferReportEditorModel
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
                return "35086";
            }
        }
        #endregion
        #region Fields

        /// <summary>
        /// Set only in the constructor and never replaced. A null here makes ReportFor throw when
        /// it reads ElementId.
        /// </summary>
        private IReportEditorModelEx m_editormodelReport;
        #endregion  // Fields
    }

    #endregion  // Class AquiferManagerReportFormModel
}
