/*
 * Decides, for one conduit element id at a time, whether individual conduit fields are read-only
 * in an element editor. A parallel set of ShowNull predicates sits beside the read-only checks.
 * Each predicate takes a field definition and an id, reads other fields of that element through
 * the editor model (conduit type, conduit shape, design flags) and returns a bool. Most ShowNull
 * variants first call their read-only counterpart and then inspect the shape again. The
 * isAllElements flag, fixed at construction, makes many predicates return true before any value is
 * read. The definitions for conduit type and two design flags are looked up once and kept in
 * fields.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;


namespace Syrofen.StormSewer.Support.EditorModel.Domain
{
  // The shape list the handler's checks name; Syrofen.Domain holds another ConduitShapeType.
  using ConduitShapeType = Syrofen.Framework.Support.ConduitShapeType;
  //For behavior
  public class ConduitNullWhenReadOnlyHandler
  {
    /// <summary>
    /// Source of every field definition lookup; most predicates dereference it, so it must not be
    /// null.
    /// </summary>
    private IElementEditorModel m_editorModel;
    /// <summary>
    /// Set once by the constructor; when true, most thickness, span/rise and design predicates
    /// return read-only without reading any field values.
    /// </summary>
    private bool m_boolIsAllElements;
    /// <summary>
    /// Lazily filled caches; null means not yet looked up, and a lookup that returns null is simply
    /// tried again on the next read.
    /// </summary>
    private IDomainFieldDefinition m_dfdConduitType;
    private IDomainFieldDefinition m_dfdDesignConduit;
    private IDomainFieldDefinition m_dfdSpecifyLocalConstraints;
    #region Constructors

    public ConduitNullWhenReadOnlyHandler(IElementEditorModel editormodel, bool isAllElements)
    {
      m_editorModel = editormodel;
      m_boolIsAllElements = isAllElements;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Read-only when editing all elements or when the conduit is a pump. Otherwise only the listed
    /// shapes lock thickness, and any other shape leaves it editable. Example: a single non-pump
    /// elliptical conduit falls to default and returns false.
    /// </summary>
    public virtual bool IsConduitThicknessReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
    {
      // Because of the short-circuit, ConduitType is read only when IsAllElements is false.
      if (IsAllElements || (ConduitTypeEnum)ConduitTypeFieldDefinition.GetValue(id) == ConduitTypeEnum.Pump) return true;
		  IDomainFieldDefinition dfdConduitShape = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitShape");
      ConduitShapeType ce = (ConduitShapeType) dfdConduitShape.GetValue(id);

      switch (ce)
      { 
        case ConduitShapeType.CircularPipeType:
        case ConduitShapeType.NoShape:
        case ConduitShapeType.AppB_Concrete25:
        case ConduitShapeType.AppB_Concrete35:
        case ConduitShapeType.AppB_Concrete41:
        case ConduitShapeType.AppB_Concrete49:
        case ConduitShapeType.AppB_Concrete66:
        case ConduitShapeType.AppB_Concrete93:
          return true;

        default:
          return false;
      }
    }

    /// <summary>
    /// Uses the same shape list as IsConduitThicknessReadOnly but skips the all-elements and pump
    /// checks. So a pump with a circular shape returns true, and a pump with a box shape returns
    /// false.
    /// </summary>
    public virtual bool IsConduitThicknessReadOnlyShowNull(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
    {
      IDomainFieldDefinition dfdConduitShape = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitShape");
      ConduitShapeType ce = (ConduitShapeType) dfdConduitShape.GetValue(id);

      switch (ce)
      { 
        case ConduitShapeType.CircularPipeType:
        case ConduitShapeType.NoShape:
        case ConduitShapeType.AppB_Concrete25:
        case ConduitShapeType.AppB_Concrete35:
        case ConduitShapeType.AppB_Concrete41:
        case ConduitShapeType.AppB_Concrete49:
        case ConduitShapeType.AppB_Concrete66:
        case ConduitShapeType.AppB_Concrete93:
          return true;  

        default:
          return false;
      }
    }

    /// <summary>
    /// Shapes fall into three groups: fully locked, rise-only editable (decided by the field's
    /// Name), and fully editable. Shapes named in no case return false like the editable group.
    /// </summary>
    public virtual bool IsConduitSpanRiseReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
    {
      if (IsAllElements || (ConduitTypeEnum)ConduitTypeFieldDefinition.GetValue(id) == ConduitTypeEnum.Pump) return true;

      IDomainFieldDefinition dfdConduitShape = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitShape");

      switch ((ConduitShapeType) dfdConduitShape.GetValue(id))
      {
        case ConduitShapeType.NoShape:
        case ConduitShapeType.CircularPipeType:
        case ConduitShapeType.ConcreteCurvedTop:
        case ConduitShapeType.BoxArch:
          return true;

        // Example: for an EggFactor conduit, a field named ConduitRise returns false, while a
        // field of any other name returns true.
        case ConduitShapeType.EllipticalPipeType:
        case ConduitShapeType.ConcreteWinged:
        case ConduitShapeType.EggBased:
        case ConduitShapeType.HorizEggSemiEllip:
        case ConduitShapeType.VertEggSemiEllip:
        case ConduitShapeType.EggFactor:
        case ConduitShapeType.OvalFlat:
        case ConduitShapeType.OvalQuarterCircle:
        case ConduitShapeType.OvalFourCenter:
        case ConduitShapeType.OvalSuperellipse:
        case ConduitShapeType.TrapezoidalChannel:
          {
            //only the rise is editable
            if (fd.Name == "ConduitRise")
              return false;
            else
              return true;
          }

        case ConduitShapeType.BoxPipeType:
        case ConduitShapeType.ConcreteHorizontalElliptical:
        case ConduitShapeType.HorizEllipseFactor:
        case ConduitShapeType.VertEllipseFactor:
        case ConduitShapeType.VerticalEllipse:
        case ConduitShapeType.PipeArchType:
        case ConduitShapeType.BoxTown:
        case ConduitShapeType.AppB_Concrete:
        case ConduitShapeType.AppB_Concrete25:
        case ConduitShapeType.AppB_Concrete35:
        case ConduitShapeType.AppB_Concrete41:
        case ConduitShapeType.AppB_Concrete49:
        case ConduitShapeType.AppB_Concrete66:
        case ConduitShapeType.AppB_Concrete93:
        case ConduitShapeType.AppB_CorrPipeArch:
        case ConduitShapeType.AppB_SmoothSteelPipeArch:
        case ConduitShapeType.PowerChannelType:
          return false;

        // Any shape not listed above is treated as editable.
        default:
          return false;
      }
    }

    /// <summary>
    /// Recomputes the span/rise rule. For a single element whose field came out read-only, it then
    /// switches on shape again, so a read-only result caused only by the pump check can turn back
    /// to false. Example: a single pump conduit with BoxPipeType is read-only because it is a pump,
    /// but the second switch returns false.
    /// </summary>
    public virtual bool IsConduitSpanRiseReadOnlyShowNull(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
    {
      bool boolReadOnly = IsConduitSpanRiseReadOnly(fd, id);

      // Outcome: single element and read-only is decided by shape below; all elements and editable
      // gives false; the other two combinations give true. With IsAllElements set,
      // IsConduitSpanRiseReadOnly returns true, so the result is true.
      if (!IsAllElements && boolReadOnly)
      {						
        IDomainFieldDefinition dfdConduitShape = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitShape");

        switch ((ConduitShapeType) dfdConduitShape.GetValue(id))
        {
          case ConduitShapeType.NoShape:
          case ConduitShapeType.CircularPipeType:
          case ConduitShapeType.ConcreteCurvedTop:
          case ConduitShapeType.BoxArch:
            return true;

          case ConduitShapeType.EllipticalPipeType:
          case ConduitShapeType.ConcreteWinged:
          case ConduitShapeType.EggBased:
          case ConduitShapeType.HorizEggSemiEllip:
          case ConduitShapeType.VertEggSemiEllip:
          case ConduitShapeType.EggFactor:
          case ConduitShapeType.OvalFlat:
          case ConduitShapeType.OvalQuarterCircle:
          case ConduitShapeType.OvalFourCenter:
          case ConduitShapeType.OvalSuperellipse:
          case ConduitShapeType.TrapezoidalChannel:
            {
              if (fd.Name == "ConduitRise")
                return false;
              else
                return true;
            }

          case ConduitShapeType.BoxPipeType:
          case ConduitShapeType.ConcreteHorizontalElliptical:
          case ConduitShapeType.HorizEllipseFactor:
          case ConduitShapeType.VertEllipseFactor:
          case ConduitShapeType.VerticalEllipse:
          case ConduitShapeType.PipeArchType:
          case ConduitShapeType.BoxTown:
          case ConduitShapeType.AppB_Concrete:
          case ConduitShapeType.AppB_Concrete25:
          case ConduitShapeType.AppB_Concrete35:
          case ConduitShapeType.AppB_Concrete41:
          case ConduitShapeType.AppB_Concrete49:
          case ConduitShapeType.AppB_Concrete66:
          case ConduitShapeType.AppB_Concrete93:
          case ConduitShapeType.AppB_CorrPipeArch:
          case ConduitShapeType.AppB_SmoothSteelPipeArch:
          case ConduitShapeType.PowerChannelType:
            return false;

          default:
            return false;
        }	
      }
      else if (IsAllElements && ! boolReadOnly)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Tests EditorModel.AllowEdit rather than IsAllElements, so a pump is locked only when the
    /// model allows editing. Otherwise CircularPipeType is the one shape that leaves diameter
    /// editable.
    /// </summary>
    public virtual bool IsConduitDiameterReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
    {
      if (EditorModel.AllowEdit && (ConduitTypeEnum)ConduitTypeFieldDefinition.GetValue(id) == ConduitTypeEnum.Pump) return true;
      IDomainFieldDefinition dfdConduitShape = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitShape");
      Syrofen.Framework.Support.ConduitShapeType ct = (Syrofen.Framework.Support.ConduitShapeType)dfdConduitShape.GetValue(id);

      if (ct == ConduitShapeType.CircularPipeType )
      {
        return false;
      }
      else 
      {
        return true;
      }
    }

    /// <summary>
    /// Examples: a single non-pump circular conduit gives readOnly false, skips both branches and
    /// returns true. In all-elements mode the same conduit returns false. A single circular pump
    /// under AllowEdit reaches the inner check and returns false. A single non-circular conduit
    /// falls through to true.
    /// </summary>
    public virtual bool IsConduitDiameterReadOnlyShowNull(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
    {
      bool boolReadOnly = IsConduitDiameterReadOnly(fd, id);

      if (!IsAllElements && boolReadOnly)
      {						
        IDomainFieldDefinition dfdConduitShape = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitShape");
        ConduitShapeType ct = (ConduitShapeType)dfdConduitShape.GetValue(id);

        if (ct == ConduitShapeType.CircularPipeType)
        {
          return false;
        }
      }
      else if (IsAllElements && ! boolReadOnly)
      {
        return false;
      }
      
      return true;
    }

    /// <summary>
    /// The shape is editable only when Physical_UseLocalConduitShapeLabel is true. The unboxing
    /// cast throws if that value is null or not a bool, as do the other bool casts in this class.
    /// </summary>
    public virtual bool HandleConduitShapeReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
    { 
      IDomainFieldDefinition dfdUseLocalConduitShapeLabel = (IDomainFieldDefinition)FieldDefinitionNamed("Physical_UseLocalConduitShapeLabel");

      if ((bool)dfdUseLocalConduitShapeLabel.GetValue(id))
      {
        return false;
      }
      else
      {
        return true;			
      }
    }

    /// <summary>
    /// Same pattern as IsConduitDiameterReadOnly, with TrapezoidalChannel as the one editable
    /// shape. It looks up ConduitType by name on each call rather than through
    /// ConduitTypeFieldDefinition.
    /// </summary>
    public virtual bool IsTrapezoidalFieldsReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id) 
    {
      IDomainFieldDefinition conduitType = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitType");
      if (EditorModel.AllowEdit && (ConduitTypeEnum)conduitType.GetValue(id) == ConduitTypeEnum.Pump) return true;
      IDomainFieldDefinition dfdConduitShape = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitShape");
      Syrofen.Framework.Support.ConduitShapeType ct = (Syrofen.Framework.Support.ConduitShapeType)dfdConduitShape.GetValue(id);

      if (ct == ConduitShapeType.TrapezoidalChannel)
      {
        return false;
      }
      else
      {
        return true;
      }
    }

    /// <summary>
    /// Follows the same branches as IsConduitDiameterReadOnlyShowNull, with TrapezoidalChannel in
    /// place of CircularPipeType.
    /// </summary>
    public virtual bool IsTrapezoidalFieldsReadOnlyShowNull(Syrofen.Framework.Adapting.IFieldDefinition fd, int id) 
    {
      bool boolReadOnly = IsTrapezoidalFieldsReadOnly(fd, id);

      if (!IsAllElements && boolReadOnly)
      {						
        IDomainFieldDefinition dfdConduitShape = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitShape");
        Syrofen.Framework.Support.ConduitShapeType ct = (Syrofen.Framework.Support.ConduitShapeType)dfdConduitShape.GetValue(id);

        if (ct == ConduitShapeType.TrapezoidalChannel)
        {
          return false;
        }
      }
      else if (IsAllElements && ! boolReadOnly)
      {
        return false;
      }

      return true; 
    }

    /// <summary>
    /// PowerChannelType is the one shape that leaves the power coefficient editable; pumps are
    /// locked only when EditorModel.AllowEdit is true.
    /// </summary>
    public virtual bool IsPowerCoefficientReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
    {
      IDomainFieldDefinition conduitType = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitType");
      if (EditorModel.AllowEdit && (ConduitTypeEnum)conduitType.GetValue(id) == ConduitTypeEnum.Pump) return true;
      IDomainFieldDefinition dfdConduitShape = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitShape");
      Syrofen.Framework.Support.ConduitShapeType ct = (Syrofen.Framework.Support.ConduitShapeType)dfdConduitShape.GetValue(id);

      if (ct == ConduitShapeType.PowerChannelType)
      {
        return false;
      }
      else
      {
        return true;
      }
    }

    /// <summary>
    /// Follows the same branches as IsConduitDiameterReadOnlyShowNull, with PowerChannelType in
    /// place of CircularPipeType.
    /// </summary>
    public virtual bool IsPowerCoefficientReadOnlyShowNull(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
    {
      bool boolReadOnly = IsPowerCoefficientReadOnly(fd, id);

      if (!IsAllElements && boolReadOnly)
      {						
        IDomainFieldDefinition dfdConduitShape = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitShape");
        Syrofen.Framework.Support.ConduitShapeType ct = (Syrofen.Framework.Support.ConduitShapeType)dfdConduitShape.GetValue(id);

        if (ct == ConduitShapeType.PowerChannelType)
        {
          return false;
        }
      }
      else if (IsAllElements && ! boolReadOnly)
      {
        return false;
      }

      return true; 
    }
    #endregion

    #region Custom Code

    /// <summary>
    /// Returns false for every field and id without reading any values.
    /// </summary>
    public virtual bool IsDesignConstraintReadOnlyShowNull(Syrofen.Framework.Adapting.IFieldDefinition fd, int id) 
    { return false; }

    /// <summary>
    /// All-elements mode locks the invert. Otherwise it is editable exactly when the element's
    /// Design_DesignConduit flag is true.
    /// </summary>
    public virtual bool IsDesignStartInvertReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
		{
			if (IsAllElements) return true;
			return !((bool) DesignConduitFieldDefinition.GetValue(id));
		}
		/// <summary>
		/// Same rule as IsDesignStartInvertReadOnly.
		/// </summary>
		public virtual bool IsDesignStopInvertReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
		{
			if (IsAllElements) return true;
			return !((bool) DesignConduitFieldDefinition.GetValue(id));
		}
    /// <summary>
    /// The local-constraint toggle opens as soon as the conduit is being designed; no further flag
    /// is consulted.
    /// </summary>
    public virtual bool IsSpecifyLocalConduitConstraintReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
    {
      if (IsAllElements) return true;
      if (! ((bool) DesignConduitFieldDefinition.GetValue(id))) return true;
      return false;
    }
    /// <summary>
    /// Gates run in a fixed order: all-elements mode, then Design_DesignConduit, then
    /// Design_SpecifyLocalConduitConstraint. The later flag is read only for elements that pass the
    /// earlier gates.
    /// </summary>
    public virtual bool IsLocalDesignConstraintReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
		{
			if (IsAllElements) return true;
      if (!((bool)DesignConduitFieldDefinition.GetValue(id))) return true;
			return !((bool) SpecifyLocalDesignConstraintsFieldDefinition.GetValue(id));
		}
    /// <summary>
    /// Adds a fourth gate, Design_LocalPerformPartFullDesign. Example: design on, local constraints
    /// on, part-full off returns true.
    /// </summary>
    public virtual bool IsLocalDesignPercentFullReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
    {
      if (IsAllElements) return true;
      if (!((bool)DesignConduitFieldDefinition.GetValue(id))) return true;
      if (!((bool)SpecifyLocalDesignConstraintsFieldDefinition.GetValue(id))) return true;
      IDomainFieldDefinition IsPartFull = (IDomainFieldDefinition) this.EditorModel.FieldDefinitionNamed("Design_LocalPerformPartFullDesign");
      return (!((bool) IsPartFull.GetValue(id)));
    }
    /// <summary>
    /// Only the first two gate definitions are cached; the barrels flag is looked up by name on
    /// every call.
    /// </summary>
    public virtual bool IsLocalMaxBarrelsReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
    {
      if (IsAllElements) return true;
      if (!((bool)DesignConduitFieldDefinition.GetValue(id))) return true;
      if (!((bool)SpecifyLocalDesignConstraintsFieldDefinition.GetValue(id))) return true;
      //Also depends on if we asked to allow multiple barrels
      IDomainFieldDefinition AllowMultipleBarrels = (IDomainFieldDefinition) this.EditorModel.FieldDefinitionNamed("Design_LocalAllowMultipleBarrels");
      return (!((bool) AllowMultipleBarrels.GetValue(id)));
    }
    /// <summary>
    /// Example: with all three gates passed and Design_LocalLimitSectionSize true, the maximum rise
    /// is editable and the method returns false.
    /// </summary>
    public virtual bool IsLocalMaxRiseReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
    {
      if (IsAllElements) return true;
      if (!((bool)DesignConduitFieldDefinition.GetValue(id))) return true;
      if (!((bool)SpecifyLocalDesignConstraintsFieldDefinition.GetValue(id))) return true;
      //Also depends on if we asked to limit dimensions
      IDomainFieldDefinition LimitSectionSize = (IDomainFieldDefinition) this.EditorModel.FieldDefinitionNamed("Design_LocalLimitSectionSize");
      return (!((bool) LimitSectionSize.GetValue(id)));
    }
    /// <summary>
    /// The fourth gate is Design_LocalIncludeTractiveStressDesign; while it is false, the minimum
    /// tractive stress stays read-only.
    /// </summary>
    public virtual bool IsLocalMinTractiveStressReadOnly(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
    {
      if (IsAllElements) return true;
      if (!((bool)DesignConduitFieldDefinition.GetValue(id))) return true;
      if (!((bool)SpecifyLocalDesignConstraintsFieldDefinition.GetValue(id))) return true;
      IDomainFieldDefinition LimitTractive = (IDomainFieldDefinition) this.EditorModel.FieldDefinitionNamed("Design_LocalIncludeTractiveStressDesign");
      return (!((bool) LimitTractive.GetValue(id)));
    }

    #endregion

    #region Protected Members

    /// <summary>
    /// Returns the editor model's definition unchanged. Callers apply a hard cast, which throws
    /// InvalidCastException if the result is not an IDomainFieldDefinition.
    /// </summary>
    protected Syrofen.Framework.Adapting.IFieldDefinition FieldDefinitionNamed(string name)
    {
      return EditorModel.FieldDefinitionNamed(name);
    }

    #endregion Protected Members
    #region Protected  Properties

    protected bool IsAllElements
    {
      get { return m_boolIsAllElements; }
    }
    /// <summary>
    /// Looked up on first use; later calls reuse the same definition object for every id.
    /// </summary>
    protected IDomainFieldDefinition ConduitTypeFieldDefinition
    {
      get
      {
        if (m_dfdConduitType == null)
        {
          m_dfdConduitType = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitType");
        }

        return m_dfdConduitType;
      }
    }
    /// <summary>
    /// Shared by all design predicates, so Design_DesignConduit is resolved once per handler.
    /// </summary>
    protected IDomainFieldDefinition DesignConduitFieldDefinition
    {
      get
      {
        if (m_dfdDesignConduit == null)
        {
          m_dfdDesignConduit = (IDomainFieldDefinition)EditorModel.FieldDefinitionNamed("Design_DesignConduit");
        }

        return m_dfdDesignConduit;
      }
    }
    protected IDomainFieldDefinition SpecifyLocalDesignConstraintsFieldDefinition
    {
      get
      {
        if (m_dfdSpecifyLocalConstraints == null)
        {
          m_dfdSpecifyLocalConstraints = (IDomainFieldDefinition)EditorModel.FieldDefinitionNamed("Design_SpecifyLocalConduitConstraint");
        }

        return m_dfdSpecifyLocalConstraints;
      }
    }
    protected IElementEditorModel EditorModel
    {
      get { return m_editorModel; }
    }
    #endregion

  }
}
