/*
 * Small immutable parameter holders passed around as CommandTextContext values. The base class
 * carries nothing, and the derived classes carry a field ID or a field name, each optionally
 * paired with a domain data set ID. Values are fixed at construction and exposed only through
 * read-only properties, so one instance can be reused across calls.
 */
namespace Syrofen.Domain.DataObjects.Sqlite
{
  public class CommandTextContext
  {
    #region Constructors

    public CommandTextContext()
    {
    }
    #endregion

    #region Static Configuration

    /// <summary>
    /// Shared parameterless instance: the base class holds no state, so this one object can serve
    /// every case that needs no values instead of allocating a new one each time.
    /// </summary>
    public static readonly CommandTextContext Empty = new CommandTextContext();
    #endregion
  }

  #region FieldIDCommandTextContext

  public class FieldIDCommandTextContext : CommandTextContext
  {
    #region Instance Data

    private int fieldID;

    #endregion

    #region Constructors

    public FieldIDCommandTextContext( int fieldID )
    {
      this.fieldID = fieldID;
    }
    #endregion

    #region Public Properties

    public int FieldID
    {
      get
      {
        return fieldID;
      }
    }
    #endregion
  }
  #endregion

  #region FieldIDDomainDataSetIDCommandTextContext

  /// <summary>
  /// Extends the field ID context with a domain data set ID, for command text keyed by both; the
  /// base constructor stores the field ID.
  /// </summary>
  public class FieldIDDomainDataSetIDCommandTextContext : FieldIDCommandTextContext
  {
    #region Instance Data

    private int domainDataSetID;

    #endregion

    #region Constructors

    public FieldIDDomainDataSetIDCommandTextContext( int fieldID,
                                                     int domainDataSetID )
      : base( fieldID )
    {
      this.domainDataSetID = domainDataSetID;
    }
    #endregion

    #region Public Properties

    public int DomainDataSetID
    {
      get
      {
        return domainDataSetID;
      }
    }
    #endregion
  }
  #endregion

  #region FieldNameCommandTextContext

  public class FieldNameCommandTextContext : CommandTextContext
  {
    #region Instance Data

    private string fieldName;

    #endregion

    #region Constructors

    /// <summary>
    /// There is no null check, so a null name is stored and later returned unchanged.
    /// </summary>
    public FieldNameCommandTextContext( string fieldName )
    {
      this.fieldName = fieldName;
    }
    #endregion

    #region Public Properties

    public string FieldName
    {
      get
      {
        return fieldName;
      }
    }
    #endregion
  }
  #endregion

  #region FieldNameDomainDataSetIDCommandTextContext

  /// <summary>
  /// Name-based counterpart of FieldIDDomainDataSetIDCommandTextContext: the field name goes to the
  /// base class and the data set ID is stored here.
  /// </summary>
  public class FieldNameDomainDataSetIDCommandTextContext : FieldNameCommandTextContext
  {
    #region Instance Data

    private int domainDataSetID;

    #endregion

    #region Constructors

    public FieldNameDomainDataSetIDCommandTextContext( string fieldName,
                                                       int domainDataSetID )
      : base( fieldName )
    {
      this.domainDataSetID = domainDataSetID;
    }
    #endregion

    #region Public Properties

    public int DomainDataSetID
    {
      get
      {
        return domainDataSetID;
      }
    }
    #endregion
  }
  #endregion
}
