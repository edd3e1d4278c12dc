/*
 * Reuses the base system head curve graph unchanged, except that its overridden flag always turns
 * the pump definition series off.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.LicensingFacade;
using Syrofen.Water.Forms.EditorModel.Components.Curves;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpPerformance
{
    public class PerformanceStudySystemHeadCurveGraphModel : SystemHeadCurveGraphModel
    {
        #region Constructors

        /// <summary>
        /// Adds no state of its own; every argument goes to the base constructor as is.
        /// </summary>
        public PerformanceStudySystemHeadCurveGraphModel(IDomainDataSet domainDataSet, NumericPresentationManager npm, GeneralCurveElementBase curveElement, INumericalEngine numericalEngine, ILicenseProvider license)
            : base(domainDataSet, npm, curveElement, numericalEngine, license)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Constant false, so every instance reports the series as excluded.
        /// </summary>
        protected override bool IncludePumpDefinitionSeries
        {
            get { return false; }
        }

        #endregion
    }
}
