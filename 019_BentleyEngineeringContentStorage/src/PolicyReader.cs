/*
 * Builds a Policy for one storage, and optionally one ECClass, mostly by testing which storage
 * interfaces the storage's runtime type implements. ReadPolicy calls seven read methods in a fixed
 * order and passes their assertions to the Policy constructor. The protected virtual methods let
 * the derived readers chosen by PolicyReaderFactory change individual answers, while the private
 * openable and queryable reads stay fixed, although the queryable read still calls the virtual
 * helpers. The storage and class given at construction are the only state, and every read method
 * works from them.
 */
using Bentley.ECObjects.Schema;

using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.Geospatial.Support;

namespace Bentley.EngineeringContent.Storage
{
    /// <summary>
    /// Provides access to ECStorage runtime properties.
    /// </summary>
    internal class PolicyReader
    {
        /// <summary>
        /// The storage whose capabilities are read; it is never null after construction.
        /// </summary>
        private readonly IECStorage m_storage;
        /// <summary>
        /// Optional class; when it is null, queryability is judged for the storage as a whole, with
        /// no per-class check.
        /// </summary>
        private readonly IECClass m_ecClass;
        
        private IECStorage Storage { get { return m_storage; } }
        private IECClass ECClass { get { return m_ecClass; } }

        /// <summary>
        /// Initializes a new PolicyReader.
        /// </summary>
        internal PolicyReader(IECStorage storage, IECClass ecClass)
        {
            // Only the storage is checked; a null ecClass is allowed and means a storage-level
            // policy.
            ArgumentChecker.ThrowIfNull(storage, "storage");

            m_storage = storage;
            m_ecClass = ecClass;
        }

        /// <summary>
        /// The base version calls each read method once, and the Policy constructor then checks
        /// every assertion with ArgumentChecker.ThrowIfNull, so any override of a read method must
        /// return an assertion rather than null.
        /// </summary>
        internal virtual Policy ReadPolicy()
        {
            PolicyAssertion openablePolicyAssertion = ReadOpenablePolicyAssertion();

            QueryablePolicyAssertion queryablePolicyAssertion = ReadQueryablePolicyAssertion();

            SpatialQueriesPolicyAssertion spatialQueriesPolicyAssertion
                = ReadSpatialQueriesPolicyAssertion();

            InsertablePolicyAssertion insertablePolicyAssertion
                = ReadInsertablePolicyAssertion();

            PolicyAssertion deletablePolicyAssertion
                = ReadDeletablePolicyAssertion();

            PolicyAssertion updateablePolicyAssertion
                = ReadUpdateablePolicyAssertion();

            PolicyAssertion lockablePolicyAssertion
                = ReadLockablePolicyAssertion();

            Policy policy = new Policy(
                openablePolicyAssertion,
                queryablePolicyAssertion,
                spatialQueriesPolicyAssertion,
                insertablePolicyAssertion,
                deletablePolicyAssertion,
                updateablePolicyAssertion,
                lockablePolicyAssertion);

            return policy;
        }

        /// <summary>
        /// Private and not virtual, so derived readers cannot change it: the answer depends only on
        /// whether the storage implements IECOpenableStorage.
        /// </summary>
        private PolicyAssertion ReadOpenablePolicyAssertion()
        {
            if (StorageImplementsInterface<IECOpenableStorage>())
            {
                return PolicyAssertion.SupportedPolicyAssertion;
            }
            else
            {
                return PolicyAssertion.NotSupportedPolicyAssertion;
            }
        }

        /// <summary>
        /// Queryability is resolved in two stages: the storage must implement IECQueryableStorage,
        /// and then, if a class was given, IsQueryable must accept that class. Failing either stage
        /// yields a bare assertion carrying only the false flag, and the detailed capabilities are
        /// gathered only after both stages pass.
        /// </summary>
        private QueryablePolicyAssertion ReadQueryablePolicyAssertion()
        {
            IECQueryableStorage ecQueryableStorage = Storage as IECQueryableStorage;

            if (null == ecQueryableStorage)
            {
                ///////////////////////////////////////////
                // Not queryable -- set boolean flag
                ///////////////////////////////////////////
                return new QueryablePolicyAssertion(false);
            }

            if (null != ECClass)
            {
                if (ecQueryableStorage.IsQueryable(ECClass))
                {
                    // Queryable ECClass provided
                }
                else
                {
                    // Not queryable for given ECClass -- set boolean flag
                    return new QueryablePolicyAssertion(false);
                }
            }
            else
            {
                // Queryable storage, no ECClass provided, skip ECClass-level check
            }

            // Sorting and property-select support are asked of the storage itself by passing the
            // criteria interface type, while comparisons, distinct selection and cursor modifiers
            // come from the virtual helpers below.
            bool supportsIECSortedClassCriteria = ecQueryableStorage.SupportsQueryType(typeof(IECSortedClassCriteria));

            ECPropertyComparisonOperations[] supportedPropertyComparisons = ReadSupportedPropertyComparisonOperations();

            bool supportsIECPropertySelectClassCriteria = ecQueryableStorage.SupportsQueryType(typeof(IECPropertySelectClassCriteria));

            // Stays false for storages without schema access; a schema storage reports transformed
            // class criteria support through its SupportsGeometricProperties flag.
            bool supportsTransformedIECClassCriteria = false;

            IECSchemaStorage ecSchemaStorage = this.Storage as IECSchemaStorage;

            if (null != ecSchemaStorage)
            {
                supportsTransformedIECClassCriteria = ecSchemaStorage.SupportsGeometricProperties;
            }

            bool supportsDistinctSelection = ReadSupportsDistinctSelectionFlag();

            ECCursorModifiers supportedCursorModifiers = ReadSupportedCursorModifiers();

            // The leading true marks the storage as queryable; the remaining values are passed by
            // position, so their order must match the QueryablePolicyAssertion constructor.
            QueryablePolicyAssertion queryablePolicyAssertion = new QueryablePolicyAssertion(
                true, supportedPropertyComparisons, supportedCursorModifiers,
                supportsIECSortedClassCriteria, supportsIECPropertySelectClassCriteria,
                supportsDistinctSelection, supportsTransformedIECClassCriteria);

            return queryablePolicyAssertion;
        }

