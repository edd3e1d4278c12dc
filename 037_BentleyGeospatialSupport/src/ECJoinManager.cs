using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.Exceptions;

namespace Bentley.Geospatial.Support
{
	/// <summary>
	/// After setting a join between two classes those joined classes will automatically be returned in the results when column or table data are requested.
	/// This is accomplished using an <see cref="IECSchema"/> to store information about the join that GeoWeb then accesses on our behalf automatically.
	/// </summary>
	public sealed class ECJoinManager
	{
		private const string CLASS_NAME_TYPE_NAME = "ClassName";
		private const string JOIN_CONDITION_TYPE_NAME = "JoinCondition";
		private const string JOIN_DEFINITION_TYPE_NAME = "JoinDefinition";
		private const string JOIN_LIST_TYPE_NAME = "JoinList";
		private const string JOIN_DEFINITIONS_PROP_NAME = "JoinDefinitions";
		private const string JOINED_PROPERTY_TYPE_NAME = "JoinedProperty";
		private const string RHS_CLASS_PROP_NAME = "RhsClass";
		private const string JOIN_CONDITION_PROP_NAME = "JoinCondition";
		private const string NAME_PROP_NAME = "Name";
		private const string FULL_SCHEMA_NAME_PROP_NAME = "SchemaFullName";
		private const string LHS_PROP_PROP_NAME = "LhsProperty";
		private const string RHS_PROP_PROP_NAME = "RhsProperty";
		private const string RHS_PROPERTIES_PROP_NAME = "RhsProperties";

		private IECClass m_classNameClass;
		private IECClass m_joinConditionClass;
		private IECClass m_joinDefinitionClass;
		private IECClass m_joinListClass;
		private IECClass m_joinedPropertyClass;
		private IECSchema m_ecSchema;

		private IECClass ClassNameClass { get { return m_classNameClass; } set { m_classNameClass = value; } }
		private IECClass JoinConditionClass { get { return m_joinConditionClass; } set { m_joinConditionClass = value; } }
		private IECClass JoinDefinitionClass { get { return m_joinDefinitionClass; } set { m_joinDefinitionClass = value; } }
		private IECClass JoinListClass { get { return m_joinListClass; } set { m_joinListClass = value; } }
		private IECClass JoinedPropertyClass { get { return m_joinedPropertyClass; } set { m_joinedPropertyClass = value; } }
		/// <summary>
		/// Provides access to the schema this manager will be interacting with.
		/// </summary>
		/// <remarks>
		/// This will be accessed by GeoWeb to inform it how to return joined data.
		/// </remarks>
		public IECSchema ECSchema { get { return m_ecSchema; } }

		/// <summary>
		/// Constructs a <see cref="ECJoinManager"/> using the given <see cref="IECSchema"/>.
		/// </summary>
		/// <remarks>
		/// This constructor ensures the custom attributes for storing join information are ready before returning the instance.  It is expected that the 
		/// <paramref name="schema"/> will be the dynamicClasses schema.
		/// </remarks>
		/// <param name="schema">The containing schema</param>
		public ECJoinManager(IECSchema schema)
		{
			// The schema is required; without it none of the join attribute classes can be found
			// or created.
			ArgumentChecker.ThrowIfNull(schema, "schema");

			m_ecSchema = schema;

			// Must run before any other member, since every join operation reads the attribute
			// classes resolved here.
			AddCustomAttributesToSchema();
		}

		/// <summary>
		/// Returns all ECJoins defined on the given <b>left hand side</b> <see cref="IECClass"/>.
		/// </summary>
		/// <remarks>
		/// This checks for the JoinList custom attribute on the <b>leftHandSide</b>.
		/// </remarks>
		/// <param name="leftHandSide"></param>
		/// <returns>A list of joins</returns>

		public IList<ECJoin> GetJoins(IECClass leftHandSide)
		{
			// Returns null rather than an empty list when the class has no JoinList attribute or
			// it holds no definitions.
			IECInstance joinList = leftHandSide.GetCustomAttributes(JoinListClass);

			if (joinList == null)
				return null;

			IECStructArrayValue joinDefinitions = joinList.FindPropertyValue(JOIN_DEFINITIONS_PROP_NAME, false, false, false) as IECStructArrayValue;

			if (joinDefinitions == null || joinDefinitions.Count == 0)
				return null;

			IList<ECJoin> joins = new List<ECJoin>();

			foreach (IECStructValue joinDefinition in joinDefinitions)
			{
				// An entry can be null when its right hand class or either join property can no
				// longer be resolved; callers must allow for that.
				joins.Add(ConstructJoinFromCustomAttribute(leftHandSide, joinDefinition));
			}

			return joins;
		}

