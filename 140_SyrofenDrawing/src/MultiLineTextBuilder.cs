namespace Syrofen.Drawing
{
   using System;
   using System.Collections;
   using System.Collections.Generic;
   using Syrofen.Support.Support;

   using Syrofen.GraphicsLibrary;

   /// <summary>
   /// Builds aggregate character and length arrays from groups of text lines.
   /// </summary>

   internal class MultiLineTextBuilder : IDisposable
   {
      private int m_numLines;
      private IList m_characterLines = new ArrayList();
      private IList m_lengthLines = new ArrayList();

      public MultiLineTextBuilder()
      {
      }

      #region IDisposable Members

      public void Dispose()
      {
         // Disposing only resets the builder to empty, so it can be used again afterwards.
         m_characterLines = new ArrayList();
         m_lengthLines = new ArrayList();

         m_numLines = 0;
      }

      #endregion

      // Ex.
      //  * a * b * c 
      //  * d *
      //  * e * f *

      // a b c
      // d
      // e f

      public void AddLineGroup(string[] textLines)
      {
         // Ignore empty calls.
         if (textLines == null)
         {
            return;
         }

         // Assure valid array lengths.
         EnsureNumLines(textLines.Length);

         // Append each line to the aggregate device text.
         for (int i = 0; i < NumLines; i++)
         {
            // Append each line to the aggregate device text.
            if (i < textLines.Length)
            {
               ((CharCollection)CharacterLines[i]).AddRange(textLines[i].ToCharArray());
               ((Int32Collection)LengthLines[i]).Add(textLines[i].Length);
            }
            else
            {
               ((Int32Collection)LengthLines[i]).Add(0);
            }
         }
      }

      // Returns aggregate device text based on added lines.

      public int GetLineGroupArrays(out char[][] characterLines, out int[][] lengthLines)
      {
         // Assign arrays to be returned.
         characterLines = new char[NumLines][];
         lengthLines = new int[NumLines][];

         // Assign OUT arrays.
         for (int i = 0; i < NumLines; ++i)
         {
            characterLines[i] = ((CharCollection)CharacterLines[i]).ToArray();
            lengthLines[i] = ((Int32Collection)LengthLines[i]).ToArray();
         }

         return NumLines;
      }



      private IList CharacterLines
      {
         get { return m_characterLines; }
      }

      private IList LengthLines
      {
         get { return m_lengthLines; }
      }

      private int NumLines
      {
         get { return m_numLines; }
         set { m_numLines = value; }
      }

      private void EnsureNumLines(int count)
      {
         // New lines start with zero lengths for earlier groups, so every line array has
         // one entry per group.
         if (count > NumLines)
         {
            int diff = count - NumLines;
            int groups = NumLines > 0 ? ((Int32Collection)LengthLines[0]).ToArray().Length : 0;
            for (int ii = 0; ii < diff; ++ii)
            {
               CharacterLines.Add(new CharCollection());
               Int32Collection lengths = new Int32Collection();
               for (int g = 0; g < groups; ++g)
               {
                  lengths.Add(0);
               }
               LengthLines.Add(lengths);
            }

            NumLines = count;
         }
      }
   }
}
