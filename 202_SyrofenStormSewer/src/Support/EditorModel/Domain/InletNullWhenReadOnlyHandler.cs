/*
 * Decides whether inlet design constraint fields are read-only for a given element id, in an
 * editor that edits either one element or all elements at once. Most predicates pass through the
 * same gates in order: all-elements mode, the Design_DesignInletDesign flag, then
 * Design_SpecifyLocalInletConstraints. The two flag definitions are looked up once through the
 * editor model and cached.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.Support.EditorModel.Domain
{
  //For behavior
  public class InletNullWhenReadOnlyHandler
  {
    private IDomainFieldDefinition m_dfdDesignInlet;
    private IDomainFieldDefinition m_dfdSpecifyLocalDesignConstraints;


    #region Constructors

    public InletNullWhenReadOnlyHandler(IElementEditorModel editorModel, bool isAllElements)
    {
      this.EditorModel = editorModel;
      this.IsAllElements = isAllElements;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns false for every field and id without reading any values.
    /// </summary>
    public bool IsDesignConstraintReadOnlyShowNull(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
    { return false; }


		/// <summary>
		/// Only the first two gates apply, so the toggle becomes editable as soon as the inlet is
		/// being designed.
		/// </summary>
		public bool IsSpecifyLocalInletConstraintReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
		{
      if (IsAllElements) return true;
			if (! ((bool) DesignInletFieldDefinition.GetValue(id))) return true;
			return false;
		}
		/// <summary>
		/// Example: single element, Design_DesignInletDesign true and
		/// Design_SpecifyLocalInletConstraints false returns true; setting the second flag true
		/// makes it return false.
		/// </summary>
		public bool IsLocalDesignConstraintReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
		{
			if (IsAllElements) return true;
			if (! ((bool) DesignInletFieldDefinition.GetValue(id))) return true;
      return ! ((bool) SpecifyLocalInletConstraintsFieldDefinition.GetValue(id));
		}
		/// <summary>
		/// This and the next two predicates apply exactly the same rule as
		/// IsLocalDesignConstraintReadOnly.
		/// </summary>
		public bool IsLocalMaximumSpreadInSagReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
		{
			if (IsAllElements) return true;
			if (! ((bool) DesignInletFieldDefinition.GetValue(id))) return true;
      return ! ((bool) SpecifyLocalInletConstraintsFieldDefinition.GetValue(id));
		}
		public bool IsLocalMaximumDepthInSagReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
		{
			if (IsAllElements) return true;
			if (! ((bool) DesignInletFieldDefinition.GetValue(id))) return true;
			return ! ((bool) SpecifyLocalInletConstraintsFieldDefinition.GetValue(id));
		}
		public bool IsLocalMinEfficiencyGradeReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
		{
			if (IsAllElements) return true;
			if (! ((bool) DesignInletFieldDefinition.GetValue(id))) return true;
      return ! ((bool) SpecifyLocalInletConstraintsFieldDefinition.GetValue(id));
		}

    #endregion


    #region Private Members

    /// <summary>
    /// Uses an as-cast, so a definition that is not an IDomainFieldDefinition comes back as null
    /// rather than throwing.
    /// </summary>
    private IDomainFieldDefinition FieldDefinitionNamed(string name)
    {
      return EditorModel.FieldDefinitionNamed(name) as IDomainFieldDefinition;
    }

    #endregion Private Members
    #region Properties

    private IElementEditorModel EditorModel
    { get; set; }

    private bool IsAllElements
    { get; set; }

    /// <summary>
    /// Null means not yet found; the lookup repeats on each read until it returns a non-null
    /// definition.
    /// </summary>
    private IDomainFieldDefinition DesignInletFieldDefinition
    {
      get
      {
        if (m_dfdDesignInlet == null)
        {
          m_dfdDesignInlet = FieldDefinitionNamed("Design_DesignInletDesign");
        }

        return m_dfdDesignInlet;
      }
    }
    private IDomainFieldDefinition SpecifyLocalInletConstraintsFieldDefinition
    {
      get
      {
        if (m_dfdSpecifyLocalDesignConstraints == null)
        {
          m_dfdSpecifyLocalDesignConstraints = FieldDefinitionNamed("Design_SpecifyLocalInletConstraints");
        }

        return m_dfdSpecifyLocalDesignConstraints;
      }
    }
    #endregion
  }
}