		/// <summary>
		/// Adds the given join with the 'LHS' class as the left hand side class, meaning the LHS class will get columns and data from the class on the
		/// 'RHS'.  The join must have a valid <see cref="IECClass"/> on the 'LHS' and the 'RHS'
		/// </summary>
		/// <remarks>
		/// This function will also copy all of the custom attributes (except for GIS types) from the properties on the RHS onto the new properties 
		/// being joined to the LHS.  It will also copy the <see cref="IECProperty"/> description and display label.  
		/// <para>
		/// Any GIS custom attributes will be dropped while copying from the RHS property.
		/// </para>
		/// </remarks>
		/// <param name="join"></param>
		public void AddOrReplaceJoin(ECJoin join)
		{
			IECClass lhsClass = join.LeftSideClass;

			// Struct classes cannot take part as the left hand side; the exception is thrown
			// before anything on the class is changed.
			if (lhsClass.IsStruct)
			{
				throw ThrowingPolicy.Apply(new ProgrammerException("Left hand side class ({0}) has IsStruct == true.  This is not yet supported.", lhsClass.Name));
			}

			IECClass rhsClass = join.RightSideClass;
			IECInstance joinList = lhsClass.GetCustomAttributes(JoinListClass);

			if (joinList == null)
			{
				// The JoinList attribute is created lazily on the first join, so a class with no
				// joins carries no attribute.
				joinList = JoinListClass.CreateInstance();
				lhsClass.SetCustomAttribute(joinList);
			}

			// get all the existing join definitions and append a new one
			IECArrayValue joinDefinitions = joinList.FindPropertyValue(JOIN_DEFINITIONS_PROP_NAME, true, true, true) as IECArrayValue;

			// remove any old joins with the same right hand side
			RemoveMatchingJoin(lhsClass, rhsClass, joinDefinitions);

			// The new definition is appended only after old ones with the same right hand class
			// are removed, so each right hand class appears at most once per left hand class.
			IECStructValue joinDefinition = joinDefinitions.Add() as IECStructValue;

			AddClassName(rhsClass, joinDefinition);

			IECStructValue joinCondition = joinDefinition.FindPropertyValue(JOIN_CONDITION_PROP_NAME, false, true, false) as IECStructValue;

			// The join condition stores property names, not references, so renaming either
			// property breaks the stored join.
			joinCondition.SetAsString(LHS_PROP_PROP_NAME, join.LeftSideProperty.Name);
			joinCondition.SetAsString(RHS_PROP_PROP_NAME, join.RightSideProperty.Name);

			IECArrayValue rhsProperties = joinDefinition.FindPropertyValue(RHS_PROPERTIES_PROP_NAME, false, false, true) as IECArrayValue;

			foreach (IECProperty propertyToInclude in join.PropertiesToInclude)
			{
				// copy properties to include to the left hand side class
				CopyProperty(lhsClass, propertyToInclude);

				// add the property name to the list of properties to include
				IECPropertyValue rhsPropName = rhsProperties.Add();
				// Only the name is stored; when read back, names no longer found on the right hand
				// class are skipped.
				rhsPropName.StringValue = propertyToInclude.Name;
			}
		}

		/// <summary>
		/// Removes the join from the left hand side class.
		/// </summary>
		/// <remarks>
		/// If there are other joins this will just remove those properties.  If this is the last join on the left hand side class it will also remove the
		/// JoinList custom attribute as well.
		/// </remarks>
		/// <param name="join"></param>
		public void RemoveJoin(ECJoin join)
		{
			IECClass lhsClass = join.LeftSideClass;
			IECClass rhsClass = join.RightSideClass;

			RemoveJoin(lhsClass, rhsClass);
		}

