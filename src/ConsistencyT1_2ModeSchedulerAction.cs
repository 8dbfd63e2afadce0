using System;
using BelneVel.WNS_SchedulerRemoting;

namespace BelneVel.WNS_ConsistencyScheduler
{
    // Summary:
    //      Entry Point of the Scheduler plug in (implements ISchedulerActionInterface)
    //      Will execute ones a time (set to 5 minutes)
    //      refresh all KRC-Customization-Variables if the mode is T1 or T2
    public class ConsistencyT1_2ModeSchedulerAction : ISchedulerActionInterface
    {
        // The action configuration data
        private SchedulerActionConfigurationData acd;

        //
        // ctor
        public ConsistencyT1_2ModeSchedulerAction()
        {
            acd = new SchedulerActionConfigurationData();
            acd.ActionName = "T1_T2_CAName";
            acd.ActionDescription = "T1_T2_CADescription";
            acd.ActionType = SchedulerActionType.one_time;
            acd.MinRepeatInterval = TimeSpan.FromMinutes(1); // min time between execution
            acd.RepeatInterval = TimeSpan.FromMinutes(5);  // execute every 5 minutes
            acd.FirstTimeToExecute = DateTime.Now;
            acd.DependsOnCross = true;
            acd.IsActionEnabled = true;
            acd.PrivateConfigurationData = null;
        }

        #region ISchedulerActionInterface Members

        public SchedulerActionConfigurationData ConfigurationData
        {
            get
            {
                return acd;
            }
            set
            {
                acd = value;
            }
        }

        public void ExecuteAction()
        {
            try
            {
                // Read from the controller on each run: the cached value follows a change only
                // while the logic action polls.
                string modeVal = Cross3KrcWrapper.ShowVar(ModeOpVar.varName);
                //// $OP_MODE contains at least "#T1" not "#T 1"
                if (modeVal.StartsWith("#T"))
                {
                    // Errors, including a null mode value, are swallowed so that a failing
                    // controller never stops the scheduler.
                    Cross3KrcWrapper.RefreshAll();
                }
            }
            catch (Exception )
            {
                // Never mind about errors
            }
        }

        public ISchedulerActionConfigurationInterface GetConfigurationInterface()
        {
            return null;
        }
        #endregion
    }
}
