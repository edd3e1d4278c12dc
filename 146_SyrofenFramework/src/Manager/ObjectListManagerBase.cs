/*
 * Base for managers that keep their elements in an ArrayList. Subclasses create elements through
 * NewElement and list their supported fields. Add and Insert both create an element, place it, and
 * then apply each supported field model's default value at its position.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
	public abstract class ObjectListManagerBase : IObjectListManager,IOrderedListManager
  {
 
    public ObjectListManagerBase()
    {
      m_arraylist=new ArrayList();
    }


    public virtual int Add()
    {
      Add(new object[0]);
      // Returns the new element's index, which is the last position.
      return Count-1;
    }

    public virtual object Add(params object[] aarrayArgs)
    {
      object obj=NewElement(aarrayArgs);
      ListManager.Add(obj);
      // This stores a reference to the same ArrayList, not a copy, so both properties see later
      // changes.
      UnalteredListManager=ListManager;
      SetDefaultValues(Count-1);
      return obj;
    }

    /// <summary>
    /// Does no work; it only returns the current count.
    /// </summary>
    public virtual int Commit()
    {
      return Count;
    }

    public virtual void Delete(int aiIndex)
    {
      ListManager.RemoveAt(aiIndex);
    }

    public int Count
    {
      get { return ListManager.Count; }
    }

    public abstract FieldCollection SupportedFields();

    public abstract System.Type ElementType{get;}

    public IList Elements()
    {
      return ListManager;
    }

    protected abstract object NewElement(object[] aarrayArgs);

    protected virtual void SetDefaultValues(int aiPosition)
    {
      // Each supported field is cast to ObjectListAttributeModel, so a field of any other type
      // throws InvalidCastException.
      foreach(ObjectListAttributeModel model in SupportedFields())
      {
        // Fields whose default is null keep whatever value NewElement gave them.
        if(model.DefaultValue!=null)
        {
          model.SetValue(aiPosition,model.DefaultValue);
        }
      }
    }

    private ArrayList m_arraylist;
    private ArrayList m_unalteredList;

    protected ArrayList ListManager
    {
        get { return m_arraylist; }
        // Null assignments are ignored, so the list reference is never null after construction.
        set { if( value != null )m_arraylist = value; }
    }

    protected ArrayList UnalteredListManager
    {
        get { return m_unalteredList; }
        set { if( value != null )m_unalteredList = value; }
    }

    #region IOrderedListManager Members

    /// <summary>
    /// Unlike Add, Insert leaves UnalteredListManager unchanged; defaults are applied at the insert
    /// position.
    /// </summary>
    public virtual object Insert(int position, object[] aarrayArgs)
    {
      object obj = NewElement( aarrayArgs );
      ListManager.Insert( position, obj );
      SetDefaultValues(position);
      return obj;
    }

    #endregion

  }
}