		/// <summary>
		/// Removes the join from the left hand side class.
		/// </summary>
		/// <remarks>
		/// If there are other joins this will just remove those properties.  If this is the last join on the left hand side class it will also remove the
		/// JoinList custom attribute as well.
		/// </remarks>
		/// <param name="lhsClass"></param>
		/// <param name="rhsClass"></param>
		public void RemoveJoin(IECClass lhsClass, IECClass rhsClass)
		{
			IECInstance joinList = lhsClass.GetCustomAttributes(JoinListClass);

			if (joinList == null)
				return;

			// Unlike GetJoins, this lookup asks for the value to be created, so an attribute with
			// no definitions is still reached and then removed.
			IECStructArrayValue joinDefinitions = joinList.FindPropertyValue(JOIN_DEFINITIONS_PROP_NAME, false, false, true) as IECStructArrayValue;

			if (joinDefinitions == null || joinDefinitions.Count == 0)
			{
				// An empty JoinList is removed entirely rather than left behind.
				lhsClass.RemoveCustomAttribute(JoinListClass);
				return;
			}

			RemoveMatchingJoin(lhsClass, rhsClass, joinDefinitions);

			// The attribute goes once its last join is removed, keeping the no-joins state free of
			// the attribute.
			if (joinDefinitions.Count == 0)
			{
				lhsClass.RemoveCustomAttribute(JoinListClass);
			}
		}

		/// <summary>
		/// Returns the left side property for the given right side property.
		/// </summary>
		/// <remarks>
		/// This will only be valid for a property copied from the right hand side using
		/// <see cref="ECJoinManager.AddOrReplaceJoin(ECJoin)"/>.
		/// </remarks>
		/// <param name="lhsClass">Left hand side class, containing the right hand side property.</param>
		/// <param name="rhsProperty">Right hand side property to have its left side property returned.</param>
		/// <returns>Left side property that was copied from the right side.</returns>
		public static IECProperty GetLeftProperty(IECClass lhsClass, IECProperty rhsProperty)
		{
			ArgumentChecker.ThrowIfNull(lhsClass, "lhsClass");
			ArgumentChecker.ThrowIfNull(rhsProperty, "rhsProperty");

			string leftPropertyName = GetLeftPropertyName(rhsProperty);

			// Finds the copy by the naming rule in GetLeftPropertyName, e.g. "Parcel_Owner" for
			// property Owner on class Parcel; returns null if no such copy exists.
			return lhsClass.FindLocalProperty(leftPropertyName);
		}

		/// <summary>
		/// Returns the right side property that is joined to the given left hand side property, or null if there is no custom attribute with an RHS.
		/// </summary>
		/// <remarks>
		/// Relies upon <see cref="ECJoinManager.AddOrReplaceJoin(ECJoin)"/> to have already ran to set up the custom attributes properly.
		/// </remarks>
		/// <param name="lhsProperty"></param>
		/// <returns>The RHS <see cref="IECProperty"/></returns>
		public IECProperty GetRightProperty(IECProperty lhsProperty)
		{
			ArgumentChecker.ThrowIfNull(lhsProperty, "lhsProperty");

			// A property without the JoinedProperty attribute is not joined, so there is no right
			// hand property to return.
			IECInstance joinedPropAttribute = lhsProperty.GetPrimaryCustomAttributes(JoinedPropertyClass);

			if (joinedPropAttribute == null)
				return null;

			IECClass rhsClass = GetECClassFromClassNameCustomAttribute(joinedPropAttribute.GetPropertyValue(RHS_CLASS_PROP_NAME) as IECStructValue);
			string rhsProperty = joinedPropAttribute.GetAsString(RHS_PROP_PROP_NAME);

			return rhsClass.FindLocalProperty(rhsProperty);
		}

		/// <summary>
		/// Returns whether the given left hand side property has the joined property custom attribute which denotes it to be a property copied from another class by
		/// this class.
		/// </summary>
		/// <param name="lhsProperty"></param>
		/// <returns></returns>
		public static bool IsJoinedProperty(IECProperty lhsProperty)
		{
			ArgumentChecker.ThrowIfNull(lhsProperty, "lhsProperty");

			// Looks up the attribute by name, so it needs no manager instance and works as a
			// static.
			return null != lhsProperty.GetPrimaryCustomAttributes(JOINED_PROPERTY_TYPE_NAME);
		}

		/// <summary>
		/// Returns all the copied left hand side properties.
		/// </summary>
		/// <param name="lhsClass"></param>
		/// <returns></returns>
		public static ICollection<IECProperty> GetJoinedProperties(IECClass lhsClass)
		{
			ArgumentChecker.ThrowIfNull(lhsClass, "lhsClass");

			ICollection<IECProperty> joinedProperties = new List<IECProperty>();

			foreach (IECProperty prop in lhsClass)
			{
				if (IsJoinedProperty(prop))
				{
					joinedProperties.Add(prop);
				}
			}

			return joinedProperties;
		}

