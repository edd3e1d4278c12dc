/*
 * Splits alternatives of one type so that each one is used with only one alternative of another
 * type. Every scenario is walked first, and the distinct to-alternative IDs seen with each
 * from-alternative ID are recorded. Then, for each from-alternative paired with more than one
 * to-alternative, one new to-alternative is added per pair. Finally each affected scenario is
 * pointed at its new to-alternative. AlternativePairsManager holds the pairs of one
 * from-alternative, and AlternativePair links an old to-alternative ID to its replacement.
 */
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
  /// <summary>
  /// Used when one alternative at a stipurated alternative type corresponds to more than one at another alternative type;
  /// eg. previously for tanks, every geometry corresponded to just one initial setting; now a geometry might correspond to
  /// several initial settings.
  /// </summary>
  public class AlternativeSplitter
  {
    private IDomainDataSet _DataSet;
    private AlternativeType _FromAltType;
    private AlternativeType _ToAltType;
    private Dictionary<int, AlternativePairsManager> _AltPairsMap = new Dictionary<int, AlternativePairsManager>();
    
    public AlternativeSplitter(IDomainDataSet dataSet, AlternativeType fromAltType, AlternativeType toAltType)
    {
      _DataSet = dataSet;
      _FromAltType = fromAltType;
      _ToAltType = toAltType;
    }

    /// <summary>
    /// The steps must run in this order: pairs are recorded before children are created, and
    /// NewAltID stays -1 until CreateChildrenAlternatives sets it, which SetAlternativesToScenarios
    /// then reads.
    /// </summary>
    public void SplitAlternatives()
    {
      // cycle through scenarios
      //  record all from and to alt pairs (eg. FROM GEOM=0, TO ALT=0; FROM GEOM=0, TO ALT=1)
      
      CycleThroughScenarios();
      CreateChildrenAlternatives();
      SetAlternativesToScenarios();
    }

    private void CycleThroughScenarios()
    {
      Syrofen.Domain.ModelingElementCollection scenarios = _DataSet.ScenarioManager.Elements();
      for (int i = 0; i < scenarios.Count; i++)
      {
        IScenario scenario = (IScenario)scenarios[i];
        int fromAltID = scenario.AlternativeID((int)_FromAltType);
        int toAltID = scenario.AlternativeID((int)_ToAltType);

        ProcessPair(fromAltID, toAltID);
      }
    }

    /// <summary>
    /// Duplicate to-IDs are dropped, so two scenarios that both use from 0 and to 1 record a single
    /// pair.
    /// </summary>
    private void ProcessPair(int fromAltID, int toAltID)
    {
      AlternativePairsManager manager;
      if (_AltPairsMap.ContainsKey(fromAltID))
      {
        manager = _AltPairsMap[fromAltID];
      }
      else
      {
        manager = new AlternativePairsManager(fromAltID);
        _AltPairsMap.Add(fromAltID, manager);
      }
      manager.AddToAltIDIfDoesNotExist(toAltID);
    }

    private void CreateChildrenAlternatives()
    {
      var fromAltManager = _DataSet.AlternativeManager((int)_FromAltType);
      var toAltManager = _DataSet.AlternativeManager((int)_ToAltType);

      List<int> fromAltIDs = new List<int>(_AltPairsMap.Keys);
      foreach (int altID in fromAltIDs)
      {
        var fromAlternative = (IAlternative)fromAltManager.Element(altID);
        AlternativePairsManager pairsManager = _AltPairsMap[altID];
        var alternativePairs = pairsManager.GetAlternativePairs();
        // A from-alternative used with just one to-alternative keeps it; for example, scenarios
        // (0,0) and (0,0) give one pair whose NewAltID becomes its OldAltID.
        if (alternativePairs.Count == 1)
        {
          AlternativePair pair = alternativePairs[0];
          pair.NewAltID = pair.OldAltID; // no name change
        }
        else
        {
          CreateChildrenAlternativesForFromAlternative(fromAlternative, toAltManager, alternativePairs);
        }
      }
    }


    
    /// <summary>
    /// Calls Add with the old ID for each pair and labels the result from label, a dash, then old
    /// to label. For example, "Geom A" with pairs for "Init 1" and "Init 2" gives "Geom A - Init 1"
    /// and "Geom A - Init 2". A to-alternative shared by two split from-alternatives gets a
    /// separate child for each.
    /// </summary>
    private void CreateChildrenAlternativesForFromAlternative(IAlternative fromAlternative,
      IAlternativeManager toAltManager,
      List<AlternativePair> pairs)
    {
      foreach (var pair in pairs)
      {
        var originalToAlt = (IAlternative)toAltManager.Element(pair.OldAltID);
        pair.NewAltID = toAltManager.Add(pair.OldAltID);
        var newToAlt = (IAlternative)toAltManager.Element(pair.NewAltID);
        string label = string.Format("{0} - {1}", fromAlternative.Label, originalToAlt.Label);
        newToAlt.Label = label;
      }
    }


    /// <summary>
    /// Re-reads each scenario's IDs and indexes the map with them, so the scenarios must be the
    /// ones CycleThroughScenarios saw. Only scenarios whose from-alternative has several
    /// to-alternatives change; for example, from 0 and to 1, where 0 was split, gets the child made
    /// for pair (0,1).
    /// </summary>
    private void SetAlternativesToScenarios()
    {
      Syrofen.Domain.ModelingElementCollection scenarios = _DataSet.ScenarioManager.Elements();
      for (int i = 0; i < scenarios.Count; i++)
      {
        IScenario scenario = (IScenario)scenarios[i];
        int fromAltID = scenario.AlternativeID((int)_FromAltType);
        int toAltID = scenario.AlternativeID((int)_ToAltType);

        AlternativePairsManager manager = _AltPairsMap[fromAltID];
        if (manager.ToIDCount > 1)
        {
          int newToAltID = manager.GetNewToID(toAltID);
          scenario.AlternativeID((int) _ToAltType, newToAltID);
        }
      }
    }

    public bool ContainsFromAltID(int altID)
    {
      return _AltPairsMap.ContainsKey(altID);
    }

    /// <summary>
    /// Throws KeyNotFoundException for a from-ID that SplitAlternatives did not record;
    /// ContainsFromAltID checks for this first.
    /// </summary>
    public List<AlternativePair> GetPairs(int altID)
    {
      return _AltPairsMap[altID].GetAlternativePairs();
    }
  }


  public class AlternativePairsManager
  {
    private int _fromAltID;
    private List<AlternativePair> _toIDs = new List<AlternativePair>();

    public AlternativePairsManager(int fromAltID)
    {
      _fromAltID = fromAltID;
    }

    public int FromAltID
    {
      get { return _fromAltID; }
    }

    private bool ContainsToAltID(int altID)
    {
      foreach (var pair in _toIDs)
      {
        if (pair.OldAltID == altID)
        {
          return true;
        }
      }
      return false;
    }

    public void AddToAltIDIfDoesNotExist(int altID)
    {
      if (!ContainsToAltID(altID))
      {
        AlternativePair pair = new AlternativePair(altID);
        _toIDs.Add(pair);
      }
    }

    public int ToIDCount
    {
      get { return _toIDs.Count; }
    }

    /// <summary>
    /// Returns the stored list itself, which is why setting NewAltID on its pairs changes what
    /// GetNewToID returns.
    /// </summary>
    public List<AlternativePair> GetAlternativePairs()
    {
      return _toIDs;
    }

    /// <summary>
    /// Falls back to the old ID when no pair matches.
    /// </summary>
    public int GetNewToID(int oldToID)
    {
      foreach (var pair in _toIDs)
      {
        if (pair.OldAltID == oldToID)
        {
          return pair.NewAltID;
        }
      }
      return oldToID;
    }
  }

  public class AlternativePair
  {
    private int _oldAltID;
    /// <summary>
    /// Stays -1 until a replacement ID is assigned.
    /// </summary>
    private int _newAltID = -1;
    public AlternativePair(int oldAltID)
    {
      _oldAltID = oldAltID;
    }

    public int OldAltID
    {
      get { return _oldAltID; }
    }
    public int NewAltID
    {
      get { return _newAltID; }
      set { _newAltID = value; }
    }

  }
}
