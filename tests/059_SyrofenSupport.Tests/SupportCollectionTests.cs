/*
 * Checks two support collections. ChunkyDictionary must still accept new keys and replaced values
 * after an enumeration that was left early, and must keep a correct count. HmIDCollection's
 * synchronized wrapper must sort the list it wraps and must yield that sorted content when copied.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Support.Tests
{
    public class SupportCollectionTests
    {
        [Fact]
        public void ChunkyDictionaryTakesNewKeysAfterALoopLeftEarly()
        {
            ChunkyDictionary<int, string> dictionary = new ChunkyDictionary<int, string>(10);
            dictionary.Add(1, "one");
            dictionary.Add(2, "two");
            // Breaking out of the loop ends the enumeration after the first pair, which is the
            // state the following adds must cope with.
            foreach (KeyValuePair<int, string> pair in dictionary)
            {
                break;
            }
            Assert.True(dictionary.Values.Contains("one"));

            dictionary.Add(3, "three");
            // Setting an existing key replaces its value without adding an entry, so the count is
            // 3: keys 1, 2 and 3.
            dictionary[1] = "first";

            Assert.Equal(3, dictionary.Count);
            Assert.Equal("first", dictionary[1]);
        }

        [Fact]
        public void HmIDCollectionSynchronizedWrapperSortsAndCopiesTheWrappedList()
        {
            HmIDCollection list = new HmIDCollection(new[] { 3, 1, 2 });
            HmIDCollection wrapper = HmIDCollection.Synchronized(list);

            // Sorting through the wrapper must reorder the wrapped list.
            wrapper.Sort();

            // Copying from the wrapper must yield the sorted content 1, 2, 3.
            Assert.Equal(new[] { 1, 2, 3 }, new HmIDCollection(wrapper).ToArray());
        }
    }
}
