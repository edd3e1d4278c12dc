using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.Sql;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using Bentley.EngineeringContent.Storage.SqlServer;
using Bentley.Exceptions;
using Bentley.Geospatial.Support;

namespace Bentley.EngineeringContent.Storage.SqlServer
    {
    /// <summary>
    /// Base class for object storage which manages EC object to relational mapping
    /// </summary>
    public class ECObjectToSqlStorage : ECObjectToRelationalStorage, IECOpenableStorage, IECStorage
        {
        /// <summary>
        /// Create Object to Sql storage  
        /// </summary>
        public ECObjectToSqlStorage()
            {
            }

        /// <summary>
        /// Create object to Sql storage from schema
        /// </summary>
        public ECObjectToSqlStorage(IECSchema schema) : base(schema, null)
            {
            }
        /// <summary>
        /// Get the IECClasses for the OpenProperties
        /// </summary>
        public IECClass[] OpenProperties
            {
            // A new one-element array is built on every call, so a caller that changes the array
            // does not affect later calls.
            get
                {
                IECClass[] openProps = new IECClass[1];
                openProps[0] = OpenParameters;
                return openProps;
                }
            }

        /// <summary>
        /// The property names here must match the cases in Open, because Open matches connection
        /// values by property name.
        /// </summary>
        private static IECClass CreateOpenParametersClass()
            {
            IECClass openParms = new ECClass("OpenParameters");

            openParms.DisplayLabel = "SqlServer Connection";
            ECProperty p = new ECProperty(UserParameterName, ECObjects.ECObjects.StringType);
            p.DisplayLabel = UserParameterName;
            openParms.Add(p);

            p = new ECProperty(PasswordParameterName, ECObjects.ECObjects.StringType);
            p.DisplayLabel = PasswordParameterName;
            openParms.Add(p);

            p = new ECProperty(HostParameterName, ECObjects.ECObjects.StringType);
            p.DisplayLabel = HostParameterName;
            openParms.Add(p);

            p = new ECProperty(DatabaseParameterName, ECObjects.ECObjects.StringType);
            p.DisplayLabel = DatabaseParameterName;
            openParms.Add(p);

            return openParms;
            }

        /// <summary>
        /// The const names used by CreateOpenParametersClass are compile-time constants, so
        /// declaring them after this static initializer does not matter.
        /// </summary>
        private static readonly IECClass OpenParameters = CreateOpenParametersClass();

        private const string UserParameterName = "User";
        private const string PasswordParameterName = "Password";
        private const string HostParameterName = "Host";
        private const string DatabaseParameterName = "Database";
        /// <summary>
        /// Close this storage
        /// </summary>
        public void Close()
            {
            if (IsOpen)
                {
                RelationalStorageSession session = m_relationalStorageSession as RelationalStorageSession;
                // The field is cleared before Cleanup runs, so IsOpen is already false even if
                // Cleanup throws. A second Close does nothing.
                m_relationalStorageSession = null;
                if (null != session)
                    {
                    session.Cleanup();
                    }
                }
            }

        /// <summary>
        /// Check to see whether this storage is open
        /// </summary>
        /// <value>
        /// True if this the storage opened, otherwise false
        /// </value>
        public bool IsOpen
            {
            get { return (null != m_relationalStorageSession); }
            }

        /// <summary>
        /// Opens a connection to a relational data store for the specified properties.
        /// </summary>	
        /// <param name="propertiesInstance"> The connection parameters </param>
        public bool Open(IECInstance propertiesInstance)
            {
            // Parameters that are not supplied stay null and are passed to the session as they
            // are.
            string host = null;
            string db = null;
            string user = null;
            string pw = null;

            // Host      == database server
            // Database  == database
            foreach (IECPropertyValue pv in propertiesInstance)
                {
                // A null value leaves that parameter unset. Property names other than the four
                // known ones are ignored.
                if (pv.IsNull)
                    continue;
                switch (pv.Property.Name)
                    {
                    case DatabaseParameterName:
                        db = pv.StringValue;
                        break;
                    case HostParameterName:
                        host = pv.StringValue;
                        break;
                    case UserParameterName:
                        user = pv.StringValue;
                        break;
                    case PasswordParameterName:
                        pw = pv.StringValue;
                        break;
                    }
                }

            // A password is ignored when no user is given. A user without a password passes a null
            // password.
            if (user == null)
                {
                // Try opening without explicit user and password - need to check permissions at operation time.
                m_relationalStorageSession = new RelationalStorageSession(host, db);
                }
            else
                {
                m_relationalStorageSession = new RelationalStorageSession(host, db, user, pw);
                }

            // The handlers are subscribed after the session is set because both of them read the
            // session's IdentityManager.
            InsertingObject += new ECInsertingObjectEventHandler(ECObjectToSqlStorage_InsertingObject);
            UpdatingObject += new ECUpdatingObjectEventHandler(ECObjectToSqlStorage_UpdatingObject);

            return true;
            }

        private void ECObjectToSqlStorage_InsertingObject(IECInsertableStorage eventGenerator, ECInsertingObjectEventArgs args)
            {
            // An id is chosen before key assignment. With no identity property, it is built from
            // primary key values, or is null when there is no key specification. With a string
            // identity, the existing InstanceId is kept only if it parses as a GUID. Otherwise it
            // stays null, and SetKeyPropertyValues generates one.
            IECInstance instance = args.Instance;
            IECClass instanceClass = instance.ClassDefinition;

            string instanceId = null;
            IdentityManager identityManager = ((RelationalStorageSession)m_relationalStorageSession).IdentityManager;

            IECProperty identityProperty = identityManager.GetIdentityProperty(instanceClass);
            if (identityProperty == null)
                {
                instanceId = ConstructIdFromValues(instance);
                }
            else
                {
                if (ECTypeHelper.IsString(identityProperty.Type))
                    {
                    // this section handles assigned guids, or maintained non-guid natural keys.
                    // Checking to see if it is a guid handles the secenario where we have a single primary key
                    // of type guid on a given table.
                    if (IsGUID(instance.InstanceId))
                        instanceId = instance.InstanceId;
                    }
                }

            // The identity manager will add missing identifiers generated by database sequences
            instanceId = SetKeyPropertyValues(instance, instanceClass, null, instanceId);
            // A null result leaves the instance's InstanceId unchanged.
            if (instanceId != null)
                {
                instance.InstanceId = instanceId;
                }
            }

        private string ConstructIdFromValues(IECInstance instance)
            {
            IECClass instanceClass = instance.ClassDefinition;
            // Returning null here makes SetKeyPropertyValues fall back to GenerateId.
            if (!EncapsulatedECCustomAttribute<IECClass, PrimaryKeySpecification>.ExistsOn(instanceClass))
                {
                return null;
                }

            PrimaryKeySpecification pks = EncapsulatedECCustomAttribute<IECClass, PrimaryKeySpecification>.Get(instanceClass, true, true);

            return InstanceIdConverter.Default.BuildInstanceId((IECNamedValueContainer)instance, pks);
            }


        private static bool IsGUID(string assignedId)
            {
            // Any format the Guid constructor accepts counts as a GUID. A null or malformed
            // string, such as "abc", gives false.
            try
                {
                Guid parsed = new Guid(assignedId);
                }
            catch (Exception)
                {
                return false;
                }
            return true;
            }

        private void ECObjectToSqlStorage_UpdatingObject(IECUpdateableStorage eventGenerator, ECUpdatingObjectEventArgs args)
            {
            // Passing the current InstanceId skips id generation for the top-level instance
            // whenever it is non-null. Nested structs still get their keys and foreign key values.
            IECInstance instance = args.Instance;
            IECClass instanceClass = instance.ClassDefinition;


            // This sets the primary key to the original values.  The goal here is to not allow them to change when we do the update.
            // The identity manager will add missing identifiers generated by database sequences
            SetKeyPropertyValues(instance, instanceClass, null, instance.InstanceId);

            }

        // container is either an IECInstance or a struct value.
        // containerId is the InstanceId that was assigned to the instance that is the container of 'container'
        private string SetKeyPropertyValues(
                IECNamedValueContainer container, 
                IECClass ecClass, 
                string containerId, 
                string instanceId)
            {
            // When no id is given, one is generated first. The resulting id is then handed to
            // nested structs and struct arrays as their containerId, so their foreign key
            // properties receive this container's key values.
            if (instanceId == null)
                {
                instanceId = GenerateId(container, ecClass, containerId);
                }

            foreach (IECPropertyValue pv in container)
                {
                // Primitive and geometry values hold no nested keys.
                if (pv.Type is IECPrimitiveType || pv is ECGeometryValue)
                    continue;
                IECStructValue structVal = pv as IECStructValue;
                // A single struct is always passed a null id, so GenerateId assigns its keys.
                if (structVal != null)
                {
                    // This is a struct - set the sub-properties
                    SetKeyPropertyValues(structVal, structVal.ClassDefinition, instanceId, null);
                    continue;
                }

                IECArrayValue structArray = pv as IECArrayValue;
                if (structArray != null)
                    {
                    // This is an array of structs.  The sub-properties of the struct 
                    // need to have the keys added

                    IECArrayType pat = pv.Type as IECArrayType;
                    if (pat != null)
                        {
                        IECClass elementClass = pat.ElementType as IECClass;
                        if (elementClass != null)
                            {
                            // Get the key definition - tells us about single key or array keys in this type...
                            PrimaryKeySpecification pks = EncapsulatedECCustomAttribute<IECClass, PrimaryKeySpecification>.Get(elementClass);

                            // Arrays whose element class has no PrimaryKeySpecification are left
                            // untouched.
                            if (pks != null)
                                {

                                // for each element of the array...
                                foreach (IECPropertyValue ipv in structArray)
                                    {

                                    IECNamedValueContainer nvc = (IECNamedValueContainer)ipv;
                                    // walk all the key properties (the key count can be >= 1).  
                                    // The question we are trying to answer here is "do these keys have data"
                                    // which makes it compelling to rely on them for component addressability.

                                    bool allKeyPropertysPresent = true;
                                    foreach (string keyPropertyName in pks.KeyPropertyNames)
                                        {
                                        IECPropertyValue ecpv = nvc.FindPropertyValue(keyPropertyName, false, false, false);
                                        if (ecpv == null || ecpv.IsNull)
                                            {
                                            allKeyPropertysPresent = false;
                                            break;
                                            }
                                        }

                                    // An element keeps an id built from its own key values only
                                    // when every key property has data. For a key (A, B) with B
                                    // null, the id is generated instead.
                                    string elementKey = allKeyPropertysPresent ? InstanceIdConverter.Default.BuildInstanceId(nvc, pks) : null;
                                    SetKeyPropertyValues(nvc, elementClass, instanceId, elementKey);
                                    }
                                }
                            }
                        }
                    }
                }
            // This is the id that was passed in, or the generated one when none was passed.
            return instanceId;
            }

        // Identity Generation:
        // If there is a key on the table - instances will get an expression or sequence value as defined in the schema.
        // If there is no key on the table this function will generate and assign a key for the instance.
        private string GenerateId(IECNamedValueContainer container, IECClass ecClass, string containerId)
            {
            IdentityManager im = ((RelationalStorageSession)m_relationalStorageSession).IdentityManager;
            // These are the names of the container properties that receive the parts of
            // containerId, in the same order.
            IList<string> containerIdProperties = im.GetContainerIdProperties(ecClass, container.ClassDefinition.Name);

            IECProperty idProp = im.GetIdentityProperty(ecClass);
            // Without an identity property nothing is generated, and the id comes from whatever
            // key values are already present.
            if (idProp != null)
                {
                // Note that the id property may be part of the foreign key already.
                if (ECTypeHelper.IsString(idProp.Type))
                    {
                    GenerateGUIDId(container, idProp);
                    }
                else
                    {
                    GenerateNumericId(container, im, idProp);
                    }
                }

            // Top-level instances are passed a null containerId, so no foreign key values are
            // copied for them.
            if ((null != containerId) && (null != containerIdProperties))
                {
                // If the parent id parses to two values, exactly two container-id properties are
                // required, and they are assigned pairwise in order.
                string[] containerIdValues = InstanceIdConverter.Default.ParseInstanceId(containerId);
                int newLen = containerIdValues.Length;
                int numIdProps = containerIdProperties.Count;
                if (newLen != numIdProps)
                    {
                    throw ThrowingPolicy.Apply(new ProgrammerException("Number of foreign key properties does not match number of values."));
                    }

                for (int i = 0; i < newLen; i++)
                    {
                    IECPropertyValue pv = container.FindPropertyValue(containerIdProperties[i], true, false, false);
                    if (null == pv)
                        {
                        throw ThrowingPolicy.Apply(new ProgrammerException("Property " + containerIdProperties[i] + " is marked as part of foreign key but is not primitive."));
                        }

                    string newStringValue = containerIdValues[i];
                    // A null part removes the value instead of storing a string.
                    if (null == newStringValue)
                        {
                        container.RemoveValue(pv);
                        }
                    else
                        {
                        pv.StringValue = newStringValue;
                        }

                    }
                }
            // The id is built only after generated ids and foreign keys have been written, so it
            // reflects them.
            return InstanceIdConverter.Default.BuildInstanceId(container, EncapsulatedECCustomAttribute<IECClass, PrimaryKeySpecification>.Get(container.ClassDefinition));
            }

        private static void GenerateGUIDId(IECNamedValueContainer container, IECProperty idProp)
            {
            // If the id property is already set, don't touch it.
            IECPropertyValue pv = container.FindPropertyValue(idProp.Name, false, false, false);
            // A present, non-empty value is kept. A missing, null or empty value is replaced by a
            // 36-character hyphenated GUID string.
            if (null == pv || pv.IsNull || String.IsNullOrEmpty(pv.StringValue))
                {
                string guid = Guid.NewGuid().ToString();

                if (null == pv)
                    {
                    // Add new guid id 
                    pv = container.FindPropertyValue(idProp.Name, true, false, false);
                    }
                pv.StringValue = guid;
                }
            }

        private static void GenerateNumericId(IECNamedValueContainer container, IdentityManager idManager, IECProperty idProp)
            {
            string colName;
            string tableName = idManager.GetTablename(idProp, out colName);
            // With no table mapping, no value is assigned.
            if (null == tableName)
                {
                return; // Use instance id...
                }

            // Auto increment column or sequence - pull fresh value.
            if (idManager.IsIdentity(tableName))
                {
                // For identity tables the property is always overwritten with a fresh value, even
                // when it is already set. Casting the decimal to int throws OverflowException
                // above Int32.MaxValue.
                decimal identity = idManager.GetIdentityValue(idProp);
                IECPropertyValue pv = container.FindPropertyValue(idProp.Name, true, false, false);
                pv.IntValue = (int)identity;
                }
            else
                {
                // Interpret null value as 'set this'.  re-use non-null values
                IECPropertyValue pv = container.FindPropertyValue(idProp.Name, false, false, false);
                if (null == pv || pv.IsNull)
                    {
                    decimal id = idManager.GetIdentityValue(idProp);
                    // MinusOne means no value is available, so the property stays null.
                    if (decimal.MinusOne != id)
                        {
                        if (null == pv)
                            {
                            // Add new value.
                            pv = container.FindPropertyValue(idProp.Name, true, false, false);
                            }
                        pv.IntValue = (int)id;
                        }
                    }
                }
            }
        }
    }
