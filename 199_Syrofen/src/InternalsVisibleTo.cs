// The host example under tests/199_Syrofen.Tests plays the native component's part, which calls this
// part's internal handlers.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("199_Syrofen.Tests")]
