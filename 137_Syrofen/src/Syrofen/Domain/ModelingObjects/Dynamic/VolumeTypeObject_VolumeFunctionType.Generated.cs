/*
 * Exposes five numeric settings of one element's volume-function section as typed double
 * properties, reading and writing them through edit fields taken from the element manager. The
 * constructor hands manager, enumerated member and Id to the base and then runs AssignFields,
 * which looks up each field by name. After that, every property passes straight through to its
 * field for this Id, so the values live in those fields and this object holds only references to
 * them.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic

{
  public class VolumeTypeObject_VolumeFunctionType : VolumeTypeObject
  {
    private IEditField volumefunctiontype_pondcoefffield;
    private IEditField volumefunctiontype_pondconstantfield;
    private IEditField volumefunctiontype_pondexponentfield;
    private IEditField volumefunctiontype_pondinvertelevationfield;
    private IEditField volumefunctiontype_pondmaxdepthfield;
    /// <summary>
    /// Every property depends on AssignFields having run at the end of this constructor; until then
    /// each field reference is null.
    /// </summary>
    public VolumeTypeObject_VolumeFunctionType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
    {
      AssignFields();
    }
    /// <summary>
    /// Reads and writes are not cached here: each access goes to the field for this element's Id,
    /// so a value set elsewhere through that field shows on the next read.
    /// </summary>
    public double VolumeFunctionType_PondCoeff
    {
      get
      {
        return ((double)(volumefunctiontype_pondcoefffield.GetValue(Id)));
      }

      set
      {
        volumefunctiontype_pondcoefffield.SetValue(Id, value);
      }

    }

    public double VolumeFunctionType_PondConstant
    {
      get
      {
        return ((double)(volumefunctiontype_pondconstantfield.GetValue(Id)));
      }

      set
      {
        volumefunctiontype_pondconstantfield.SetValue(Id, value);
      }

    }

    public double VolumeFunctionType_PondExponent
    {
      get
      {
        return ((double)(volumefunctiontype_pondexponentfield.GetValue(Id)));
      }

      set
      {
        volumefunctiontype_pondexponentfield.SetValue(Id, value);
      }

    }

    public double VolumeFunctionType_PondInvertElevation
    {
      get
      {
        return ((double)(volumefunctiontype_pondinvertelevationfield.GetValue(Id)));
      }

      set
      {
        volumefunctiontype_pondinvertelevationfield.SetValue(Id, value);
      }

    }

    public double VolumeFunctionType_PondMaxDepth
    {
      get
      {
        return ((double)(volumefunctiontype_pondmaxdepthfield.GetValue(Id)));
      }

      set
      {
        volumefunctiontype_pondmaxdepthfield.SetValue(Id, value);
      }

    }

    /// <summary>
    /// Each lookup passes the field name with the second argument "Physical", then casts the result
    /// to IEditField, so a field that isn't an IEditField throws InvalidCastException here rather
    /// than on first use.
    /// </summary>
    protected override void AssignFields()
    {
      volumefunctiontype_pondinvertelevationfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("VolumeFunctionType_PondInvertElevation", "Physical");
      volumefunctiontype_pondmaxdepthfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("VolumeFunctionType_PondMaxDepth", "Physical");
      volumefunctiontype_pondcoefffield = (IEditField)((IDomainElementManager)Manager).DomainElementField("VolumeFunctionType_PondCoeff", "Physical");
      volumefunctiontype_pondexponentfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("VolumeFunctionType_PondExponent", "Physical");
      volumefunctiontype_pondconstantfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("VolumeFunctionType_PondConstant", "Physical");
    }

  }

}
