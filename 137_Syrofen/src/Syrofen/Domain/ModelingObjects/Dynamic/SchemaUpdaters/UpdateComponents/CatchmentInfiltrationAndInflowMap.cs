/*
 * Maps type 6 elements using only the alternators the caller passes in. Its three initialization
 * hooks are empty, so it defines no renamers, alternators or field maps of its own.
 */
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    /// <summary>
    /// Stormwater Datafile Map from 2005 to 2008
    /// </summary>
    public class CatchmentInfiltrationAndInflowMap : DomainElementMap
    {
        public CatchmentInfiltrationAndInflowMap(IDomainDataSetType dataSetType, List<DynamicAlternator> alternators, IProgressIndicator progressIndicator)
            : base(6, 6, dataSetType, progressIndicator)
        {
            // The caller's alternators are appended to the inherited list once the base
            // constructor has finished.
            Alternators.AddRange(alternators);
        }

        #region DynamicElement Methods

        protected override void InitializeFieldRenamers() { }

        protected override void InitializeAlternators() { }

        protected override void InitializeFieldMaps() { }

        #endregion

    }
}
