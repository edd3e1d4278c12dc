using System;
using System.Reflection;

namespace Syrofen.Support.Support
{
   /// <summary>
   /// Handed to <see cref="TextManager.TextManagerAssemblyLoading"/> for each assembly whose
   /// string table the text manager is about to read. A handler clears IncludeAssembly to leave
   /// that assembly's texts out.
   /// </summary>
   public class TextManagerEventArgs : EventArgs
   {
      public TextManagerEventArgs(Assembly aassembly)
      {
         m_assembly = aassembly;
      }

      public Assembly Assembly
      {
         get { return m_assembly; }
      }

      public bool IncludeAssembly
      {
         get { return m_includeAssembly; }
         set { m_includeAssembly = value; }
      }

      private Assembly m_assembly;
      private bool m_includeAssembly = true;
   }
}
