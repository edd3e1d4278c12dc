/*
 * Declares the native entry points the managed engine reaches through P/Invoke: design-file and
 * input-loop functions in imodelenginemdl.dll, plus one function in ustation.dll. Every
 * declaration uses the cdecl calling convention and marshals strings as ANSI, so each signature
 * must agree with the native export it binds to. The add-in constructor calls
 * mdlSystem_setMdlAppClass, and the add-in's Run calls IModelEngineMdl_exitProgram once the IPC
 * loop has returned.
 */
using System;

using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using Bentley.IModelToolkit.Engine;
using Bentley.Interop.MicroStationDGN;

namespace Bentley.IModelToolkit.Engine
{
    class MdlWrapper
    {
        //**************************************************************************
        //!! WARNING !!
        //
        // These declaration must match the declaration in ustdefs.h used to build
        // the underlying MDL (imodelenginemdl.dll, ustation.dll)
        //
        //**************************************************************************
        [DllImport("imodelenginemdl.dll", EntryPoint = "IModelEngineMdl_createDesignFile", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IModelEngineMdl_createDesignFile(String dgnFileName);

        /// <summary>
        /// The bool is marshalled by default as a four-byte Win32 BOOL, so the native parameter
        /// must have that width.
        /// </summary>
        [DllImport("imodelenginemdl.dll", EntryPoint = "IModelEngineMdl_openDesignFile", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IModelEngineMdl_openDesignFile(String dgnFileName, bool openViews);

        [DllImport("imodelenginemdl.dll", EntryPoint = "IModelEngineMdl_closeDesignFile", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IModelEngineMdl_closeDesignFile();

        [DllImport("imodelenginemdl.dll", EntryPoint = "IModelEngineMdl_userInputLoop", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IModelEngineMdl_userInputLoop();

        [DllImport("imodelenginemdl.dll", EntryPoint = "IModelEngineMdl_exitUserInputLoop", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IModelEngineMdl_exitUserInputLoop();

        [DllImport("imodelenginemdl.dll", EntryPoint = "IModelEngineMdl_exitProgram", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IModelEngineMdl_exitProgram();

        /// <summary>
        /// The add-in constructor passes a null task id and class 2, which its own comment
        /// describes as the class for an assembly that is neither VBA nor ECF.
        /// </summary>
        [DllImport("ustation.dll", EntryPoint = "mdlSystem_setMdlAppClass", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int mdlSystem_setMdlAppClass(String taskId, int newClass);

    }
}    
