// Stand-in for the IceLink SDK's delegate types (FM.IceLink core).
namespace FM.IceLink
{
    public delegate void Action0();
    public delegate void Action1<T>(T p);
    public delegate void Action2<T1, T2>(T1 p1, T2 p2);
    public delegate R Function1<T, R>(T p);
}
