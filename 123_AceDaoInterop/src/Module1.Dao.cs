/*
 * Carries the native wrapper objects through their engine calls. Each wrapper is a block allocated
 * natively whose first word holds an engine interface pointer. For a CDaoDatabase, the three
 * 8-byte slots at offsets 0, 8 and 16 hold the database, workspace and engine. Accessors such as
 * Database, Recordset and Field read the pointer back out. Most calls catch COMException and
 * rethrow it as a DAOException through DaoFailure. Holders returned to callers belong to them
 * until the matching close or release.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.Domain.DaoInterop;

/// <summary>
/// The wrapper functions of the native CDao classes: opening and
/// closing a database through the engine's workspace, and the calls that the managed classes make
/// on a database, recordset, field, query definition, relation, index, property or error. Each
/// wrapper object is an 8-byte holder of the engine interface (CDaoDatabase keeps the database,
/// workspace and engine); an error that the engine raises comes back as a DAOException.
/// </summary>
internal partial class Module1
{
  /// <summary>
  /// Carries the COM message and the HRESULT from ErrorCode into the DAOException the callers
  /// throw.
  /// </summary>
  internal static DAOException DaoFailure(COMException exception)
  {
    return new DAOException(exception.Message, exception.ErrorCode);
  }

  /// <summary>
  /// Allocates sizeof(T) bytes and zeroes the first 8 bytes before storing the pointer there. Where
  /// pointers are 4 bytes, the upper half of that word still reads as zero.
  /// </summary>
  private static unsafe T* NewHolder<T>(void* pointer) where T : unmanaged
  {
    T* holder = (T*)AllocateNativeBlock((ulong)sizeof(T));
    *(long*)holder = 0L;
    *(void**)holder = pointer;
    return holder;
  }

  /// <summary>
  /// Reads the database slot at offset 0 of the block.
  /// </summary>
  private static unsafe DAO.Database* Database(CDaoDatabase* @this)
  {
    return GetDatabasePointer((cy*)@this);
  }

  /// <summary>
  /// Reads the workspace slot at offset 8 of the block.
  /// </summary>
  private static unsafe DAO.Workspace* Workspace(CDaoDatabase* @this)
  {
    return GetWorkspacePointer((cx*)((byte*)@this + 8));
  }

  /// <summary>
  /// Creates the engine and a workspace for the user, then opens the file in it.
  /// </summary>
  internal static unsafe CDaoDatabase* OpenDaoDatabase(string fileName, [MarshalAs(UnmanagedType.U1)] bool exclusive, [MarshalAs(UnmanagedType.U1)] bool readOnly, string connect, string userName, string password)
  {
    // Zeroes the four 8-byte words so that CloseDaoDatabase, if it runs on a failure, finds zero
    // in every slot not yet filled.
    CDaoDatabase* database = (CDaoDatabase*)AllocateNativeBlock((ulong)sizeof(CDaoDatabase));
    for (int i = 0; i < 4; i++)
    {
      ((long*)database)[i] = 0L;
    }

    try
    {
      // Each object is stored in its slot as soon as it exists (engine at 16, workspace at 8,
      // database at 0), so a failure at a later step still leaves the earlier ones recorded for
      // release.
      DAO._DBEngine* engine = DAO._DBEngine.CreateInstance();
      *(DAO._DBEngine**)((byte*)database + 16) = engine;
      DAO.Workspace* workspace = engine->CreateWorkspace(GetWorkSpaceName(fileName), userName, password);
      *(DAO.Workspace**)((byte*)database + 8) = workspace;
      *(DAO.Database**)database = workspace->OpenDatabase(fileName, exclusive, readOnly, connect);
      return database;
    }
    catch (COMException exception)
    {
      // Releases whatever was stored and frees the block before rethrowing. The caller never
      // receives a half-built holder.
      CloseDaoDatabase(database);
      throw DaoFailure(exception);
    }
  }

  /// <summary>
  /// Closes the database only when it is open, then releases the database, workspace and engine
  /// references and frees the block; the pointer must not be used afterwards.
  /// </summary>
  internal static unsafe void CloseDaoDatabase(CDaoDatabase* @this)
  {
    if (IsDaoDatabaseOpen(@this))
    {
      Database(@this)->Close();
    }

    ReleaseDatabaseHolderRef((cy*)@this);
    ReleaseWorkspaceRef((cx*)((byte*)@this + 8));
    ReleaseDatabaseRef((bz*)((byte*)@this + 16));
    delete(@this);
  }

  /// <summary>
  /// A replicable database carries the ReplicaID property; the engine raises an error when it is
  /// missing.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsDaoDatabaseReplicated(CDaoDatabase* @this)
  {
    try
    {
      // The property is released at once because only whether the lookup succeeds matters.
      DAO.ComObjects.Release(Database(@this)->Property("ReplicaID"));
      return true;
    }
    catch (COMException)
    {
      return false;
    }
  }

  internal static unsafe void CompactDaoDatabase(string source, string destination)
  {
    // Creates a fresh engine for this one call and releases it in finally whether the compaction
    // succeeds or fails.
    DAO._DBEngine* engine = DAO._DBEngine.CreateInstance();
    try
    {
      engine->CompactDatabase(source, destination);
    }
    catch (COMException exception)
    {
      throw DaoFailure(exception);
    }
    finally
    {
      DAO.ComObjects.Release(engine);
    }
  }

  internal static unsafe void CreateDaoDatabase(string fileName, string locale)
  {
    DAO._DBEngine* engine = DAO._DBEngine.CreateInstance();
    try
    {
      engine->CreateDatabase(fileName, locale);
    }
    catch (COMException exception)
    {
      throw DaoFailure(exception);
    }
    finally
    {
      DAO.ComObjects.Release(engine);
    }
  }

  internal enum Transaction
  {
    Begin,
    Commit,
    Rollback
  }

  /// <summary>
  /// Transactions run on the workspace at offset 8. Any step other than Begin or Commit rolls back.
  /// A COMException from these calls is not converted to a DAOException here.
  /// </summary>
  internal static unsafe void DaoTransaction(CDaoDatabase* @this, Transaction step)
  {
    DAO.Workspace* workspace = Workspace(@this);
    if (step == Transaction.Begin)
      workspace->BeginTrans();
    else if (step == Transaction.Commit)
      workspace->CommitTrans();
    else
      workspace->Rollback();
  }

  internal static unsafe void FlushDaoDatabase(CDaoDatabase* @this)
  {
    // Calls Idle on the engine held at offset 16.
    GetDatabaseEnginePointer((bz*)((byte*)@this + 16))->Idle();
  }

  internal static unsafe void ExecuteDao(CDaoDatabase* @this, string sql)
  {
    try
    {
      // Passes the same option value, 128, that ExecuteDaoQueryDef passes.
      Database(@this)->Execute(sql, 128);
    }
    catch (COMException exception)
    {
      throw DaoFailure(exception);
    }
  }

  /// <summary>
  /// A schema change of the database: the action is one of the engine's database calls.
  /// </summary>
  internal static unsafe void ChangeDaoSchema(CDaoDatabase* @this, Action<IntPtr> change)
  {
    try
    {
      // The action receives the database interface pointer as an IntPtr and casts it back itself.
      change((IntPtr)Database(@this));
    }
    catch (COMException exception)
    {
      throw DaoFailure(exception);
    }
  }

  internal static unsafe CDaoRecordset* OpenDaoRecordset(CDaoDatabase* @this, string source, int type)
  {
    try
    {
      // Wraps the new recordset in its own holder, which the caller owns.
      return (CDaoRecordset*)NewHolder<NativeBlockG>(Database(@this)->OpenRecordset(source, type));
    }
    catch (COMException exception)
    {
      throw DaoFailure(exception);
    }
  }

  internal static unsafe CDaoQueryDef* CreateDaoQueryDef(CDaoDatabase* @this, string name, string sql)
  {
    try
    {
      return (CDaoQueryDef*)NewHolder<NativeBlockH>(Database(@this)->CreateQueryDef(name, sql));
    }
    catch (COMException exception)
    {
      throw DaoFailure(exception);
    }
  }

  internal static unsafe CDaoQueryDef* OpenDaoQueryDef(CDaoDatabase* @this, string name)
  {
    try
    {
      return (CDaoQueryDef*)NewHolder<NativeBlockH>(Database(@this)->QueryDef(name));
    }
    catch (COMException exception)
    {
      throw DaoFailure(exception);
    }
  }

  internal static unsafe string[] GetDaoTableNames(CDaoDatabase* @this)
  {
    DAO.Database* database = Database(@this);
    // Each tabledef is released right after its name is read, so no reference outlives the loop.
    string[] names = new string[database->TableDefCount];
    for (int i = 0; i < names.Length; i++)
    {
      DAO._TableDef* table = database->TableDef(i);
      names[i] = table->Name;
      DAO.ComObjects.Release(table);
    }

    return names;
  }

  /// <summary>
  /// The names of a table's fields, or of its indexes, or of the fields of its primary key.
  /// </summary>
  internal static unsafe string[] GetDaoTableNames(CDaoDatabase* @this, string tableName, int what)
  {
    // A what of 0 lists field names, 1 lists index names, and any other value lists the field
    // names of each primary index. For example, a primary key on (A, B) gives ["A", "B"].
    System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
    DAO._TableDef* table;
    try
    {
      // Only this lookup converts a COMException, for example for an unknown table name. The loops
      // below do not.
      table = Database(@this)->TableDef(tableName);
    }
    catch (COMException exception)
    {
      throw DaoFailure(exception);
    }

    if (what == 0)
    {
      for (int i = 0; i < table->FieldCount; i++)
      {
        DAO._Field* field = table->Field(i);
        names.Add(field->Name);
        DAO.ComObjects.Release(field);
      }
    }
    else
    {
      for (int i = 0; i < table->IndexCount; i++)
      {
        DAO._Index* index = table->Index(i);
        if (what == 1)
        {
          names.Add(index->Name);
        }
        else if (index->Primary != 0)
        {
          for (int f = 0; f < index->FieldCount; f++)
            names.Add(index->FieldName(f));
        }

        DAO.ComObjects.Release(index);
      }
    }

    DAO.ComObjects.Release(table);
    return names.ToArray();
  }

  internal static unsafe CDaoRelation*[] GetDaoRelations(CDaoDatabase* @this)
  {
    DAO.Database* database = Database(@this);
    // Each relation gets its own holder; the caller receives and owns every one.
    CDaoRelation*[] relations = new CDaoRelation*[database->RelationCount];
    for (int i = 0; i < relations.Length; i++)
      relations[i] = (CDaoRelation*)NewHolder<NativeBlockC>(database->Relation(i));
    return relations;
  }

  internal static unsafe CDaoProperty*[] GetDaoProperties(CDaoDatabase* @this)
  {
    DAO.Database* database = Database(@this);
    CDaoProperty*[] properties = new CDaoProperty*[database->PropertyCount];
    for (int i = 0; i < properties.Length; i++)
      properties[i] = (CDaoProperty*)NewHolder<NativeBlockD>(database->Property(i));
    return properties;
  }

  internal static unsafe object GetDaoDatabasePropertyValue(CDaoDatabase* @this, string name)
  {
    try
    {
      // The property is released before its value is returned.
      DAO.Property* property = Database(@this)->Property(name);
      object value = property->Value;
      DAO.ComObjects.Release(property);
      return value;
    }
    catch (COMException exception)
    {
      throw DaoFailure(exception);
    }
  }

  internal static unsafe DAO.Recordset* Recordset(CDaoRecordset* @this)
  {
    return GetRecordsetPointer((NativeBlockG*)@this);
  }

  /// <summary>
  /// A call on the recordset; the engine's errors (no current record, read-only) become DAOExceptions.
  /// </summary>
  internal static unsafe T OnDaoRecordset<T>(CDaoRecordset* @this, Func<IntPtr, T> call)
  {
    try
    {
      // The recordset pointer is handed over as an IntPtr for the lambda to cast back.
      return call((IntPtr)Recordset(@this));
    }
    catch (COMException exception) when (!(exception is DAOException))
    {
      throw DaoFailure(exception);
    }
  }

  internal static unsafe CDaoField* GetDaoRecordsetField(CDaoRecordset* @this, short index)
  {
    // The field pointer crosses OnDaoRecordset as an IntPtr and is turned back into a pointer for
    // NewHolder.
    return (CDaoField*)NewHolder<NativeBlockE>(OnDaoRecordset(@this, r => (IntPtr)((DAO.Recordset*)r)->Field(index)).ToPointer());
  }

  internal static unsafe CDaoField* GetDaoRecordsetField(CDaoRecordset* @this, string name)
  {
    return (CDaoField*)NewHolder<NativeBlockE>(OnDaoRecordset(@this, r => (IntPtr)((DAO.Recordset*)r)->Field(name)).ToPointer());
  }

  /// <summary>
  /// The recordset's index in the order of its table's indexes.
  /// </summary>
  internal static unsafe CDaoIndex* GetDaoRecordsetIndex(CDaoRecordset* @this, short index)
  {
    return (CDaoIndex*)NewHolder<NativeBlockF>(OnDaoRecordset(@this, r => (IntPtr)((DAO.Recordset*)r)->TableIndex(index)).ToPointer());
  }

  internal static unsafe DAO._Field* Field(CDaoField* @this)
  {
    return GetFieldPointer((NativeBlockE*)@this);
  }

  internal static unsafe T OnDaoField<T>(CDaoField* @this, Func<IntPtr, T> call)
  {
    try
    {
      // Follows the same wrap and filter pattern as OnDaoRecordset, applied to the field pointer.
      return call((IntPtr)Field(@this));
    }
    catch (COMException exception) when (!(exception is DAOException))
    {
      throw DaoFailure(exception);
    }
  }

  internal static unsafe DAO._QueryDef* QueryDef(CDaoQueryDef* @this)
  {
    return GetQueryDefPointer((NativeBlockH*)@this);
  }

  internal static unsafe CDaoParameter* GetDaoQueryDefParameter(CDaoQueryDef* @this, string name)
  {
    try
    {
      // Wraps the parameter found by name in its own holder; an unknown name becomes a
      // DAOException.
      return (CDaoParameter*)NewHolder<NativeBlockI>(QueryDef(@this)->Parameter(name));
    }
    catch (COMException exception)
    {
      throw DaoFailure(exception);
    }
  }

  internal static unsafe void SetDaoParameterValue(CDaoParameter* @this, object value)
  {
    try
    {
      GetParameterPointer((NativeBlockI*)@this)->Value = value;
    }
    catch (COMException exception)
    {
      throw DaoFailure(exception);
    }
  }

  internal static unsafe CDaoRecordset* OpenDaoQueryRecordset(CDaoQueryDef* @this, int type)
  {
    try
    {
      return (CDaoRecordset*)NewHolder<NativeBlockG>(QueryDef(@this)->OpenRecordset(type));
    }
    catch (COMException exception)
    {
      throw DaoFailure(exception);
    }
  }

  internal static unsafe void ExecuteDaoQueryDef(CDaoQueryDef* @this)
  {
    try
    {
      // Uses option value 128, as ExecuteDao does.
      QueryDef(@this)->Execute(128);
    }
    catch (COMException exception)
    {
      throw DaoFailure(exception);
    }
  }

  internal static unsafe DAO._Relation* Relation(CDaoRelation* @this)
  {
    return GetRelationPointer((NativeBlockC*)@this);
  }

  internal static unsafe CDaoField* GetDaoRelationField(CDaoRelation* @this, short index)
  {
    // This lookup has no try block, so a COMException from it is not converted.
    return (CDaoField*)NewHolder<NativeBlockE>(Relation(@this)->Field(index));
  }

  internal static unsafe DAO._Index* Index(CDaoIndex* @this)
  {
    return GetIndexPointer((NativeBlockF*)@this);
  }

  internal static unsafe DAO.Property* Property(CDaoProperty* @this)
  {
    return GetPropertyPointer((NativeBlockD*)@this);
  }

  internal static unsafe DAO.Error* Error(CDaoError* @this)
  {
    return GetErrorPointer((NativeBlockB*)@this);
  }

  internal static unsafe ax* OpenAdoConnection(string connectionString)
  {
    // Creates the connection and puts it in a holder before opening, so a failure can release and
    // free it.
    ax* connection = NewHolder<ax>(ADODB.Connection15.CreateInstance());
    try
    {
      GetConnectionPointer(connection)->Open(connectionString);
      return connection;
    }
    catch (COMException exception)
    {
      // Releases the connection and frees the holder before throwing, so no holder leaks when Open
      // fails.
      ReleaseConnection(connection);
      delete(connection);
      throw DaoFailure(exception);
    }
  }

  internal static unsafe void CloseAdoConnection(ax* @this)
  {
    // Closes the connection, then releases it and frees the holder; the pointer must not be used
    // afterwards.
    GetConnectionPointer(@this)->Close();
    ReleaseConnection(@this);
    delete(@this);
  }

  /// <summary>
  /// A call on the Seed property of a column, reached through the catalog of the connection.
  /// </summary>
  internal static unsafe object OnAdoSeed(ax* connection, string tableName, string fieldName, Func<IntPtr, object> call)
  {
    // The catalog comes from the connection before the try block. The table, column and Seed
    // property slots start as null, and finally releases them in reverse order of acquisition,
    // whichever were obtained.
    ar catalog;
    al table;
    am column;
    an seed;
    *(void**)&catalog = ADOX._Catalog.CreateInstance(GetConnectionPointer(connection));
    *(void**)&table = null;
    *(void**)&column = null;
    *(void**)&seed = null;
    try
    {
      *(void**)&table = GetCatalogPointer(&catalog)->Table(tableName);
      *(void**)&column = GetTablePointer(&table)->Column(fieldName);
      *(void**)&seed = GetColumnPointer(&column)->Property("Seed");
      // The call's result is returned only after finally has released the property, column, table
      // and catalog.
      return call((IntPtr)GetPropertyPointer(&seed));
    }
    catch (COMException exception)
    {
      throw DaoFailure(exception);
    }
    finally
    {
      ReleasePropertyRef(&seed);
      ReleaseColumnRef(&column);
      ReleaseTableRef(&table);
      ReleaseCatalogRef(&catalog);
    }
  }

  // the C++ exception object's copy and destructor are native code
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
  internal static extern unsafe _com_error* CopyComError(_com_error* destination, _com_error* source);

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void ReleaseComError(_com_error* value);
}
