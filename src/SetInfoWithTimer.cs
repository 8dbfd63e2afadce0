using System;
using System.Data;
using Microsoft.Win32;


namespace BelneVel.WNS_ConsistencyScheduler
{
    // For every CrossKrc-Variable on which changes we want to get a notification,
    //  we must call StartSetInfo to create SetInfoWithTimer "object" 
    //  with the variable name and a delegate.
    // To avoid COM-Threading problems we have to separate the variables that contain the
    //  delegates for the client from the Timer and COM object, that create the
    //  SetInfo message.
    // After the first call of StartSetInfo, the delegate is called every 5 seconds
    //   if the SetInfoWithTimer detected a variable change.
    //   if StartSetInfo called again (at second, third time...) it sets a
    //    new delegate, that is used to notificate the client.
    public class SetInfoWithTimer
    {
        private string varValue;            // value of Variable on last call
        private string varName;             // to connect to specific cross variable
        private SetInfoEventDelegate clientDelegate;// delegate are called if variable has changed since last call
        private System.Timers.Timer timer;  // call timer function every 5 seconds
        private RegistryKey regKey;         // registry kee with configuration info for scheduler

        // 
        public SetInfoWithTimer(string varName, SetInfoEventDelegate clientDelegate)
        {
            this.clientDelegate = clientDelegate;
            varValue = "";
            this.varName = varName;
            timer = null;
            // Opened writable because OnTimedEvent clears the change flags. If the key is missing,
            // regKey is null.
            regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\LANDALIA Roboter GmbH\Scheduler", true);
        }

        // timer function
        private void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            // The timer is stopped while handling so a slow registry or controller call cannot
            // overlap the next tick.
            if (timer != null)
            {
                timer.Stop();
            }
            if (clientDelegate != null)
            {
                if (string.Compare(varName, ModeOpVar.varName, true) == 0)
                {
                    int changed = 0;
                    try
                    {
                        // A missing value or one that is not an int leaves changed at 0, which
                        // means no change.
                        changed = (int)regKey.GetValue("ModeOpChanged");
                    }
                    catch
                    { } // if Tag is missing it is ok
                    if (changed != 0)
                    {
                        // The flag is reset before the values are read, so a change written
                        // meanwhile is not lost, only reported at the next tick.
                        regKey.SetValue("ModeOpChanged", 0);
                        string val = regKey.GetValue("ModeOpValues", String.Empty) as string;
                        if (val != null)
                            clientDelegate(val);
                        // Clears the collected values after delivery so each change is reported
                        // once.
                        regKey.SetValue("ModeOpValues", String.Empty);
                        // Refreshes the cached value after a change, so VariableValue does not
                        // stay on the old mode.
                        varValue = Cross3KrcWrapper.ShowVar(varName);
                    }
                }
                else if (string.Compare(varName, EditModeVar.varName, true) == 0)
                {
                    int changed = 0;
                    try
                    {
                        changed = (int)regKey.GetValue("EditModeChanged");
                    }
                    catch
                    { } // if Tag is missing it is ok
                    if (changed != 0)
                    {
                        regKey.SetValue("EditModeChanged", 0);
                        string val = regKey.GetValue("EditModeValues", String.Empty) as string;
                        if (val != null)
                            clientDelegate(val);
                        regKey.SetValue("EditModeValues", String.Empty);
                        varValue = Cross3KrcWrapper.ShowVar(varName);
                    }
                }
            }
            // Checked again because Cancel may have set timer to null during the handler.
            if (timer != null)
            {
                timer.Start();
            }
        }

        // 
        public void Start()
        {
            if (timer == null) // lazy init
            {
                timer = new System.Timers.Timer(5000); // 5 seconds
                timer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);
                timer.AutoReset = true;
            }
            // Calling Start repeatedly does not restart a running timer.
            if (timer.Enabled == false)
            {
                timer.Start();  // strt the timer
            }
        }

        // Stop the timer
        public void Cancel()
        {
            if (timer != null)
            {
                timer.Stop();
                // Close releases the timer, so the next Start builds a new one.
                timer.Close();
            }
            timer = null;
        }

        // The CrossKrc Variablevalue
        public string VariableValue
        {
            get
            {
                // An empty cache, including an empty result from a failed ShowVar, triggers a
                // fresh read on each access.
                if (varValue.Length == 0)
                    varValue = Cross3KrcWrapper.ShowVar(varName);
                return varValue;
            }
        }
        // The CrossKrc Variablename
        public string VariableName
        {
            get
            {
                return varName;
            }
        }
    } 
}
