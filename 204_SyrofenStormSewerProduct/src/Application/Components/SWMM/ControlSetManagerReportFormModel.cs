/*
 * Report form model for the control set manager. It stores one report editor model supplied by the
 * caller and answers every report request with that model. The base class is set up with the
 * control set manager element type. ReportFor and ReportEditorModelFor both ignore the type and id
 * they receive. ReportFor builds a generic detailed report through the application's report form
 * model factory, using the stored editor model and that model's element id.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Application;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;
using Syrofen.Support.User;
using Syrofen.Framework;


namespace Syrofen.StormSewerProduct.Application.Components.SWMM
{
    #region Class ControlSetManagerReportFormModel

    public class ControlSetManagerReportFormModel : ReportFormModelBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ControlSetManagerReportFormModel"/> class.
        /// </summary>
        public ControlSetManagerReportFormModel(IApplicationModel aapplicationmodel, IReportEditorModelEx areporteditormodel, string astringTitle)
            : base("ControlSetManagerReportFormModel", aapplicationmodel, (int)SupportElementType.ControlSetElementManager, -1, astringTitle)
        {
            m_editormodelReport = areporteditormodel;
        }

        #endregion  // Constructors

        #region Methods

        protected override IReportModel ReportFor(int elementTypeId)
        {
            // DomainApplicationModel must be a DomainApplicationModel, since the as cast yields
            // null otherwise and the call throws NullReferenceException. The stored editor model
            // must implement IDomainElementEditorModel, or the explicit cast throws.
            return (DomainApplicationModel as DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor((int)SupportElementType.ControlSetElementManager,
                                                                                                                             ((IDomainElementEditorModel)ControlSetReportEditorModel).ElementId,
                                                                                                                             ControlSetReportEditorModel,
                                                                                                                             true,
                                                                                                                             null,
                                                                                                                             null);              			  
        }

        protected override IReportEditorModelEx ReportEditorModelFor(int elementTypeId, int elementId)
        {
            // Any element type or id gets the same editor model that was passed to the
            // constructor.
            return ControlSetReportEditorModel;
        }

        #endregion  // Methods
        #region Properties
        private IReportEditorModelEx ControlSetReportEditorModel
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
                return "35090";
            }
        }
        #endregion
        #region Fields

        /// <summary>
        /// Assigned once in the constructor. A null value makes ReportFor throw when it reads
        /// ElementId.
        /// </summary>
        private IReportEditorModelEx m_editormodelReport;

        #endregion  // Fields
    }

    #endregion  // Class ControlSetManagerReportFormModel
}
