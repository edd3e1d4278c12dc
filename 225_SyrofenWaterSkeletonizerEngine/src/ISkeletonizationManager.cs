/*
 * Contract for skeletonization: initializing with a domain data set, preparing processes from
 * operation IDs, and loading and running a process by index.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using System.Runtime.InteropServices;

namespace Syrofen.Water.Skeletonizer.Engine
{
    public interface ISkeletonizationManager
    {
        void InitializeDomainDataSet( IDomainDataSet dataSet );

        /// <summary>
        /// Both flags marshal as one-byte bools.
        /// </summary>
        void PrepareProcessList( HmIDCollection operationIDs,
            [MarshalAs( UnmanagedType.U1 )] bool isBatchRun, 
            [MarshalAs( UnmanagedType.U1 )] bool isPreviewMode );

        int NumberOfProcesses { get; }

        void LoadProcess( int index );

        void RunProcess();
    }
}
