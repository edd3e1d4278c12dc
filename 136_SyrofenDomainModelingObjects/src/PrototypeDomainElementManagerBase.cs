/*
 * Manages prototype elements for one domain element type, whose ID is fixed at construction and
 * also serves as the element type ID. Prototype field values live in the base alternative of each
 * alternative type the element type supports. GetPrototypeAlternativeIDMap builds that
 * type-to-alternative map, and SupportedFields and the two-argument PrototypeDomainElementField
 * use it to bind alternative fields. The active prototype, GUID lookups and element storage go
 * through the prototype data broker passed to the constructor.
 */
using System;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;


namespace Syrofen.Domain.ModelingObjects
{
	#region PrototypeDomainElementManagerBase

	public abstract class PrototypeDomainElementManagerBase : ModelingElementManagerBase, IPrototypeDomainElementManager
	{

        #region Public Methods

        /// <summary>
        /// Stored by the broker per element type, so each type keeps its own active prototype.
        /// </summary>
        public int ActivePrototypeID
        {
            get { return PrototypeManagerDataBroker.GetActivePrototypeID(ElementTypeID); }
            set { PrototypeManagerDataBroker.SetActivePrototypeID(ElementTypeID, value); }
        }

        public IField PrototypeDomainElementField(string fieldName, string alternativeTypeName)
        {
            // Resolves the alternative type by name, then binds the field to that type's base
            // alternative taken from the map.
            int alternativeTypeID = DataConnection.AlternativeTypeDataBroker.GetId(alternativeTypeName);
            return DomainDataSet.FieldManager.AlternativeField(fieldName, alternativeTypeID, DomainElementTypeID, (int)GetPrototypeAlternativeIDMap()[alternativeTypeID]);
        }
        /// <summary>
        /// Overload for fields that are not kept per alternative.
        /// </summary>
        public IField PrototypeDomainElementField(string fieldName)
        {
            return DomainDataSet.FieldManager.DomainElementField(fieldName, DomainElementTypeID);
        }
        #endregion


		#region IPrototypeDomainElementManager Members

		#region Properties

		public int DomainElementTypeID
		{
			get
			{
				return this.ElementTypeID;
			}
		}

		#endregion


		#region Methods

		public bool Exists(System.Guid prototypeGuid)
		{
			return PrototypeManagerDataBroker.Exists(DomainElementTypeID, prototypeGuid);
		}
		public int ElementID(System.Guid prototypeGuid)
		{
			return PrototypeManagerDataBroker.ElementID(DomainElementTypeID, prototypeGuid);
		}
		#endregion

		#endregion

		#region ModelingElementManagerBase Members

		protected override int ElementTypeID
		{
			get { return domainElementTypeID; }
		}

		#endregion

		/// <summary>
		/// Adds to the base fields every alternative field of each supported alternative type,
		/// bound to that type's base alternative, so both kinds are listed.
		/// </summary>
		public override Syrofen.Support.Support.FieldCollection SupportedFields()
		{
            FieldCollection fieldCollection = base.SupportedFields();
            HmIDCollection alternativeTypeIDs = DomainDataSet.DomainDataSetType().DomainElementType(DomainElementTypeID).SupportedAlternativeTypeIDs();

            IHmIDToObjectDictionary prototypeAlternativeMap = GetPrototypeAlternativeIDMap();

            for (int i = 0; i < alternativeTypeIDs.Count; i++)
            {
                int alternativeTypeID = alternativeTypeIDs[i];
                fieldCollection.AddRange(DomainDataSet.FieldManager.AlternativeFields(alternativeTypeID, ElementTypeID, (int)prototypeAlternativeMap[alternativeTypeID]));
            }
            return fieldCollection;
		}


		#region Construction

		public PrototypeDomainElementManagerBase(IDomainDataSet domainDataSet, int domainElementTypeID, IPrototypeManagerDataBroker prototypeManagerDataBroker)
			: base(domainDataSet, ModelingElementType.PrototypeDomainElement, prototypeManagerDataBroker)
		{
			this.domainElementTypeID = domainElementTypeID;
		}

		#endregion


		#region Private & Protected Methods

		protected IPrototypeManagerDataBroker PrototypeManagerDataBroker
		{
			get
			{
				// The cast holds because the constructor hands the prototype broker to the base
				// class.
				return (IPrototypeManagerDataBroker)ModelingElementManagerDataBroker;
			}
		}

		protected override IModelingElement NewModelingElement(int id)
		{
			return new GenericPrototypeDomainElement(id, this, PrototypeManagerDataBroker, ElementTypeID);
		}

		#region Prototype Alternative Functions

		/// <summary>
		/// Rebuilt on every call: for each supported alternative type, maps the type's ID to the
		/// first base alternative ID that its alternative manager broker returns for this dataset.
		/// </summary>
		private IHmIDToObjectDictionary GetPrototypeAlternativeIDMap()
		{
			HmIDCollection alternativeTypeIDs = DomainDataSet.DomainDataSetType().DomainElementType(DomainElementTypeID).SupportedAlternativeTypeIDs();

			IHmIDToObjectDictionary prototypeAlternativeMap = new HmIDToObjectHashtable(alternativeTypeIDs.Count);
			for (int i = 0; i < alternativeTypeIDs.Count; i++)
			{
				int alternativeTypeID = alternativeTypeIDs[i];
				ITreeElementManagerDataBroker alternativeManagerDataBroker = DataConnection.AlternativeManagerDataBroker(alternativeTypeID);
				prototypeAlternativeMap[alternativeTypeID] = alternativeManagerDataBroker.BaseIDs(DomainDataSet.Id)[0];
			}
			return prototypeAlternativeMap;
		}
		#endregion


		#endregion

		#region Class Variables

		private int domainElementTypeID;

		#endregion
	}

	#endregion
}
