/*
 * Registers user-defined field types in the domain schema. BuildInRoadsUdxFields stores the
 * project, opens a schema edit on its data source, and takes the UserDefinedData alternative type.
 * It then records that type's id on the project and runs BuildOnArray over m_AreaData before
 * ending the edit. BuildOnArray turns each InRoadsUDXData entry into a field type and attaches it
 * to the given element type.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.UserDefinedData.ModelingObjects;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.InRoads.Import
{
	public class InRoadsUdxGenerator
	{
		private InRoadsImportProject m_pImporterProject;
		/// <summary>
		/// Each element must be an InRoadsUDXData, or the cast in BuildOnArray throws.
		/// </summary>
		private ArrayList m_AreaData;

		public InRoadsUdxGenerator()
		{
		}

		/// <summary>
		/// This is the entry point into this class.  All UDX are created and
		/// initialized at this point.
		/// </summary>
		public bool BuildInRoadsUdxFields(InRoadsImportProject pProj)
		{
			// Must be assigned first, because the DomainDataSet property used below reads through
			// m_pImporterProject.
			m_pImporterProject = pProj;

			IDataSourceConnection ds = pProj.DomainDataSet.DomainDataSetManager.DataSource as IDataSourceConnection;
			// All field additions happen between BeginSchemaEdit and EndSchemaEdit.
			ds.BeginSchemaEdit();

			IAlternativeType at = DomainDataSet.DomainDataSetType().AlternativeType((int)DomainDataSetType.SystemInfoDomainDataSetType.UserDefinedData);
			// Stored so later import steps can reach the alternative type that holds these fields.
			m_pImporterProject.InRoadsAlternativeTypeId = at.Id;

			BuildOnArray(m_AreaData, at, DomainElementType.StormUdfRelationshipSetType);

			ds.EndSchemaEdit();

			return true;
		}

		// int and property accessor functions
		protected InRoadsImportProject Importer
		{
			get
			{
				return m_pImporterProject;
			}
			set
			{
				m_pImporterProject = value;
			}
		}

		protected IDomainDataSet DomainDataSet
		{
			get
			{
				return m_pImporterProject.DomainDataSet;
			}
		}

		// Utility functions
		protected void BuildOnArray(ArrayList array, IAlternativeType alt, DomainElementType pFe)
		{
			for(int i = 0; i < array.Count; i++)
			{
				InRoadsUDXData pInRoadsData = (InRoadsUDXData)array[i];
				// Writes the new schema id back onto the entry, so the lookup below and any later
				// use see it.
				pInRoadsData.Id = alt.AddFieldType(pInRoadsData.Name, pInRoadsData.FieldType).Id;
				IFieldType field = alt.FieldType(pInRoadsData.Id);
				field.Category = pInRoadsData.Category;
				field.Label = pInRoadsData.DisplayName;
				field.OrderIndex = pInRoadsData.Index;
				// Non-unitized entries keep the field's default unit and formatter.
				if(pInRoadsData.Unitized)
				{
					field.StorageUnit(pInRoadsData.Unit);
					field.NumericFormatterName = pInRoadsData.Formatter;
				}
				// Attaches the field to element type pFe; BuildInRoadsUdxFields passes
				// StormUdfRelationshipSetType.
				m_pImporterProject.DomainDataSet.DomainDataSetType().DomainElementType((int)pFe).AddFieldType(pInRoadsData.Id);
			}
		}
	}
}