		/// <summary>
		/// Each attribute class is reused when already in the schema and created only when missing,
		/// so constructing several managers on one schema adds nothing twice.
		/// </summary>
		private void AddCustomAttributesToSchema()
		{
			// The order matters: JoinDefinition and JoinedProperty use ClassName and JoinCondition
			// as struct property types, and JoinList uses JoinDefinition, so those must be
			// resolved first.
			ClassNameClass = ECSchema.GetClass(CLASS_NAME_TYPE_NAME);

			if (ClassNameClass == null)
				AddClassNameCustomAttributeClass();

			JoinConditionClass = ECSchema.GetClass(JOIN_CONDITION_TYPE_NAME);

			if (JoinConditionClass == null)
				AddJoinConditionCustomAttributeClass();

			JoinDefinitionClass = ECSchema.GetClass(JOIN_DEFINITION_TYPE_NAME);

			if (JoinDefinitionClass == null)
				AddJoinDefinitionCustomAttributeClass();

			JoinListClass = ECSchema.GetClass(JOIN_LIST_TYPE_NAME);

			if (JoinListClass == null)
				AddJoinListCustomAttributeClass();

			JoinedPropertyClass = ECSchema.GetClass(JOINED_PROPERTY_TYPE_NAME);

			if (JoinedPropertyClass == null)
				AddJoinedPropertyCustomAttributeClass();
		}

		private void AddClassNameCustomAttributeClass()
		{
			ClassNameClass = new ECClass(CLASS_NAME_TYPE_NAME);
			IECType stringType = ECObjects.ECObjects.StringType;

			AddProperty(ClassNameClass, FULL_SCHEMA_NAME_PROP_NAME, "Schema Full Name", stringType);
			AddProperty(ClassNameClass, NAME_PROP_NAME, stringType);

			ClassNameClass.IsCustomAttribute = true;
			ClassNameClass.IsDomainClass = false;
			// Struct classes so they can be embedded as struct values inside JoinDefinition and
			// JoinedProperty.
			ClassNameClass.IsStruct = true;

			ECSchema.AddClass(ClassNameClass);
		}

		private void AddJoinConditionCustomAttributeClass()
		{
			JoinConditionClass = new ECClass(JOIN_CONDITION_TYPE_NAME);
			IECType stringType = ECObjects.ECObjects.StringType;

			AddProperty(JoinConditionClass, LHS_PROP_PROP_NAME, "LHS Property", stringType);
			AddProperty(JoinConditionClass, RHS_PROP_PROP_NAME, "RHS Property", stringType);
			
			JoinConditionClass.IsCustomAttribute = true;
			JoinConditionClass.IsDomainClass = false;
			JoinConditionClass.IsStruct = true;

			ECSchema.AddClass(JoinConditionClass);
		}

		private void AddJoinDefinitionCustomAttributeClass()
		{
			JoinDefinitionClass = new ECClass(JOIN_DEFINITION_TYPE_NAME);
		
			AddProperty(JoinDefinitionClass, RHS_CLASS_PROP_NAME, "RHS Class", ClassNameClass);
			AddProperty(JoinDefinitionClass, JOIN_CONDITION_PROP_NAME, "Join Condition", JoinConditionClass);

			// The array takes at least one entry and has no practical upper bound.
			ECArrayType arrayType = new ECArrayType(ECObjects.ECObjects.StringType, 1, uint.MaxValue);

			AddProperty(JoinDefinitionClass, RHS_PROPERTIES_PROP_NAME, "RHS Properties", arrayType);

			JoinDefinitionClass.IsCustomAttribute = true;
			JoinDefinitionClass.IsDomainClass = false;
			JoinDefinitionClass.IsStruct = true;

			ECSchema.AddClass(JoinDefinitionClass);
		}

