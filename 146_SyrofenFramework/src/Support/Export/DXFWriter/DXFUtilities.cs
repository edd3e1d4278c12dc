/*
 * Writes a text value as one line. Line breaks become spaces, ASCII characters pass through
 * unchanged, and any other character becomes a \U+ escape of four hex digits; for example, é is
 * written as \U+00E9.
 */
namespace Syrofen.Framework.Support.Export.DXFWriter
{
	using System.IO;

	public static class DXFUtilities
	{

      public static void WriteTextString(StreamWriter stream, string text)
      {
         for (int i = 0; i < text.Length; i++)
         {
            char c = text[i] ;
            if ( c == '\n' || c == '\r')
               stream.Write(' ');
            else if ( c < 128 )
               stream.Write(c);
            else 
               stream.Write( @"\U+" + ((short)c).ToString("X4"));
         }
         stream.WriteLine();
      }
	}
}
