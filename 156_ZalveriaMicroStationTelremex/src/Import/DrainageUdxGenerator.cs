/*
 * Adds the imported user-defined field types to the user-defined-extension alternative and
 * attaches each one to the base node, base link or catchment element types as its flags say. All
 * changes are made between BeginSchemaEdit and EndSchemaEdit on the data source, and the
 * alternative's id is stored on the importer project.
 */
using Syrofen.Domain;


namespace Zalveria.MicroStation.Telremex.Import
{
	/// <summary>
	/// This class builds all the necessary alternative types (DomainFieldTypes)
	/// needed to store the Telremex information.
	/// </summary>
	public class DrainageUdxGenerator
	{
		private DrainageImporterProject m_pImporterProject;
		public DrainageUdxGenerator()
		{
		}

		/// <summary>
		/// Builds the Telremex UDX fields for each of the domain element types needed.
		/// </summary>
		/// <returns></returns>
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool BuildTelremexUdxFields( DrainageImporterProject pProj )
		{
			m_pImporterProject	= pProj;
			IAlternativeType	pAlt;
			ElementUdxData		udxField;
			IFieldType			pField;

      IDataSourceConnection pDataSource = pProj.DomainDataSet.DomainDataSetManager.DataSource as IDataSourceConnection;
      // Every field and element type change below happens inside this schema edit; EndSchemaEdit
      // closes it before returning.
      pDataSource.BeginSchemaEdit();

			pAlt = m_pImporterProject.DomainDataSet.DomainDataSetType().AlternativeType( (int)AlternativeType.HMIUserDefinedExtensionsAlternative );


      // The alternative id is saved on the project data before any field is added.
      m_pImporterProject.TelremexAlternativeTypeId = pAlt.Id;
			for( int i = 0; i < pProj.Udx.Count; ++i )
			{
				udxField = pProj.Udx.FieldDefs( i  );
				// A name that already exists is skipped entirely, so re-running an import adds no
				// duplicate fields. In that case the definition's Id is not filled in here.
				if( !pAlt.FieldTypeExists( udxField.Name ) )
				{
					// The new id is written back to the definition, and the element types below
					// are linked through it.
					udxField.Id = pAlt.AddFieldType( udxField.Name, udxField.FieldType ).Id;
					pField = ( pAlt.FieldType( udxField.Id ) );
          pField.Category = udxField.Category;
          pField.Label = udxField.DisplayName;
					pField.OrderIndex = udxField.Order;
					// Storage unit and numeric formatter are set only for unitized fields.
					if( udxField.Unitized )
					{
						pField.StorageUnit( udxField.Unit );
						pField.NumericFormatterName = udxField.Formatter;
					}
					// The flags are independent, so one field can be attached to nodes, links and
					// catchments at once.
					if( udxField.ForNodes )
					{
						m_pImporterProject.DomainDataSet.DomainDataSetType().DomainElementType((int)DomainElementType.BaseNodeElementManager).AddFieldType( udxField.Id );
					}
					if( udxField.ForLinks )
					{
						m_pImporterProject.DomainDataSet.DomainDataSetType().DomainElementType((int)DomainElementType.BaseLinkElementManager).AddFieldType( udxField.Id );
					}
					if( udxField.ForAreas )
					{
						m_pImporterProject.DomainDataSet.DomainDataSetType().DomainElementType((int)DomainElementType.CatchmentElementManager).AddFieldType( udxField.Id );
					}
				}
			}
      pDataSource.EndSchemaEdit();
			// Returns true on every path that completes.
			return true;
		}

		protected DrainageImporterProject Importer
		{
			get{ return m_pImporterProject;}
			set{ m_pImporterProject = value;}
		}

		protected IDomainDataSet DomainDataSet
		{
			get{  
				return m_pImporterProject.DomainDataSet; 
			}
		}

	}
}
