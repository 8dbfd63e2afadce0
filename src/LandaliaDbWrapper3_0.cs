/*
 * Imports the native lookup that returns, through a BSTR out parameter, the text stored for a key
 * in a named module.
 */
using System.Runtime.InteropServices;

namespace BelneVel.WNS_ConsistencyScheduler
{
    public sealed class LandaliaDbWrapper3_0
    {
        [DllImport("LandaliaDB3_0", EntryPoint = "VB_GetLanguageString")]
        public static extern bool GetLanguageString(
                            [MarshalAs(UnmanagedType.BStr)] out string Text,
                            [MarshalAs(UnmanagedType.BStr)] string module,
                            [MarshalAs(UnmanagedType.BStr)] string Key);
    }
}
