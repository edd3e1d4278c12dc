// The panel's managers are internal (the panel calls them); the tests call them directly.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("009_BentleyCollaborationUI.Tests")]
