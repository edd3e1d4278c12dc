namespace Syrofen.ModelBuilder.Support
{
  #region REferences

  using System;
  using System.Reflection;

  #endregion

  /// <summary>
  /// Implements a memento pattern restoring one object to the
  /// the state of another object.
  /// </summary>
  public class HmSerializingMemento
  {
    object t_clone;

    /// <summary>
    /// Save the object that supplies the state.
    /// </summary>
    /// <param name="aobject">the object that supplies the state for this memento</param>
    public HmSerializingMemento(object aobject)
    {
      t_clone = aobject;
    }

    /// <summary>
    /// Using reflection copy the members from the saved object 
    /// into  aobject object.
    /// </summary>
    /// <param name="aobject">the object that will be restored to the state.</param>
    public void RestoreTo(object aobject)
    {
      // Fields are read from the saved object's runtime type, so aobject must be of that type or
      // derive from it, or SetValue throws.
      Type type = t_clone.GetType();

      // Fields declared on that type and on each of its base classes are read, so private fields
      // of base classes are restored as well.
      for (; type != null; type = type.BaseType)
      {
        FieldInfo[] infos = type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
        foreach (FieldInfo info in infos)
        {
          // Field values are assigned directly, so reference-type fields end up shared between the
          // two objects afterwards.
          info.SetValue(aobject, info.GetValue(t_clone));
        }
      }
    } 
  }
}
