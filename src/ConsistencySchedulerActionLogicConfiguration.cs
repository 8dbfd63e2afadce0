/*
 * Provides the settings panel for the logic scheduler action. GetNextPage with the first-page flag
 * loads the action name, description, last run time, enable flag and the five mode options from
 * the configuration data. It decodes the private string with
 * ConsistencySchedulerActionLogic.ParseConfigurationString. Accept writes the enable flag back,
 * along with a new string built by ComputePrivateConfigurationDataString, so the two formats stay
 * in step. The panel is a single page, and the option boxes can be edited only while the enable
 * box is checked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using BelneVel.WNS_SchedulerRemoting;

namespace BelneVel.WNS_ConsistencyScheduler
{
    public class ConsistencySchedulerActionLogicConfiguration
        : UserControl, ISchedulerActionConfigurationInterface
    {
        public ConsistencySchedulerActionLogicConfiguration()
        {
            InitializeComponent();
            SetUIStrings();  // Localize strings of GUI
            // InitializeComponent sets Checked before it attaches the CheckedChanged handler, so
            // the handler never ran; calling it here aligns the option boxes' Enabled state with
            // the enable box.
            checkBoxEnable_CheckedChanged(this, EventArgs.Empty); // syncronize GUI
        }

        // Localize strings of Gui
        private void SetUIStrings()
        {
            // Each key is looked up in the SchedulerConfiguration module, and the key itself is
            // shown if the lookup throws. The name and description set here are placeholders that
            // GetNextPage replaces.
            textBoxActionDescription.Text = LanguageDB.GetLanguageString("ActionDescription");
            labelActionDescription.Text = LanguageDB.GetLanguageString("Description");
            labelActionName.Text = LanguageDB.GetLanguageString("Name");
            textBoxActionName.Text = LanguageDB.GetLanguageString("ActionName");
            labelLasttRun.Text = LanguageDB.GetLanguageString("LastRun");
            checkBoxEnable.Text = LanguageDB.GetLanguageString("Enabled");
            labelSelection.Text = LanguageDB.GetLanguageString("EnsureConsistency");
            checkBoxToT1.Text = LanguageDB.GetLanguageString("ToT1");
            checkBoxToT2.Text = LanguageDB.GetLanguageString("ToT2");
            checkBoxToAut.Text = LanguageDB.GetLanguageString("ToAUT");
            checkBoxToExt.Text = LanguageDB.GetLanguageString("ToEXT");
            checkBoxAfterOnlineOptimization.Text = LanguageDB.GetLanguageString("AfterOnlineOptimization");
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and only the base
            // disposal runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dtLastRun = new System.Windows.Forms.DateTimePicker();
            this.textBoxActionDescription = new System.Windows.Forms.TextBox();
            this.labelActionDescription = new System.Windows.Forms.Label();
            this.labelActionName = new System.Windows.Forms.Label();
            this.textBoxActionName = new System.Windows.Forms.TextBox();
            this.labelLasttRun = new System.Windows.Forms.Label();
            this.checkBoxEnable = new System.Windows.Forms.CheckBox();
            this.labelSelection = new System.Windows.Forms.Label();
            this.checkBoxToT1 = new System.Windows.Forms.CheckBox();
            this.checkBoxToT2 = new System.Windows.Forms.CheckBox();
            this.checkBoxToAut = new System.Windows.Forms.CheckBox();
            this.checkBoxToExt = new System.Windows.Forms.CheckBox();
            this.checkBoxAfterOnlineOptimization = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // dtLastRun
            // 
            this.dtLastRun.CustomFormat = "dd.MM.yyyy HH:mm:ss";
            this.dtLastRun.Enabled = false;
            this.dtLastRun.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtLastRun.Location = new System.Drawing.Point(89, 94);
            this.dtLastRun.Name = "dtLastRun";
            this.dtLastRun.Size = new System.Drawing.Size(127, 20);
            this.dtLastRun.TabIndex = 12;
            this.dtLastRun.TabStop = false;
            // 
            // textBoxActionDescription
            // 
            this.textBoxActionDescription.Location = new System.Drawing.Point(89, 47);
            this.textBoxActionDescription.Multiline = true;
            this.textBoxActionDescription.Name = "textBoxActionDescription";
            this.textBoxActionDescription.ReadOnly = true;
            this.textBoxActionDescription.Size = new System.Drawing.Size(306, 38);
            this.textBoxActionDescription.TabIndex = 2;
            this.textBoxActionDescription.TabStop = false;
            this.textBoxActionDescription.Text = "ActionDescription";
            // 
            // labelActionDescription
            // 
            this.labelActionDescription.Location = new System.Drawing.Point(8, 46);
            this.labelActionDescription.Name = "labelActionDescription";
            this.labelActionDescription.Size = new System.Drawing.Size(80, 20);
            this.labelActionDescription.TabIndex = 9;
            this.labelActionDescription.Text = "Description";
            this.labelActionDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelActionName
            // 
            this.labelActionName.Location = new System.Drawing.Point(9, 13);
            this.labelActionName.Name = "labelActionName";
            this.labelActionName.Size = new System.Drawing.Size(72, 20);
            this.labelActionName.TabIndex = 5;
            this.labelActionName.Text = "Name";
            this.labelActionName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxActionName
            // 
            this.textBoxActionName.Location = new System.Drawing.Point(89, 12);
            this.textBoxActionName.Name = "textBoxActionName";
            this.textBoxActionName.ReadOnly = true;
            this.textBoxActionName.Size = new System.Drawing.Size(306, 20);
            this.textBoxActionName.TabIndex = 1;
            this.textBoxActionName.TabStop = false;
            this.textBoxActionName.Text = "ActionName";
            // 
            // labelLasttRun
            // 
            this.labelLasttRun.Location = new System.Drawing.Point(9, 94);
            this.labelLasttRun.Name = "labelLasttRun";
            this.labelLasttRun.Size = new System.Drawing.Size(72, 20);
            this.labelLasttRun.TabIndex = 7;
            this.labelLasttRun.Text = "LastRun";
            this.labelLasttRun.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBoxEnable
            // 
            this.checkBoxEnable.Checked = true;
            this.checkBoxEnable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxEnable.Location = new System.Drawing.Point(11, 122);
            this.checkBoxEnable.Name = "checkBoxEnable";
            this.checkBoxEnable.Size = new System.Drawing.Size(101, 20);
            this.checkBoxEnable.TabIndex = 3;
            this.checkBoxEnable.Text = "Enabled";
            this.checkBoxEnable.CheckedChanged += new System.EventHandler(this.checkBoxEnable_CheckedChanged);
            // 
            // labelSelection
            // 
            this.labelSelection.Location = new System.Drawing.Point(8, 147);
            this.labelSelection.Name = "labelSelection";
            this.labelSelection.Size = new System.Drawing.Size(136, 20);
            this.labelSelection.TabIndex = 7;
            this.labelSelection.Text = "EnsureConsistency";
            this.labelSelection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBoxToT1
            // 
            this.checkBoxToT1.Checked = true;
            this.checkBoxToT1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxToT1.Location = new System.Drawing.Point(24, 168);
            this.checkBoxToT1.Name = "checkBoxToT1";
            this.checkBoxToT1.Size = new System.Drawing.Size(328, 20);
            this.checkBoxToT1.TabIndex = 4;
            this.checkBoxToT1.Text = "ToT1";
            // 
            // checkBoxToT2
            // 
            this.checkBoxToT2.Checked = true;
            this.checkBoxToT2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxToT2.Location = new System.Drawing.Point(24, 192);
            this.checkBoxToT2.Name = "checkBoxToT2";
            this.checkBoxToT2.Size = new System.Drawing.Size(328, 20);
            this.checkBoxToT2.TabIndex = 5;
            this.checkBoxToT2.Text = "ToT2";
            // 
            // checkBoxToAut
            // 
            this.checkBoxToAut.Checked = true;
            this.checkBoxToAut.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxToAut.Location = new System.Drawing.Point(24, 216);
            this.checkBoxToAut.Name = "checkBoxToAut";
            this.checkBoxToAut.Size = new System.Drawing.Size(328, 20);
            this.checkBoxToAut.TabIndex = 6;
            this.checkBoxToAut.Text = "ToAUT";
            // 
            // checkBoxToExt
            // 
            this.checkBoxToExt.Checked = true;
            this.checkBoxToExt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxToExt.Location = new System.Drawing.Point(24, 240);
            this.checkBoxToExt.Name = "checkBoxToExt";
            this.checkBoxToExt.Size = new System.Drawing.Size(328, 20);
            this.checkBoxToExt.TabIndex = 7;
            this.checkBoxToExt.Text = "ToEXT";
            // 
            // checkBoxAfterOnlineOptimization
            // 
            this.checkBoxAfterOnlineOptimization.Checked = true;
            this.checkBoxAfterOnlineOptimization.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAfterOnlineOptimization.Location = new System.Drawing.Point(24, 264);
            this.checkBoxAfterOnlineOptimization.Name = "checkBoxAfterOnlineOptimization";
            this.checkBoxAfterOnlineOptimization.Size = new System.Drawing.Size(328, 20);
            this.checkBoxAfterOnlineOptimization.TabIndex = 8;
            this.checkBoxAfterOnlineOptimization.Text = "AfterOnlineOptimization";
            // 
            // ConsistencySchedulerActionLogicConfiguration
            // 
            this.BackColor = System.Drawing.Color.LemonChiffon;
            this.Controls.Add(this.dtLastRun);
            this.Controls.Add(this.textBoxActionDescription);
            this.Controls.Add(this.labelActionDescription);
            this.Controls.Add(this.labelActionName);
            this.Controls.Add(this.textBoxActionName);
            this.Controls.Add(this.labelLasttRun);
            this.Controls.Add(this.checkBoxEnable);
            this.Controls.Add(this.labelSelection);
            this.Controls.Add(this.checkBoxToT1);
            this.Controls.Add(this.checkBoxToT2);
            this.Controls.Add(this.checkBoxToAut);
            this.Controls.Add(this.checkBoxToExt);
            this.Controls.Add(this.checkBoxAfterOnlineOptimization);
            this.Name = "ConsistencySchedulerActionLogicConfiguration";
            this.Size = new System.Drawing.Size(402, 296);
            this.SizeChanged += new System.EventHandler(this.ConsistencySchedulerActionLogic_SizeChanged);
            this.ResumeLayout(false);

        }
        #endregion
        #region Variables
        private DateTimePicker dtLastRun;
        private TextBox textBoxActionDescription;
        private Label labelActionDescription;
        private Label labelActionName;
        private TextBox textBoxActionName;
        private Label labelLasttRun;
        private CheckBox checkBoxEnable;
        private Label labelSelection;
        private System.ComponentModel.Container components = null;
        private CheckBox checkBoxToT1;
        private CheckBox checkBoxToT2;
        private CheckBox checkBoxToAut;
        private CheckBox checkBoxToExt;
        private CheckBox checkBoxAfterOnlineOptimization;
        
        #endregion
        #region ISchedulerActionConfigurationInterface Members

        // Called when the user pressed OK
        public bool Accept(ref SchedulerActionConfigurationData configData)
        {
            configData.IsActionEnabled = checkBoxEnable.Checked;
            // Example: with only T1 and AUT checked this stores " #T1  #AUT ", which
            // ParseConfigurationString reads back as exactly those two flags. The method always
            // returns true, so every input is accepted.
            configData.PrivateConfigurationData = ConsistencySchedulerActionLogic.ComputePrivateConfigurationDataString(checkBoxToT1.Checked,
                checkBoxToT2.Checked, checkBoxToAut.Checked, checkBoxToExt.Checked, checkBoxAfterOnlineOptimization.Checked);
            return true;
        }

        public bool HasPrevious()
        {
            return false;
        }

        // Called from host framework when user pressed Next
        public System.Windows.Forms.Control GetNextPage(bool bFirstPage, ref SchedulerActionConfigurationData configData)
        {
            // Only the first request returns this panel; any later request gets null, which
            // matches HasNext returning false.
            if (bFirstPage)
            {
                this.SuspendLayout();

                // ActionName and ActionDescription hold language keys such as "Logic_CAName",
                // which are translated for display.
                textBoxActionName.Text = LanguageDB.GetLanguageString(configData.ActionName);
                textBoxActionDescription.Text = LanguageDB.GetLanguageString(configData.ActionDescription);
                // An action that has never run carries DateTime.MinValue, which is below the
                // earliest date a DateTimePicker accepts, so the picker's minimum date is shown
                // instead.
                if (configData.LastExecutionTime != DateTime.MinValue)
                    dtLastRun.Value = configData.LastExecutionTime;
                else
                    dtLastRun.Value = DateTimePicker.MinDateTime;

                checkBoxEnable.Checked = configData.IsActionEnabled;
                
                bool toT1 = false, toT2 = false, toAut = false, toExt = false, online = false;
                // A null private string is read as empty, which leaves all five option boxes
                // unchecked.
                ConsistencySchedulerActionLogic.ParseConfigurationString(configData.PrivateConfigurationData,
                    ref toT1, ref toT2, ref toAut, ref toExt, ref online );
                checkBoxToT1.Checked = toT1;
                checkBoxToT2.Checked = toT2;
                checkBoxToAut.Checked = toAut;
                checkBoxToExt.Checked = toExt;
                checkBoxAfterOnlineOptimization.Checked = online;
                // Setting Checked raises CheckedChanged only when the value actually changes, so
                // the handler is called explicitly to resync the option boxes.
                checkBoxEnable_CheckedChanged(this, EventArgs.Empty);
                this.ResumeLayout();
                return this;
            }
            return null;
        }

        // not implemented, but called from host framwork
        public System.Windows.Forms.Control GetPreviousPage(ref SchedulerActionConfigurationData configData)
        {
            return null;
        }
        public bool HasNext()
        {
            return false;
        }

        // So called from host framework 
        public bool IsDirty()
        {
            // Reports a change on every call, whether or not the user edited anything.
            return true;
        }

        #endregion
        #region event-handlers
        // called when the controls size was changed
        private void ConsistencySchedulerActionLogic_SizeChanged(object sender, EventArgs e)
        {
            // Stretches both text boxes to 5 pixels short of the right edge; for example, a width
            // of 402 with Left 89 gives 308.
            textBoxActionDescription.Width = this.Width - textBoxActionDescription.Left - 5;
            textBoxActionName.Width = this.Width - textBoxActionName.Left - 5;
        }

        // called when the user change value of checkbox
        private void checkBoxEnable_CheckedChanged(object sender, EventArgs e)
        {
            // This chained assignment gives all five option boxes the enable box's state, so they
            // are greyed out while the action is disabled.
            checkBoxToT1.Enabled = checkBoxToT2.Enabled = checkBoxToAut.Enabled = checkBoxToExt.Enabled
                = checkBoxAfterOnlineOptimization.Enabled = checkBoxEnable.Checked;
        }
        #endregion        
    }
}
