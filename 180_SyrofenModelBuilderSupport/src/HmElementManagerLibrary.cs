namespace Syrofen.ModelBuilder.Support
{
  #region References

  using System;
  using System.Collections;
  using Syrofen.Support.Support;
  using System.Collections.Generic;

  #endregion

  /// <summary>
  /// Utility functions to help manage collections of classes
  /// that implement IManagedElement.
  /// </summary>
  public class HmElementManagerLibrary 
  {
    #region Static Functions

    /// <summary>
    /// Validates if alabel is a valid label based on
    /// the IManagedElements in aelements
    /// </summary>
    /// <param name="alabel">alabel to be tested</param>
    /// <param name="aelement">element to to be tested</param>
    /// <param name="aelements">list of elements to test alabels</param>
    /// <param name="aerrormsg">string of error message</param>
    /// <returns>if the alabel is valid</returns>
    public static bool ValidateLabel(
      string alabel, 
      IManagedElement aelement,
      IList aelements, 
      out string aerrormsg)
    {
      //Check for a null or empty string
      if( null == alabel || alabel.Length == 0 ) 
      {
        aerrormsg = TextManager.Current["MBS.BlankLabelsNotAllowedMessage"];
        return false;
      }

      // Every item in aelements must implement IManagedElement, or the foreach cast throws.
      foreach( IManagedElement elem in aelements ) 
      {
        // The collection contains this element which we can skip
        // since it is the one we are testing.
        if( aelement == elem ) 
          continue;
          
        // Matching ignores case under the current culture, so "Pipe" clashes with "PIPE".
        if (0 == String.Compare(alabel, elem.Label, true, System.Globalization.CultureInfo.CurrentCulture))
        {
          aerrormsg = TextManager.Current["MBS.LabelAlreadyInUseMessage"];
          return false;
        }
      }

      aerrormsg = null;
      return true;
    }

    /// <summary>
    /// Check if the label already contains the suffix
    /// increment to find the base label.
    /// </summary>
    /// <param name="alabel">label</param>
    /// <returns>base label without the numerical suffix</returns>
    private static string GetUniqueLabelPrefix(string alabel)
    {
      // Both markers come from localized text. A label counts as already numbered only when it
      // ends with the suffix marker and has only digits after the last prefix marker.
      int numEndIndex = alabel.LastIndexOf(TextManager.Current["MBS.GenerateNewUniqueLabelNumericalSuffix"]);
      int numStartIndex = alabel.LastIndexOf(TextManager.Current["MBS.GenerateNewUniqueLabelNumericalPrefix"]);

      bool isLabelNumeric = false;
      if (numStartIndex >= 0 && numEndIndex == (alabel.Length - 1))
      {
        // When nothing lies between the two markers, the loop never runs and isLabelNumeric stays
        // false. So "P()" keeps its full text as the prefix.
        for (int index = numStartIndex + 1; index < numEndIndex; index++)
        {
          isLabelNumeric = Char.IsDigit(alabel[index]);
          if (false == isLabelNumeric)
          {
            break;
          }
        }
      }

      string prefix;
      if (isLabelNumeric)
      {
        // If the markers were "(" and ")", then "Pipe(3)" would give the base "Pipe" and the next
        // free label would be numbered again from 1.
        prefix = alabel.Substring(0, numStartIndex);
      }
      else
      {
        prefix = alabel;
      }

      return prefix;
    }

    /// <summary>
    /// Given a list of elements which already have unique labels and
    /// a conflicting old label, find a usable label.
    /// </summary>
    /// <param name="aoldlabel">the label that may conflict</param>
    /// <param name="aelements">a collection of elements</param>
    /// <returns>a usable label string</returns>
    public static string GetNextUniqueLabel(string aoldlabel, IList aelements)
    {
      // Unlike ValidateLabel, this lookup is exact and case-sensitive, because Hashtable uses the
      // default string equality.
      Hashtable labelTable = new Hashtable(aelements.Count);
      foreach (IManagedElement elem in aelements)
      {
        labelTable[elem.Label] = null;
      }

      // A label not already taken is returned unchanged, so callers can pass any label through
      // this method.
      if (false == labelTable.ContainsKey(aoldlabel))
      {
        return aoldlabel;  //this is a unique label
      }

      string prefix = GetUniqueLabelPrefix(aoldlabel);

      string proposedLabel;
      int nextNumber = 0;
      // Numbering starts at 1 and takes the first number not in use. Gaps are reused, so with
      // labels 1 and 3 taken, the next label is 2.
      do
      {
        nextNumber++;
        proposedLabel = TextManager.Current["MBS.GeneratedNewUniqueLabelTemplate_Base_Prefix_NextNumber_Suffix",
          prefix, 
          TextManager.Current["MBS.GenerateNewUniqueLabelNumericalPrefix"], 
          nextNumber.ToString(System.Globalization.CultureInfo.CurrentCulture), 
          TextManager.Current["MBS.GenerateNewUniqueLabelNumericalSuffix"]];
      }
      while (labelTable.ContainsKey(proposedLabel));

      return proposedLabel;
    }

    #endregion
  }
}
