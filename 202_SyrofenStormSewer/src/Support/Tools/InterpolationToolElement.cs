/*
 * Provides a concrete interpolation tool element that adds no members of its own and relies
 * entirely on InterpolationToolElementBase.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;

namespace Syrofen.StormSewer.Support.Tools
{
    public class InterpolationToolElement : InterpolationToolElementBase
    {
        #region Constructors

        /// <summary>
        /// Both arguments go unchanged to the base constructor.
        /// </summary>
        public InterpolationToolElement( IDomainProject domainProject, IDomainManager domainManager ) :
            base( domainProject, domainManager )
        {
        }

        #endregion // Constructors
    }
}