		private void AddJoinListCustomAttributeClass()
		{
			JoinListClass = new ECClass(JOIN_LIST_TYPE_NAME);
		
			ECArrayType arrayType = new ECArrayType(JoinDefinitionClass, 1, uint.MaxValue);

			AddProperty(JoinListClass, JOIN_DEFINITIONS_PROP_NAME, "Join Definitions", arrayType);

			JoinListClass.IsCustomAttribute = true;
			JoinListClass.IsDomainClass = false;
			// JoinList and JoinedProperty are applied directly as custom attributes, so they are
			// not structs.
			JoinListClass.IsStruct = false;

			ECSchema.AddClass(JoinListClass);
		}

		private void AddJoinedPropertyCustomAttributeClass()
		{
			JoinedPropertyClass = new ECClass(JOINED_PROPERTY_TYPE_NAME);

			AddProperty(JoinedPropertyClass, RHS_CLASS_PROP_NAME, ClassNameClass);
			AddProperty(JoinedPropertyClass, RHS_PROP_PROP_NAME, ECObjects.ECObjects.StringType);

			JoinedPropertyClass.IsCustomAttribute = true;
			JoinedPropertyClass.IsDomainClass = false;
			JoinedPropertyClass.IsStruct = false;

			ECSchema.AddClass(JoinedPropertyClass);
		}

		private static void AddProperty(IECClass ecClass, string propName, string displayLabel, IECType type)
		{
			IECProperty prop = AddProperty(ecClass, propName, type);

			prop.DisplayLabel = displayLabel;
		}
		
		private static IECProperty AddProperty(IECClass ecClass, string propName, IECType type)
		{
			IECProperty prop = new ECProperty(propName, type);

			ecClass.Add(prop);

			return prop;
		}

		private ECJoin ConstructJoinFromCustomAttribute(IECClass lhsClass, IECStructValue joinDef)
		{
			// A null result means the right hand class cannot be found in this schema or any
			// located one; the definition is then skipped.
			IECClass rhsClass = GetECClassFromClassNameCustomAttribute(joinDef[RHS_CLASS_PROP_NAME] as IECStructValue);

			if (rhsClass == null)
				return null;

			IECStructValue joinCondition = joinDef[JOIN_CONDITION_PROP_NAME] as IECStructValue;

			string lhsPropName = joinCondition[LHS_PROP_PROP_NAME].StringValue;
			string rhsPropName = joinCondition[RHS_PROP_PROP_NAME].StringValue;

			// Returns null for any definition whose join properties no longer exist, instead of
			// throwing.
			IECProperty lhsProp = lhsClass[lhsPropName];

			// invalid lhs property
			if (lhsProp == null)
				return null;

			IECProperty rhsProp = rhsClass[rhsPropName];

			// invalid rhs property
			if (rhsProp == null)
				return null;

			IList<IECProperty> rhsProps = GetPropertiesFromCustomAttribute(rhsClass, joinDef);
			ECJoin ecJoin = new ECJoin(lhsProp, rhsProp, rhsProps);

			return ecJoin;
		}

		private static void AddClassName(IECClass ecClass, IECNamedValueContainer structValue)
		{
			IECStructValue rhsClassProp = structValue.FindPropertyValue(RHS_CLASS_PROP_NAME, false, true, false) as IECStructValue;

			rhsClassProp.SetAsString(NAME_PROP_NAME, ecClass.Name);
			rhsClassProp.SetAsString(FULL_SCHEMA_NAME_PROP_NAME, ecClass.Schema.FullName);
		}

		private static IList<IECProperty> GetPropertiesFromCustomAttribute(IECClass rhsClass, IECStructValue joinDef)
		{
			IList<IECProperty> joinProps = new List<IECProperty>();
			IECArrayValue rhsProperties = joinDef[RHS_PROPERTIES_PROP_NAME] as IECArrayValue;

			if (rhsProperties == null)
				return joinProps;

			foreach (IECPropertyValue prop in rhsProperties)
			{
				string propName = prop.StringValue;
				IECProperty ecProp = rhsClass.FindLocalProperty(propName);

				if (ecProp != null)
					joinProps.Add(ecProp);
			}

			return joinProps;
		}

		private IECClass GetECClassFromClassNameCustomAttribute(IECStructValue ecClassProp)
		{
			string className = ecClassProp[NAME_PROP_NAME].StringValue;
			string schemaName = ecClassProp[FULL_SCHEMA_NAME_PROP_NAME].StringValue;

			// The class is looked up in this schema first; another schema is located only when
			// that misses or the full schema name differs.
			IECClass ecClass = ECSchema.GetClass(className);

			if (ecClass == null || ecClass.Schema.FullName != schemaName)
			{
				// The latest compatible schema is accepted, so a join survives a compatible
				// version change of the right hand schema.
				IECSchema ecSchema = ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.LatestCompatible, ECSchema, null);

				if (ecSchema != null)
				{
					ecClass = ecSchema[className];
				}
			}

