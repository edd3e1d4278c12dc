/*
 * Adds the project's user-defined extension field definitions to the data set schema.
 * BuildMXUDXFields stores the importer and records the extension alternative type id on it. Then,
 * inside one schema edit, it creates each missing field type. It sets the category, label, order
 * and, for unitized fields, unit and formatter. Each new field type is attached to the node, link
 * or catchment element types its definition flags. Definitions whose name already exists are
 * skipped entirely, and their Id is left as it was.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Drawing.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.MX;
using Syrofen.MX.Data;
using Syrofen.MX.Base;
using Syrofen.MX.SUE;
using Bentley.MXDrainage.Interop.MXDrainage;
using dbio = Syrofen.Domain.DaoInterop;

namespace Syrofen.MX.Importers {
	public class MXUDXGenerator{
		/// <summary>
		/// Set by BuildMXUDXFields. DomainDataSet reads through it, so it must be set before that
		/// property is used.
		/// </summary>
		private Syrofen.MX.Import.MXProjectImporter m_importerProject;
		public MXUDXGenerator() {
		}
		public bool BuildMXUDXFields(Syrofen.MX.Import.MXProjectImporter proj) {
			this.Importer = proj;
			IDataSourceConnection connection = this.DomainDataSet.DomainDataSetManager.DataSource as IDataSourceConnection;
			// All field types are added between BeginSchemaEdit and EndSchemaEdit on the data
			// source connection.
			connection.BeginSchemaEdit();
			IDomainDataSetType dataSetType = this.DomainDataSet.DomainDataSetType();
			IAlternativeType mxAltType = dataSetType.AlternativeType((int)AlternativeType.HMIUserDefinedExtensionsAlternative);
			// Stores the alternative type id on the importer so later field lookups can use it.
			this.Importer.MXAlternativeTypeId = mxAltType.Id;
			for (int ndx = 0; ndx < proj.Udx.Count; ndx++) {
				ElementUdxData udxData = proj.Udx.FieldDefs(ndx);
				if (!mxAltType.FieldTypeExists(udxData.Name)) {
					// The new field type's id is written back to the definition and reused to
					// attach it to element types below.
					udxData.Id = mxAltType.AddFieldType(udxData.Name, udxData.FieldType).Id;
					IFieldType fldType = mxAltType.FieldType(udxData.Id);
					fldType.Category = udxData.Category;
					fldType.Label = udxData.DisplayName;
					fldType.OrderIndex = udxData.Order;
					if (udxData.Unitized) {
						fldType.StorageUnit(udxData.Unit);
						fldType.NumericFormatterName = udxData.Formatter;
					}
					// One definition can target several element kinds; each flag attaches the same
					// field type id to that element type.
					if (udxData.ForNodes) {
						IDomainElementType domainNodeType = dataSetType.DomainElementType((int)DomainElementType.BaseNodeElementManager);
						domainNodeType.AddFieldType(udxData.Id);
					}
					if (udxData.ForLinks) {
						IDomainElementType domainLinkType = dataSetType.DomainElementType((int)DomainElementType.BaseLinkElementManager);
						domainLinkType.AddFieldType(udxData.Id);
					}
					if (udxData.ForAreas) {
						IDomainElementType domainAreaType = dataSetType.DomainElementType((int)DomainElementType.CatchmentElementManager);
						domainAreaType.AddFieldType(udxData.Id);
					}
				}
			}
			connection.EndSchemaEdit();
			// Returns true in every case that completes without an exception.
			return true;
		}
		protected Syrofen.MX.Import.MXProjectImporter Importer{
			get{
				return m_importerProject;
			}
			set{
				m_importerProject = value;
			}
		}
		protected IDomainDataSet DomainDataSet{
			get{ return this.Importer.DomainDataSet; }
		}
	}
}
