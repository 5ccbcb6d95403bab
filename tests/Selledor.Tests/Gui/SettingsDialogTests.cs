using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Selledor.Baseline.Configuration;
using Selledor.Baseline.Configuration.Dialogs;
using Selledor.Baseline.Configuration.XML.Schema;
using Selledor.Tests.Configuration;
using Selledor.Util;
using Xunit;

namespace Selledor.Tests.Gui
{
    public class SettingsDialogTests
    {
        private const string Interval = "Baseline.Tracking.ReportProcessInterval";
        private const string Mode = "Baseline.Tracking.EventRaisingMode";
        private const string Day = "Baseline.Tracking.WeeklyRaisingDay";

        private static IEnumerable<Control> Shown(Control control)
        {
            foreach (Control child in control.Controls)
            {
                if (!child.Visible)
                    continue;
                yield return child;
                foreach (Control inner in Shown(child))
                    yield return inner;
            }
        }

        private static ComboBox ComboFor(Form dialog, string value)
        {
            return Shown(dialog).OfType<ComboBox>().Single(c => ((IList<string>)c.Tag).Contains(value));
        }

        /// <summary>
        /// Opens the wrapper's dialog on the Tracking section as the desktop host does, lets the
        /// user's part run on the shown dialog, and gives back what the wrapper returned.
        /// </summary>
        private static bool ShowAndDo(DesktopConfigurationWrapper wrapper, Action<Form> user)
        {
            Exception failure = null;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                Form dialog = Application.OpenForms.OfType<ConfigDialog>().Single();
                try
                {
                    user(dialog);
                }
                catch (Exception ex)
                {
                    failure = ex;
                    dialog.Close();
                }
            };
            timer.Start();
            bool accepted = wrapper.ShowConfigurationDialogOnSection("Settings", "Baseline.Tracking");
            timer.Dispose();
            if (failure != null)
                throw failure;
            return accepted;
        }

        private static void PressOk(Form dialog)
        {
            Shown(dialog).OfType<Button>().Single(b => b.Name == "cmdOK").PerformClick();
        }

        [Fact]
        public void ValuesEditedInTheDialogComeBackOnOk()
        {
            var wrapper = new DesktopConfigurationWrapper();
            wrapper.InitializeDefaultDesktopConfigurationFor(ConfigurationTests.SampleSchemaXml());

            bool accepted = ShowAndDo(wrapper, dialog =>
            {
                NumericUpDown interval = Shown(dialog).OfType<NumericUpDown>().Single();
                // The validator gave the box the schema's range and step.
                Assert.Equal(10, interval.Minimum);
                Assert.Equal(600, interval.Maximum);
                Assert.Equal(10, interval.Value);
                interval.Value = 120;
                ComboBox mode = ComboFor(dialog, "Weekly");
                mode.SelectedIndex = ((IList<string>)mode.Tag).IndexOf("Weekly");
                PressOk(dialog);
            });

            Assert.True(accepted);
            Assert.True(wrapper.HasConfigurationChanged());
            Assert.Equal(120, wrapper.LongValue(Interval));
            Assert.Equal("Weekly", wrapper.StringValue(Mode));
            Assert.Contains("<value>120</value>", wrapper.SerializeCurrentConfiguration());
        }

        [Fact]
        public void TheDialogKeepsForcedAndInheritedValuesAsTheyStand()
        {
            ConfigurationSchema schema = Serialization.DeserializeFromString<ConfigurationSchema>(ConfigurationTests.SampleSchemaXml());
            var parent = new XMLBasedConfiguration(schema);
            parent.SetValue(Interval, 300L);
            parent.SetMandatoryStatus(Interval, true);
            parent.SetValue(Mode, "Hourly");
            var child = new XMLBasedConfiguration(schema);
            child.ApplyParentConfiguration(parent.ConfigurationData);
            var wrapper = new DesktopConfigurationWrapper();
            wrapper.InitializeDesktopConfigurationFor(Serialization.SerializeToString(child));

            bool accepted = ShowAndDo(wrapper, dialog =>
            {
                NumericUpDown interval = Shown(dialog).OfType<NumericUpDown>().Single();
                Assert.Equal(300, interval.Value);
                Assert.False(interval.Enabled);
                Assert.Equal("Hourly", ComboFor(dialog, "Weekly").SelectedItem);
                ComboBox day = ComboFor(dialog, "Friday");
                day.SelectedIndex = ((IList<string>)day.Tag).IndexOf("Friday");
                PressOk(dialog);
            });

            Assert.True(accepted);
            Assert.Equal("Friday", wrapper.StringValue(Day));
            Assert.Equal(300, wrapper.LongValue(Interval));
            Assert.True(wrapper.IsReadOnly(Interval));
            // Still taken from the parent, not made local by the dialog.
            Assert.Equal("Hourly", wrapper.StringValue(Mode));
            Assert.False(wrapper.wrappedConfiguration.IsLocal(Mode));
            Assert.True(wrapper.wrappedConfiguration.IsLocal(Day));
        }
    }
}
