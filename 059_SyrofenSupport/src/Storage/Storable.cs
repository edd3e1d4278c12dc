using System;


using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
{
  /// <summary>
  /// The "bridge" between persistable and its storage
  /// mainstays.
  /// </summary>
  public abstract class StorageElementBase : IStorageElement, IStorageAtom, INamable
  {
    public abstract int Id
    {
      get;
    }

    public abstract string Name
    {
      get;
      set;
    }

    public abstract int Version
    {
      get;
    }

    /// <summary>
    /// aiVersion is the version stored in the element's header, which can differ from Version when
    /// older data is read.
    /// </summary>
    public abstract void Read(IStorageReadStream astream, int aiVersion);

    public abstract void Write(IStorageWriteStream astream);

    public StorageElementBase()
    {
    }

    /// <summary>
    /// Just-in-time reads are turned off for now.
    /// </summary>
    public virtual bool LazyRead
    {
      get { return false; }
    }

    /// <summary>
    /// A post read operation on the element---most of the time there will
    /// be nothing to do.
    /// </summary>
    public virtual void PostRead()
    {
    }
  }

  /// <summary>
  /// Base for working with an element instance as referenced by an
  /// index number. Also, you can name these.
  /// </summary>
  public abstract class InstanceStorageElementBase : StorageElementBase
  {
    /// <summary>
    /// -1 marks an element built without an id; the parameterless constructor leaves it there.
    /// </summary>
    protected int m_intId = -1;
    private string m_stringName;

    /// <summary>
    /// Construction with both an identifier and a name.
    /// </summary>
    public InstanceStorageElementBase(int aiId, string asName)
      : this(aiId)
    {
      Name = asName;
    }

    /// <summary>
    /// Construction with only an identifier.
    /// </summary>
    public InstanceStorageElementBase(int aiId)
    {
      m_intId = aiId;
    }

    /// <summary>
    /// Construction with no id or name.
    /// </summary>
    public InstanceStorageElementBase()
    {
    }

    /// <summary>
    /// There is no setter here. The id comes from the constructor, or from subclasses through
    /// m_intId.
    /// </summary>
    public override int Id
    {
      get { return m_intId; }
    }

    /// <summary>
    /// A name for the element (not used by storage manager)
    /// </summary>
    public override string Name
    {
      get { return m_stringName; }
      set { m_stringName = value; }
    }
  }
}
