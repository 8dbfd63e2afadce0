using System;
using System.Windows.Forms;
using System.Drawing;
using BelneVel.WNS_SchedulerRemoting;

namespace BelneVel.WNS_ConsistencyScheduler
{
    // Summary:
    //      Entry Point of the Scheduler plug in (implements ISchedulerActionInterface)
    //      On scheduler action call will ensure consistentcy by updating state variables.
    //      This avoids inconsistent data to be forwarded after change state T1,T2,AUT,EXT change.
    public class ConsistencySchedulerActionLogic : ISchedulerActionInterface
    {
        // The action configuration data
        private SchedulerActionConfigurationData acd;
        // true -> actions will keep consistency on input/output states when mode changed to T1
        public bool ConsistencyWhenChangeToT1;
        // true -> actions will keep consistency on input/output states when mode changed to T2
        public bool ConsistencyWhenChangeToT2;
        // true -> actions will keep consistency on input/output states when mode changed to AUT
        public bool ConsistencyWhenChangeToAUT;
        // true -> actions will keep consistency on input/output states when mode changed to EXT
        public bool ConsistencyWhenChangeToEXT;
        // true -> actions will keep consistency on input/output states when hint file were written
        public bool ConsistencyAfterOnlineOptimization;

        /// <summary>
        /// Set once the mode-change handlers are subscribed, so ExecuteAction subscribes only on
        /// its first run and never adds the same handler twice.
        /// </summary>
        private bool eventSubscribed;
        /// <summary>
        /// Raised by either change handler and cleared by ExecuteAction before its RefreshAll, so at
        /// most one RefreshAll runs per scheduler call however many changes arrived.
        /// </summary>
        private bool mustSyncronize;
        /// <summary>
        /// Remembers whether the last edit mode value seen was 2, so that leaving edit mode 2 can
        /// be detected.
        /// </summary>
        private bool editModeWas2;

        //
        // ctor
        public ConsistencySchedulerActionLogic()
        {
            acd = new SchedulerActionConfigurationData();
            acd.ActionName = "Logic_CAName";
            acd.ActionDescription = "Logic_CADescription";
            acd.ActionType = SchedulerActionType.offline;
            acd.MinRepeatInterval = TimeSpan.FromSeconds(5); 
            acd.RepeatInterval = TimeSpan.FromSeconds(5);
            acd.FirstTimeToExecute = DateTime.Now;
            acd.IsActionEnabled = true;
            acd.DependsOnCross = true;
            // Default selection is T1, T2, AUT and EX on and ONLINE off, which gives " #T1  #T2
            // #AUT  #EX ".
            acd.PrivateConfigurationData = ComputePrivateConfigurationDataString(true, true, true, true, false);

            // Sets the public flags from the default string so they agree with
            // PrivateConfigurationData from the start.
            ParseConfigurationString(acd.PrivateConfigurationData, ref ConsistencyWhenChangeToT1,
        ref ConsistencyWhenChangeToT2, ref ConsistencyWhenChangeToAUT, ref ConsistencyWhenChangeToEXT, ref ConsistencyAfterOnlineOptimization);
        }

        #region event-handlers
        // Command called from Cross3Krc Wrapper when the Mode Op variable changes
        public void ModeOpChangedEventHandler(string newValue)
        {
            // The value may hold several '#'-separated entries; splitting "#T1" gives "" and "T1",
            // and the empty piece is skipped.
            string[] values = newValue.Split('#');
            foreach (string var in values)
            {
                if (var.Length == 0)
                    continue;
                // A piece counts as selected if removing it shortens the stored string, i.e. it
                // occurs anywhere in it as a substring. Any selected piece is enough, so the loop
                // returns at the first match.
                if (acd.PrivateConfigurationData.Replace(var, "").Length != acd.PrivateConfigurationData.Length)
                {
                    mustSyncronize = true;
                    return;
                }
            }
        }

