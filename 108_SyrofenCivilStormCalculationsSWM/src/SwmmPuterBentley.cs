/*
 * Exposes the native swmm5 engine through ISwmmPuter, with each public method forwarding its
 * arguments to a matching DllImport declaration and returning the native int result unchanged. No
 * handle or state is kept in this class, so the open project lives inside the DLL, and the order
 * of calls is left to callers and the engine.
 */
using System.Runtime.InteropServices;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    //
    // NOTE: 
    // These are the unmanaged funstion declarations for the swmm5 dll
    // The funtions with the entry point attributes must match the exported names in
    // subject DLL. 
    // To force EntryPoint funtion names generation use def file.
    //

    public class SwmmPuterBentley : ISwmmPuter
    {
        /// <summary>
        /// Strings use the default DllImport marshalling, which sends the file paths to the native
        /// side as ANSI text.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"swmm5.dll", EntryPoint = "swmm_open")]
        private static extern int Swmm_Open(string inpFile, string rptFile, string outputFile);

        [System.Runtime.InteropServices.DllImport(@"swmm5.dll", EntryPoint = "swmm_close")]
        private static extern int Swmm_Close();

        /// <summary>
        /// By default the bool is marshalled as a 4-byte Win32 BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"swmm5.dll", EntryPoint = "swmm_start")]
        private static extern int Swmm_Start(bool flag);

        [System.Runtime.InteropServices.DllImport(@"swmm5.dll", EntryPoint = "swmm_end")]
        private static extern int Swmm_End();

        [System.Runtime.InteropServices.DllImport(@"swmm5.dll", EntryPoint = "swmm_run")]
        private static extern int Swmm_Run(string inpFile, string rptFile, string outputFile);

        [System.Runtime.InteropServices.DllImport(@"swmm5.dll", EntryPoint = "swmm_report")]
        private static extern int Swmm_Report();

        /// <summary>
        /// The time is passed by reference so the native step can write a new value back into the
        /// caller's variable.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"swmm5.dll", EntryPoint = "swmm_step")]
        private static extern int Swmm_Step(ref double time);

        //
        // ISwmmPuter
        //

        public int Close() { return Swmm_Close(); }
        public int End() { return Swmm_End(); }
        public int Open(string inpFile, string rptFile, string outputFile) { return Swmm_Open(inpFile, rptFile, outputFile); }
        public int Report() { return Swmm_Report(); }
        public int Run(string inpFile, string rptFile, string outputFile) { return Swmm_Run(inpFile, rptFile, outputFile); }
        public int Start(bool flag) { return Swmm_Start(flag); }
        public int Step(ref double time) { return Swmm_Step(ref time); }
    }
}
