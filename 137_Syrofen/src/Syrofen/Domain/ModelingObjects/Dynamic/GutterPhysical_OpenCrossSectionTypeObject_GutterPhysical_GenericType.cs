/*
 * Exposes the generic open cross-section variant of one gutter element as a list manager plus its
 * count. AssignFields, called from the constructor, resolves both fields under the "Physical" key.
 * The list is editable and the count is only read, each at this object's Id.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class GutterPhysical_OpenCrossSectionTypeObject_GutterPhysical_GenericType : GutterPhysical_OpenCrossSectionTypeObject 
	{
		/// <summary>
		/// Kept as a plain IField because only a getter uses it.
		/// </summary>
		private IField gutterphysical_genericchannellistcountfield = null;
		private IEditField gutterphysical_genericchannellistfield = null;

		public GutterPhysical_OpenCrossSectionTypeObject_GutterPhysical_GenericType(IDomainElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		public ICollectionFieldListManager GutterPhysical_GenericChannelList
		{
			get
			{
				return (ICollectionFieldListManager)(gutterphysical_genericchannellistfield.GetValue(Id));
			}

			set
			{
				gutterphysical_genericchannellistfield.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Unboxes to int, so the count field must hold a boxed int; there is no setter.
		/// </summary>
		public int GutterPhysical_GenericChannelListCount
		{
			get
			{
				return (int)(gutterphysical_genericchannellistcountfield.GetValue(Id));
			}
		}

		protected override void AssignFields()
		{
			this.gutterphysical_genericchannellistfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("GutterPhysical_GenericChannelList", "Physical");
			this.gutterphysical_genericchannellistcountfield = ((IDomainElementManager)Manager).DomainElementField("GutterPhysical_GenericChannelListCount", "Physical");
		}
	}
}
