using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Bentley.Collections;
using Bentley.EngineeringContent.Geometry;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.ECObjects;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
  /// <summary>
  /// Supporting SQL Generation and Local Error Handling.
  /// </summary>
  public class ECDbSupport
  {
    /// <summary>
    /// Instances are never created; all members are static.
    /// </summary>
    private ECDbSupport() { }

    /// <summary>
    /// Replaces quotes with double quotes to escape them
    /// </summary>
    public static void EscapeStringForSQL (ref string inputString)
    {
      // Doubling each single quote keeps the text inside a SQL literal; it's becomes it''s.
      inputString = inputString.Replace ("'", "''");
    }

    /// <summary>
    /// Rearranges the query criteria to be more efficient for processing
    /// </summary>
    /// <param name="criteria">the selection criteria to be optimized</param>
    public static void CriteriaSimplifyForExecution (IECCriteria criteria)
    {
      IECCompoundCriteria compoundOrAndCriteria = criteria as IECCompoundCriteria;

      // A non-compound root is valid only when it defines the class itself; anything else has no
      // class context.
      if (null == compoundOrAndCriteria)
      {
        // If the top level criteria is not a compound one it should be a class criteria, else raise exception
        if (!IsClassDefiningCriteria(criteria))
          ThrowNoClassContextException (criteria);
        return; // nothing more to be done
      }
      do 
      {
        // Combining and distributing alternate until a distribution pass changes nothing, because
        // each distribution can create new And groups that need combining again.
        CombineCriteria (compoundOrAndCriteria, ClassFlags.None);
      } while (DistributeCompoundCriteria (compoundOrAndCriteria) == true);

      // Flattening single-child levels is done last, after the tree has stopped changing shape.
      CompressHeirarchy (compoundOrAndCriteria);
    }

    /// <summary>
    /// Distributes the criteria so that the ORs are pushed up the tree, need to be called repeatedly until it returns false
    /// </summary>
    /// <param name="compoundCriteria">top level criteria</param>
    /// <returns>true if distribution was performed on this call</returns>
    private static bool DistributeCompoundCriteria (IECCompoundCriteria compoundCriteria)
    {
      if ( compoundCriteria.CombinationOperator == ECCombinationOperations.COMBO_Or )
      {
        return DistributeCompoundOrCriteria (compoundCriteria);
      }
      else 
      {
        return DistributeCompoundAndCriteria (compoundCriteria);
      }
    }

    /// <summary>
    /// Distributes an And-Criteria
    /// </summary>
    /// <param name="compoundAndCriteria">the And-Criteria to distribute</param>
    /// <returns>true if distribution was performed on this call</returns>
    private static bool DistributeCompoundAndCriteria (IECCompoundCriteria compoundAndCriteria)
    {
      IList topList = compoundAndCriteria.CriteriaList;
      IList<IECCompoundCriteria> compoundOrCriteria;
      IList<IECCriteria> otherCriteria;

      bool distributionDone = false;

      // A class-defining criterion at this level already supplies the context, so nothing is
      // pushed into the Ors.
      if (SplitCriteria (out compoundOrCriteria, out otherCriteria, topList))
        return false;

      // With no class criterion and no Or to receive the remaining criteria, there is no class
      // context.
      if (compoundOrCriteria.Count ==0)
        ThrowNoClassContextException (compoundAndCriteria);

      foreach (IECCriteria criteriaToDistribute in otherCriteria)
      {
        // Each plain criterion leaves the And and is copied into every Or branch, turning A and (B
        // or C) into (A and B) or (A and C).
        topList.Remove (criteriaToDistribute);
        foreach (IECCompoundCriteria o in compoundOrCriteria)
        {
          if (DistributeCriteriaOverOr (criteriaToDistribute, o))
            distributionDone = true;
        }
      }

      return distributionDone;
    }

    /// <summary>
    /// Distributes the input criteria over an Or criteria, which means it is added to each of the ORs
    /// </summary>
    /// <param name="criteriaToDistribute">criteria to be distributed</param>
    /// <param name="compoundOrCriteria">the Or criteria that the passed criteria will be added to</param>
    /// <returns>true if distribution was performed on this call</returns>
    private static bool DistributeCriteriaOverOr (IECCriteria criteriaToDistribute, IECCompoundCriteria compoundOrCriteria)
    {
      // Leaf branches are wrapped in new And groups first and replaced after the loop, because
      // changing CriteriaList while enumerating it would throw.
      IDictionary dictionary = new Hashtable ();

      foreach (IECCriteria x in compoundOrCriteria.CriteriaList)
      {
        IECCompoundCriteria compound = x as IECCompoundCriteria;
        if ( null == compound )
        {
          // This is an And-criteria
          compound = new ECCompoundCriteria ( ECCombinationOperations.COMBO_And );
          compound.CriteriaList.Add ( x );
          dictionary.Add ( x, compound );
        }
        // The same criterion instance is added to every branch, not a copy.
        compound.CriteriaList.Add (criteriaToDistribute);
      }

      foreach ( DictionaryEntry de in dictionary )
      {
        compoundOrCriteria.CriteriaList.Remove ( de.Key );
        compoundOrCriteria.CriteriaList.Add ( de.Value );
      }

      // Nested compounds are distributed first. True is returned if either they changed or a leaf
      // branch was wrapped.
      return DistributeCompoundOrCriteria (compoundOrCriteria) || dictionary.Count > 0;
    }

    /// <summary>
    /// Splits the criteria so that the top level or criteria 
    /// are placed in an separate list with the non-or'ed ones
    /// </summary>
    /// <param name="compoundOrCriteriaList">gets a list of the top level or criteria that match the input criteria</param>
    /// <param name="otherCriteriaList">gets a list of the top level non-or criteria from criteria that match the input criteria</param>
    /// <param name="topList">input criteria list that is to be split</param>
    /// <returns>returns true if any of the input criteria is a class defining criteria, else returns false</returns>
    private static bool SplitCriteria (out IList<IECCompoundCriteria> compoundOrCriteriaList, out IList<IECCriteria> otherCriteriaList, IList topList)
    {
      compoundOrCriteriaList = new List<IECCompoundCriteria> ();
      otherCriteriaList = new List<IECCriteria> ();
      foreach (IECCriteria criteria in topList)
      {
        // Returns immediately when a class-defining criterion is found, leaving both output lists
        // partly filled; callers ignore them in that case.
        if (IsClassDefiningCriteria(criteria))
          return true;
        IECCompoundCriteria compoundCriteria = criteria as IECCompoundCriteria;
        if (null != compoundCriteria)
          compoundOrCriteriaList.Add (compoundCriteria);
        else
          otherCriteriaList.Add (criteria);
      }
      return false;
    }

    /// <summary>
    /// Whether the input criteria is a class defining criteria
    /// </summary>
    /// <param name="criteria">input criteria</param>
    /// <returns>returns true if it is a class criteria or an instance reference criteria</returns>
    private static bool IsClassDefiningCriteria (IECCriteria criteria)
    {
      return (criteria is IECClassCriteria || criteria is ECInstanceIdInListCriteria || criteria is IECInstanceReferenceCriteria);
    }

    /// <summary>
    /// Does the following transformation:  (BuildingCat and (Doc1 or Doc2)) to ((BuildingCat and Doc1) or (BuildingCat and Doc2))
    /// </summary>
    /// <param name="compoundOrCriteria">The Or criteria which is examined for nested ORs that need moving up the selection criteria tree</param>
    /// <returns>true if the tree is changed</returns>
    private static bool DistributeCompoundOrCriteria (IECCompoundCriteria compoundOrCriteria)
    {
      bool distributionDone = false;

      foreach (IECCriteria o in compoundOrCriteria.CriteriaList)
      {
        IECCompoundCriteria compoundCriteria = o as IECCompoundCriteria;
        if (null != compoundCriteria)
          distributionDone = DistributeCompoundCriteria (compoundCriteria) || distributionDone;
        else if (!IsClassDefiningCriteria (o))
          ThrowNoClassContextException (o);
      }

      return distributionDone;
    }

    /// <summary>
    /// Combine the criteria.  This method performs these operations:
    /// 1.  Group consecutive instanceReferences
    /// 2.  Cut down the criteria in the tree to eliminate duplicates
    /// 3.  Assures that a root and criteria contains a class criteria
    /// 4.  Remove duplicate sort criteria
    /// 4.  Remove duplicate select criteria
    /// </summary>
    /// <param name="compoundCriteria">Root compound criteria that needs combining</param>
    /// <param name="classFlags">Flags set when select, sort and class criteria are encountered</param>
    private static void CombineCriteria (IECCompoundCriteria compoundCriteria, ClassFlags classFlags)
    {
      if ( compoundCriteria.CombinationOperator == ECCombinationOperations.COMBO_Or )
        CombineOrCriteria (compoundCriteria, classFlags);
      else
        CombineAndCriteria (compoundCriteria, classFlags);
    }

    /// <summary>
    /// Removes And-Compound criteria that contain one Or-Compound criteria
    /// </summary>
    /// <param name="compoundCriteria">compound criteria</param>
    private static void CompressHeirarchy (IECCompoundCriteria compoundCriteria)
    {
      // Only a node with exactly one compound child is collapsed. Its operator and children
      // replace the node's own, and the step repeats until that no longer applies.
      if ( 1 != compoundCriteria.CriteriaList.Count)
        return;

      IECCompoundCriteria innerCriteria = compoundCriteria.CriteriaList[0] as IECCompoundCriteria;
      if (null == innerCriteria)
        return;

      compoundCriteria.CriteriaList.Clear();
      compoundCriteria.CombinationOperator = innerCriteria.CombinationOperator;

      foreach ( IECCriteria inner in innerCriteria.CriteriaList )
        compoundCriteria.CriteriaList.Add (inner);

      CompressHeirarchy (compoundCriteria);
    }

    /// <summary>
    /// Combine the Inner Or criteria.  Consolidate adjecent instance references
    /// Prune unnecessary children or merge children with parent
    /// </summary>
    /// <param name="orCriteria">Root or criteria</param>
    /// <param name="classFlags">Flags set when select, sort and class criteria are encountered</param>
    private static void CombineOrCriteria (IECCompoundCriteria orCriteria, ClassFlags classFlags)
    {
      IDictionary<IECClass, IList<IECInstanceReferenceCriteria>> idToInstanceReferenceMapping = new Dictionary<IECClass, IList<IECInstanceReferenceCriteria>> ();
      IList orList = orCriteria.CriteriaList;
      int cnt = 0;
      
      // The index advances only when an element stays in place. Removals shift the next element
      // into the same slot, and appended children are reached later in the same pass.
      while (cnt < orList.Count)
      {
        IECCriteria criterion = orList[cnt] as IECCriteria;
        IECInstanceReferenceCriteria instanceReferenceCriteria = criterion as IECInstanceReferenceCriteria;
        if ( null != instanceReferenceCriteria )
        {
          // Instance references are taken out here and re-added, grouped by class, after the loop.
          orList.RemoveAt (cnt);
          IECInstanceReference instanceReference = instanceReferenceCriteria.InstanceReference;
          IECClass ecClass = instanceReference.ClassDefinition;
          IList<IECInstanceReferenceCriteria> instanceReferenceSet;
          if (false == idToInstanceReferenceMapping.TryGetValue (ecClass, out instanceReferenceSet))
          {
            instanceReferenceSet = new List<IECInstanceReferenceCriteria>();
            idToInstanceReferenceMapping.Add (ecClass, instanceReferenceSet);
          }
          instanceReferenceSet.Add (instanceReferenceCriteria);
          continue;
        }
        
        IECCompoundCriteria subCompoundCriteria = criterion as IECCompoundCriteria;
        if ( null == subCompoundCriteria )
        {
          cnt++;
          continue;
        }
        // Either do the appropriate combination
        if ( ECCombinationOperations.COMBO_And == subCompoundCriteria.CombinationOperator 
          || 2 > subCompoundCriteria.CriteriaList.Count)
        {
          CombineAndCriteria (subCompoundCriteria, classFlags);
          cnt++;
          continue;
        }
        orList.RemoveAt (cnt);
        AppendList (orList, subCompoundCriteria.CriteriaList);
      }
      
      // Consolidate instance references
      foreach (IECClass ecClass in idToInstanceReferenceMapping.Keys)
      {
        IList<IECInstanceReferenceCriteria> referenceSet = idToInstanceReferenceMapping[ecClass];
        switch (referenceSet.Count)
        {
          case 0: break;
          case 1: orList.Add (referenceSet[0]); break;
          default: orList.Add (CombineInstanceReferenceCriteria (referenceSet)); break;
        }
      }
    }

    /// <summary>
    /// Builds a In-list criteria from a lists of instance reference criteria
    /// </summary>
    /// <param name="instanceRefCriteriaList">input criteria</param>
    /// <returns>an in-list instance reference criteria</returns>
    private static ECInstanceIdInListCriteria CombineInstanceReferenceCriteria (IList<IECInstanceReferenceCriteria> instanceRefCriteriaList)
    {
      // Assumes a non-empty list whose entries all share the first entry's class, which the
      // grouping by class guarantees.
      int cnt = instanceRefCriteriaList.Count;
      IECClass theClass = instanceRefCriteriaList[0].InstanceReference.ClassDefinition;
      string[] instanceIds = new string[cnt];
      for (int i=0; i < cnt; i++)
        instanceIds[i] = instanceRefCriteriaList[i].InstanceReference.InstanceId;
      return new ECInstanceIdInListCriteria (theClass, instanceIds);
    }

    /// <summary>
    /// Combine the Inner And criteria.  Consolidate adjecent instance references
    /// Prune unnecessary children or merge children with parent
    /// </summary>
    /// <param name="andCriteria">Root compound and criteria</param>
    /// <param name="classFlags">Flags set when select, sort and class criteria are encountered</param>
    private static void CombineAndCriteria (IECCompoundCriteria andCriteria, ClassFlags classFlags)
    {
      bool repeat = false;
      // The incoming flags are saved so a repeated pass starts from the caller's state rather than
      // from flags set during this pass.
      ClassFlags savedClassFlags = classFlags;

      IECClassCriteria classCriteria = null;
      IECSortedClassCriteria sortedClassCriteria = null;
      IECPropertySelectClassCriteria propertySelectClassCriteria = null;
      IList<IECCompoundCriteria> compoundOrCriteria = new List<IECCompoundCriteria> ();

      // Any inherited flag counts as class context.
      bool classFlag = ClassFlags.None != classFlags;
      bool selectFlag = 0 != ( (int) classFlags & (int) ClassFlags.HaveSelect );
      bool sortFlag = 0 != ( (int) classFlags & (int) ClassFlags.HaveSort );

      // Pull out the class, select and sort criteria - assumes that there is only 1 of each in a query
      IList topList = andCriteria.CriteriaList;
      int ndx = 0;
      while ( ndx < topList.Count)
      {
        IECCriteria criteria = topList [ndx] as IECCriteria;
        IECClassCriteria classCriterion = criteria as IECClassCriteria;
        if ( null == classCriterion )
        {
          IECCompoundCriteria compoundCriteria = criteria as IECCompoundCriteria;
          if ( null == compoundCriteria)
          {
            if ( false == classFlag )
            {
              // Instance references and id in-lists supply class context without a class
              // criterion.
              if (criteria is IECInstanceReferenceCriteria || criteria is ECInstanceIdInListCriteria)
              {
                classFlag = true;
                classFlags |= ClassFlags.HaveClass;
              }
            }
            ndx++;
            continue;
          }
          if ( 
              ECCombinationOperations.COMBO_And == compoundCriteria.CombinationOperator 
            || compoundCriteria.CriteriaList.Count < 2 )
          {
            // And groups and single-child compounds are flattened into this list. Their children
            // are appended at the end and the index is not advanced, so the shifted element is
            // examined next.
            topList.Remove ( compoundCriteria );
            AppendList ( topList, compoundCriteria.CriteriaList );
          }
          else
          {
            compoundOrCriteria.Add ( compoundCriteria );
            ndx++;
          }
          continue;
        }
        // Remove from the list
        topList.RemoveAt ( ndx );
        if ( false == classFlag )
        {
          classFlag = true;
          classCriteria = classCriterion;       // Set default class with class criteria
          classFlags |= ClassFlags.HaveClass;
        }
        IECSortedClassCriteria sortedClass = classCriterion as IECSortedClassCriteria;
        if ( null != sortedClass && false == sortFlag)
        {
          sortFlag = true;
          sortedClassCriteria = sortedClass;            // Set sorted class with sorted class criteria
          classFlags |= ClassFlags.HaveSort;
        }
        IECPropertySelectClassCriteria selectCriteria = classCriterion as IECPropertySelectClassCriteria;
        if ( null != selectCriteria && false == selectFlag)
        {
          selectFlag = true;
          propertySelectClassCriteria = selectCriteria;	// Set select with select criteria
          classFlags |= ClassFlags.HaveSelect;
        }
      }

      // Reconstruct the sorted select class criteria
      if ( null != sortedClassCriteria)
      {
        if ( null != propertySelectClassCriteria )
          topList.Add ( new ECSortedPropertySelectClassCriteria ( sortedClassCriteria, propertySelectClassCriteria ));
        else // The select includes the class information
          topList.Add ( sortedClassCriteria );
      }
      else if ( null != propertySelectClassCriteria )
        // A close criteria is added to the property select class criteria
        topList.Add ( propertySelectClassCriteria );
      else if ( null != classCriteria)
        // A close criteria is added to the property select class criteria
        topList.Add ( classCriteria );

      // Fails when neither a class criterion nor an Or exists to supply class context.
      if (false == classFlag && 0 == compoundOrCriteria.Count)
        ThrowNoClassContextException (andCriteria);

      // Apply combination recursively to nested or criteria
      for (int i=0; i < compoundOrCriteria.Count; i++ )
      {
        IECCompoundCriteria orCriterion = compoundOrCriteria[i];
        // Child Ors inherit the flags found so far, so a class seen here satisfies their context
        // check.
        CombineOrCriteria ( orCriterion, classFlags );

        // Remove the processed compound from the top level (Note: there can be only one processed compound criteria)
        if ( 1 >= orCriterion.CriteriaList.Count)
        {
          topList.Remove ( orCriterion );
          foreach (IECCriteria criteria in orCriterion.CriteriaList)
          {
            topList.Add (criteria);
            IECCompoundCriteria compoundCriteria = criteria as IECCompoundCriteria;
            if ( null != compoundCriteria && ECCombinationOperations.COMBO_And == compoundCriteria.CombinationOperator )
              repeat = true;
          }
        }
      }

      // Repeats with the saved flags so the lifted And children are flattened and deduplicated.
      if ( true == repeat )
        CombineAndCriteria (andCriteria, savedClassFlags);
    }

    /// <summary>
    /// Throws a pull-stop exception
    /// </summary>
    /// <param name="criteria">the problematic criteria</param>
    private static void ThrowNoClassContextException (IECCriteria criteria)
    {
      System.IO.StringWriter sw = new System.IO.StringWriter ();
      sw.WriteLine ("No class criteria specified with criterion:");
      ((IECDump)criteria).Dump (sw, "  ");
      // The message contains a dump of the offending criterion to show where the class context was
      // missing.
      throw Bentley.Exceptions.ThrowingPolicy.Apply (new Bentley.Exceptions.ProgrammerException (sw.ToString ()));
    }

    /// <summary>
    /// appends one list to another
    /// </summary>
    /// <param name="targetList">the list to append to</param>
    /// <param name="listToAppend">the list to be appended</param>
    private static void AppendList (IList targetList, IList listToAppend)
    {
      foreach (object o in listToAppend)
        targetList.Add (o);
    }

    /// <summary>
    /// Returns a string which has been constructed from the value in a manner independent of the current thread's culture.
    /// Primitive edit controls will preserve Double values with maximum possible precision.  Callers will combine individual numeric
    /// substrings into a String in the format customary for the culture in the clause.  Therefore it is necessary to convert a
    /// Double to a string using the invariant culture to ensure that the client receives the exact numeric value it sent.
    /// </summary>
    internal static string GetInvariantStringValue (IECPropertyValue propertyValue)
    {
      IECPrimitiveType primitiveType = propertyValue.Type as IECPrimitiveType;
      // Doubles are formatted with the invariant culture and "g", so 1.5 is always written as
      // "1.5", even under cultures that use a decimal comma. Other types use their own string
      // value.
      if (propertyValue.IsPrimitive && (null != primitiveType) && (primitiveType.NativeCLRType == typeof (double)))
        return propertyValue.DoubleValue.ToString ("g", System.Globalization.NumberFormatInfo.InvariantInfo);
      else
        return propertyValue.StringValue;
    }

    /// <summary>
    /// Gets a where clause component (everything to right of "WHERE") for the input criteria.  Adds the necessary 
    /// bind variable names to a list which will also be constructed
    /// </summary>
    /// <param name="criteria">value comparison criteria to be examined for SQL translation</param>
    /// <param name="instructions">source information for the input criteria to construct the name element of the where clause component</param>
    /// <param name="bindVariablePrefix">the prefix (usually a letter) to use for bound variables that facilitate getting parameter values</param>
    /// <param name="bindVariableValues">the list that bind variable names will be added to</param>
    /// <returns>the returned where clause component</returns>
    internal static string WhereClauseForPropertyComparison (IECPrimitivePropertyValueCriteria criteria, ECDbPrimitivePropertyWithInstructions instructions, string bindVariablePrefix, IList bindVariableValues, string geomPropLengthSignature, string geomPropAreaSignature)
    {
      int cntBeforeAdding = ( null == bindVariableValues ) ? 0 : bindVariableValues.Count;
      bool isLargeString = instructions.RelationalDataType == ECRelationalDataTypes.RELDATATYPE_LargeString;
      // Large strings are compared through their first 1000 characters converted to a character
      // type, so comparisons ignore any text beyond that point.
      string name = isLargeString 
        ? "TO_CHAR (SUBSTR (" + instructions.TableName + "." + instructions.ColumnName + ", 1, 1000))"
        : instructions.TableName + "." + instructions.ColumnName;

      //only LengthGeometricProperty & AreaGeometricProperty get special naming functions

      //properties of the Geometry type end up in a different table
      if( instructions.RelationalDataType == ECRelationalDataTypes.RELDATATYPE_AreaGeometricProperty )
        name = geomPropAreaSignature;
      else if( instructions.RelationalDataType == ECRelationalDataTypes.RELDATATYPE_LengthGeometricProperty )
        name = geomPropLengthSignature;

      bool unary = false;
      // Unary operators (IS NULL, IS NOT NULL) return before any bind variable is added, so they
      // consume no bind slot.
      string format = GetComparisonFormat (criteria.ComparisonOperator, out unary);
      if (unary)
        return string.Format (format, name);

      string comparisonValue;
      if ( null != bindVariableValues )
      {
        // The bind name uses the list count taken before this value is added. With prefix "b" and
        // 2 entries already present, the name is "b2" and the list grows to 3.
        comparisonValue = bindVariablePrefix + cntBeforeAdding;
        bindVariableValues.Add (new DictionaryEntry (comparisonValue, criteria.ComparisonValue.NativeValue));
      }
      else
      {
        comparisonValue = ECDbSupport.GetComparisonValue (criteria.ComparisonValue, instructions, isLargeString);
      }
      return string.Format (format, name, comparisonValue);
    }

    private static string GetComparisonValue (IECPropertyValue comparisonValue, ECDbPrimitivePropertyWithInstructions instructions, bool isLargeString)
    {
      string expressedValue = "";
      bool needsQuotes = false;

      if (isLargeString)
      {
        needsQuotes = true;
        expressedValue = ECDbSupport.GetInvariantStringValue(comparisonValue);
      }
      else if (ECRelationalDataTypes.RELDATATYPE_Date == instructions.RelationalDataType)
      {
        ECDateTimeValue theDate = comparisonValue as ECDateTimeValue;
        if (null != theDate)
        {
          DateTime theDateTime;
          if ( theDate.TryGetDateTimeValue(out theDateTime))
          {
            expressedValue = ECDbSupport.ExpressDate(theDateTime);
          }
        }
        else
        {
          needsQuotes = true;
        }
      }
      else
      {
        expressedValue = ECDbSupport.GetInvariantStringValue(comparisonValue);
        needsQuotes = (ECRelationalDataTypes.RELDATATYPE_String == instructions.RelationalDataType);
      }

      if (needsQuotes)
      {
        if (null != expressedValue)
          EscapeStringForSQL (ref expressedValue);
        expressedValue = "'" + expressedValue + "'";
      }

      return expressedValue;
    }

    private static string GetComparisonFormat (ECPropertyComparisonOperations op, out bool unary)
    {
      unary = false;
      switch (op)
      {
        case ECPropertyComparisonOperations.PROPCOMP_IsNull:
          unary = true;
          return "{0} IS NULL";
        case ECPropertyComparisonOperations.PROPCOMP_IsNotNull:
          unary = true;
          return "{0} IS NOT NULL";
        case ECPropertyComparisonOperations.PROPCOMP_Equal:
          return "{0} = {1}";
        case ECPropertyComparisonOperations.PROPCOMP_NotEqual:
          return "{0} != {1}";
        case ECPropertyComparisonOperations.PROPCOMP_LessThan:
          return "{0} < {1}";
        case ECPropertyComparisonOperations.PROPCOMP_LessThanEqual:
          return "{0} <= {1}";
        case ECPropertyComparisonOperations.PROPCOMP_GreaterThan:
          return "{0} > {1}";
        case ECPropertyComparisonOperations.PROPCOMP_GreaterThanEqual:
          return "{0} >= {1}";
        case ECPropertyComparisonOperations.PROPCOMP_Like:
          return "{0} LIKE {1}";
        case ECPropertyComparisonOperations.PROPCOMP_NotLike:
          return "{0} NOT LIKE {1}";
        case ECPropertyComparisonOperations.PROPCOMP_Regex:
          return "REGEXP_LIKE({0}, {1})";
          // Should never get here because the parser uses the enumeration for checking the input value.
          // Before bad enumeration values can arise here an error will be raised.
        default:
          // Any operator not listed is rejected.
          throw new NotSupportedException();
      }
    }
    private static string ExpressDate (DateTime dateToExpress)
    {
      // Only year, month, day, hour and minute are written, so seconds and fractions are dropped
      // from the literal. The pattern string must stay in step with the order of these fields.
      return "TO_DATE('" +
        dateToExpress.Year + " " + dateToExpress.Month + " " + dateToExpress.Day + " " +
        dateToExpress.Hour + ":" + dateToExpress.Minute + "', 'YYYY MM DD HH24:MI ')";
    }

    /// <summary>
    /// Gets a where clause component (everything to right of "WHERE") for the input InList criteria.  Adds the necessary 
    /// bind variable names to a list which will also be constructed
    /// </summary>
    /// <param name="criteria">InList criteria to be examined for SQL translation</param>
    /// <param name="instructions">source information for the input criteria to construct the name element of the where clause component</param>
    /// <param name="bindVariablePrefix">the prefix (usually a letter) to use for bound variables that facilitate getting parameter values</param>
    /// <param name="bindVariableValues">the list that bind variable names will be added to</param>
    /// <returns>the returned where clause component</returns>
    internal static string WhereClauseForPropertyValueInList (IECPrimitivePropertyValueInListCriteria criteria, ECDbPrimitivePropertyWithInstructions instructions, string bindVariablePrefix, IList bindVariableValues, string geomPropLenSignature, string geomPropAreaSignature)
    {
      StringWriter sw = new StringWriter ();
      int ndx = (null == bindVariableValues) ? 0 : bindVariableValues.Count;

      // An empty value list produces an empty string, not an IN clause.
      if (0 < criteria.ValueList.Count)
      {
        bool isLargeString = instructions.RelationalDataType == ECRelationalDataTypes.RELDATATYPE_LargeString;

        //properties of the Geometry type end up in a different table
        if( isLargeString )
          sw.Write ("TO_CHAR (SUBSTR (" + instructions.TableName + "." + instructions.ColumnName + ", 1, 1000))");
        else if( ECRelationalDataTypes.RELDATATYPE_AreaGeometricProperty == instructions.RelationalDataType )
          sw.Write ( geomPropAreaSignature );
        else if( ECRelationalDataTypes.RELDATATYPE_LengthGeometricProperty == instructions.RelationalDataType )
          sw.Write ( geomPropLenSignature );
        else
          sw.Write ( instructions.TableName + "." + instructions.ColumnName );

        if ( ECPropertyValueInListOperations.PROPVALUEINLIST_In == criteria.InOperator )
          sw.Write ( " IN (" );
        else
          sw.Write ( " NOT IN (" );

        string seperator = " ";
        if ( null != bindVariableValues )
        {
          foreach (IECPropertyValue value in criteria.ValueList)
          {
            // The index is incremented after use, so names start at the existing count.
            // With 2 entries already present, three values are named b2, b3 and b4.
            string bindVariableName = bindVariablePrefix+ndx;
            ndx++;
            sw.Write ( seperator + bindVariableName );
            // Null values are bound as DBNull so the provider receives a database null.
            if ( value.IsNull)
              bindVariableValues.Add ( new DictionaryEntry ( bindVariableName, DBNull.Value ) );
            else
              bindVariableValues.Add ( new DictionaryEntry ( bindVariableName, value.NativeValue ) );
            seperator = ",";
          }
        }
        else
        {
          bool first = true;
          foreach (IECPropertyValue value in criteria.ValueList)
          {
            if ( !first )
              sw.Write ( "," );
            else
              first = false;
            sw.Write ( ECDbSupport.GetComparisonValue (value, instructions, isLargeString) );
          }
        }
        sw.Write ( " )" );
      }
      return sw.ToString();
    }

    /// <summary>
    /// Gets a where clause component (everything to right of "WHERE") for the input InList criteria.  Adds the necessary 
    /// bind variable names to a list which will also be constructed
    /// </summary>
    /// <param name="subSet">current subset that identifies parent and/or foreign keys in shape "foreign key #1, foreign key #2; foreign key #1, foreign key #2" where
    /// the semi-colon separates distinct master id values</param>
    /// <param name="columnDefs">the columns whose values are compared</param>
    /// <param name="bindVariablePrefix">the prefix (usually a letter) to use for bound variables</param>
    /// <returns>the returned where clause component</returns>
    internal static string WhereClauseForColumnValueInList (IList subSet, IList<IECColumnDefinition> columnDefs, string bindVariablePrefix, string geomPropLenSig, string geomPropAreaSig)
    {
      int length = subSet.Count;
      if (1 == columnDefs.Count)
        return ConstructInClause (columnDefs[0], bindVariablePrefix, geomPropLenSig, geomPropAreaSig, length);

      return ConstructMultiColumnComparisonExpression ( columnDefs, bindVariablePrefix, length);        
    }
    private static string ConstructMultiColumnComparisonExpression (IList<IECColumnDefinition> columnDefs, string bindVariablePrefix, int length)
    {
      System.IO.StringWriter whereClause = new System.IO.StringWriter ();
      int columnCount = columnDefs.Count;
      string[] colNames = new string[columnCount];
      int i;
      for (i = 0; i < columnCount; i++)
      {
        IECColumnDefinition columnDefinition = columnDefs[i];
        colNames[i] = columnDefinition.TableName + '.' + columnDefinition.ColumnName;
      }
      // Bind values arrive flattened, one per column for each key tuple. With 6 values and 2
      // columns there are 3 tuples, giving "((T.A = p0 AND T.B = p1) or (T.A = p2 AND T.B = p3) or
      // (T.A = p4 AND T.B = p5))". Any remainder from the integer division is ignored.
      length = length / columnCount;
      int l1 = length;
      bool firstTime = false;
      whereClause.Write ('(');
      // Bind names run 0,1,2,... across all tuples in row-major order, so the caller must bind the
      // values in the same column-within-tuple order.
      int boundVariableIndex = 0;
      for (int l2 = 0; l2 < l1; l2++)
      {
        if (firstTime)
          whereClause.Write (") or (");
        else
        {
          whereClause.Write ('(');
          firstTime = true;
        }
        bool firstTimes = false;
        for (int j = 0; j < columnCount; j++)
        {
          if (firstTimes)
            whereClause.Write (" AND ");
          else
            firstTimes = true;
          whereClause.Write (colNames[j]);
          whereClause.Write (" = ");
          whereClause.Write (bindVariablePrefix + boundVariableIndex);
          ++boundVariableIndex;
        }
      }
      whereClause.Write ("))");
      return whereClause.ToString ();
    }
    private static string ConstructInClause (IECColumnDefinition columnDef, string bindVariablePrefix, string geomPropLenSig, string geomPropAreaSig, int length)
    {
      StringWriter sw = new StringWriter ();
      sw.Write (columnDef.TableName);
      sw.Write ('.');
      if (columnDef.DataType == ECRelationalDataTypes.RELDATATYPE_AreaGeometricProperty)
        sw.Write ( geomPropAreaSig );
      else if (columnDef.DataType == ECRelationalDataTypes.RELDATATYPE_LengthGeometricProperty)
        sw.Write ( geomPropLenSig );
      else
        sw.Write ( columnDef.ColumnName );
      sw.Write (" IN (");

      // The first name is written outside the loop, so at least "prefix0" is always emitted. A
      // length of 3 yields "prefix0,prefix1,prefix2".
      sw.Write (bindVariablePrefix);
      sw.Write (0);
      for (int i = 1; i < length; i++)
      {
        sw.Write (",");
        sw.Write (bindVariablePrefix);
        sw.Write (i);
      }
      
      sw.Write (')');
      return sw.ToString ();
    }

    /// <summary>
    /// Sets the propertyValue fields according to the row statement contents
    /// </summary>
    /// <param name="propertyValueCollection">out caller allocation - will be populated with </param>
    public static void ApplyDataRowToPropertyValueCollection (IECNamedValueContainer propertyValueCollection, IECDataRow dataRow, IDictionary dbPropertyCollection, bool hasSingletonStructureProperties)
    {
      // A null row leaves the container untouched.
      if (null != dataRow)
      {
        IList localColumns = dataRow.RowDefinition.Columns;
        int localColumnCount = localColumns.Count;
        
        for (int i = 0; i < localColumnCount; i++)
        {
          ECColumnInfo currColumnDef = localColumns[i] as ECColumnInfo;
          // Columns that are not ECColumnInfo have no property mapping and are skipped.
          if ( currColumnDef == null)
            continue; //a copywhole statement entry
          // The association is resolved once per column definition and cached on it for later
          // rows.
          if (!currColumnDef.IsAssociatedDbPropertyValid)
            EstablishAssociation (dbPropertyCollection, currColumnDef);

          ECDbPropertyWithInstructions associatedProperty = currColumnDef.AssociatedDbProperty;
          if ( null == associatedProperty )
            continue; // Not associated with an ECProperty

          // The property value is looked up once per column and then filled according to the
          // column's relational type.
          IECPropertyValue propertyToSet = propertyValueCollection.FindPropertyValue(associatedProperty.PropertyName, true, true, true); 

          switch (currColumnDef.DataType)
          {
            case ECRelationalDataTypes.RELDATATYPE_Integer:
              ApplyInteger (dataRow, i, propertyToSet);
              break;
            case ECRelationalDataTypes.RELDATATYPE_Double:
            case ECRelationalDataTypes.RELDATATYPE_LengthGeometricProperty:
            case ECRelationalDataTypes.RELDATATYPE_AreaGeometricProperty:
              ApplyDouble (dataRow, i, propertyToSet);
              break;
            case ECRelationalDataTypes.RELDATATYPE_String:
            case ECRelationalDataTypes.RELDATATYPE_LargeString:
              ApplyString (dataRow, i, propertyToSet);
              break;
						case ECRelationalDataTypes.RELDATATYPE_ValidTimePeriod:
							ApplyValidTimePeriod (dataRow, i, propertyToSet);
							break;
						case ECRelationalDataTypes.RELDATATYPE_Geometry:
            case ECRelationalDataTypes.RELDATATYPE_RasterGeometry:
            case ECRelationalDataTypes.RELDATATYPE_Geography:
              ApplyGeometry(dataRow, dbPropertyCollection, localColumns, i, currColumnDef, associatedProperty, propertyToSet);
              break;
            case ECRelationalDataTypes.RELDATATYPE_Date:
              ApplyDate (dataRow, i, propertyToSet);
              break;
            case ECRelationalDataTypes.RELDATATYPE_TopoGeometry:
              ApplyTopoGeometry (dataRow, i, propertyToSet);
              break;
            case ECRelationalDataTypes.RELDATATYPE_NumberList:
              ApplyNumberList (dataRow, i, propertyToSet);
              break;
						case ECRelationalDataTypes.RELDATATYPE_Binary:
							ApplyBinary( dataRow, i, propertyToSet );
							break;
						case ECRelationalDataTypes.RELDATATYPE_Array:
							ApplyArray( dataRow, i, propertyToSet );
							break;
          }
        } // for each column

        // Singleton structs are filled after the flat columns, using the same row.
        if (hasSingletonStructureProperties)
          ApplyStructs (dataRow, propertyValueCollection, dbPropertyCollection);

        // The hash code is copied only after all values have been applied.
        CopyHashCode (propertyValueCollection, dataRow);
      }
    }

    /// <summary>
    /// Sets the data for an ECInteger property
    /// </summary>
    private static void ApplyInteger (IECDataRow dataRow, int columnIndex, IECPropertyValue propertyToSet)
    {
      if (dataRow.IsNull (columnIndex))
        propertyToSet.SetToNull ();
      else
        propertyToSet.IntValue = dataRow.GetInteger (columnIndex);
    }

    /// <summary>
    /// Sets the data for a double property
    /// </summary>
    private static void ApplyDouble (IECDataRow dataRow, int columnIndex, IECPropertyValue propertyToSet)
    {
      if (dataRow.IsNull (columnIndex))
        propertyToSet.SetToNull ();
      else
        propertyToSet.DoubleValue = dataRow.GetDouble (columnIndex);
    }

    /// <summary>
    /// Sets the data for a string property
    /// </summary>
    private static void ApplyString (IECDataRow dataRow, int columnIndex, IECPropertyValue propertyToSet)
    {
      if (dataRow.IsNull(columnIndex))
        propertyToSet.SetToNull ();
      else
        propertyToSet.StringValue = dataRow.GetString (columnIndex);
    }

    //valid time period
    private static void ApplyValidTimePeriod(IECDataRow dataRow, int columnIndex, IECPropertyValue propertyToSet)
    {
      // The cast throws if the property value is not a valid-time-period value. Null columns are
      // not special-cased here.
      ECValidTimePeriodValue dest = (ECValidTimePeriodValue)propertyToSet;
      ECValidTimePeriodValue src = dataRow.GetTimePeriod(columnIndex);
      dest.StartDate = src.StartDate;
      dest.EndDate = src.EndDate;
    }

    //this method handles geo cells as well

    /// <summary>
    /// Sets the data for a geometry property
    /// </summary>
    private static void ApplyGeometry (IECDataRow dataRow, IDictionary dbPropertyCollection, IList localColumns, int columnIndex, ECColumnInfo currColumnDef, ECDbPropertyWithInstructions associatedProperty, IECPropertyValue propertyToSet)
    {
      IOgcGeometry dynPropGeom = propertyToSet as IOgcGeometry;
      IOgcGeometry tableGeom = dataRow.GetGeometry(columnIndex);

      bool typeMatch = false;

      // A database null clears the property. A property without geometry adopts the row geometry
      // only if it passes the type filter. An existing geometry is overwritten only when both
      // share the same curve, point or polygon family.
      if( tableGeom == null )
      {
        propertyToSet.SetToNull();
        dynPropGeom = null;
      }
      else if( dynPropGeom == null )
      {
        if (PassesGeometryTypeFilters (propertyToSet.Property, tableGeom))
        {
          propertyToSet.NativeValue = tableGeom;
          dynPropGeom = tableGeom;
        }
        else
          throw new NotSupportedException ();
      }
      else
      {
        //warn the user if there's an attempt to load data from the database that doesn't match the type

        if( ( ( dynPropGeom is IOgcMultiCurve ||
                dynPropGeom is IOgcCurve ) &&
              ( tableGeom is IOgcMultiCurve ||
                tableGeom is IOgcCurve ) )
            ||
            ( ( dynPropGeom is IOgcMultiPoint ||
                dynPropGeom is IOgcPoint ) &&
              ( tableGeom is IOgcMultiPoint ||
                tableGeom is IOgcPoint ) )
            ||
            ( ( dynPropGeom is IOgcMultiPolygon ||
                dynPropGeom is IOgcPolygon ) &&
              ( tableGeom is IOgcMultiPolygon ||
                tableGeom is IOgcPolygon ) ) )
        {
          //a few full copy fast paths
          typeMatch = true;
        }

        if( typeMatch )
        {
          //it's always a copy- that's half of why we're using an interface without a static return type
          //the second half is that casting the value to a static type prior to saving- is impossible
          //without doing a slow field-by-field memberwise copy, which then requires that each field is
          //public, because there's no way to get to the C++ class's fields with the C# compiler
          ECGeometryValue.Assign ( dynPropGeom, tableGeom );
        }
        else
          throw new NotSupportedException ();
      }
      
      // Rotation and scale are read only when the resulting geometry is a point value.
      ECPointValue ptrSource = dynPropGeom as ECPointValue;
      if( null != ptrSource )
      {
        ApplyRotationAndScale (dataRow, dbPropertyCollection, localColumns, currColumnDef, associatedProperty, dynPropGeom, ptrSource);
      }
    }

    /// <summary>
    /// Sets the data for a date property
    /// </summary>
    private static void ApplyDate (IECDataRow dataRow, int columnIndex, IECPropertyValue propertyToSet)
    {
      if ( dataRow.IsNull (columnIndex) )
        propertyToSet.SetToNull ();
      else
        propertyToSet.NativeValue = dataRow.GetDate (columnIndex);
    }

    /// <summary>
    /// Sets the data for a topo geometry property
    /// </summary>
    private static void ApplyTopoGeometry (IECDataRow dataRow, int columnIndex, IECPropertyValue propertyToSet)
    {
      if ( dataRow.IsNull (columnIndex) )
      {
        propertyToSet.SetToNull ();
        return ;
      }
      IECStructValue complexRef = propertyToSet as IECStructValue;
      string composite = dataRow.GetString (columnIndex);
      // The text is split at the first underscore: "12_34" gives layer "12" and complex "34".
      // Without an underscore, or with a leading one, nothing is set.
      int ndx = composite.IndexOf ("_");
      if (1 <= ndx && null != complexRef)
      {
        string layerId = composite.Substring (0, ndx);
        string complexId = composite.Substring (ndx + 1);
        IECPropertyValue propValueToSet = complexRef["LayerId"];
        if (null != propValueToSet)
          propValueToSet.StringValue = layerId;
        propValueToSet = complexRef["ComplexId"];
        if (null != propValueToSet)
          propValueToSet.StringValue = complexId;
      }
    }

    /// <summary>
    /// Sets the data for a number list 
    /// </summary>
    private static void ApplyNumberList (IECDataRow dataRow, int columnIndex, IECPropertyValue propertyToSet)
    {
      if ( dataRow.IsNull (columnIndex) )
        propertyToSet.SetToNull ();
      else
      {
        string strValuesSeperatedByCommas = dataRow.GetString (columnIndex);
        string[] strValues = strValuesSeperatedByCommas.Split (new char[] { ',' });
        // An empty column string splits into one empty element, so no array entries are added.
        if (strValues[0] != string.Empty)
        {
          // Each element is added as text and converted by the array's member type.
          IECArrayValue arrayValue = propertyToSet as IECArrayValue;
          foreach (string value in strValues)
          {
            IECPropertyValue propValue = arrayValue.Add ();
            propValue.StringValue = value;
          }
        }
      }
    }

    /// <summary>
    /// Sets the data for a binary property
    /// </summary>
    private static void ApplyBinary( IECDataRow dataRow, int columnIndex, IECPropertyValue propertyToSet )
    {
      if( dataRow.IsNull( columnIndex ) )
        propertyToSet.SetToNull();
      else
        propertyToSet.NativeValue = dataRow.Get(columnIndex);
    }

    /// <summary>
    /// Sets the data for an array
    /// </summary>
    private static void ApplyArray( IECDataRow dataRow, int columnIndex, IECPropertyValue propertyToSet )
    {
      if( dataRow.IsNull( columnIndex ) )
      {
        propertyToSet.SetToNull();
        return;
      }

      Array arrayValue = dataRow.GetArray( columnIndex );
      IECArrayValue arrayToSet = propertyToSet as IECArrayValue;
      // A missing array, a non-array property or an empty array all leave the property null.
      if( ( null == arrayValue ) || ( null == arrayToSet ) || ( 0 == arrayValue.Length ) )
      {
        propertyToSet.SetToNull();
        return;
      }

      foreach( var element in arrayValue )
      {
        var propValue = arrayToSet.Add();
        propValue.NativeValue = element;
      }
    }
        
    /// <summary>
    /// Sets poin geometry rotataion information by reading from the datarow
    /// </summary>
    /// <param name="dataRow">source data</param>
    /// <param name="dbPropertyCollection">describes the ECProperty columns inside relational tables</param>
    /// <param name="localColumns">reflects the path columns in the 'current' row</param>
    /// <param name="currColumnDef">gets the appropriate column from localColumns</param>
    /// <param name="associatedProperty">identifies the property on the instance that the columns will help persist</param>
    /// <param name="geometryProperty">the rotataion properties that will be read in will be populated on this.  Its declared to the basic value type so that this is useful in case that Rotation and Scale properties are added to different value types</param>
    private static void ApplyRotationAndScale (IECDataRow dataRow, IDictionary dbPropertyCollection, IList localColumns, ECColumnInfo currColumnDef, ECDbPropertyWithInstructions associatedProperty, IOgcGeometry geometryProperty, ECPointValue pointGeometry)
    {
      
      ECRotatedPointValue geometryToSet = geometryProperty as ECRotatedPointValue;
      
      string associatedName = currColumnDef.TableName + '.' + currColumnDef.ColumnName;

      // The helper columns are looked up by property name first, then by the geometry column's
      // table.column key.
      ECDbPrimitivePropertyWithInstructions xScaleProp =(ECDbPrimitivePropertyWithInstructions)dbPropertyCollection[(associatedProperty.PropertyName + "<XScale>")];
      if ( null == xScaleProp )
        xScaleProp =(ECDbPrimitivePropertyWithInstructions)dbPropertyCollection[(associatedName + "<XScale>")];
      
      ECDbPrimitivePropertyWithInstructions yScaleProp =(ECDbPrimitivePropertyWithInstructions)dbPropertyCollection[(associatedProperty.PropertyName + "<YScale>")];
      if ( null == yScaleProp )
        yScaleProp =(ECDbPrimitivePropertyWithInstructions)dbPropertyCollection[(associatedName + "<YScale>")];
      
      ECDbPrimitivePropertyWithInstructions rotationProp = null;
      // Rotation is looked up only for rotated points; plain points get scale only.
      if( null != geometryToSet )
      {
        rotationProp =(ECDbPrimitivePropertyWithInstructions)dbPropertyCollection[(associatedProperty.PropertyName + "<Rotation>")];
        if( null == rotationProp )
          rotationProp = (ECDbPrimitivePropertyWithInstructions)dbPropertyCollection[(associatedName + "<Rotation>")];
      }       

      bool hasRotationProp = ( null != rotationProp );
      bool hasXScaleProp = ( null != xScaleProp );
      bool hasYScaleProp = ( null != yScaleProp );

      //the columns list passed to this function is the order of columns in the provided row
      for( int count = localColumns.Count, rowColumnIndex = 0; 
          ( hasRotationProp || hasXScaleProp || hasYScaleProp ) && 
           ( rowColumnIndex < count ); rowColumnIndex++ )
      {
        //so what we do is iterate through each of them until we've found a match for all three
        //possible properties- then we read the data in appropriately.       
        IECColumnDefinition column = (IECColumnDefinition)localColumns[rowColumnIndex];     

        if( hasRotationProp )
        {
          if( string.Equals( column.ColumnName, rotationProp.ColumnName ) &&
                string.Equals( column.TableName, rotationProp.TableName ) )
          {
            //match
            if( dataRow.IsNull( rowColumnIndex ) )
              geometryToSet.Rotation = 0.0; //null seems to be the same as receiving default
            else
            {
              double degreesToRead = dataRow.GetDouble( rowColumnIndex );

              if( rotationProp.Units.Length > 1 )
              {
                if( rotationProp.Units[0] == 'd' || rotationProp.Units[0] == 'D' )
                {
                  // Converts degrees to radians by multiplying by pi/180; a stored 90 becomes
                  // about 1.5708. Any unit string longer than one character that starts with 'd'
                  // or 'D' is treated as degrees; other values are passed through unchanged.
                  degreesToRead *= 0.0174532925199432958;  //degree conversion
                }
              }

              geometryToSet.Rotation = degreesToRead;
              hasRotationProp = false;
            }
          }
        }

        if( hasXScaleProp )
        {
          if( string.Equals( column.ColumnName, xScaleProp.ColumnName ) &&
                string.Equals( column.TableName, xScaleProp.TableName ) )
          {
            //match
            if( dataRow.IsNull( rowColumnIndex ) )
              pointGeometry.XScale = 0.0; //null seems to be the same as receiving default
            else
            {
              double xScaleToRead = dataRow.GetDouble( rowColumnIndex );
              pointGeometry.XScale = xScaleToRead ;
            }
            hasXScaleProp = false;
            // When there is no Y scale column, the X scale is used for both axes. The same applies
            // in reverse below.
            if( null == yScaleProp )
            {
              pointGeometry.YScale = pointGeometry.XScale;
            }
          }
        }

        if( null != yScaleProp )
        {
          if( string.Equals( column.ColumnName, yScaleProp.ColumnName ) &&
                string.Equals( column.TableName, yScaleProp.TableName ) )
          {
            //match
            if( dataRow.IsNull( rowColumnIndex ) )
              pointGeometry.YScale = 0.0; //null seems to be the same as receiving default
            else
            {
              double yScaleToRead = dataRow.GetDouble( rowColumnIndex );
              pointGeometry.YScale = yScaleToRead;
            }
            hasYScaleProp = false;
            if( null == xScaleProp )
            {
              pointGeometry.XScale = pointGeometry.YScale;
            }
          }
        }
      } //for each returned columns
    }  

    private static void ApplyStructs(IECDataRow dataRow, IECNamedValueContainer propertyValueCollection, IDictionary dbPropertyCollection )
    {
      // finish up with the single struct values processing
      foreach (DictionaryEntry de in dbPropertyCollection )
      {
        ECDbStructurePropertyWithInstructions instructions = de.Value as ECDbStructurePropertyWithInstructions;
        if (null != instructions && instructions.IsSingleton)
        {
          // Recurses with the struct's own instructions. Passing true lets nested singleton
          // structs fill in turn.
          IECStructValue structValue = (IECStructValue)(propertyValueCollection)[instructions.PropertyName];
          ApplyDataRowToPropertyValueCollection (structValue, dataRow, instructions.Properties, true);
        }
      }
    }

    /// <summary>
    /// Copies the hash code from a datarow into a dynamic container
    /// </summary>
    /// <param name="propertyValueCollection">out caller allocation - will be populated with </param>
    private static void CopyHashCode (IECNamedValueContainer propertyValueCollection, IECDataRow dataRow)
    {
      // copy the hash code, if any
      int hashCode;
      // An extendable container is the instance itself and takes the row's code directly. A nested
      // value instead merges the code into its root.
      IExtendable extendable = propertyValueCollection as IExtendable;
      if (null != extendable)
      {
        // the container extendable (i.e., the IECInstance)... copy the root hash code
        CopyRootHashCode (dataRow, extendable);
      }
      else if(ECCursorModifiersHashCodeHelper.TryGetFrom((IExtendable)dataRow, out hashCode))
      {
        extendable = MergeHashCodeWithRoot(propertyValueCollection, hashCode, extendable);
      }
    }
    private static IExtendable MergeHashCodeWithRoot (IECNamedValueContainer propertyValueCollection, int dataRowHashCode, IExtendable destExtendable)
    {
      IECValueContainer valueContainer = propertyValueCollection;
      
      // Walks up through property values to the outermost container, where the hash code is held.
      while ( valueContainer is IECPropertyValue)
        valueContainer = ( (IECPropertyValue) valueContainer).Container;

      destExtendable = valueContainer as IExtendable;
      int rootHashCode;
      if (null != destExtendable && ECCursorModifiersHashCodeHelper.TryGetFrom(destExtendable, out rootHashCode))
      {
        // XOR folds the row's hash code into the root's code, so every merged row changes the root
        // value. For example, a root of 6 and a row of 3 give 5.
        int newHashCode = rootHashCode ^ dataRowHashCode;
        ECCursorModifiersHashCodeHelper.SetIn (destExtendable, newHashCode);
      }
      return destExtendable;
    }
    private static void CopyRootHashCode (IECDataRow dataRow, IExtendable destExtendable)
    {
      ECCursorModifiersHashCodeHelper.TryCopyHashCode ((IExtendable)dataRow, destExtendable);
    }

    /// <summary>
    /// Establishes an association setup between a current column's definition and the content of the dbPropertyCollection dictionary
    /// </summary>
    /// <param name="dbPropertyCollection">dictionary of relational-instructions properties where an ECProperty's name combined with natural table name forms the dictionary key</param>
    /// <param name="currColumnDef">column description whose member to set</param>
    internal static void EstablishAssociation (IDictionary dbPropertyCollection, ECColumnInfo currColumnDef)
    {
      currColumnDef.IsAssociatedDbPropertyValid = true;
      string dictionaryKey ;
      dictionaryKey = currColumnDef.TableName + '.' + currColumnDef.ColumnName;
      ECDbPropertyWithInstructions theProperty = (ECDbPropertyWithInstructions) dbPropertyCollection[dictionaryKey];
      // Only primitive properties are associated; struct and other entries leave the column
      // unmapped.
      if ( theProperty == null || false == theProperty.IsPrimitive)
        currColumnDef.AssociatedDbProperty = null;
      else
        currColumnDef.AssociatedDbProperty = theProperty;
    }

    private static bool PassesGeometryTypeFilters (IECProperty property, IOgcGeometry rowGeometry)
    {
      IList<IECType> filters;
      // A property without a filter accepts any geometry.
      if (false == GeometryTypeFilterHelper.TryGetFilter (property, out filters))
        return true;

      bool passed = false;

      IECPropertyValue container = rowGeometry as IECPropertyValue;

      if (null == container)
        throw new NotSupportedException ();

      foreach (IECType propertyType in filters)
      {
        // A filter matches the same type class, or a multi type accepts its single counterpart
        // (for example, a polygon passes a multipolygon filter).
        if ( ( container.Type.GetType () != propertyType.GetType () )
           && ( ( propertyType.Name != ECMultiPolygon.DefaultTypeName || container.Type.Name != ECPolygon.DefaultTypeName )
           && ( propertyType.Name != ECMultiCurve.DefaultTypeName || container.Type.Name != ECCurve.DefaultTypeName )
           && ( propertyType.Name != ECMultiPoint.DefaultTypeName || container.Type.Name != ECPoint.DefaultTypeName ) ) )
          continue;
        passed = true;
        break;
      }
      return passed;
    }

    /// <summary>
    /// Returns the relational data type for the input type
    /// </summary>
    /// <param name="propertyType">the type to be examined for relational data type</param>
    public static ECRelationalDataTypes RelationalDatatypeForProperty (IECType propertyType)
    {
      ECRelationalDataTypes dt = ECRelationalDataTypes.RELDATATYPE_Unknown;
      IECPrimitiveType primitiveType = propertyType as IECPrimitiveType;

      if (null != primitiveType)
      {
        // Checks run in order, so a primitive matching a CLR type is never classified as geometry
        // or binary.
        if (primitiveType.NativeCLRType == typeof (int))
          dt = ECRelationalDataTypes.RELDATATYPE_Integer;
        else if (primitiveType.NativeCLRType.Equals (typeof (string)))
          dt = ECRelationalDataTypes.RELDATATYPE_String;
        else if (primitiveType.NativeCLRType.Equals (typeof (double)))
          dt = ECRelationalDataTypes.RELDATATYPE_Double;
        else if (primitiveType.NativeCLRType.Equals (typeof (DateTime)))
          dt = ECRelationalDataTypes.RELDATATYPE_Date;
        else if( primitiveType is ECChangeableGeometry )
          dt = ECRelationalDataTypes.RELDATATYPE_Geometry;
        else if ( primitiveType == Bentley.ECObjects.ECObjects.BinaryType )
          dt = ECRelationalDataTypes.RELDATATYPE_Binary;
       }
      else if (propertyType is ECTopoComplexRef)
        dt = ECRelationalDataTypes.RELDATATYPE_TopoGeometry;
      else if (propertyType is ECRasterPolygon)
        dt = ECRelationalDataTypes.RELDATATYPE_RasterGeometry;
      else if (propertyType is ECCurve
            || propertyType is ECCurveRing
            || propertyType is ECCurveSegment
            || propertyType is ECPoint
            || propertyType is ECPolygon
            || propertyType is ECMultiPoint
            || propertyType is ECMultiCurve
            || propertyType is ECMultiPolygon
            || propertyType is ECChangeableGeometry)
        dt = ECRelationalDataTypes.RELDATATYPE_Geometry;
      else if (propertyType is ECValidTimePeriod)
        dt = ECRelationalDataTypes.RELDATATYPE_ValidTimePeriod;
      else
        throw new ArgumentOutOfRangeException("propertyType");
      return dt;
    }

  }
}
