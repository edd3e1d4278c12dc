/*
 * Holds one user-defined external tool as four strings: a label, a command, its arguments and an
 * initial directory. ReadElement and WriteElement move these values through named XML attributes,
 * and a missing attribute reads back as an empty string. The command is also exposed through a
 * file proxy built on first use from the stored command, so CommandDisplayString shows the command
 * with variable display names while Command keeps its serialized form.
 */
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
  {
  public class ExternalToolElement : ElementListManagerElementBase
    {
    #region Construction/Destruction
    public ExternalToolElement(int id, ExternalToolElementManager manager)
      : base(id, manager)
      {
      }
    #endregion

    #region storage
    public void ReadElement(IStorageReadStream astream, int aiVersion)
      {
      // The cast assumes the caller always passes an XML stream; any other stream type throws
      // InvalidCastException here.
      IStorageXmlReadStream sxrs = (IStorageXmlReadStream)astream;
      ReadLabel(sxrs);
      ReadCommand(sxrs);
      ReadArguments(sxrs);
      ReadInitialDirectory(sxrs);
      }

    public void WriteElement(IStorageWriteStream astream)
      {
      // Attributes are written onto the element the caller has just opened, so this must run
      // between that element's start and end calls.
      IStorageXmlWriteStream sxws = (IStorageXmlWriteStream)astream;
      WriteLabel(sxws);
      WriteCommand(sxws);
      WriteArguments(sxws);
      WriteInitialDirectory(sxws);
      }
    #endregion

    /// <summary>
    /// Copy supported properties from a source element to this one
    /// </summary>
    public void Copy(ExternalToolElement source)
      {
      // Only the four strings are copied; the target keeps its own id and manager.
      _label = source.Label;
      _command = source.Command;
      _arguments = source.Arguments;
      _initialDirectory = source.InitialDirectory;
      }

    /// <summary>
    /// Label
    /// </summary>
    public override string Label
      {
      get { return _label; }
      set { _label = value; }
      }

    /// <summary>
    /// Command
    /// </summary>
    public string Command
      {
      get { return _command; }
      set { _command = value; }
      }

    /// <summary>
    /// Command With Display Names of Variables
    /// </summary>
    public string CommandDisplayString
      {
      // Reading this builds the proxy from the current Command if none exists yet.
      get { return FileProxy.ToString(); }
      set
        {
        // The display text is parsed into a new proxy, and then its serialized form replaces
        // _command, so Command and the proxy agree after this set.
        _FileProxy = FileProxyFactory.CreateAndDeserialize(value, true, false);
        _command = FileProxy.Serialize();
        }
      }

    /// <summary>
    /// Arguments
    /// </summary>
    public string Arguments
      {
      get { return _arguments; }
      set { _arguments = value; }
      }

    /// <summary>
    /// Initial Directory
    /// </summary>
    public string InitialDirectory
      {
      get { return _initialDirectory; }
      set { _initialDirectory = value; }
      }

    /// <summary>
    /// Serialize
    /// </summary>
    public void ReadLabel(IStorageXmlReadStream aisxws)
      {
      // A missing attribute yields an empty string rather than null.
      _label = aisxws.ReadStringAttribute("Label", string.Empty);
      }

    /// <summary>
    /// Serialize
    /// </summary>
    public void ReadCommand(IStorageXmlReadStream aisxws)
      {
      _command = aisxws.ReadStringAttribute("Command", string.Empty);
      }

    /// <summary>
    /// Serialize
    /// </summary>
    public void ReadArguments(IStorageXmlReadStream aisxws)
      {
      _arguments = aisxws.ReadStringAttribute("Arguments", string.Empty);
      }

    /// <summary>
    /// Serialize
    /// </summary>
    public void ReadInitialDirectory(IStorageXmlReadStream aisxws)
      {
      _initialDirectory = aisxws.ReadStringAttribute("InitialDirectory", string.Empty);
      }

    /// <summary>
    /// Serialize
    /// </summary>
    public void WriteLabel(IStorageXmlWriteStream aisxws)
      {
      // Writes go through the properties, which return the backing fields unchanged.
      aisxws.WriteAttribute("Label", this.Label);
      }

    /// <summary>
    /// Serialize
    /// </summary>
    public void WriteCommand(IStorageXmlWriteStream aisxws)
      {
      aisxws.WriteAttribute("Command", this.Command);
      }

    /// <summary>
    /// Serialize
    /// </summary>
    public void WriteArguments(IStorageXmlWriteStream aisxws)
      {
      aisxws.WriteAttribute("Arguments", this.Arguments);
      }

    /// <summary>
    /// Serialize
    /// </summary>
    public void WriteInitialDirectory(IStorageXmlWriteStream aisxws)
      {
      aisxws.WriteAttribute("InitialDirectory", this.InitialDirectory);
      }

    #region File Proxy Object
    /// <summary>
    /// Created lazily from Command on first access; later calls reuse the same instance.
    /// </summary>
    private IFileProxy FileProxy
      {
      get
        {
        if (_FileProxy == null)
          {
          _FileProxy = FileProxyFactory.CreateAndDeserialize(this.Command, true, false);
          }
        return _FileProxy;
        }
      }
    #endregion

    #region Instance Variables

    /// <summary>
    /// Stays null until FileProxy is first read or CommandDisplayString is set.
    /// </summary>
    private IFileProxy _FileProxy = null;

    /// <summary>
    /// Empty-string defaults mean a new element writes empty attributes, not nulls.
    /// </summary>
    private string _label = string.Empty;
    private string _command = string.Empty;
    private string _arguments = string.Empty;
    private string _initialDirectory = string.Empty;

    #endregion

    }

  }
