/*
 * Abstract DomainElementMap that carries three volume-function fields of storage elements across
 * the physical alternative. InitializeAlternators builds one physical-to-physical
 * DynamicAlternator labelled "Storage Physical". It fills that alternator through
 * ApplyFieldsToAlternator, which adds the coefficient, constant and exponent labels each subclass
 * supplies. Subclasses may override that method to add more.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.ConnectToConnectSP1
{
    public abstract class StorageMap : DomainElementMap
    {
        #region Construction
        /// <summary>
        /// The same element type is used as both source and target.
        /// </summary>
        public StorageMap( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator,
                                DomainElementType domType )
            : base( (int)domType, (int)domType, dataSetType, progressIndicator ) { }
        #endregion

        #region Methods
        protected override void InitializeAlternators()
        {
            DynamicAlternator pondAlt = new DynamicAlternator( DataSet,
                                            (int)AlternativeType.PhysicalAlternative,
                                            (int)AlternativeType.PhysicalAlternative,
                                            ProgressIndicator, "Storage Physical" );
            // The virtual call lets a subclass add further field maps before the alternator is
            // registered.
            ApplyFieldsToAlternator( pondAlt );
            Alternators.Add( pondAlt );
        }

        protected virtual void ApplyFieldsToAlternator( DynamicAlternator alternator )
        {
            alternator.AddFieldMap( CoefficientFieldLabel );
            alternator.AddFieldMap( ConstantFieldLabel );
            alternator.AddFieldMap( ExponentFieldLabel );
        }

        /// <summary>
        /// No field maps or renamers exist outside the alternator.
        /// </summary>
        protected override void InitializeFieldMaps()
        { }

        protected override void InitializeFieldRenamers()
        { }
        #endregion

        #region Accessors
        protected abstract string CoefficientFieldLabel
        { get; }

        protected abstract string ConstantFieldLabel
        { get; }

        protected abstract string ExponentFieldLabel
        { get; }
        #endregion
    }
}
