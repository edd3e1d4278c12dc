// Stand-in for the native C++ standard library records (lists, vectors, iterators, locale facets,
// exceptions) that the native half of the OpenGL device keeps; the managed half only holds
// pointers to them.
using System.Runtime.InteropServices;

namespace StandardNative
{
    /// <summary>
    /// Each empty struct gets an explicit one-byte layout, so it is an unmanaged type that can
    /// serve as a pointer target (T*) in unsafe code. None has fields, so managed code can pass
    /// such pointers along but reads nothing through them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct NativeAuxAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct NativeBitSet { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct NativeError { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct NativeIntConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct NativeIntIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct NativeIntIteratorAuxBase { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct NativeIntIteratorBase { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct NativeIntVector { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct NativeListContainer { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct NativeListIteratorAuxBase { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct NativeListIteratorBase { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct NativeListValueBase { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct NativeNodeAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct NativeNodePointerAllocator { }
    /// <summary>
    /// The names that begin with an underscore are kept as they stand, since other code refers to
    /// them by exactly these names.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Aux_cont { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Container_base_aux { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Fac_node { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Iterator_base_aux { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Range_checked_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Scalar_ptr_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Unchanged_checked_iterator_base_type_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Undefined_move_tag { }
    /// <summary>
    /// The lowercase names are also left unchanged, as are the nested names below.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct exception { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct random_access_iterator_tag { }

    /// <summary>
    /// Being a struct with Size = 1, the outer type can sit behind a pointer just like the nested
    /// type it holds.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct NativeListNodeBase
    {
        /// <summary>
        /// Code reaches this type by its qualified name, NativeListNodeBase._Node.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Node { }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct NativePointerList
    {
        /// <summary>
        /// Iterator and ConstIterator are two separate types, so a pointer to one cannot be passed
        /// where the other is expected without a cast.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct Iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ConstIterator { }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct locale
    {
        /// <summary>
        /// Referred to as locale.facet; like every struct here, it is a one-byte type with no
        /// members.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct facet { }
    }
}
