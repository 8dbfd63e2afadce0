/*
 * Checks the logic action's single settings page. Its check boxes, found by control name, show the
 * configuration passed in, Accept writes them back into data that the action then reads, and the
 * labels come from the language database. Each test starts from cleared registry reports.
 */
using System.Windows.Forms;
using BelneVel.WNS_SchedulerRemoting;
using Xunit;

namespace BelneVel.WNS_ConsistencyScheduler.Tests
{
    // The logic action's settings page, shown as the scheduler's dialog shows it; needs an X display.
    public class SettingsPageTests
    {
        public SettingsPageTests()
        {
            Operator.ClearKey();
        }

        static CheckBox Box(Control page, string name)
        {
            // A name that is not on the page gives null here, so the test fails at the first
            // member it reads.
            return (CheckBox)page.Controls[name];
        }

        [Fact]
        public void FirstPageShowsDataAndGreysChoicesOfDisabledAction()
        {
            var action = new ConsistencySchedulerActionLogic();
            var data = action.ConfigurationData;
            data.IsActionEnabled = false;
            data.PrivateConfigurationData = " #AUT ";
            var config = action.GetConfigurationInterface();
            Control page = config.GetNextPage(true, ref data);

            Assert.False(Box(page, "checkBoxEnable").Checked);
            Assert.True(Box(page, "checkBoxToAut").Checked);
            Assert.False(Box(page, "checkBoxToT1").Checked || Box(page, "checkBoxToExt").Checked);
            // While the action is disabled its choices are greyed, and checking Enable makes them
            // usable at once, before any Accept.
            Assert.False(Box(page, "checkBoxToAut").Enabled);
            Box(page, "checkBoxEnable").Checked = true;
            Assert.True(Box(page, "checkBoxToAut").Enabled);
            // Asking for a page after the first gives null, because there is only one.
            Assert.Null(config.GetNextPage(false, ref data));
        }

        [Fact]
        public void AcceptWritesChoicesThatTheActionReadsBack()
        {
            var action = new ConsistencySchedulerActionLogic();
            var data = action.ConfigurationData;
            var config = action.GetConfigurationInterface();
            Control page = config.GetNextPage(true, ref data);
            Box(page, "checkBoxToT1").Checked = false;
            Box(page, "checkBoxAfterOnlineOptimization").Checked = true;
            Box(page, "checkBoxEnable").Checked = false;

            // The action sees the choices only after data is assigned back to ConfigurationData;
            // unticking Enable shows up as IsActionEnabled false.
            Assert.True(config.Accept(ref data));
            action.ConfigurationData = data;
            Assert.False(data.IsActionEnabled);
            Assert.False(action.ConsistencyWhenChangeToT1);
            Assert.True(action.ConsistencyWhenChangeToT2 && action.ConsistencyWhenChangeToAUT && action.ConsistencyWhenChangeToEXT
                && action.ConsistencyAfterOnlineOptimization);
        }

        [Fact]
        public void PageShowsStringsOfTheLanguageDatabaseAndKeysItLacks()
        {
            var action = new ConsistencySchedulerActionLogic();
            var data = action.ConfigurationData;
            var config = action.GetConfigurationInterface();
            // An ActionName missing from the language database is shown as the name itself, while
            // the T1 label is the database's text.
            data.ActionName = "NoSuchName";
            Control page = config.GetNextPage(true, ref data);

            Assert.Equal("On change to T1", Box(page, "checkBoxToT1").Text);
            Assert.Equal("NoSuchName", page.Controls["textBoxActionName"].Text);
        }
    }
}