        /// <summary>
        /// If true is returned then DistinctSelectionCursorModifier will also
        /// be returned by the cursor returned by IECClassLocator.
        /// </summary>
        protected virtual bool ReadSupportsDistinctSelectionFlag()
        {
            // The base reader reports no distinct selection support; a derived reader can override
            // this to report it.
            return false;
        }

        /// <summary>
        /// Describe how relational operations can be used to define
        /// an additional restriction on a query.  Defaults to EC relational
        /// operations.
        /// </summary>
        protected virtual ECPropertyComparisonOperations[] ReadSupportedPropertyComparisonOperations()
        {
            // The base answer is all six comparisons: equal, not equal and the four orderings. A
            // new array is built on each call.
            ECPropertyComparisonOperations[] supportedPropertyComparisonOperations
                = new ECPropertyComparisonOperations[]
        {
            ECPropertyComparisonOperations.PROPCOMP_Equal,
            ECPropertyComparisonOperations.PROPCOMP_LessThan,
            ECPropertyComparisonOperations.PROPCOMP_GreaterThan,
            ECPropertyComparisonOperations.PROPCOMP_LessThanEqual,
            ECPropertyComparisonOperations.PROPCOMP_GreaterThanEqual,
            ECPropertyComparisonOperations.PROPCOMP_NotEqual
        };

            return supportedPropertyComparisonOperations;
        }

        /// <summary>
        /// Provides a set of information that describes the modifiers that can
        /// be applied to an ECClassLocator.  Applying modifiers generally
        /// requires a specific storage implementation -- such as the automatic
        /// decoding of binary property values that defines a property's appearance,
        /// computing distinct selection sets, limiting or enlarging data returned.
        /// </summary>
        protected virtual ECCursorModifiers ReadSupportedCursorModifiers()
        {
            // Every queryable storage gets the count and no-data modifiers. For example, a storage
            // that also implements IECAppearanceStorage ends with five flags: ReturnCount,
            // ReturnNoData, ReturnAppearances, ReturnTextures and ReturnTextureReferences.
            ECCursorModifiers cursorModifiers = ECCursorModifiers.ReturnCount | ECCursorModifiers.ReturnNoData;

            if (this.Storage is IECAppearanceStorage)
            {
                // Report up to a super set of interface IECClassLocatorModifiersAppearanceStructures
                cursorModifiers |= ECCursorModifiers.ReturnAppearances
                    | ECCursorModifiers.ReturnTextures | ECCursorModifiers.ReturnTextureReferences;
            }

            return cursorModifiers;
        }

        /// <summary>
        /// Describes the policy assertions for real-valued spatial queries.
        /// </summary>
        protected virtual SpatialQueriesPolicyAssertion ReadSpatialQueriesPolicyAssertion()
        {
            // The base reader reports spatial queries as unsupported whatever the storage
            // implements; only an override can change that.
            return new SpatialQueriesPolicyAssertion(false);
        }

        /// <summary>
        /// Describes the policy assertions for storage insert operations.
        /// </summary>
        protected virtual InsertablePolicyAssertion ReadInsertablePolicyAssertion()
        {
            // Insertability hinges on IECInsertableStorage; when it is present, the two further
            // flags are passed as false, and only an override can report them as true.
            if (!StorageImplementsInterface<IECInsertableStorage>())
            {
                return new InsertablePolicyAssertion(false);
            }
            else
            {
                return new InsertablePolicyAssertion(true, false, false);
            }
        }

        protected virtual PolicyAssertion ReadDeletablePolicyAssertion()
        {
            // Supported exactly when the storage implements IECDeleteableStorage.
            if (StorageImplementsInterface<IECDeleteableStorage>())
            {
                return PolicyAssertion.SupportedPolicyAssertion;
            }
            else
            {
                return PolicyAssertion.NotSupportedPolicyAssertion;
            }
        }

        protected virtual PolicyAssertion ReadUpdateablePolicyAssertion()
        {
            // Supported exactly when the storage implements IECUpdateableStorage.
            if (StorageImplementsInterface<IECUpdateableStorage>())
            {
                return PolicyAssertion.SupportedPolicyAssertion;
            }
            else
            {
                return PolicyAssertion.NotSupportedPolicyAssertion;
            }
        }

        protected virtual PolicyAssertion ReadLockablePolicyAssertion()
        {
            // Lock support is read from IECVersionedStorage, not from a lock-specific interface.
            if (StorageImplementsInterface<IECVersionedStorage>())
            {
                return PolicyAssertion.SupportedPolicyAssertion;
            }
            else
            {
                return PolicyAssertion.NotSupportedPolicyAssertion;
            }
        }

        /// <summary>
        /// Tests the runtime type of the stored storage; the constraint limits T to types derived
        /// from IECStorage, so a type outside that hierarchy cannot be passed.
        /// </summary>
        protected bool StorageImplementsInterface<T>() where T : IECStorage
        {
            return (Storage is T);
        }
    }
}
