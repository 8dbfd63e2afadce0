using System;
using BelneVel.WNS_SchedulerRemoting;

namespace BelneVel.WNS_ConsistencyScheduler
{
    // Summary:
    //      Entry Point of the Scheduler plug in (implements ISchedulerActionInterface)
    //      Will execute each 6 hour
    //      refresh all KRC-Customization-Variables if the mode is AUT or EXT
    public class ConsistencyAUT_EXTSchedulerAction : ISchedulerActionInterface
    {
        // The action configuration data
        private SchedulerActionConfigurationData acd;

        //
        // ctor
        public ConsistencyAUT_EXTSchedulerAction()
        {
            acd = new SchedulerActionConfigurationData();
            acd.ActionName = "AUT_EXT_CAName";
            acd.ActionDescription = "AUT_EXT_CADescription";
            acd.ActionType = SchedulerActionType.one_time;  
            acd.MinRepeatInterval = TimeSpan.FromHours(6);  // min time between execution
            acd.RepeatInterval = TimeSpan.FromHours(6);  // execute every 6 hours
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
                String modeVal = Cross3KrcWrapper.ShowVar(ModeOpVar.varName);
                //// $OP_MODE contains at least "#A U T" or "#E X"
                if (modeVal.StartsWith("#A") || modeVal.StartsWith("#E"))
                {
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