			return ecClass;
		}

		private void RemoveMatchingJoin(IECClass lhsClass, IECClass rhsClass, IECArrayValue joinDefs)
		{
			int joinDefCount = joinDefs.Count;

			// The index moves on only when nothing was removed, because removal shifts later
			// entries down into the current slot.
			for(int i = 0; i < joinDefCount; )
			{
				IECStructValue joinDef = joinDefs[i] as IECStructValue;
				IECClass rhs = GetECClassFromClassNameCustomAttribute(joinDef[RHS_CLASS_PROP_NAME] as IECStructValue);

				// remove this join def
                if (rhs == null || rhsClass == rhs)
                {
                    ECJoin oldJoin = ConstructJoinFromCustomAttribute(lhsClass, joinDef);
                    if (oldJoin != null)
                        RemoveProperties(lhsClass, oldJoin);

                    joinDefs.RemoveValue(joinDef);

                    --joinDefCount;
                }
                else
                {
                    ++i;
                }
			}
		}

		private static void RemoveProperties(IECClass lhsClass, ECJoin oldJoin)
		{
			foreach (IECProperty prop in oldJoin.PropertiesToInclude)
			{
				// drop the properties that were copied from the rhs
				string propName = GetLeftPropertyName(prop);

				lhsClass.Remove(propName);
			}
		}

		private static string GetLeftPropertyName(IECProperty rhsProperty)
		{
			// Prefixing the right hand class name keeps copies from different classes apart, e.g.
			// Owner on Parcel becomes "Parcel_Owner".
			return rhsProperty.ClassDefinition.Name + '_' + rhsProperty.Name;
		}

		private static void CopyCustomAttributes(IECCustomAttributeContainer container, IECCustomAttributeContainer copy)
		{
			IList<IECInstance> customAttributes = container.GetCustomAttributeList();

			if (customAttributes != null)
			{
				foreach (IECInstance customAttribute in container.GetCustomAttributeList()) 
				{
					// GIS id attributes are matched by name ignoring case and are not copied, so
					// joined properties do not act as GIS identifiers.
					bool isGISObjectIdAttribute = "GISObjectId".Equals(customAttribute.ClassDefinition.Name, StringComparison.OrdinalIgnoreCase);

					if (!isGISObjectIdAttribute)
					{
						bool isGISContainerIdAttribute = "GISContainerId".Equals(customAttribute.ClassDefinition.Name, StringComparison.OrdinalIgnoreCase);

						if (!isGISContainerIdAttribute)
						{
							// set these but drop the GIS ones.  We really don't want to support editing GIS properties from the RHS.  This is really just to get display and range information.
							copy.SetCustomAttribute(customAttribute);
						}
					}
				}
			}
		}

		private void CopyProperty(IECClass lhsClass, IECProperty rhsProp)
		{
			string lhsPropName = GetLeftPropertyName(rhsProp);

			// if there's a property with this name on the class, we need to remove it first and replace it with the new property which is copied from the rhs
			if (lhsClass.FindLocalProperty(lhsPropName) != null)
			{
				lhsClass.Remove(lhsPropName);
			}

			// name it to reflect the right side class and property this is copied from
			var lhsProp = new ECProperty(lhsPropName, rhsProp.Type);
			lhsProp.DisplayLabel = rhsProp.DisplayLabel;
			lhsProp.Description = rhsProp.Description;

			// copy all the custom attributes over
			CopyCustomAttributes(rhsProp, lhsProp);

			// mark the lhsProp as a joined property
			IECInstance joinedPropAttribute = JoinedPropertyClass.CreateInstance();

			// store the class that the RHS property, RhsProp, is defined on using the ClassName custom attribute
			AddClassName(rhsProp.ClassDefinition, joinedPropAttribute);

			// store the RHS property name in our custom attribute
			joinedPropAttribute.SetAsString(RHS_PROP_PROP_NAME, rhsProp.Name);

			lhsProp.SetCustomAttribute(joinedPropAttribute);

			lhsClass.Add(lhsProp);
		}
	}
}
