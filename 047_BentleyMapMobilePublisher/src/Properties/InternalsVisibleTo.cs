// The part's key-in handler and launcher are internal (the host calls them through its key-in
// table); the tests call them directly.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("047_BentleyMapMobilePublisher.Tests")]
