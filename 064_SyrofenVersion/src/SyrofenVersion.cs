/*
 * Sets the assembly version the runtime binds against; the class below has no members.
 */
[assembly: System.Reflection.AssemblyVersionAttribute("10.2.3.3")]
namespace Syrofen.Version {
    using System;
    
    
    public class SyrofenVersion {
    }
}
