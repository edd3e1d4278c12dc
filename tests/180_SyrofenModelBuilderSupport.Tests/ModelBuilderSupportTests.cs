/*
 * Checks the model builder's support helpers one at a time: label validation and unique-label
 * generation, comparers chosen by field type, geometry difference and file name cleaning, a
 * memento that restores an element's state, and delimited string round trips. The nested Named
 * class is a minimal managed element. It serves as a list member for the label helpers and as the
 * object saved and restored by the memento. The tests share no state.
 */
using System.Collections;
using Syrofen.ModelBuilder.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.ModelBuilder.Support.Tests
{
  // The model builder (177) names its connections and field links through these helpers;
  // the tests play it.
  public class ModelBuilderSupportTests
  {
    /// <summary>
    /// A bare element with a Label property and a public Count field; the memento test checks that
    /// both are restored.
    /// </summary>
    private class Named : IManagedElement
    {
      public Named(string label) { Label = label; }
      public string Label { get; set; }
      public int Count;
    }

    [Fact]
    public void LabelsAreCheckedAndMadeUnique()
    {
      Named first = new Named("Pipe");
      IList elements = new ArrayList { first, new Named("Pipe(1)"), new Named("Pipe(3)") };
      string message;

      // An element may keep its own label, but "PIPE(1)" is rejected because another element holds
      // "Pipe(1)", so the check ignores case.
      Assert.True(HmElementManagerLibrary.ValidateLabel("Pipe", first, elements, out message));
      Assert.False(HmElementManagerLibrary.ValidateLabel("PIPE(1)", first, elements, out message));
      Assert.Equal("This label is already in use.", message);
      Assert.False(HmElementManagerLibrary.ValidateLabel("", first, elements, out message));
      Assert.Equal("Blank labels are not allowed.", message);

      // With Pipe, Pipe(1) and Pipe(3) taken, the lowest free suffix is 2. Starting from "Pipe(3)"
      // also gives Pipe(2), so the suffix is dropped before searching, and an unused label such as
      // "Conduit" comes back unchanged.
      Assert.Equal("Pipe(2)", HmElementManagerLibrary.GetNextUniqueLabel("Pipe", elements));
      Assert.Equal("Pipe(2)", HmElementManagerLibrary.GetNextUniqueLabel("Pipe(3)", elements));
      Assert.Equal("Conduit", HmElementManagerLibrary.GetNextUniqueLabel("Conduit", elements));
    }

    [Fact]
    public void ComparersFollowTheFieldType()
    {
      // The Real comparer calls 1.000001 and 1.000009 equal, the Integer comparer calls 2.9 equal
      // to 2, and the Boolean comparer calls 1 equal to true. Asking twice for Text returns the
      // same instance.
      Assert.Equal(0, ComparerBuilder.GetComparer(FieldDataType.Real).Compare(1.000001, 1.000009));
      Assert.True(ComparerBuilder.GetComparer(FieldDataType.LongText).Compare("a", "b") < 0);
      Assert.Equal(0, ComparerBuilder.GetComparer(FieldDataType.Integer).Compare(2.9, 2));
      Assert.Equal(0, ComparerBuilder.GetComparer(FieldDataType.Boolean).Compare(1, true));
      Assert.Same(ComparerBuilder.GetComparer(FieldDataType.Text), ComparerBuilder.GetComparer(FieldDataType.Text));
    }

    [Fact]
    public void GeometryDiffersByPointOrderAndCount()
    {
      GeometryPoint[] line = { new GeometryPoint(0, 0), new GeometryPoint(10, 5) };
      GeometryPoint[] same = { new GeometryPoint(0, 0), new GeometryPoint(10, 5 + 1e-9) };
      GeometryPoint[] reversed = { new GeometryPoint(10, 5), new GeometryPoint(0, 0) };
      // A difference of 1e-9 in one coordinate is not a difference, while reversed point order is
      // one. One geometry against two also differs, by count.
      Assert.False(SupportLibrary.IsGeometryDifferent(line, same));
      Assert.True(SupportLibrary.IsGeometryDifferent(line, reversed));
      Assert.True(SupportLibrary.IsGeometryDifferent(new[] { line }, new[] { line, same }));
      Assert.Equal("a_b", SupportLibrary.ReplaceInvalidFilenameChars("a/b", "_"));
    }

    [Fact]
    public void MementoRestoresAndStringsRoundTrip()
    {
      Named edited = new Named("Edited") { Count = 3 };
      // Restoring a memento of the saved object into the edited one overwrites both the Label
      // property and the Count field.
      new HmSerializingMemento(new Named("Saved") { Count = 7 }).RestoreTo(edited);
      Assert.Equal("Saved", edited.Label);
      Assert.Equal(7, edited.Count);

      // Items are joined with ','; splitting the result gives strings back, so the integer 2
      // returns as "2".
      string joined = HmStringLibrary.ToDelimitedString(new ArrayList { "A", 2, "C" }, ',');
      Assert.Equal("A,2,C", joined);
      Assert.Equal(new[] { "A", "2", "C" }, HmStringLibrary.FromDelimitedString(joined, ','));
    }
  }
}
