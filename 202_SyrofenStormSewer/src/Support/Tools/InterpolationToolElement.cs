using Syrofen.Domain.ModelingObjects;
using Syrofen.Mapping.ModelingObjects;
using Syrofen.StormSewer.MapView.Elements;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Domain.PropertyDefinition;
using Syrofen.StormSewer.Request.Elements;
using Syrofen.Domain.StormSewer.SewerResults;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.MapView;

namespace Syrofen.StormSewer.Support.Tools
{
    /// <summary>
    /// Adds no members of its own, so all interpolation behavior comes from
    /// InterpolationToolElementBase.
    /// </summary>
    public class InterpolationToolElement : InterpolationToolElementBase
    {
        #region Constructors

        /// <summary>
        /// Passes both arguments unchanged to the base constructor and checks neither for null
        /// here.
        /// </summary>
        public InterpolationToolElement( IDomainProject domainProject, IDomainManager domainManager ) :
            base( domainProject, domainManager )
        {
        }

        #endregion // Constructors
    }
}
