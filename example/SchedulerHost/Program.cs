// Does the scheduler host's part, and no more: loads the plug-in, runs its actions when they are due,
// hands an operator's mode changes to the controller stand-in and shows the actions' settings pages.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BelneVel.WNS_SchedulerRemoting;
using Microsoft.Win32;
using PrimaryInterOp.Cross3Krc;

namespace SchedulerHost
{
    static class Program
    {
        static readonly List<ISchedulerActionInterface> actions = new List<ISchedulerActionInterface>();

        [STAThread]
        static void Main(string[] args)
        {
            // The scheduler's setup leaves this key; the plug-in opens it and never creates it. Left open:
            // under Mono, closing one handle of a key spoils every other handle of it.
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\LANDALIA Roboter GmbH\Scheduler");

            string path = args.Length > 0 ? args[0]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WNS_ConsistencyScheduler.dll");
            foreach (Type type in Assembly.LoadFrom(path).GetExportedTypes()
                .Where(t => !t.IsAbstract && typeof(ISchedulerActionInterface).IsAssignableFrom(t)))
            {
                var action = (ISchedulerActionInterface)Activator.CreateInstance(type);
                SchedulerActionConfigurationData data = action.ConfigurationData;
                Console.WriteLine("{0}: every {1}, {2}", data.ActionName, data.RepeatInterval, data.IsActionEnabled ? "enabled" : "disabled");
                actions.Add(action);
            }

            using (new System.Threading.Timer(Tick, null, 1000, 1000))
            {
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 3 && words[0] == "set")
                        Controller.SetVariable(words[1], words[2]);
                    else if (line.Trim() == "config")
                        Configure();
                    else
                        Console.WriteLine("commands: set <variable> <value> | config | quit");
                }
            }
            lock (actions) { } // lets a run that has begun end
        }

        // Runs each enabled action at its FirstTimeToExecute, then every RepeatInterval.
        static void Tick(object state)
        {
            lock (actions)
            {
                foreach (ISchedulerActionInterface action in actions)
                {
                    SchedulerActionConfigurationData data = action.ConfigurationData;
                    DateTime due = data.LastExecutionTime == DateTime.MinValue ? data.FirstTimeToExecute
                        : data.LastExecutionTime + data.RepeatInterval;
                    if (!data.IsActionEnabled || DateTime.Now < due)
                        continue;
                    try
                    {
                        action.ExecuteAction();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("{0:HH:mm:ss} {1} failed: {2}", DateTime.Now, data.ActionName, e);
                    }
                    data.LastExecutionTime = DateTime.Now;
                    Console.WriteLine("{0:HH:mm:ss} ran {1}", data.LastExecutionTime, data.ActionName);
                }
            }
        }

        // Shows each action's settings page in a dialog, as the scheduler's settings dialog does.
        static void Configure()
        {
            foreach (ISchedulerActionInterface action in actions)
            {
                ISchedulerActionConfigurationInterface config = action.GetConfigurationInterface();
                if (config == null)
                    continue;
                SchedulerActionConfigurationData data = action.ConfigurationData;
                Control page = config.GetNextPage(true, ref data);
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(page.Width - 170, page.Height + 8) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(page.Width - 85, page.Height + 8) };
                using (var form = new Form { Text = data.ActionName, ClientSize = new Size(page.Width, page.Height + 40), AcceptButton = ok, CancelButton = cancel })
                {
                    form.Controls.AddRange(new Control[] { page, ok, cancel });
                    if (form.ShowDialog() != DialogResult.OK)
                        continue;
                    lock (actions)
                    {
                        config.Accept(ref data);
                        action.ConfigurationData = data;
                    }
                }
            }
        }
    }
}
