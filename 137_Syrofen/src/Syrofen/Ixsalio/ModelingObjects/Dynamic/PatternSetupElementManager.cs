/*
 * Gives access to two fields of a support element manager, the collection field
 * "PatternSetupCollection" and its count field "PatternSetupCollectionCount". Each property looks
 * up its field by label through SupportElementField on first access and caches it in a private
 * field, so later reads skip the lookup. PatternSetupCollectionCounts reads every value of the
 * count field in one call. The constructor calls AssignFields, which currently does nothing.
 */
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	public class PatternSetupElementManager : SupportElementManagerBase
	{
		public PatternSetupElementManager( IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker ) : base( domainDataSet, supportElementManagerDataBroker )
		{
            AssignFields();
		}

        /// <summary>
        /// Goes through the count property, so the first call also performs and caches the field
        /// lookup.
        /// </summary>
        public IDictionary PatternSetupCollectionCounts()
        {
            return this.PatternSetupCollectionCountField.GetValues();
        }

        public IField PatternSetupCollectionCountField
		{
			get
			{
				if ( _patternsetupcollectioncountfield == null )
				{
                    _patternsetupcollectioncountfield = this.SupportElementField("PatternSetupCollectionCount");
				}

				return _patternsetupcollectioncountfield;
			}
		}

        /// <summary>
        /// The setter replaces the cached field, and the getter then returns it instead of looking
        /// the label up; assigning null makes the next read look it up again.
        /// </summary>
        public IEditField PatternSetupCollectionField
		{
			get
			{
				if ( _patternsetupcollectionfield == null )
				{
					_patternsetupcollectionfield = (IEditField) this.SupportElementField("PatternSetupCollection");
				}

				return _patternsetupcollectionfield;
			}

			set
			{
                _patternsetupcollectionfield = value;
			}
		}

        #region Privates/Protecteds
        private void AssignFields()
		{
		}

		private IField _patternsetupcollectioncountfield;
		private IEditField _patternsetupcollectionfield;

		#endregion
	}
}
