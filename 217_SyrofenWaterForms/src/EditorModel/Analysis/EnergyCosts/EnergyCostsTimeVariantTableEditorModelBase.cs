/*
 * Base for energy cost time-variant tables that finds the fields a graph can plot and stores a
 * domain element id given at construction.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
  public abstract class EnergyCostsTimeVariantTableEditorModelBase : TimeVariantTableEditorModelBase
  {

    #region Fields

    private ArrayList m_supportedGraphableFieldNames;
    private Hashtable m_FieldLabelToFieldMap;
    private int m_domainElementId = -1;

    #endregion
    #region Constructors

    public EnergyCostsTimeVariantTableEditorModelBase(TimeStepElementListManager listManager, string stringName, NumericPresentationManager anpm, IScenarioManager scenarioManager, int domainElementId)
      : base(listManager, stringName, anpm, scenarioManager)
    {
      this.m_domainElementId = domainElementId;
    }


    #endregion

    #region Overriden Methods

    public override object[] GraphableFieldNames()
    {
      // Built once, on the first call: only Real fields other than "TimeField" are kept, listed by
      // label, and a repeated label keeps the first field. The label map stays null until this
      // runs.
      if (m_supportedGraphableFieldNames == null)
      {
        var fields = ElementManager.SupportedFields();
        m_supportedGraphableFieldNames = new ArrayList(fields.Count);
        m_FieldLabelToFieldMap = new Hashtable(fields.Count);

        for (int i = 0; i < fields.Count; i++)
        {
          if (fields[i].FieldDataType == FieldDataType.Real && fields[i].Name != "TimeField" && !m_FieldLabelToFieldMap.ContainsKey(fields[i].Label))
          {
            m_supportedGraphableFieldNames.Add(fields[i].Label);
            m_FieldLabelToFieldMap.Add(fields[i].Label, fields[i]);
          }
        }
      }

      return m_supportedGraphableFieldNames.ToArray();
    }

    public override IField FieldNamed(string afieldName)
    {
      var fields = ElementManager.SupportedFields();

      // Linear search by internal name, not by label; returns null when no supported field
      // matches.
      for (int i = 0; i < fields.Count; i++)
      {
        if (fields[i].Name == afieldName)
        {
          return fields[i];
        }
      }

      return null;
    }

    public override Hashtable FieldLabelToFieldMap
    {
      get { return m_FieldLabelToFieldMap; }
    }

    public int DomainElementId
    {
      get
      {
        return m_domainElementId;
      }
    }


    #endregion

  }
}
