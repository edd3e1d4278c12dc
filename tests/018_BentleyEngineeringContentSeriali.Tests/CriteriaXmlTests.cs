/*
 * Builds a schema holding a Pipe class and registers a locater for it. It then writes an AND
 * compound of a class criterion and a "Diameter greater than 0.3" criterion through the XML
 * formatter and reads it back. The copy is checked for its operator, the identity of its class and
 * its comparison, and it must match a pipe of 0.45. Last, a document naming a schema no locater
 * knows must be refused. The locater is registered before any deserializing and removed in the
 * finally block.
 */
using System.IO;
using System.Runtime.Serialization;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.SelectionCriteria;
using Xunit;
using EC = Bentley.ECObjects.ECObjects;

namespace Bentley.EngineeringContent.Serialization.Xml.Tests
{
	public class CriteriaXmlTests
	{
		/// <summary>Serves the test's schema to the schema lookup, as a host's locater would.</summary>
		private class TestSchemaLocater : IECSchemaLocater
		{
			/// <summary>
			/// The one schema this locater serves; it must be set before any lookup, since
			/// LocateSchema reads its Name.
			/// </summary>
			public IECSchema Schema;

			/// <summary>
			/// Decides by name alone: versions, match type, parent and context are ignored, so any
			/// request for this schema's name gets it and every other name gets null.
			/// </summary>
			public IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
			{
				return schemaName == Schema.Name ? Schema : null;
			}

			public int GetPriority(object context)
			{
				return 0;
			}
		}

		/// <summary>
		/// A compound of a class criterion and a property-value criterion is written as XML and
		/// read back: the class comes from its located schema, and the copy selects as the original.
		/// </summary>
		[Fact]
		public void WritesCriteriaAsXmlAndReadsThemBack()
		{
			// The Guid suffix gives each run a schema name no earlier schema shares, so the
			// locater's name test picks out only this one.
			ECSchema schema = new ECSchema("Sewer018" + System.Guid.NewGuid().ToString("N"), 1, 2, "sw");
			ECClass pipe = new ECClass("Pipe");
			pipe.Add(new ECProperty("Diameter", EC.DoubleType));
			schema.AddClass(pipe);
			TestSchemaLocater locater = new TestSchemaLocater { Schema = schema };
			// Without this registration the reader could not resolve the class criterion's schema
			// by name.
			EC.AddSchemaLocater(locater);
			try
			{
				ECPrimitivePropertyValueCriteria big = new ECPrimitivePropertyValueCriteria("Diameter", EC.DoubleType, ECPropertyComparisonOperations.PROPCOMP_GreaterThan);
				ECDoubleValue limit = new ECDoubleValue(new ECProperty("Diameter", EC.DoubleType), null, -1);
				limit.DoubleValue = 0.3;
				big.ComparisonValue = limit;
				ECCompoundCriteria bigPipes = new ECCompoundCriteria(ECCombinationOperations.COMBO_And);
				bigPipes.CriteriaList.Add(new ECClassCriteria(pipe));
				bigPipes.CriteriaList.Add(big);

				ECSelectionCriteriaXmlFormatter formatter = new ECSelectionCriteriaXmlFormatter();
				MemoryStream stream = new MemoryStream();
				formatter.Serialize(stream, bigPipes);
				// Rewinds to the start so Deserialize reads what Serialize just wrote.
				stream.Position = 0;
				IECCompoundCriteria read = (IECCompoundCriteria)formatter.Deserialize(stream);

				Assert.Equal(ECCombinationOperations.COMBO_And, read.CombinationOperator);
				// Same, not Equal: the class read back is the very object held by the located
				// schema.
				Assert.Same(pipe, ((IECClassCriteria)read.CriteriaList[0]).ClassDefinition);
				IECPrimitivePropertyValueCriteria readBig = (IECPrimitivePropertyValueCriteria)read.CriteriaList[1];
				Assert.Equal(ECPropertyComparisonOperations.PROPCOMP_GreaterThan, readBig.ComparisonOperator);
				Assert.Equal(0.3, readBig.ComparisonValue.DoubleValue);

				IECInstance wide = pipe.CreateInstance();
				wide["Diameter"].NativeValue = 0.45;
				// 0.45 > 0.3 and the instance is a Pipe, so both parts of the AND hold.
				Assert.True(ECCriteriaEvaluator.CreateFromECCriteria(read).Match(wide));

				// No locater answers to "Unknown", so the class cannot be resolved and the
				// formatter throws.
				Assert.Throws<SerializationException>(() => formatter.Deserialize(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<ECSelectionCriteria><ClassCriteria class=\"Pipe\" schema=\"Unknown.01.00\"/></ECSelectionCriteria>"))));
			}
			finally
			{
				// Runs even when an assertion fails, so later lookups no longer reach this schema.
				EC.RemoveSchemaLocater(locater);
			}
		}
	}
}
