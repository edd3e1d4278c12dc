/*
 * Reaches non-public members of the storage assembly through reflection. It builds a column
 * description for NAME of table T, then runs the in-list and the comparison where-clause builders
 * one after the other with the same ":w" prefix and one shared bind list. The test checks that the
 * binds come out named :w0, :w1, :w2. The numbering has to carry over from the first call to the
 * second through the shared list.
 */
using System;
using System.Collections;
using System.Reflection;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using Xunit;

namespace Bentley.EngineeringContent.Storage.Oracle.Tests
{
    public class ECDbSupportTests
    {
        // An in-list criterion followed by a comparison on the same bind list: every bind value
        // gets its own name (T.NAME IN ( :w0,:w1 ) then T.NAME = :w2), none is named twice.
        [Fact]
        public void InListThenComparisonBindNamesAreDistinct()
        {
            Assembly storage = typeof(ECDbSupport).Assembly;
            // The type is not public, so NonPublic is in the flags; the positional arguments must
            // fit one of its constructors exactly, or CreateInstance throws.
            object column = Activator.CreateInstance(
                storage.GetType("Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.ECDbPrimitivePropertyWithInstructions"),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { "Name", "T", 0.0, true, null, "NAME", false, false, false, false, false, false, false, false,
                               ECRelationalDataTypes.RELDATATYPE_String, ECRelationalDataTypes.RELDATATYPE_String, "VARCHAR2" }, null);

            IECType text = Bentley.ECObjects.ECObjects.StringType;
            ECPrimitivePropertyValueInListCriteria inList = new ECPrimitivePropertyValueInListCriteria(
                "Name", text, ECPropertyValueInListOperations.PROPVALUEINLIST_In);
            // Two values, so the in-list call should take two bind names and leave the third to
            // the comparison.
            inList.ValueList.Add().StringValue = "a";
            inList.ValueList.Add().StringValue = "b";
            ECPrimitivePropertyValueCriteria equal = new ECPrimitivePropertyValueCriteria(
                "Name", text, ECPropertyComparisonOperations.PROPCOMP_Equal);
            equal.ComparisonValue = text.CreateValue(new ECProperty("Name", text), null);
            equal.ComparisonValue.StringValue = "c";

            // Both builders append to this list; the loop below enumerates it as DictionaryEntry
            // pairs, so each element must be one, keyed by bind name.
            IList binds = new ArrayList();
            BindingFlags internalStatic = BindingFlags.Static | BindingFlags.NonPublic;
            // Both methods are static and non-public; the in-list call goes first, so its binds
            // take the lower numbers.
            typeof(ECDbSupport).GetMethod("WhereClauseForPropertyValueInList", internalStatic)
                .Invoke(null, new object[] { inList, column, ":w", binds, "", "" });
            typeof(ECDbSupport).GetMethod("WhereClauseForPropertyComparison", internalStatic)
                .Invoke(null, new object[] { equal, column, ":w", binds, "", "" });

            string names = "";
            foreach (DictionaryEntry bind in binds)
                names += bind.Key + " ";
            // Each name is followed by a space from the concatenation above, hence the trailing
            // space.
            Assert.Equal(":w0 :w1 :w2 ", names);
        }
    }
}
