/*
 * Declares a void delegate whose only argument is a TextManagerEventArgs.
 */
namespace Syrofen.Support.Support
   {
   public delegate void TextManagerAssemblyLoadingDelegate(TextManagerEventArgs e);
   }
