/*
 * Translates enumerated choice values from a source schema to a target one, returning the
 * constructor's default for any source choice that has no entry.
 */
using System.Collections.Generic;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
  /// <summary>
  /// From a choice to another choice.
  /// </summary>
  public class ChoiceToChoiceMap
  {
    private IDictionary<int, int> _ChoiceMap = new Dictionary<int, int>();
    private int _defaultChoice;

    public ChoiceToChoiceMap(int defaultChoice)
    {
      _defaultChoice = defaultChoice;
    }

    public void AddChoiceForSourceChoice(int sourceChoice, int choice)
    {
      // Dictionary.Add throws if the same source choice is added twice.
      _ChoiceMap.Add(sourceChoice, choice);
    }

    public int GetChoiceFromSourceChoice(int sourceChoice)
    {
      if (_ChoiceMap.ContainsKey(sourceChoice))
      {
        return _ChoiceMap[sourceChoice];
      }

      return _defaultChoice;
    }
  }

}
