using BelneVel.WNS_SchedulerRemoting;
using PrimaryInterOp.Cross3Krc;
using Xunit;

namespace BelneVel.WNS_ConsistencyScheduler.Tests
{
    public class SchedulerActionTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with both change flags
        /// at 0 and no values queued.
        /// </summary>
        public SchedulerActionTests()
        {
            Operator.ClearKey();
        }

        // Runs the action as the scheduler does and tells how many refreshes it asked for.
        static int Refreshes(ISchedulerActionInterface action)
        {
            // RefreshCount is static and keeps growing across tests, so the result is a
            // difference: 4 before and 5 after gives 1.
            int before = Controller.RefreshCount;
            action.ExecuteAction();
            return Controller.RefreshCount - before;
        }

        // Turns the logic action off in its settings, which stops the polling of the mode changes.
        static void StopPolling()
        {
            new ConsistencySchedulerActionLogic().ConfigurationData = new SchedulerActionConfigurationData { IsActionEnabled = false };
        }

        [Fact]
        public void T1T2ActionRefreshesInTestModesOnly()
        {
            var action = new ConsistencyT1_2ModeSchedulerAction();
            Operator.Set("$MODE_OP", "#T1");
            Assert.Equal(1, Refreshes(action));
            Operator.Set("$MODE_OP", "#AUT");
            Assert.Equal(0, Refreshes(action));
            // With the logic action turned off nothing polls the changes; the mode is still read afresh.
            StopPolling();
            // Operator.Set is not used here because it would wait up to 15 s for a delivery that
            // stopped polling never makes, and then fail.
            Controller.SetVariable("$MODE_OP", "#T2");
            Assert.Equal(1, Refreshes(action));
        }

        [Fact]
        public void AutExtActionRefreshesInAutomaticModesOnly()
        {
            var action = new ConsistencyAUT_EXTSchedulerAction();
            // For this action #EX asks for a refresh and #T2 does not, the reverse of the test
            // above.
            Operator.Set("$MODE_OP", "#EX");
            Assert.Equal(1, Refreshes(action));
            Operator.Set("$MODE_OP", "#T2");
            Assert.Equal(0, Refreshes(action));
            StopPolling();
            Controller.SetVariable("$MODE_OP", "#AUT");
            Assert.Equal(1, Refreshes(action));
        }

        [Fact]
        public void LogicActionRefreshesOnceAfterChangeToSelectedMode()
        {
            var action = new ConsistencySchedulerActionLogic();
            Operator.Set("$MODE_OP", "#T2");
            Assert.Equal(0, Refreshes(action));
            Operator.Set("$MODE_OP", "#EX");
            Assert.Equal(1, Refreshes(action));
            // A second run with no new change asks for nothing, so one change leads to one
            // refresh.
            Assert.Equal(0, Refreshes(action));
        }

        [Fact]
        public void LogicActionIgnoresChangeToModeNotSelected()
        {
            var action = new ConsistencySchedulerActionLogic();
            // The padded string selects #T2 alone, so a switch to #T1 is not acted on.
            action.ConfigurationData = new SchedulerActionConfigurationData { IsActionEnabled = true, PrivateConfigurationData = " #T2 " };
            // The result is discarded because this run uses up any change the action still had
            // pending, so the count below covers only the switch to #T1.
            Refreshes(action);
            Operator.Set("$MODE_OP", "#T1");
            Assert.Equal(0, Refreshes(action));
        }

        [Fact]
        public void LogicActionRefreshesWhenEditModeLeaves2()
        {
            var action = new ConsistencySchedulerActionLogic();
            Refreshes(action);
            Operator.Set("$EDIT_MODE", "1");
            Assert.Equal(0, Refreshes(action));
            // Entering edit mode 2 asks for nothing; the refresh comes when the mode goes back to
            // 1.
            Operator.Set("$EDIT_MODE", "2");
            Assert.Equal(0, Refreshes(action));
            Operator.Set("$EDIT_MODE", "1");
            Assert.Equal(1, Refreshes(action));
        }

        [Fact]
        public void DisabledLogicActionStopsPolling()
        {
            var action = new ConsistencySchedulerActionLogic();
            Refreshes(action);
            var data = action.ConfigurationData;
            data.IsActionEnabled = false;
            action.ConfigurationData = data;
            Controller.SetVariable("$MODE_OP", "#T1");
            // Six seconds is longer than the 5 s poll, so an active poll would have cleared the
            // flag by now.
            System.Threading.Thread.Sleep(6000);
            Assert.False(Operator.Delivered("ModeOp"));
            data.IsActionEnabled = true;
            action.ConfigurationData = data;
            Operator.WaitFor(() => Operator.Delivered("ModeOp"), 10);
        }

        [Fact]
        public void LogicActionFlagsFollowConfigurationString()
        {
            var action = new ConsistencySchedulerActionLogic();
            Assert.True(action.ConsistencyWhenChangeToT1 && action.ConsistencyWhenChangeToT2 && action.ConsistencyWhenChangeToAUT
                && action.ConsistencyWhenChangeToEXT && !action.ConsistencyAfterOnlineOptimization);
            // By default all four mode changes are selected and online optimization is not. This
            // string keeps only #EX and turns ONLINE on, and its extra spaces are ignored.
            action.ConfigurationData = new SchedulerActionConfigurationData { IsActionEnabled = true, PrivateConfigurationData = " #EX  ONLINE " };
            Assert.False(action.ConsistencyWhenChangeToT1 || action.ConsistencyWhenChangeToT2 || action.ConsistencyWhenChangeToAUT);
            Assert.True(action.ConsistencyWhenChangeToEXT && action.ConsistencyAfterOnlineOptimization);
        }
    }
}
