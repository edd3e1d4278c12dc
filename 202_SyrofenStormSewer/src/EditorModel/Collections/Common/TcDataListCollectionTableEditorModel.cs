/*
 * Editor model for a list of time-of-concentration entries, where each row is tagged with a Tc
 * method type. AddTc records the method and then calls AddNew, and ItemAdded writes the last
 * recorded method into the new row's TcMethodType field. Rows added some other way get whatever
 * method was recorded last, which is the enum's default before any AddTc call. The TcMethodType
 * field is the only table column and also drives each row's label. The other supported fields are
 * kept as field definitions, and ReportSectionForRow picks among them by the row's method.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.Common
{
	// The Tc methods as the storm-sewer domain (139) numbers them; the data's TcMethodType holds these.
	using TcMethodTypeEnum = Syrofen.Domain.StormSewer.TcMethodTypeEnum;
  public class TcDataListCollectionTableEditorModel : CollectionElementTableEditorModelBase,
                                                      IListViewEditorModel
  {
    #region Fields

    /// <summary>
    /// Holds the method for the next row that ItemAdded fills in. It is only set by AddTc.
    /// </summary>
    private TcMethodTypeEnum m_tcMethodType;

    #endregion Fields

    #region Constructors

    public TcDataListCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
      : base(aicflm, stringName, anpm)
    {
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Returns whatever AddNew returns for the new row.
    /// </summary>
    public int AddTc(TcMethodTypeEnum tcMethod)
    {
      TcMethodType = tcMethod;

      return AddNew();
    }


    /// <summary>
    /// A negative index or an empty TcMethodType value yields an empty label. Otherwise the label
    /// is looked up in the localized text under a key built from the method name.
    /// </summary>
    public override string GetRowLabelAt(int aintIndex)
    {
      if (aintIndex > -1)
      {
        IPositioningFieldDefinition typeFd = (IPositioningFieldDefinition)FieldDefinitionNamed("TcMethodType");
        object o = typeFd.GetValueAt(aintIndex);
        if (o != null)
        {
          TcMethodTypeEnum type = (TcMethodTypeEnum)typeFd.GetValueAt(aintIndex);
          // Example: Kirpich gives the key "tcmethodtype_kirpich", and KirpichPe94Type gives
          // "tcmethodtype_kirpichpe94type".
          return TextManager.Current["tcmethodtype_" + type.ToString().ToLowerInvariant()];
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// The list-view hooks below return fixed answers: rows are never checked, every row uses image
    /// 0, and both setters report false. This matches SupportsCheckBoxes and
    /// SupportsRowLabelEditing both being false.
    /// </summary>
    public bool GetCheckedAt(int aposition)
    {
      return false;
    }

    public int GetIndexOfImageAt(int aposition)
    {
      return 0;
    }

    public bool SetCheckedAt(int aposition, bool aboolchecked)
    {
      return false;
    }

    public bool SetRowLabelAt(int aposition, string alabel)
    {
      return false;
    }

    #endregion Methods

    #region Properties

    public bool SupportsCheckBoxes
    {
      get { return false; }
    }

    public bool SupportsRowLabelEditing
    {
      get { return false; }
    }

    #endregion Properties

    #region Properties
    public override CollectionType CollectionType
    {
      get
      {
        return CollectionType.List;
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// TcMethodType is defined first, from its own field, as a pick-only choice whose list comes
    /// from HandleTcMethodList. Each choice shows its Key and stores its Value. The loop afterwards
    /// skips that field so it is not defined twice.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      IField ifield = null;

      ifield = CollectionFieldListManager.Field("TcMethodType");
      FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, ifield, ifield.Name, ((IEditField)ifield).DefaultValue));
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
      ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = HandleTcMethodList;

      FieldCollection fc = CollectionFieldListManager.SupportedFields();
      for (int i = 0; i < fc.Count; i++)
      {
        ifield = fc[i];
        // The data type picks the definition kind. Booleans get a plain definition, and unitized
        // doubles get the formatter named by the field's type. Enumerations are built by the
        // choice factory from the field read as IEnumeratedField.
        switch (ifield.FieldDataType)
        {
          case FieldDataType.Boolean:
            FieldDefinitions.Add(new DomainFieldDefinition(this, ifield, ifield.Name, ((IEditField)ifield).DefaultValue));
            break;
          case FieldDataType.UnitizedDouble:
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ifield, ifield.Name, ((IEditField)ifield).DefaultValue, NumericPresentationManager[((IDomainField)ifield).FieldType.NumericFormatterName]));
            break;
          case FieldDataType.Enumerated:
            // Within this switch inside the for loop, continue moves on to the next field, leaving
            // the TcMethodType definition made above as the only one.
            if (ifield.Name == "TcMethodType")
              continue;
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(ifield.Name, this, ifield as IEnumeratedField));
            break;

          default:
            // Fields of any other data type get no definition here; only their names are written
            // to the console.
            Console.WriteLine(ifield.Name);
            break;
        }
      }
      // The K coefficient field is editable only when the shallow concentrated flow type is Other (139's Yreguivalent, a velocity coefficient of the user's).
      // The null check keeps this working for field lists that do not have that field.
      if (FieldDefinitionNamed("OtherType_KCoefficient") != null)
        ((FieldDefinitionBase)FieldDefinitionNamed("OtherType_KCoefficient")).ReadOnlyDelegate = ShallowConFlowTypeReadOnlyDelegate;
    }

    protected override void InitializeColumnDefinitions()
    {
      // Only the method type appears as a table column, 30 wide. The method-specific fields are
      // reached through field definitions, as the report sections do.
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TcMethodType"), 30));
    }

    /// <summary>
    /// The base handling runs first, and then the recorded method is stored as an int at the new
    /// row's position.
    /// </summary>
    protected override void ItemAdded(int newIndex)
    {
      base.ItemAdded(newIndex);

      IPositioningFieldDefinition tcMethodTypeFd = FieldDefinitionNamed("TcMethodType") as IPositioningFieldDefinition;
      tcMethodTypeFd.SetValueAt(newIndex, (int)TcMethodType);
    }

    #endregion Methods

    #region Properties

    /// <summary>
    /// Private, so the only ways to set it from outside are AddTc and the constructor's default.
    /// </summary>
    private TcMethodTypeEnum TcMethodType
    {
      get { return m_tcMethodType; }
      set { m_tcMethodType = value; }
    }

    #endregion

    /// <summary>
    /// Returns true (read-only) for any flow type other than Other (Yreguivalent). The cast assumes
    /// ShallowConcFlowType has a value at that position.
    /// </summary>
    private bool ShallowConFlowTypeReadOnlyDelegate(IFieldDefinition aifd, int aintIdOrPosition)
    {
      IPositioningFieldDefinition tcMethodTypeFd = FieldDefinitionNamed("ShallowConcFlowType") as IPositioningFieldDefinition;
      if ((ShallowConcFlowType)tcMethodTypeFd.GetValueAt(aintIdOrPosition) != ShallowConcFlowType.Yreguivalent)
        return true;

      return false;
    }

    /// <summary>
    /// Ignores the definition and id, so every row is offered the same choices: one entry per
    /// TcMethodTypeEnum member, built by the factory.
    /// </summary>
    private IList HandleTcMethodList(IFieldDefinition fd, int id)
    {
      return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(TcMethodTypeEnum));
    }

    #region Methods

    /// <summary>
    /// Builds one report section per row, titled with the row's label and addressed by position.
    /// The fields added depend on the row's method, and the order of the Add calls within a case is
    /// the order the fields are listed in.
    /// </summary>
    public override IReportSection ReportSectionForRow(IReportGenerator reportGenerator, int row)
    {
      IPositioningFieldDefinition tcMethodTypeFd = (IPositioningFieldDefinition)FieldDefinitionNamed("TcMethodType");
      IReportSection rs = new XtraReportSection("TcTypeSection", GetRowLabelAt(row), reportGenerator);
      rs.UsePosition = true;

      // Unlike GetRowLabelAt, this cast has no null check, so the row must hold a method value.
      switch ((TcMethodTypeEnum)tcMethodTypeFd.GetValueAt(row))
      {
        case TcMethodTypeEnum.BrooksType:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_HydraulicLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          break;
        case TcMethodTypeEnum.Chezy:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_HydraulicLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_HydraulicRadius"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_ManningsN"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          break;
        case TcMethodTypeEnum.EspeyWinslow:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("EspeyWinslowType_ChannelFactor"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_HydraulicLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("EspeyWinslowType_PercentImpervious"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          break;
        case TcMethodTypeEnum.FAA:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("FaaType_OverlandQLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("FaaType_RationalMethodC"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          break;
        case TcMethodTypeEnum.Hec22ShallowConc:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_HydraulicLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("Hec22ShallowConcType_InterceptCoefficient"));
          break;
        case TcMethodTypeEnum.Hec22Sheet:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_ManningsN"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_HydraulicLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          break;
        case TcMethodTypeEnum.Kinematic:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_HydraulicLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_ManningsN"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          break;
        case TcMethodTypeEnum.Kirpich:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_HydraulicLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_TcMultiplier"));
          break;
        case TcMethodTypeEnum.KirpichPe94Type:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_HydraulicLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_TcMultiplier"));
          break;
        case TcMethodTypeEnum.LengthVelocity:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_HydraulicLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("LengthAndVelocityType_Velocity"));
          break;
        case TcMethodTypeEnum.SCSLag:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_HydraulicLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("ScsLagType_ScsCN"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          break;
        // Both SCS 1993 variants, metric and not, report the same five fields.
        case TcMethodTypeEnum.SoilConservationService1993type:
        case TcMethodTypeEnum.SoilConservationService1993type_Metric:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_FlowArea"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_HydraulicLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_ManningsN"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_WettedPerimeter"));
          break;
        case TcMethodTypeEnum.TR55ShallowConc:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_HydraulicLength"));
          // When the field list has the isPaved field, that field is reported. Otherwise the
          // shallow flow type is reported, and the K coefficient is added only for Yreguivalent,
          // the same case in which ShallowConFlowTypeReadOnlyDelegate leaves it editable.
          if(FieldDefinitionNamed("Tr55ShallowConcentratedFlowType_isPaved") != null)
          {
            rs.FieldDefinitions.Add(FieldDefinitionNamed("Tr55ShallowConcentratedFlowType_isPaved"));
          }
          else
          {
            var fieldDef = FieldDefinitionNamed("ShallowConcFlowType") as IPositioningFieldDefinition;
            rs.FieldDefinitions.Add(fieldDef);
            if (((int)fieldDef.GetValueAt(row)) == (int)ShallowConcFlowType.Yreguivalent)
            {
              rs.FieldDefinitions.Add(FieldDefinitionNamed("OtherType_KCoefficient"));
            }

          }

          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          break;
        case TcMethodTypeEnum.TR55SheetFlow:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_HydraulicLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_ManningsN"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("Tr55SheetFlowType_TwoYearTwentyFourHourPrecip"));
          break;
        case TcMethodTypeEnum.UserDefined:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("UserDefinedTcType_TcValue"));
          break;
        case TcMethodTypeEnum.WilsonType:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("FaaType_OverlandQLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("FriendsType_HortonsRoughness"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          break;
        case TcMethodTypeEnum.WilsonType_Metric:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("FaaType_OverlandQLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_ManningsN"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          break;
        case TcMethodTypeEnum.WpCivilDType:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_HydraulicLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          break;
        case TcMethodTypeEnum.Carter:
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_HydraulicLength"));
          rs.FieldDefinitions.Add(FieldDefinitionNamed("TcMethodType_Slope"));
          break;
        // None, and any method without a case here, yields a section with a title but no fields.
        case TcMethodTypeEnum.None:
         
          break;  
        default:
          break;
      }

      return rs;
    }
   
    #endregion
  }
}
