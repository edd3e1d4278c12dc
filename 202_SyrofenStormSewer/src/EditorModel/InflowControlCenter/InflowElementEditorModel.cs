/*
 * Lists the object properties, InflowType and FixedLoad, that the single-element inflow editor
 * exposes. Their names match the property names that the base class binds its field definitions
 * to.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.InflowControlCenter
{
    /// <summary>
    /// Adds no behaviour beyond that property list; all construction arguments go straight to the
    /// base.
    /// </summary>
    public class InflowElementEditorModel : InflowElementEditorModelBase
    {
        #region Construction
        public InflowElementEditorModel(IApplicationModel aapplicationModel, IDomainDataSet domainDataSet, ElementIdentifierFormat identifierFormat, Syrofen.Framework.Manager.NumericPresentationManager npm, bool supportsPatternLoad)
            : base(aapplicationModel, domainDataSet, identifierFormat, npm, supportsPatternLoad)
        {
        }
        #endregion
        #region Public properties
        protected override string [] ElementProperties
        {
            get
            {
                return new string [] { "InflowType", "FixedLoad" };
            }
        }
        #endregion
    }
}
