/*
 * Contract for running a process by operation index, by level, or by single action, and for
 * closing it.
 */
using System.Runtime.InteropServices;

namespace Syrofen.Water.Skeletonizer.Engine
{
    public interface IProcessRunManager
    {
        int NumberOfOperations { get; }
        void RunOperation( int index );
        int NumberOfLevels { get; }

        /// <summary>
        /// Marshals the bool as one byte.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        bool RunLevel();

        [return: MarshalAs( UnmanagedType.U1 )]
        bool PreviewAction( int ActionID );

        int ExecuteSingleAction( int ActionID );
        void CloseProcess();
    }
}
