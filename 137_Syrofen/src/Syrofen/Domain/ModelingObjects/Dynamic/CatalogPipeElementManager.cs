/*
 * Serves catalog pipe support elements. It hands out the editable fields that store catalog pipe
 * data and creates the element objects that read through them. Each field property looks its field
 * up by name from the base manager on first use and caches it. The four list methods return the
 * value set of the matching field through that cached property. NewModelingElement ties the two
 * together by giving each new CatalogPipeElement this manager and the shared data broker.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;



namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogPipeElementManager : SupportElementManagerBase
	{
		/// <summary>
		/// Cached field references. Each one stays null until its property getter first resolves it
		/// by name through SupportElementField.
		/// </summary>
		private IEditField catalogpipe_manningsndepthlistfield = null;
		private IEditField catalogpipe_manningsnflowlistfield = null;
		private IEditField catalogpipe_manufacturerfield = null;
		private IEditField catalogpipe_materialfield = null;
		private IEditField catalogpipe_roughnesstypefield = null;
		private IEditField crosssectiontypefield = null;

		public CatalogPipeElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker)
		{
			this.AssignFields();
		}

		/// <summary>
		/// Returns whatever GetValues yields for the manufacturer field. The first call also
		/// resolves and caches that field through the property.
		/// </summary>
		public IDictionary CatalogPipe_Manufacturers()
		{
			return this.CatalogPipe_ManufacturerField.GetValues();
		}

		public IDictionary CatalogPipe_Materials()
		{
			return this.CatalogPipe_MaterialField.GetValues();
		}

		public IDictionary CatalogPipe_RoughnessTypes()
		{
			return this.CatalogPipe_RoughnessTypeField.GetValues();
		}

		public IDictionary CrossSectionTypes()
		{
			return this.CrossSectionTypeField.GetValues();
		}

		/// <summary>
		/// The getter resolves the field once and reuses it after that. The setter replaces the
		/// cached field, and assigning null makes the next get look the field up again by name.
		/// </summary>
		public IEditField CatalogPipe_ManningsNDepthListField
		{
			get
			{
				if (this.catalogpipe_manningsndepthlistfield == null)
				{
					this.catalogpipe_manningsndepthlistfield = (IEditField) base.SupportElementField("CatalogPipe_ManningsNDepthList");
				}
				return this.catalogpipe_manningsndepthlistfield;
			}
			set
			{
				this.catalogpipe_manningsndepthlistfield = value;
			}
		}

		public IEditField CatalogPipe_ManningsNFlowListField
		{
			get
			{
				if (this.catalogpipe_manningsnflowlistfield == null)
				{
					this.catalogpipe_manningsnflowlistfield = (IEditField) base.SupportElementField("CatalogPipe_ManningsNFlowList");
				}
				return this.catalogpipe_manningsnflowlistfield;
			}
			set
			{
				this.catalogpipe_manningsnflowlistfield = value;
			}
		}

		public IEditField CatalogPipe_ManufacturerField
		{
			get
			{
				if (this.catalogpipe_manufacturerfield == null)
				{
					this.catalogpipe_manufacturerfield = (IEditField) base.SupportElementField("CatalogPipe_Manufacturer");
				}
				return this.catalogpipe_manufacturerfield;
			}
			set
			{
				this.catalogpipe_manufacturerfield = value;
			}
		}

		public IEditField CatalogPipe_MaterialField
		{
			get
			{
				if (this.catalogpipe_materialfield == null)
				{
					this.catalogpipe_materialfield = (IEditField) base.SupportElementField("CatalogPipe_Material");
				}
				return this.catalogpipe_materialfield;
			}
			set
			{
				this.catalogpipe_materialfield = value;
			}
		}

		public IEditField CatalogPipe_RoughnessTypeField
		{
			get
			{
				if (this.catalogpipe_roughnesstypefield == null)
				{
					this.catalogpipe_roughnesstypefield = (IEditField) base.SupportElementField("CatalogPipe_RoughnessType");
				}
				return this.catalogpipe_roughnesstypefield;
			}
			set
			{
				this.catalogpipe_roughnesstypefield = value;
			}
		}

		public IEditField CrossSectionTypeField
		{
			get
			{
				if (this.crosssectiontypefield == null)
				{
					this.crosssectiontypefield = (IEditField) base.SupportElementField("CrossSectionType");
				}
				return this.crosssectiontypefield;
			}
			set
			{
				this.crosssectiontypefield = value;
			}
		}

		/// <summary>
		/// Builds the element object for id aid with this manager and the data broker, so the
		/// element's property reads go through the fields cached here.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new CatalogPipeElement(aid, this, this.SupportElementManagerDataBroker);
		}

		private void AssignFields()
		{
		}
	}
}
