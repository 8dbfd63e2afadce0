using System;
using System.Threading;
using BelneVel.WNS_ConsistencyScheduler;
using Microsoft.Win32;
using PrimaryInterOp.Cross3Krc;
using Xunit;

// The controller wrapper is one per process and caches the mode: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelneVel.WNS_ConsistencyScheduler.Tests
{
    // Changes the stand-in controller's variables the way an operator does, and waits for the poll.
    static class Operator
    {
        // Never closed: under Mono, closing one handle of a key spoils every other handle of it.
        static readonly RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\LANDALIA Roboter GmbH\Scheduler");

        // Called before each test, so before the first use of Cross3KrcWrapper, which opens the key and
        // never creates it; clears whatever an earlier run left there.
        internal static void ClearKey()
        {
            foreach (string report in new[] { "ModeOp", "EditMode" })
            {
                key.SetValue(report + "Changed", 0);
                key.SetValue(report + "Values", "");
            }
        }

        // Sets the variable and waits until the 5 s poll has handed the change to the plug-in.
        internal static void Set(string name, string value)
        {
            Controller.SetVariable(name, value);
            Cross3KrcWrapper.OperationMode.StartSetInfo();
            Cross3KrcWrapper.EditMode.StartSetInfo();
            string report = name == "$MODE_OP" ? "ModeOp" : "EditMode";
            WaitFor(() => Delivered(report) && (report == "ModeOp" ? Cross3KrcWrapper.OperationMode.VariableValue
                : Cross3KrcWrapper.EditMode.VariableValue) == value, 15);
        }

        // True once the poll has cleared the change flag and the values it delivered.
        internal static bool Delivered(string report)
        {
            return (int)key.GetValue(report + "Changed") == 0 && (string)key.GetValue(report + "Values") == "";
        }

        internal static void WaitFor(Func<bool> done, int seconds)
        {
            for (int i = 0; i < seconds * 10 && !done(); i++)
                Thread.Sleep(100);
            Assert.True(done(), "timed out");
        }
    }
}
