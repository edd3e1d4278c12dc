using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Input;
using Syrofen.Framework.UI.Integration;
using Xunit;

namespace Syrofen.Framework.UI.Integration.Tests
{
    // RibbonSearchManager, RibbonUICommand and the ribbon controls hold WPF types, which Mono cannot
    // load; what is tested here is the plain part the search and the hot keys rest on.
    public class RibbonSearchAndHotKeyTests
    {
        private static readonly Assembly Part = typeof(RibbonHotKey).Assembly;

        private static object NewResult(RibbonLocation location, int rank, int tabIndex, string path)
        {
            Type type = Part.GetType("Syrofen.Framework.UI.Integration.RibbonSearchResultItem");
            return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public, null,
                new object[] { location, rank, tabIndex, path, null }, null);
        }

        [Fact]
        public void SearchResultsAreOrderedByRankThenLocationThenTab()
        {
            MethodInfo compare = Part.GetType("Syrofen.Framework.UI.Integration.RibbonSearchHelper")
                .GetMethod("RibbonSearchResultItemComparison", BindingFlags.Static | BindingFlags.NonPublic);
            List<object> results = new List<object>
            {
                NewResult(RibbonLocation.RibbonTab, 200000120, 1, "contains"),
                NewResult(RibbonLocation.QuickAccessToolbar, 100000090, 0, "qat"),
                NewResult(RibbonLocation.RibbonTab, 100000090, 3, "tab 3"),
                NewResult(RibbonLocation.RibbonTab, 100000090, 2, "tab 2"),
                NewResult(RibbonLocation.RibbonTab, 90, 5, "exact"),
            };

            results.Sort((a, b) => (int)compare.Invoke(null, new[] { a, b }));

            List<string> paths = results.ConvertAll(r => (string)r.GetType().GetProperty("CommandPath").GetValue(r));
            Assert.Equal(new[] { "exact", "tab 2", "tab 3", "qat", "contains" }, paths);
        }

        [Fact]
        public void EachModifierCombinationHasItsOwnHotKey()
        {
            // The hot key map of the ribbon is keyed by these texts, and the pressed keys are looked
            // up by the same text.
            Assert.Equal("Control Key+S", RibbonHotKey.CtrlS.ToString());
            Assert.NotSame(RibbonHotKey.CtrlS, RibbonHotKey.CtrlO);
            Assert.NotEqual(RibbonHotKey.Alt1.ToString(), RibbonHotKey.CtrlShift1.ToString());
            Assert.Equal("F5", RibbonHotKey.F5.ToString());
            Assert.False(RibbonHotKey.None.IsValidShortCut);
        }
    }
}
