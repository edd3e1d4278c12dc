/*
 * Printing contracts that take a document name; previewing extends printing, so every previewer
 * also prints.
 */
using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing
{
    public interface IPrint
    {
        void Print(string documentName);
    }

    public interface IPrintPreview : IPrint
    {
        void PrintPreview(string documentName);
    }
}
