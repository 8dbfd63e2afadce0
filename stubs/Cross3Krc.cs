// Stand-in for the robot controller's COM interop (PrimaryInterOp.Cross3Krc). There is no controller here:
// its variables live in memory, Controller.SetVariable changes one as an operator would, and a refresh is
// only counted and printed.
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace PrimaryInterOp.Cross3Krc
{
    public interface IKServiceFactory
    {
        object GetService(string progId, string moduleName);
    }

    public interface ICKSyncVar
    {
        string ShowVar(string name);
    }

    public interface ICKSyncFile
    {
        string GetFullName(string name);
    }

    public class KrcServiceFactoryClass : IKServiceFactory
    {
        public object GetService(string progId, string moduleName)
        {
            if (progId == "WBC_KrcLib.SyncVar")
                return new SyncVar();
            if (progId == "WBC_KrcLib.SyncFile")
                return new SyncFile();
            throw new ArgumentException("No such controller service: " + progId);
        }

        class SyncVar : ICKSyncVar
        {
            public string ShowVar(string name)
            {
                return Controller.GetVariable(name);
            }
        }

        class SyncFile : ICKSyncFile
        {
            public string GetFullName(string name)
            {
                if (name == "&RefreshAll")
                    Controller.Refresh();
                return name;
            }
        }
    }

    // The controller's side: its variables, and what it reports to the scheduler when one changes.
    public static class Controller
    {
        static readonly Dictionary<string, string> variables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        static int refreshCount;

        public static int RefreshCount
        {
            get { lock (variables) return refreshCount; }
        }

        // Stores the value; a change of $MODE_OP or $EDIT_MODE is also reported under the scheduler's key.
        public static void SetVariable(string name, string value)
        {
            lock (variables)
            {
                variables[name] = value;
                string report = string.Equals(name, "$MODE_OP", StringComparison.OrdinalIgnoreCase) ? "ModeOp"
                    : string.Equals(name, "$EDIT_MODE", StringComparison.OrdinalIgnoreCase) ? "EditMode" : null;
                if (report == null)
                    return;
                // Left open: under Mono, closing one handle of a key spoils every other handle of it.
                RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\LANDALIA Roboter GmbH\Scheduler");
                key.SetValue(report + "Values", (string)key.GetValue(report + "Values", "") + (value.StartsWith("#") ? value : "#" + value));
                key.SetValue(report + "Changed", 1);
            }
        }

        internal static string GetVariable(string name)
        {
            lock (variables)
            {
                string value;
                return variables.TryGetValue(name, out value) ? value : "";
            }
        }

        internal static void Refresh()
        {
            lock (variables)
                refreshCount++;
            Console.WriteLine("{0:HH:mm:ss} controller: RefreshAll", DateTime.Now);
        }
    }
}
