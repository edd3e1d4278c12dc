using System;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	#region SupportElementBase

	/// <summary>
	/// Support element (pattern, curve, catalog entry...): a modeling element of one support
	/// element type, whose fields are the standard modeling element fields plus the fields of its
	/// type. Its link to an engineering library entry (library and reference guids, date
	/// modified) is kept by the broker.
	/// </summary>
	public abstract class SupportElementBase : ModelingElementBase, ISupportElement, ISupportElement2
	{
		#region Constructors

		protected SupportElementBase(int id, IModelingElementManager manager, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(id, manager, supportElementManagerDataBroker)
		{
		}

		#endregion

		#region ISupportElement Members

		/// <summary>
		/// The type of the broker's elements.
		/// </summary>
		public virtual int SupportElementTypeID
		{
			get { return SupportElementManagerDataBroker.SupportElementTypeID; }
		}

		public IField SupportElementField(string attributeName)
		{
			return ((ISupportElementManager)Manager).SupportElementField(attributeName);
		}

		public Guid EngineeringReferenceGuid
		{
			get { return SupportElementManagerDataBroker.GetEngineeringReferenceGuid(Id); }
		}

		public Guid EngineeringLibraryGuid
		{
			get { return SupportElementManagerDataBroker.GetEngineeringLibraryGuid(Id); }
		}

		public DateTime DateModified
		{
			get { return SupportElementManagerDataBroker.GetDateModified(Id); }
		}

		/// <summary>
		/// Copies the values of the fields that both share by name from the library entry, then
		/// links this element to it.
		/// </summary>
		public void SynchronizeFrom(IEngineeringReference engineeringReference)
		{
			FieldSynchronizationLibrary.SynchronizeFields(
				engineeringReference.Id, engineeringReference.SupportedFields(),
				Id, SupportedFields());

			ConnectTo(engineeringReference);
		}

		/// <summary>
		/// Links this element to the library entry, taking its modification date; no values are
		/// copied.
		/// </summary>
		public void ConnectTo(IEngineeringReference engineeringReference)
		{
			SetEngineeringReference(engineeringReference.EngineeringLibrary.Guid, engineeringReference.Guid);
			SupportElementManagerDataBroker.SetDateModified(Id, engineeringReference.DateModified);
		}

		#endregion

		#region ISupportElement2 Members

		public void SetEngineeringReference(Guid engineeringLibraryGuid, Guid engineeringReferenceGuid)
		{
			SupportElementManagerDataBroker.SetEngineeringLibraryGuid(Id, engineeringLibraryGuid);
			SupportElementManagerDataBroker.SetEngineeringReferenceGuid(Id, engineeringReferenceGuid);
		}

		#endregion

		#region ModelingElementBase Overrides

		/// <summary>
		/// The standard modeling element fields, then the fields of the support element type.
		/// </summary>
		public override FieldCollection SupportedFields()
		{
			FieldCollection fields = base.SupportedFields();
			fields.AddRange(FieldManager.SupportElementFields(SupportElementTypeID));
			return fields;
		}

		protected override int ElementTypeID
		{
			get { return SupportElementTypeID; }
		}

		#endregion

		#region Properties

		protected virtual ISupportElementManagerDataBroker SupportElementManagerDataBroker
		{
			get { return (ISupportElementManagerDataBroker)ModelingElementDataBroker; }
		}

		#endregion
	}

	#endregion
}
