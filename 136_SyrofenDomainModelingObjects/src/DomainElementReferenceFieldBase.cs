/*
 * Reads reference field values through the base field and handles one-to-one references with an
 * empty value. On read it adds a new element to the referenced type's manager and stores that new
 * ID back. The data set supplies the manager: the support manager or the domain manager, depending
 * on the referenced element type. Setting IgnoreCardinality turns off this creation on read.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	public abstract class DomainElementReferenceFieldBase : DomainElementFieldBase, IReferenceField
	{
		#region Constructor

		public DomainElementReferenceFieldBase(
			IDomainDataSet domainDataSet,
			IFieldType fieldType,
			IDomainElementType domainElementType,
			IAlternativeRecordDataBroker alternativeRecordDataBroker)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{ }

		#endregion // Constructor

		#region IDomainElementReferenceProperty Members

		IModelingElementManager referencedElementManager;

		public override object GetValue(int elementID)
		{
			object val = base.GetValue(elementID);
			if (FieldType.GetReferenceCardinality() == ReferenceCardinality.OneToOne &&
                ignoreCardinality == false)
			{
                // A non-int value such as null, or an int of 0, counts as no reference. For
                // example, a stored 0 makes Add return a new ID such as 5, which is saved and
                // returned.
                if (!(val is int) || (int)val == 0)
				{
					int newRefElementId = GetReferencedElementManager().Add();
					val = newRefElementId;
					this.SetValue(elementID, false, val);
				}
			}
			return val;
		}

		public virtual IModelingElementManager ReferencedElementManager
		{
			get
			{
				// Caches the first lookup, so a later change to the referenced element type is not
				// picked up here.
				if (referencedElementManager == null)
				{
					referencedElementManager = GetReferencedElementManager();
				}
				return referencedElementManager;
			}
		}

        bool ignoreCardinality=false;
        public bool IgnoreCardinality
        {
            get { return ignoreCardinality; }
            set { ignoreCardinality = value; }
        }

		private IModelingElementManager GetReferencedElementManager()
		{
			IElementType referencedElemType = FieldType.GetReferenceElementType();
			// Support element types go to SupportElementManager, and every other type goes to
			// DomainElementManager.
			if (referencedElemType is ISupportElementType)
			{
				return this.DomainDataSet.SupportElementManager(referencedElemType.Id);
			}
			else
			{
				return this.DomainDataSet.DomainElementManager(referencedElemType.Id);
			}
		}

		#endregion
	}
}
