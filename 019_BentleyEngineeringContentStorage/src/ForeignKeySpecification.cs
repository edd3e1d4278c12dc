/*
 * Wraps a class-level custom attribute that lists foreign keys, converting between its ForeignKeys
 * struct array and a read-only list of ForeignKey objects. Reading goes through
 * PopulateFromECCustomAttribute, which takes the schema from the attribute instance and builds one
 * ForeignKey per struct. Writing goes through SetValueOfECCustomAttribute, which clears the array
 * and appends one struct per key; GetECCustomAttributeClass adds the attribute and struct classes
 * to the schema when they are missing. An instance is usable only once it has a schema and at
 * least one key; the default constructor leaves it unusable, and the guarded members then throw.
 * The static add and remove helpers never edit a specification in place: they build a new key list
 * and swap a new specification onto the class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;
using Bentley.Geospatial.Support;

namespace Bentley.EngineeringContent.Storage
{
	/// <summary>
	/// Encapsulates a custom attribute which defines one or more foreign key properties on a domain class.
	/// </summary>
	public sealed class ForeignKeySpecification : EncapsulatedECCustomAttribute<IECClass, ForeignKeySpecification>
	{
		#region Constants

		/// <summary>
		/// The one struct-array property of the attribute class; reading, writing and class
		/// creation all use this name, so they must agree.
		/// </summary>
		private const string FOREIGNKEYS_ECPROPERTYNAME = "ForeignKeys";

		#endregion

		#region Private members

		/// <summary>
		/// Schema that holds, or will receive, the custom attribute class; null until set by a
		/// constructor or by population.
		/// </summary>
		private IECSchema m_schemaOfCustomAttribute;
		/// <summary>
		/// Always a ReadOnlyCollection once set, and never empty, because the setter rejects null
		/// and empty lists.
		/// </summary>
		private IList<ForeignKey> m_foreignKeys;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public ForeignKeySpecification()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ForeignKeySpecification
			(
			IECSchema schemaOfBackingCustomAttribute,
			params ForeignKey[] foreignKeys
			)
			: this(schemaOfBackingCustomAttribute)
		{
			ArgumentChecker.ThrowIfNullOrEmpty(foreignKeys, "foreignKeys");
			// Copies the params array because ReadOnlyCollection wraps rather than copies, so
			// later changes to the caller's array would otherwise show through.
			ForeignKeys = new List<ForeignKey>(foreignKeys);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		private ForeignKeySpecification
			(
			IECSchema schemaOfBackingCustomAttribute,
			IList<ForeignKey> foreignKeyList
			)
			: this(schemaOfBackingCustomAttribute)
		{
			ArgumentChecker.ThrowIfNullOrEmpty(foreignKeyList, "foreignKeyList");
			// Wrapped without a copy; the static helpers always pass a freshly built list that
			// nothing else holds.
			ForeignKeys = foreignKeyList;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <remarks>
		/// Parameter <paramref name="schemaOfBackingCustomAttribute"/> is required so that the ECSchema to which the custom attribute will be added can be known.
		/// </remarks>
		private ForeignKeySpecification(IECSchema schemaOfBackingCustomAttribute)
			: this()
		{
			ArgumentChecker.ThrowIfNull(schemaOfBackingCustomAttribute, "schemaOfBackingCustomAttribute");
			SchemaOfCustomAttribute = schemaOfBackingCustomAttribute;
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Add one foreign key to a class that has a ForeignKeySpecification on it
		/// </summary>
		public static ForeignKeySpecification AddForeignKey
			(
			IECClass targetClass,
			string parentSchemaName,
			Version parentSchemaVersion,
			string parentClassName,
			params string[] foreignKeyPropertyNames
			)
		{
			ArgumentChecker.ThrowIfNull(targetClass, "targetClass");
			// Adding needs an existing specification on the class; this method does not create the
			// first one.
			ArgumentChecker.ThrowIfFalse(ExistsOn(targetClass), "No ForeignKeySpecification found on targetClass.");
			ForeignKey foreignKey = ForeignKey.CreateInstance(parentSchemaName, parentSchemaVersion, parentClassName, foreignKeyPropertyNames);

			ForeignKeySpecification fkSpec = Get(targetClass);

			// ForeignKeys is read-only, so a mutable copy is extended and then handed to Replace.
			List<ForeignKey> fkList = new List<ForeignKey>(fkSpec.ForeignKeys);
			fkList.Add(foreignKey);
			return Replace(targetClass, fkSpec, fkList);
		}

		/// <summary>
		/// Extended version of AddForeignKey that is more user friendly when the caller wants to specify only one parent class
		/// </summary>
		public static ForeignKeySpecification AddForeignKey
			(
			IECClass targetClass,
			string parentClassName,
			params string[] foreignKeyPropertyNames
			)
		{
			// Passes null schema name and version to the full overload; ForeignKey.CreateInstance
			// decides what those nulls mean.
			return AddForeignKey(targetClass, null, null, parentClassName, foreignKeyPropertyNames);
		}

		/// <summary>
		/// Remove one foreign key on a class that has a ForeignKeySpecification on it
		/// </summary>
		public static ForeignKeySpecification RemoveForeignKey
			(
			IECClass targetClass,
			ForeignKey foreignKey
			)
		{
			ArgumentChecker.ThrowIfNull(targetClass, "targetClass");
			ArgumentChecker.ThrowIfNull(foreignKey, "foreignKey");
			if (!ExistsOn(targetClass))
			{
				// If there's no FK spec then there's nothing to remove.
				return null;
			}

			ForeignKeySpecification fkSpec = Get(targetClass);
			IList<ForeignKey> originalList = fkSpec.ForeignKeys;
			// List.Contains uses ForeignKey's equality, so the argument must compare equal to a
			// stored key; otherwise the current specification comes back unchanged.
			if (!originalList.Contains(foreignKey))
			{
				return fkSpec;
			}
			// Removing the only key would leave an empty list, which the constructors and the
			// IsInitialized rule reject, so the whole attribute is removed and null is returned.
			if (1 == originalList.Count)
			{
				RemoveFrom(targetClass);
				return null;
			}

			List<ForeignKey> fkList = new List<ForeignKey>(originalList);
			// List.Remove drops only the first equal entry; with duplicates, e.g. keys [A, A], one
			// A stays.
			fkList.Remove(foreignKey);
			return Replace(targetClass, fkSpec, fkList);
		}

		private static ForeignKeySpecification Replace
			(
			IECClass targetClass,
			ForeignKeySpecification oldSpec,
			IList<ForeignKey> newForeignKeyList
			)
		{
			ArgumentChecker.ThrowIfNull(targetClass, "targetClass");
			ArgumentChecker.ThrowIfNull(oldSpec, "oldSpec");
			// Reuses the old specification's schema so the new one resolves its attribute class in
			// the same place.
			IECSchema schema = oldSpec.SchemaOfCustomAttribute;
			// Built before anything is removed, so a constructor failure on an empty list leaves
			// the class still holding its old attribute.
			ForeignKeySpecification newSpec = new ForeignKeySpecification(schema, newForeignKeyList);
			RemoveFrom(targetClass); // smack the old one
			EncapsulatedECCustomAttribute<IECClass, ForeignKeySpecification>.ClearCached(targetClass); // and discard any cached CA object, if any
			newSpec.ApplyTo(targetClass); // and stick on the new one
			return newSpec;
		}

		#endregion

		#region EncapsulatedECCustomAttribute protected override methods

		/// <summary>
		/// Overriding parent's implementation
		/// </summary>
		protected override void PopulateFromECCustomAttribute(IECClass customAttributeHolder, IECInstance customAttributeInstance)
		{
			ArgumentChecker.ThrowIfNull(customAttributeHolder, "customAttributeHolder");
			ArgumentChecker.ThrowIfNull(customAttributeInstance, "customAttributeInstance");

			// The schema comes from the attribute instance's class, so later class lookups use the
			// schema the attribute came from.
			SchemaOfCustomAttribute = customAttributeInstance.ClassDefinition.Schema;
			PopulateForeignKeysFromCustomAttribute(customAttributeHolder, customAttributeInstance);
		}

		private void PopulateForeignKeysFromCustomAttribute(IECClass customAttributeHolder, IECInstance customAttributeInstance)
		{
			IECStructArrayValue structArray = customAttributeInstance.GetPropertyValue(FOREIGNKEYS_ECPROPERTYNAME) as IECStructArrayValue;
			ArgumentChecker.ThrowIfTrue(structArray == null, "Custom attribute from which the ForeignKeySpecification instance is populated appears to be corrupt. Property '{0}' could not be found or is not of the expected type.", FOREIGNKEYS_ECPROPERTYNAME);
			// Enforces the same non-empty rule as the ForeignKeys setter; an unset or empty array
			// counts as corrupt rather than as zero keys.
			ArgumentChecker.ThrowIfTrue(structArray.IsNull || (0 == structArray.Count), "Custom attribute from which the ForeignKeySpecification instance is populated appears to be corrupt. Property '{0}' is unset or does not contain any ForeignKeys.", FOREIGNKEYS_ECPROPERTYNAME);

			// Capacity is set to the array count; each struct becomes one ForeignKey, in array
			// order.
			IList<ForeignKey> fkList = new List<ForeignKey>(structArray.Count);
			foreach (IECStructValue structValue in structArray)
			{
				ForeignKey fk = ForeignKey.CreateFromEC(customAttributeHolder, structValue);
				fkList.Add(fk);
			}

			ForeignKeys = fkList;
		}


		/// <summary>
		/// Overriding parent's implementation
		/// </summary>
		protected override void SetValueOfECCustomAttribute(IECClass customAttributeHolder, IECInstance customAttributeInstance)
		{
			ThrowIfNotInitialized();
			// First-pass validation skips the ExistsOn check, so the holder need not already carry
			// this specification while its value is being written.
			Validate(customAttributeHolder, true, true);
			SetValueOfECCustomAttribute(customAttributeInstance);
		}

		/// <summary>
		/// Overriding parent's implementation
		/// </summary>
		protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
		{
			ThrowIfNotInitialized();
			ArgumentChecker.ThrowIfNull(customAttributeInstance, "customAttributeInstance");
			SetForeignKeysInCustomAttribute(customAttributeInstance, ForeignKeys);
		}

		private static void SetForeignKeysInCustomAttribute(IECInstance customAttributeInstance, IEnumerable<ForeignKey> foreignKeys)
		{
			IECStructArrayValue structArray = customAttributeInstance[FOREIGNKEYS_ECPROPERTYNAME] as IECStructArrayValue;
			// Cleared first so the keys replace any existing entries instead of being appended;
			// writing two keys always yields exactly two structs.
			structArray.Clear();

			foreach (ForeignKey fk in foreignKeys)
			{
				// Each Add appends a new struct element, which the key then fills through
				// AssignToECEntity.
				IECStructValue structValue = structArray.Add() as IECStructValue;
				fk.AssignToECEntity(structValue);
			}
		}

		/// <summary>
		/// Overriding parent's implementation
		/// </summary>
		protected override IECClass GetECCustomAttributeClass()
		{
			ThrowIfNotInitialized();
			// Looks up the class by name in the schema; on a miss the schema is changed by adding
			// new classes.
			IECClass customAttributeClass = SchemaOfCustomAttribute[NameOfECCustomAttributeClass];
			if (null == customAttributeClass)
			{
				AddCustomAttributeClass(out customAttributeClass);
			}
			return customAttributeClass;
		}

		private void AddCustomAttributeClass(out IECClass customAttributeClass)
		{
			// The struct class goes into the schema first; the attribute class is then built
			// around it and added to the same schema.
			IECClass foreignKeyStruct = ForeignKey.CreateForeignKeyStruct();
			SchemaOfCustomAttribute.AddClass(foreignKeyStruct);
			IECClass customAttributeClassTransient = CreateCustomAttributeClass(foreignKeyStruct);
			SchemaOfCustomAttribute.AddClass(customAttributeClassTransient);
			customAttributeClass = customAttributeClassTransient;
		}

		private static IECClass CreateCustomAttributeClass(IECClass foreignKeyStruct)
		{
			ECClass newCaClass = new ECClass(NameOfECCustomAttributeClass, false);
			newCaClass.IsCustomAttribute = true;
			newCaClass.IsDomainClass = false;
			// Array bounds of 1 to uint.MaxValue make the attribute require at least one key,
			// matching the non-empty rule.
			newCaClass.Add(new ECProperty(FOREIGNKEYS_ECPROPERTYNAME, new ECArrayType(foreignKeyStruct, 1, uint.MaxValue)));

			return newCaClass;
		}

		/// <summary>
		/// Validates the contents of this instance, optionally throwing if validation fails.
		/// </summary>
		public bool Validate(IECClass classHoldingForeignKey, bool throwIfFailed)
		{
			// Public validation is the full pass, which also requires the class to hold this
			// specification.
			return Validate(classHoldingForeignKey, false, throwIfFailed);
		}

		private bool Validate(IECClass classHoldingForeignKey, bool firstPassValidationOnly, bool throwIfFailed)
		{
			ArgumentChecker.ThrowIfNull(classHoldingForeignKey, "classHoldingForeignKey");
			// IsInitialized is checked before ForeignKeys is read, since that getter would throw
			// on an uninitialized instance.
			if (!IsInitialized)
			{
				if (throwIfFailed)
				{
					ThrowIfNotInitialized();
				}
				return false;
			}
			if (!firstPassValidationOnly && !ExistsOn(classHoldingForeignKey))
			{
				return ValidationFailed(throwIfFailed, "ECClass passed to Validate does not hold this ForeignKeySpecification instance.");
			}
			// Stops at the first key that fails and returns false without checking the rest.
			foreach (ForeignKey foreignKey in ForeignKeys)
			{
				if (!foreignKey.Validate(classHoldingForeignKey, firstPassValidationOnly, throwIfFailed))
				{
					return false;
				}
			}
			return true;
		}

		private static bool ValidationFailed(bool throwIfFailed, string exceptionMessage, params string[] exceptionMessageArgs)
		{
			if (throwIfFailed)
			{
				throw ThrowingPolicy.Apply(new EnvironmentalException(exceptionMessage, exceptionMessageArgs));
			}
			return false;
		}

		private void ThrowIfNotInitialized()
		{
			if (!IsInitialized)
			{
				throw ThrowingPolicy.Apply(new EnvironmentalException("The ForeignKeySpecification instance is not in a valid state. Maybe the instance was instantiated with the default constructor which must not be done."));
			}
		}

		#endregion

		#region Properties

		private bool IsInitialized
		{
			// False for a default-constructed instance, because both fields are still null.
			get { return (null != SchemaOfCustomAttribute) && (null != m_foreignKeys) && (0 < m_foreignKeys.Count); }
		}

		/// <summary>
		/// Gets the list of foreign keys defined by this instance.
		/// </summary>
		public IList<ForeignKey> ForeignKeys
		{
			get
			{
				// Throws rather than returning null, so use of a default-constructed instance
				// fails at the first read.
				ThrowIfNotInitialized();
				return m_foreignKeys;
			}
			private set
			{
				ArgumentChecker.ThrowIfNullOrEmpty(value, "ForeignKeys.set");
				// The read-only wrapper stops callers from changing the list through this
				// property, but it wraps the given list, so that list must not be changed later.
				m_foreignKeys = new ReadOnlyCollection<ForeignKey>(value);
			}
		}

		private IECSchema SchemaOfCustomAttribute
		{
			get { return m_schemaOfCustomAttribute; }
			set { m_schemaOfCustomAttribute = value; }
		}

		#endregion
	}
}
