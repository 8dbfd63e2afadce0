// Stand-in for the scheduler host's plug-in contract (BelneVel.WNS_SchedulerRemoting): the members that
// the plug-in uses and nothing more. On the robot's PC the scheduler ships this assembly.
using System;
using System.Windows.Forms;

namespace BelneVel.WNS_SchedulerRemoting
{
    public enum SchedulerActionType { one_time, offline }

    [Serializable]
    public class SchedulerActionConfigurationData
    {
        public string ActionName { get; set; }
        public string ActionDescription { get; set; }
        public SchedulerActionType ActionType { get; set; }
        public TimeSpan MinRepeatInterval { get; set; }
        public TimeSpan RepeatInterval { get; set; }
        public DateTime FirstTimeToExecute { get; set; }
        public DateTime LastExecutionTime { get; set; }
        public bool DependsOnCross { get; set; }
        public bool IsActionEnabled { get; set; }
        public string PrivateConfigurationData { get; set; }
    }

    // Implemented by every action that the scheduler loads from a plug-in.
    public interface ISchedulerActionInterface
    {
        SchedulerActionConfigurationData ConfigurationData { get; set; }
        void ExecuteAction();
        ISchedulerActionConfigurationInterface GetConfigurationInterface();
    }

    // The pages that the scheduler's settings dialog shows for one action.
    public interface ISchedulerActionConfigurationInterface
    {
        bool Accept(ref SchedulerActionConfigurationData configData);
        bool HasPrevious();
        Control GetNextPage(bool bFirstPage, ref SchedulerActionConfigurationData configData);
        Control GetPreviousPage(ref SchedulerActionConfigurationData configData);
        bool HasNext();
        bool IsDirty();
    }
}
