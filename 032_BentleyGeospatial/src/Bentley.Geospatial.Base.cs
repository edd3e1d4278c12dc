/*
 * Holds the base building blocks of a geospatial object model: an optionally ordered collection of
 * described objects, integer range and boolean checks on strings, a list of allowed string values,
 * a map of identifier aliases kept in native memory, and a factory that returns fresh default
 * instances of these and related types. The collection keeps its elements in an ArrayList. It
 * rebuilds an array snapshot lazily whenever a change has marked the cache dirty. Every change to
 * content, and setting the parent, calls AdviseContentModified. The alias map chooses between
 * directional and non-directional lookups based on a flag set at construction or later.
 */
using System;
using System.Runtime.InteropServices;
namespace Bentley.Geospatial
{
public class CObjectCollection: CDescribedObject, Bentley.Ogc.IOgcObjectCollection
{
/// <summary>
/// Setting the parent marks the array snapshot dirty and raises the content-modified notice, even
/// though the elements themselves stay the same.
/// </summary>
public virtual Bentley.Ogc.IOgcDescribedObject ParentObject
{
get
{
return m_parentObject;
}
set
{
m_parentObject=value;
m_cacheDirty=true;
AdviseContentModified();
}
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool IsOrdered()
{
return m_ordered;
}
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool BringToStart(Bentley.Ogc.IOgcDescribedObject subNode)
{
// All reordering methods return false and change nothing unless the collection was made ordered.
// ArrayList.IndexOf matches by Equals, not by reference.
if(IsOrdered())
{
int index;
index=m_elements.IndexOf(subNode);
if(index>=0)
{
// An element already first is left alone and reported as success, with no notice raised.
if(index!=0)
{
m_elements.RemoveAt(index);
m_elements.Insert(0, subNode);
m_cacheDirty=true;
AdviseContentModified();
}
return true;
}
else
{
return false;
}
}
else
{
return false;
}
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool SendToEnd(Bentley.Ogc.IOgcDescribedObject subNode)
{
if(IsOrdered())
{
int index;
index=m_elements.IndexOf(subNode);
if(index>=0)
{
// An element already last returns true without touching the list or the cache.
if(index!=(m_elements.Count-1))
{
m_elements.RemoveAt(index);
m_elements.Add(subNode);
m_cacheDirty=true;
AdviseContentModified();
}
return true;
}
else
{
return false;
}
}
else
{
return false;
}
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool BringStartward(Bentley.Ogc.IOgcDescribedObject subNode)
{
if(IsOrdered())
{
int index;
index=m_elements.IndexOf(subNode);
if(index>=0)
{
if(index!=0)
{
m_elements.RemoveAt(index);
// After removal the list is one shorter, so inserting at index-1 swaps with the previous element:
// [A,B,C] with B at 1 becomes [A,C], then [B,A,C].
m_elements.Insert((index-1), subNode);
m_cacheDirty=true;
AdviseContentModified();
}
return true;
}
else
{
return false;
}
}
else
{
return false;
}
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool SendEndward(Bentley.Ogc.IOgcDescribedObject subNode)
{
if(IsOrdered())
{
int index;
index=m_elements.IndexOf(subNode);
if(index>=0)
{
if(index!=(m_elements.Count-1))
{
m_elements.RemoveAt(index);
// Once the element is removed, index+1 lands just past its old successor: [A,B,C] with B at 1
// becomes [A,C], then [A,C,B].
m_elements.Insert((index+1), subNode);
m_cacheDirty=true;
AdviseContentModified();
}
return true;
}
else
{
return false;
}
}
else
{
return false;
}
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool MoveBefore(Bentley.Ogc.IOgcDescribedObject subNode, Bentley.Ogc.IOgcDescribedObject targetSubNode)
{
if(IsOrdered())
{
int index;
int targetIndex;
index=m_elements.IndexOf(subNode);
targetIndex=m_elements.IndexOf(targetSubNode);
// Moving an element relative to itself, or to an absent target, returns false.
if(((index>=0)&&(targetIndex>=0))&&(targetIndex!=index))
{
m_elements.RemoveAt(index);
int newTargetIndex;
// The target is looked up again because removal shifts it left when the moved element was before
// it. For [A,B,C,D], MoveBefore(A,C) removes A to give [B,C,D], finds C at 1 and gives [B,A,C,D].
newTargetIndex=m_elements.IndexOf(targetSubNode);
m_elements.Insert(newTargetIndex, subNode);
m_cacheDirty=true;
AdviseContentModified();
return true;
}
else
{
return false;
}
}
else
{
return false;
}
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool MoveAfter(Bentley.Ogc.IOgcDescribedObject subNode, Bentley.Ogc.IOgcDescribedObject targetSubNode)
{
if(IsOrdered())
{
int index;
int targetIndex;
index=m_elements.IndexOf(subNode);
targetIndex=m_elements.IndexOf(targetSubNode);
if(((index>=0)&&(targetIndex>=0))&&(targetIndex!=index))
{
m_elements.RemoveAt(index);
targetIndex=m_elements.IndexOf(targetSubNode);
// When the target is now last, Add appends instead. For [A,B,C,D], MoveAfter(A,D) gives [B,C,D]
// and then [B,C,D,A].
if(targetIndex<(m_elements.Count-1))
{
m_elements.Insert((targetIndex+1), subNode);
}
else
{
m_elements.Add(subNode);
}
m_cacheDirty=true;
AdviseContentModified();
return true;
}
else
{
return false;
}
}
else
{
return false;
}
} //&1
/// <summary>
/// Copies the element references through the source's public accessors. The parent is not copied,
/// and m_ordered keeps its default false.
/// </summary>
protected CObjectCollection(CObjectCollection objects)
{
// If anything in the try block throws, the finally block calls base.ReleaseResources before the
// exception propagates. The other constructors follow the same pattern.
bool __nothrow=false;
try
{
m_elements=new System.Collections.ArrayList();
{
uint n=0;
if(n<objects.CountObjects())
{
do
{
m_elements.Add(objects.GetObject(n));
n++;
}
while(n<objects.CountObjects());
}
}
m_elementsCache=null;
m_cacheDirty=true;
m_parentObject=null;
__nothrow=true;
}
finally
{
if(!__nothrow)
{
base.ReleaseResources();
}
}
} //&1
public CObjectCollection([MarshalAs(UnmanagedType.U1)] bool ordered)
{
bool __nothrow=false;
try
{
m_elements=new System.Collections.ArrayList();
m_elementsCache=null;
m_cacheDirty=true;
m_parentObject=null;
m_ordered=ordered;
__nothrow=true;
}
finally
{
if(!__nothrow)
{
base.ReleaseResources();
}
}
}
public CObjectCollection()
{
bool __nothrow=false;
try
{
m_elements=new System.Collections.ArrayList();
m_elementsCache=null;
m_cacheDirty=true;
m_parentObject=null;
m_ordered=false;
__nothrow=true;
}
finally
{
if(!__nothrow)
{
base.ReleaseResources();
}
}
}
/// <summary>
/// Changing the flag does not mark the cache dirty or raise a notice, because element order is not
/// affected.
/// </summary>
public virtual void SetOrderedCollection([MarshalAs(UnmanagedType.U1)] bool ordered)
{
m_ordered=ordered;
} //&1
/// <summary>
/// Returns the shared cached array, which stays the same instance until the next change. It is null
/// when the collection is empty.
/// </summary>
public virtual Bentley.Ogc.IOgcDescribedObject[] GetObjects()
{
BuildCacheIfRequired();
return m_elementsCache;
} //&1
public virtual uint CountObjects()
{
return((uint)(m_elements.Count));
} //&1
/// <summary>
/// The uint index is cast to int, so an index at or past the count makes ArrayList throw
/// ArgumentOutOfRangeException.
/// </summary>
public virtual Bentley.Ogc.IOgcDescribedObject GetObject(uint Index)
{
return(Bentley.Ogc.IOgcDescribedObject)m_elements[(int)Index];
} //&1
public virtual Bentley.Ogc.IOgcDescribedObject GetObjectByKeyname(string objectKeyname)
{
uint n;
Bentley.Ogc.IOgcDescribedObject pFound=null;
n=0;
if(pFound==null)
{
while(n<CountObjects())
{
// Each element is cast to IOgcIdentifier, so an element that does not implement it throws
// InvalidCastException. string.Compare is case-sensitive and culture-aware. The first match wins,
// and null comes back when nothing matches.
if((string.Compare(((Bentley.Ogc.IOgcIdentifier)GetObject(n)).Key, objectKeyname))==0)
{
pFound=GetObject(n);
}
n++;
if(pFound!=null)
{
break;
}
}
}
return pFound;
} //&1
public virtual Bentley.Ogc.IOgcDescribedObject GetObjectByName(string objectName)
{
uint n;
Bentley.Ogc.IOgcDescribedObject pFound=null;
n=0;
if(pFound==null)
{
while(n<CountObjects())
{
if((string.Compare(GetObject(n).Name, objectName))==0)
{
pFound=GetObject(n);
}
n++;
if(pFound!=null)
{
break;
}
}
}
return pFound;
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool InsertObject(Bentley.Ogc.IOgcDescribedObject objectInserted)
{
// Both branches put the object at the front. Unlike the reordering methods, this does not depend
// on the ordered flag.
if(m_elements.Count>0)
{
m_elements.Insert(0, objectInserted);
}
else
{
m_elements.Add(objectInserted);
}
m_cacheDirty=true;
AdviseContentModified();
return true;
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool InsertObjectBefore(Bentley.Ogc.IOgcDescribedObject insertedObject, Bentley.Ogc.IOgcDescribedObject existingObject)
{
// The object is appended first and then moved. If the collection is unordered or existingObject is
// absent, MoveBefore fails and the object stays at the end, yet true is still returned.
AddObject(insertedObject);
MoveBefore(insertedObject, existingObject);
return true;
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool AddObjectAfter(Bentley.Ogc.IOgcDescribedObject addedObject, Bentley.Ogc.IOgcDescribedObject existingObject)
{
// The same as InsertObjectBefore: appended, then moved after existingObject only when ordered and
// found. The result is always true.
AddObject(addedObject);
MoveAfter(addedObject, existingObject);
return true;
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool AddObject(Bentley.Ogc.IOgcDescribedObject objectAdded)
{
m_elements.Add(objectAdded);
m_cacheDirty=true;
AdviseContentModified();
return true;
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool HasObject(Bentley.Ogc.IOgcDescribedObject objectToCheck)
{
int n;
bool found=false;
n=0;
while(n<m_elements.Count)
{
// Matches by reference identity, unlike the IndexOf lookups used for reordering.
found=System.Object.ReferenceEquals(objectToCheck, m_elements[n]);
n++;
if(found)
{
break;
}
}
return found;
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool RemoveObject(Bentley.Ogc.IOgcDescribedObject objectToRemove)
{
int i;
bool removed=false;
i=0;
if(0<m_elements.Count)
{
do
{
if(System.Object.ReferenceEquals(objectToRemove, m_elements[i]))
{
m_elements.RemoveAt(i);
m_cacheDirty=true;
removed=true;
}
i++;
}
while(i<m_elements.Count);
}
// The cache is marked dirty even when nothing matched. The notice is raised only when something
// was removed, which is also what the return value reports.
m_cacheDirty=true;
if(removed)
{
AdviseContentModified();
}
return removed;
} //&1
public virtual void ClearAllObjects()
{
m_elements.Clear();
m_cacheDirty=true;
AdviseContentModified();
} //&1
private void BuildCacheIfRequired()
{
if(m_cacheDirty)
{
m_elementsCache=null;
// An empty collection leaves the snapshot null rather than a zero-length array.
if(CountObjects()>0)
{
m_elementsCache=new Bentley.Ogc.IOgcDescribedObject[(int)CountObjects()];
uint n=0;
if(n<CountObjects())
{
do
{
m_elementsCache[(int)n]=GetObject(n);
n++;
}
while(n<CountObjects());
}
}
m_cacheDirty=false;
} //if(m_cacheDirty)
} //&1
/// <summary>
/// Protected so derived classes that change m_elements directly can mark the snapshot stale.
/// </summary>
protected bool m_cacheDirty;
protected System.Collections.ArrayList m_elements;
private Bentley.Ogc.IOgcDescribedObject[] m_elementsCache;
private Bentley.Ogc.IOgcDescribedObject m_parentObject;
private bool m_ordered;
public void ReleaseResources()
{
// Suppresses the finalizer and then invokes Object.Finalize on this instance through reflection.
// The other classes here repeat the same body.
System.GC.SuppressFinalize(this);
typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
} //&1
};
}
namespace Bentley.Geospatial
{
public class CIntegerValueLimitation: Bentley.Ogc.IOgcIntegerValueLimitation
{
/// <summary>
/// Both bounds are set and inclusive. The constructor does not check that the minimum does not
/// exceed the maximum.
/// </summary>
public CIntegerValueLimitation(int minimumValue, int maximumValue)
{
m_minimumValueSet=true;
m_maximumValueSet=true;
m_minimumValue=minimumValue;
m_maximumValue=maximumValue;
}
public CIntegerValueLimitation(CIntegerValueLimitation integerLimitationToCopy)
{
if(integerLimitationToCopy.MinimumValueDefined)
{
// The property setters also raise the matching defined flags, so a bound is defined in the copy
// exactly when it was defined in the source.
MinimumValue=integerLimitationToCopy.MinimumValue;
}
else
{
m_minimumValueSet=false;
m_minimumValue=0;
}
if(integerLimitationToCopy.MaximumValueDefined)
{
MaximumValue=integerLimitationToCopy.MaximumValue;
}
else
{
m_maximumValueSet=false;
m_maximumValue=0;
}
}
public CIntegerValueLimitation()
{
m_minimumValueSet=false;
m_maximumValueSet=false;
m_minimumValue=0;
m_maximumValue=0;
}
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool ValidateValue(int value)
{
bool valid=true;
// With no bound defined every value is valid. With only a minimum, value >= minimum. With only a
// maximum, value <= maximum. For bounds 1 and 10, the value 10 passes and 11 fails.
if(m_minimumValueSet)
{
if(m_maximumValueSet)
{
valid=((Convert.ToByte((((value>=m_minimumValue)&&(value<=m_maximumValue))?1:0)))!=0)?true:false;
}
else
{
valid=((Convert.ToByte((((byte)((value<m_minimumValue)?0:1))!=0)?1:0))!=0)?true:false;
}
}
else
{
if(m_maximumValueSet)
{
valid=((Convert.ToByte((((byte)((value>m_maximumValue)?0:1))!=0)?1:0))!=0)?true:false;
}
}
return valid;
} //&1
public virtual int MinimumValue
{
get
{
return m_minimumValue;
}
set
{
m_minimumValue=value;
m_minimumValueSet=true;
}
} //&1
public virtual int MaximumValue
{
get
{
return m_maximumValue;
}
set
{
m_maximumValue=value;
m_maximumValueSet=true;
}
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool DefinesMinimumValue()
{
return MinimumValueDefined;
} //&1
public virtual bool MinimumValueDefined
{
[return: MarshalAs(UnmanagedType.U1)]
get
{
return m_minimumValueSet;
}
} //&1
/// <summary>
/// Formatted with the invariant culture. When no minimum is defined this yields "0", so check
/// MinimumValueDefined first.
/// </summary>
public virtual string MinimumStringValue
{
get
{
return m_minimumValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
}
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool DefinesMaximumValue()
{
return MaximumValueDefined;
} //&1
public virtual bool MaximumValueDefined
{
[return: MarshalAs(UnmanagedType.U1)]
get
{
return m_maximumValueSet;
}
} //&1
/// <summary>
/// Same as MinimumStringValue: "0" when no maximum is defined.
/// </summary>
public virtual string MaximumStringValue
{
get
{
return m_maximumValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
}
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool ValidateStringValue(string stringValue)
{
int value = 0;
// A null string converts to 0. Text that is not an integer, or a value outside the int range, is
// reported as not valid.
if (stringValue != null && !int.TryParse(stringValue, out value))
return false;
                        return ValidateValue(value);
} //&1
public virtual object Clone()
{
return new CIntegerValueLimitation(this);
} //&1
public void ReleaseResources()
{
System.GC.SuppressFinalize(this);
typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
} //&1
private int m_minimumValue;
private int m_maximumValue;
private bool m_minimumValueSet;
private bool m_maximumValueSet;
}
}

namespace Bentley.Geospatial
{
public partial class CAliasMap: IAliasMap
{
public unsafe CAliasMap()
{
std.TAliasMultiDirectionalMap* mapPtr;
// Allocates 24 bytes of native memory and constructs the map in place. If construction throws, the
// finally block frees the block. A null allocation leaves aliasMap null.
mapPtr=(std.TAliasMultiDirectionalMap*)NativeModule.@new(24ul);
bool __nothrow=false;
std.TAliasMultiDirectionalMap* tmp0;try
{
if(mapPtr!=((std.TAliasMultiDirectionalMap*)(null)))
{
tmp0=NativeModule.ConstructAliasMap(mapPtr);
__nothrow=true;
}
else
{
tmp0=((std.TAliasMultiDirectionalMap*)(null));
__nothrow=true;
}
}
finally
{
if(!__nothrow)
{
NativeModule.delete(mapPtr);
}
}
aliasMap=tmp0;
// New maps default to requiring an authority-name match and to directional mapping.
m_AuthorityNameMatchRequired=true;
m_directionalMapping=true;
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool SetAuthorityNameMatchRequired([MarshalAs(UnmanagedType.U1)] bool required)
{
m_AuthorityNameMatchRequired=required;
return true;
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool GetAuthorityNameMatchRequired()
{
return m_AuthorityNameMatchRequired;
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool SetDirectionalMapping([MarshalAs(UnmanagedType.U1)] bool multiDirectional)
{
m_directionalMapping=multiDirectional;
return true;
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool GetDirectionalMapping()
{
return m_directionalMapping;
} //&1
public virtual uint GetAliases(System.Collections.ArrayList aliases, Bentley.Ogc.IOgcIdentifier id)
{
uint count;
if(GetDirectionalMapping())
{
// Directional mode asks for the aliases of id. Otherwise the non-directional identifier lookup
// fills the same list. Either way the count comes back.
count=GetDirectionalAliases(aliases, id);
}
else
{
count=GetNonDirectionalIdentifiers(aliases, id);
}
return count;
} //&1
public virtual uint DecorateObjectWithAliases(Bentley.Ogc.IOgcDescribedObject describedObjectToDecorate, [MarshalAs(UnmanagedType.U1)] bool multiDirectionalMapLookUp)
{
System.Collections.ArrayList m_resultsIds=new System.Collections.ArrayList();
// First attaches every alias found for the object itself.
if(GetAliases(m_resultsIds, describedObjectToDecorate)>0)
{
int i;
i=0;
if(0<m_resultsIds.Count)
{
do
{
Bentley.Ogc.IOgcIdentifier alias;
alias=(Bentley.Ogc.IOgcIdentifier)m_resultsIds[i];
describedObjectToDecorate.AddAlias(alias);
i++;
}
while(i<m_resultsIds.Count);
}
}
// Reverse lookup runs only when the caller asks for it and the map is directional. It finds
// identifiers that list this object as an alias, attaches them, and then attaches their own
// aliases.
if(multiDirectionalMapLookUp)
{
if(GetDirectionalMapping())
{
m_resultsIds=new System.Collections.ArrayList();
if(GetIdentifiers(m_resultsIds, describedObjectToDecorate)>0)
{
int i;
i=0;
if(0<m_resultsIds.Count)
{
do
{
Bentley.Ogc.IOgcIdentifier alias;
alias=(Bentley.Ogc.IOgcIdentifier)m_resultsIds[i];
describedObjectToDecorate.AddAlias(alias);
System.Collections.ArrayList m_aliasesList;
m_aliasesList=new System.Collections.ArrayList();
if(GetAliases(m_aliasesList, alias)>0)
{
int j=0;
if(0<m_aliasesList.Count)
{
do
{
Bentley.Ogc.IOgcIdentifier aliasToInclude;
aliasToInclude=(Bentley.Ogc.IOgcIdentifier)m_aliasesList[j];
// The cast to object makes this a reference comparison of the two keys. It keeps the object's own
// key from being added as its alias.
if(describedObjectToDecorate.GetKey() != (object)aliasToInclude.GetKey())
{
describedObjectToDecorate.AddAlias(aliasToInclude);
}
j=j+1;
}
while(j<m_aliasesList.Count);
}
}
i=i+1;
}
while(i<m_resultsIds.Count);
}
}
}
}
// Reports the size of the last list filled. That is the reverse-lookup results when that step ran,
// and otherwise the direct alias count.
return((uint)(m_resultsIds.Count));
} //&1
[return: MarshalAs(UnmanagedType.U1)]
protected bool AddAliasSet(Bentley.Ogc.IOgcIdentifier key, Bentley.Ogc.IOgcIdentifier alias1, Bentley.Ogc.IOgcIdentifier alias2, Bentley.Ogc.IOgcIdentifier alias3, Bentley.Ogc.IOgcIdentifier alias4, Bentley.Ogc.IOgcIdentifier alias5, Bentley.Ogc.IOgcIdentifier alias6, Bentley.Ogc.IOgcIdentifier alias7, Bentley.Ogc.IOgcIdentifier alias8, Bentley.Ogc.IOgcIdentifier alias9)
{
bool mapped=false;
if(key!=null)
{
// Null aliases are skipped, and a null key makes the method return false without adding anything.
if(alias1!=null)
{
mapped=((Convert.ToByte((((byte)(AddAlias(key, alias1)?1:0))!=0)?1:0))!=0)?true:false;
}
if(alias2!=null)
{
// AddAlias sits to the left of the OR, so it runs even after an earlier alias succeeded. The
// result is true when any single alias was added.
mapped=((Convert.ToByte(((((byte)(AddAlias(key, alias2)?1:0))!=0)||mapped)?1:0))!=0)?true:false;
}
if(alias3!=null)
{
mapped=((Convert.ToByte(((((byte)(AddAlias(key, alias3)?1:0))!=0)||mapped)?1:0))!=0)?true:false;
}
if(alias4!=null)
{
mapped=((Convert.ToByte(((((byte)(AddAlias(key, alias4)?1:0))!=0)||mapped)?1:0))!=0)?true:false;
}
if(alias5!=null)
{
mapped=((Convert.ToByte(((((byte)(AddAlias(key, alias5)?1:0))!=0)||mapped)?1:0))!=0)?true:false;
}
if(alias6!=null)
{
mapped=((Convert.ToByte(((((byte)(AddAlias(key, alias6)?1:0))!=0)||mapped)?1:0))!=0)?true:false;
}
if(alias7!=null)
{
mapped=((Convert.ToByte(((((byte)(AddAlias(key, alias7)?1:0))!=0)||mapped)?1:0))!=0)?true:false;
}
if(alias8!=null)
{
mapped=((Convert.ToByte(((((byte)(AddAlias(key, alias8)?1:0))!=0)||mapped)?1:0))!=0)?true:false;
}
if(alias9!=null)
{
mapped=((Convert.ToByte(((((byte)(AddAlias(key, alias9)?1:0))!=0)||mapped)?1:0))!=0)?true:false;
}
}
return mapped;
} //&1
public void ReleaseResources()
{
System.GC.SuppressFinalize(this);
typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
} //&1
unsafe private std.TAliasMultiDirectionalMap* aliasMap;
private bool m_AuthorityNameMatchRequired;
private bool m_directionalMapping;
}
public class CGenericAliasMap: CAliasMap
{
public CGenericAliasMap()
{
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public bool AddAlias(Bentley.Ogc.IOgcIdentifier id, Bentley.Ogc.IOgcIdentifier alias)
{
// Exposes the base class's AddAlias publicly.
return base.AddAlias(id, alias);
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public bool AddAliases(Bentley.Ogc.IOgcIdentifier id, System.Collections.ArrayList aliases)
{
return base.AddAliases(id, aliases);
} //&1
public void ReleaseResources2()
{
System.GC.SuppressFinalize(this);
typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
} //&1
unsafe private std.TAliasMultiDirectionalMap* aliasMap;
}
}
namespace Bentley.Geospatial
{
public class CEnumeration: Bentley.Ogc.IOgcEnumeration
{
public CEnumeration(CEnumeration enumerationToCopy)
{
// Copies the list itself. The string values inside it are shared, and strings are immutable.
m_enumeration=new System.Collections.ArrayList(enumerationToCopy.m_enumeration);
}
public CEnumeration()
{
m_enumeration=new System.Collections.ArrayList();
}
public virtual uint CountEnumerationValues()
{
return((uint)(m_enumeration.Count));
} //&1
public virtual string GetEnumerationValue(uint index)
{
// Throws ArgumentOutOfRangeException for an index at or past the count.
return(string)m_enumeration[(int)index];
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool AddEnumerationValue(string enumerationValue)
{
// Duplicates are not rejected, and the result is always true.
m_enumeration.Add(enumerationValue);
return true;
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool ValidateStringValue(string stringValue)
{
int i=0;
if(0<m_enumeration.Count)
{
do
{
// Exact, case-sensitive, culture-aware match against each allowed value. An empty enumeration
// rejects everything, and a null input matches only a null entry.
if((string.Compare(stringValue, ((string)m_enumeration[i])))==0)
{
return true;
}
i=i+1;
}
while(i<m_enumeration.Count);
}
return false;
} //&1
public virtual object Clone()
{
return new CEnumeration(this);
} //&1
public void ReleaseResources()
{
System.GC.SuppressFinalize(this);
typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
} //&1
private System.Collections.ArrayList m_enumeration;
}
}
namespace Bentley.Geospatial
{
public class BaseObjectFactory: Bentley.Ogc.IOgcBaseObjectFactory
{
public BaseObjectFactory()
{
} //&1
/// <summary>
/// Each Create method returns a new default instance of the matching concrete class. No instance is
/// shared or cached.
/// </summary>
public virtual Bentley.Ogc.IOgcIdentifier CreateIdentifier()
{
return new CIdentifier();
} //&1
public virtual Bentley.Ogc.IOgcDescribedObject CreateDescribedObject()
{
return new CDescribedObject();
} //&1
public virtual Bentley.Ogc.IOgcObjectCollection CreateObjectCollection()
{
return new CObjectCollection();
} //&1
public virtual Bentley.Ogc.IOgcProperty CreateProperty()
{
return new CProperty();
} //&1
public virtual Bentley.Ogc.IOgcQuantityType CreateQuantityType()
{
return new CQuantityType();
} //&1
public virtual Bentley.Ogc.IOgcQuantity CreateQuantity()
{
return new CQuantity();
} //&1
public virtual Bentley.Ogc.IOgcPropertyType CreatePropertyType()
{
return new CPropertyType();
} //&1
public virtual Bentley.Ogc.IOgcDoubleValueLimitation CreateDoubleValueLimitation()
{
return new CDoubleValueLimitation();
} //&1
public virtual Bentley.Ogc.IOgcScaleValueLimitation CreateScaleValueLimitation()
{
return new CScaleValueLimitation();
} //&1
public virtual Bentley.Ogc.IOgcIntegerValueLimitation CreateIntegerValueLimitation()
{
return new CIntegerValueLimitation();
} //&1
/// <summary>
/// The only factory overload that sets values: both bounds are defined and inclusive.
/// </summary>
public virtual Bentley.Ogc.IOgcIntegerValueLimitation CreateIntegerValueLimitation(int minimumValue, int maximumValue)
{
return new CIntegerValueLimitation(minimumValue, maximumValue);
} //&1
public virtual Bentley.Ogc.IOgcBoolValueLimitation CreateBoolValueLimitation()
{
return new CBoolValueLimitation();
} //&1
public virtual Bentley.Ogc.IOgcStringValueLimitation CreateStringValueLimitation()
{
return new CStringValueLimitation();
} //&1
public virtual Bentley.Ogc.IOgcEnumeration CreateEnumeration()
{
return new CEnumeration();
} //&1
public virtual Bentley.Ogc.IOgcUnit CreateUnit()
{
return new CUnit();
} //&1
public virtual Bentley.Ogc.IOgcOperation CreateOperation()
{
return new COperation();
} //&1
public virtual Bentley.Ogc.IOgcOperationCollection CreateOperationCollection()
{
return new COperationCollection();
} //&1
public void ReleaseResources()
{
System.GC.SuppressFinalize(this);
typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
} //&1
}
}
namespace Bentley.Geospatial
{
public class CBoolValueLimitation: Bentley.Ogc.IOgcBoolValueLimitation
{
/// <summary>
/// Holds no state, so there is nothing to copy.
/// </summary>
public CBoolValueLimitation(CBoolValueLimitation boolLimitationToCopy)
{
} //&1
public CBoolValueLimitation()
{
} //&1
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool ValidateStringValue(string stringValue)
{
bool value;
// Accepts "true" or "false" in any letter case, with surrounding whitespace allowed. It rejects
// "1", "0", null and the empty string. The parsed value is thrown away.
return bool.TryParse(stringValue, out value);
} //&1
public virtual object Clone()
{
return new CBoolValueLimitation(this);
} //&1
public void ReleaseResources()
{
System.GC.SuppressFinalize(this);
typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
} //&1
}
}
