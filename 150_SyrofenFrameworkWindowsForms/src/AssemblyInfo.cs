using System.Reflection;

[assembly: AssemblyVersion("10.2.3.5")]
[assembly: AssemblyInformationalVersion("10.2.3.5")]
[assembly: AssemblyProduct("Syrofen.Framework.Windows.Forms")]
[assembly: AssemblyTitle("Syrofen.Framework.Windows.Forms")]
