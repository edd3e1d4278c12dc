using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Settings;
using Xunit;

namespace Bentley.EngineeringContent.Storage.Tests
{
	public class StorageTests
	{
		/// <summary>A storage that answers queries on its one class, without sorting.</summary>
		private class PipeStorage : ECStorage, IECQueryableStorage
		{
			public IECClass Pipes;

			public bool IsQueryable(IECClass ecClass)
			{
				return ecClass == Pipes;
			}

			public bool SupportsQueryType(Type criteriaType)
			{
				return criteriaType != typeof(IECSortedClassCriteria);
			}

			public IECInstanceCursor ExecuteQuery(IECCriteria criteria)
			{
				throw new NotSupportedException();
			}

			public IECInstanceCursor ExecuteQuery(IECCriteria criteria, ECCursorModifiers modifiers)
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// A storage's policy is read from what it implements: queries on its own class, with
		/// no sorting and with the default comparisons and cursor modifiers; no inserts.
		/// </summary>
		[Fact]
		public void ReadsAStoragesPolicy()
		{
			PipeStorage storage = new PipeStorage { Pipes = new ECClass("Pipe") };

			Policy policy = Policy.ReadFor(storage, storage.Pipes);
			Assert.True(policy.Queryable.Supported);
			Assert.False(policy.Queryable.SupportsSorting);
			Assert.True(policy.Queryable.SupportsCursorModifiers(ECCursorModifiers.ReturnCount | ECCursorModifiers.ReturnNoData));
			Assert.False(policy.Queryable.SupportsCursorModifiers(ECCursorModifiers.SetExclusiveLock));
			Assert.False(policy.Insertable.Supported);
			Assert.False(Policy.ReadFor(storage, new ECClass("Channel")).Queryable.Supported);
		}

		/// <summary>Storage settings read from a document in the documented format.</summary>
		private class TriesSettings : ECStorageXmlSettings
		{
			public TriesSettings() : base("Create", null)
			{
			}

			protected override Stream GetSettingsDocumentStream()
			{
				return new MemoryStream(Encoding.UTF8.GetBytes(
					"<Settings xmlns=\"urn:x-bentley:ecgml:storagesettings\">" +
					"<Setting name=\"NumberOfTries\"><Create><DefaultValue>5</DefaultValue>" +
					"<Range><MinInclusive>1</MinInclusive><MaxInclusive>10</MaxInclusive></Range></Create>" +
					"<Type>xsd:integer</Type></Setting></Settings>"));
			}
		}

		/// <summary>A setting takes the default and range given inside its use case.</summary>
		[Fact]
		public void SettingTakesDefaultAndRangeOfItsUseCase()
		{
			ECStorageXmlSetting tries = new TriesSettings()["NumberOfTries"];
			Assert.Equal("5", tries.Value);
			tries.Value = "7";
			Assert.Throws<ApplicationException>(() => tries.Value = "20");
			Assert.Equal("7", tries.Value);
		}

		/// <summary>A list cursor reads its instances in order, each through the read event, then null.</summary>
		[Fact]
		public void ListCursorReadsItsInstances()
		{
			ECClass pipe = new ECClass("Pipe");
			IECInstance first = pipe.CreateInstance(), second = pipe.CreateInstance();
			List<IECInstance> read = new List<IECInstance>();
			using (SimpleListInstanceCursor cursor = new SimpleListInstanceCursor(new List<IECInstance> { first, second }))
			{
				cursor.ReadObject += (sender, e) => read.Add(e.Result);
				Assert.Same(first, cursor.Read());
				Assert.Same(second, cursor.Read());
				Assert.Null(cursor.Read());
			}
			Assert.Equal(new[] { first, second, null }, read);
		}
	}
}
