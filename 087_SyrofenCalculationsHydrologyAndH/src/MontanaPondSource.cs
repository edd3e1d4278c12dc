/*
 * Lists two pond sources and declares a field accessor. The accessor takes a field name and an
 * alternative name, and reports which pond source it uses.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading {
    public enum HHPondSource {
        Pond,
        PondMaker
    }

    public interface IMontanaPondFieldAccessor {
        IField GetField(string fieldName, string alternativeName);
        HHPondSource PondSource { get; }
    }
}
