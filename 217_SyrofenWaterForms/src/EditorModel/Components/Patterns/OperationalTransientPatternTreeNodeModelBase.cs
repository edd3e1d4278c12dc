/*
 * Abstract base shared by operational pattern tree nodes, which reorders the constructor arguments
 * so they can be passed on to PatternTreeNodeModelBase.
 */
using DM = Syrofen.Domain;
using LO = Syrofen.Domain.LibraryObjects;
using MO = Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    /// <summary>
    /// Tree node model designed to represent patterns.
    /// </summary>
    public abstract class OperationalTransientPatternTreeNodeModelBase : PatternTreeNodeModelBase
    {
        #region Constructors

        /// <summary>
        /// Passes the arguments on in the order the base expects: category, manager, then id.
        /// </summary>
        public OperationalTransientPatternTreeNodeModelBase(int id,
            LO.PatternCategoryEnum patternType, DM.ISupportElementManager amanager)
            : base(patternType, amanager, id)
        { }

        #endregion
    }
}
