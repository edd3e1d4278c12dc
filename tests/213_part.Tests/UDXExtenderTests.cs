/*
 * Tests the user-defined-field extender against a SQLite water model created on disk. One test
 * adds a text field to the pipes through the extender's connect, set-type, add, label, default,
 * assign and disconnect calls. It then reopens the model through its data source to check the
 * field's default value and label. The other test checks that AddField, called with no data set
 * type, returns 1, leaves the output id at 0 and records the exception.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Xunit;

namespace UDXExtender.Tests
{
	public class UDXExtenderTests
	{
		/// <summary>
		/// The model is created and then closed, so the extender later opens it as an existing
		/// file.
		/// </summary>
		private static string NewWaterModel()
		{
			string fileName = Path.Combine(Path.GetTempPath(), "udx213-" + Path.GetRandomFileName() + ".sqlite");
			IdahoDataSource source = Open(fileName, true);
			source.Close();
			return fileName;
		}

		private static IdahoDataSource Open(string fileName, bool create)
		{
			IdahoDataSource source = new IdahoDataSource();
			source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
			source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
			// With create set, the file is made and the data set type is added in a schema edit.
			// Otherwise an existing file is only opened.
			if (create)
			{
				source.Create();
				source.Open();
				source.BeginSchemaEdit();
				source.AddDomainDataSetType(source.ExpectedDomainDataSetTypeName);
				// Program-made water models carry the user-defined extensions table, which 138's
				// schema table does not list yet.
				int typeId = source.GetDomainDataSetTypeID(source.ExpectedDomainDataSetTypeName);
				((DomainDataSetTypeBase)source.DomainDataSetType(typeId)).AddStandardAlternativeType("HMIUserDefinedExtensions");
				source.EndSchemaEdit();
			}
			else
				source.Open();
			return source;
		}

		private static void Ok(int result)
		{
			// Extender calls return 0 on success, and the last test shows 1 on failure. The
			// assertion message carries the stored LastException.
			Assert.True(result == 0, "" + CUDXExtenderPriv.LastException);
		}

		[Fact]
		public void TheExtenderAddsAUserFieldToTheModelsPipes()
		{
			string fileName = NewWaterModel();
			// The host names the store type the data sources open by default, as the program does.
			ConnectionPropertyHelper.DefaultValue(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
			try
			{
				CUDXExtender extender = new CUDXExtender();
				Ok(extender.Connect(fileName));
				Ok(extender.SetDomainDataSetType("IdahoDataSet"));
				int fieldTypeId;
				Ok(extender.AddField("PipeOwner", (uint)FieldDataType.Text, out fieldTypeId));
				Ok(extender.SetFieldLabel(fieldTypeId, "Pipe Owner", 1));
				Ok(extender.SetFieldDefaultString(fieldTypeId, "City"));
				Ok(extender.AssignFieldToType(fieldTypeId, (int)DomainElementType.IdahoPipeElementManager));
				Ok(extender.Disconnect());
				Assert.Null(CUDXExtenderPriv.LastException);

				IdahoDataSource source = Open(fileName, false);
				try
				{
					IDomainElementManager pipes = source.IdahoDomainDataSet.IdahoPipeElementManager;
					int pipe = pipes.Add();
					// The field lives in the HMIUserDefinedExtensions alternative type that was
					// added when the model was created.
					IField owner = pipes.DomainElementField("PipeOwner", "HMIUserDefinedExtensions");
					Assert.Equal("City", owner.GetValue(pipe));
					Assert.Equal("Pipe Owner", owner.Label);
				}
				finally
				{
					source.Close();
				}
			}
			finally
			{
				// Restoring Jet4pt0 stops the process-wide default from leaking into other tests.
				ConnectionPropertyHelper.DefaultValue(ConnectionProperty.ConnectionType, ConnectionType.Jet4pt0);
				File.Delete(fileName);
			}
		}

		[Fact]
		public void AFailedCallReturnsOneAndKeepsTheError()
		{
			CUDXExtender extender = new CUDXExtender();
			// Clearing the static current type makes AddField fail before any connection is made.
			CUDXExtenderPriv.CurrentDataSetType = null;
			int fieldTypeId;
			Assert.Equal(1, extender.AddField("PipeOwner", (uint)FieldDataType.Text, out fieldTypeId));
			Assert.Equal(0, fieldTypeId);
			Assert.NotNull(CUDXExtenderPriv.LastException);
		}
	}
}