        // Command called from Cross3Krc Wrapper when the Edit Mode variable changes
        public void EditModeChangedEventHandler(string newValue)
        {
            string[] values = newValue.Split('#');
            foreach (string var in values)
            {
                if (var.Length != 0)
                {
                    // Pieces that do not parse as integers are treated as 0, so they count as "not
                    // 2".
                    int emd = 0;

                    try
                    {
                        emd = int.Parse(var);
                    }
                    catch
                    {
                        emd = 0;
                    }

                    // A refresh is requested only on the step from edit mode 2 to some other
                    // value, not on entering 2.
                    if (editModeWas2 && emd != 2)
                    {
                        mustSyncronize = true;
                    }
                    editModeWas2 = emd == 2; 
                }
            }
        }
        #endregion
        // write/restore internal variables(called by configuration control)
        internal static void ParseConfigurationString(string privateData, ref bool toT1, ref bool toT2, ref bool toAut,
            ref bool toExt, ref bool online)
        {
            if (privateData == null)
                privateData = "";
            toT1 = !(privateData.Replace(OpModes.T1.ToString(), "").Length == privateData.Length);
            toT2 = !(privateData.Replace(OpModes.T2.ToString(), "").Length == privateData.Length);
            toAut = !(privateData.Replace(OpModes.AUT.ToString(), "").Length == privateData.Length);
            // EXT is stored under the enum name EX, so the string written by
            // ComputePrivateConfigurationDataString must use the same name for parsing to find it.
            toExt = !(privateData.Replace(OpModes.EX.ToString(), "").Length == privateData.Length);
            online = !(privateData.Replace("ONLINE", "").Length == privateData.Length);

        }

        /// <summary>
        /// Builds the string that ParseConfigurationString reads. With only T1 and online set, the
        /// result is " #T1  ONLINE ". The surrounding blanks keep the entries apart.
        /// </summary>
        internal static string ComputePrivateConfigurationDataString(bool toT1, bool toT2, bool toAut, bool toExt, bool online)
        {
            string pc = "";
            if(toT1)
                pc += string.Format(" #{0} ", OpModes.T1.ToString());
            if(toT2)
                pc += string.Format(" #{0} ", OpModes.T2.ToString());
            if(toAut)
                pc += string.Format(" #{0} ", OpModes.AUT.ToString());
            if(toExt)
                pc += string.Format(" #{0} ", OpModes.EX.ToString());
            if (online)
                pc += " ONLINE ";
            return pc;
        }

        #region ISchedulerActionInterface Members

        public SchedulerActionConfigurationData ConfigurationData
        {
            get
            {                
                return acd;
            }
            // Replacing the configuration updates the flags and starts or stops both polling
            // timers according to IsActionEnabled.
            set
            {
                acd = value;
                ParseConfigurationString(acd.PrivateConfigurationData, ref ConsistencyWhenChangeToT1,
                        ref ConsistencyWhenChangeToT2, ref ConsistencyWhenChangeToAUT, ref ConsistencyWhenChangeToEXT, ref ConsistencyAfterOnlineOptimization);
                if (acd.IsActionEnabled)
                {
                    Cross3KrcWrapper.OperationMode.StartSetInfo();
                    Cross3KrcWrapper.EditMode.StartSetInfo();
                }
                else
                {
                    Cross3KrcWrapper.OperationMode.CancelSetInfo();
                    Cross3KrcWrapper.EditMode.CancelSetInfo();
                }
            }
        }

        public void ExecuteAction()
        {
            // Subscription waits for the first scheduler call and not the constructor, because the
            // wrapper singleton is created on first use of Cross3KrcWrapper.
            if (eventSubscribed == false)
            {
                Cross3KrcWrapper.SubscribeDelegateToOperationModeChange(ModeOpChangedEventHandler);
                Cross3KrcWrapper.SubscribeDelegateToEditModeChange(EditModeChangedEventHandler);
                if (acd.IsActionEnabled)
                {
                    Cross3KrcWrapper.OperationMode.StartSetInfo();
                    Cross3KrcWrapper.EditMode.StartSetInfo();
                }
                eventSubscribed = true;
            }
            if (mustSyncronize)
            {
                // Cleared before the refresh, so a change flagged while it runs acts on the next
                // call.
                mustSyncronize = false;
                Cross3KrcWrapper.RefreshAll();
            }
        }

        public ISchedulerActionConfigurationInterface GetConfigurationInterface()
        {
            return new ConsistencySchedulerActionLogicConfiguration();
        }

        #endregion
    }
}
