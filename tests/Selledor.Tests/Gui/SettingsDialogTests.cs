/*
 * Tests the settings dialog by driving it in process and checking what the configuration holds
 * afterwards. Each test builds a DesktopConfigurationWrapper from the sample schema or a changed
 * copy of it, then opens it through ShowAndDo. ShowAndDo registers the test's actions to run once
 * the modal dialog is up. Those actions locate controls through Shown and ComboFor, edit them and
 * press OK or Cancel. Once the modal call returns, the test asserts on the accepted flag and on
 * the wrapper's stored values. The last test checks ConfigDialogAttribute directly, with a
 * validator that refuses every apply.
 */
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
        /// <summary>
        /// Full keys of the three Tracking settings that the tests edit and read back through the
        /// wrapper.
        /// </summary>
        private const string Interval = "Baseline.Tracking.ReportProcessInterval";
        private const string Mode = "Baseline.Tracking.EventRaisingMode";
        private const string Day = "Baseline.Tracking.WeeklyRaisingDay";

        /// <summary>
        /// Walks the control tree depth first and yields only visible controls. A hidden control's
        /// whole subtree is skipped, because the loop never descends into it.
        /// </summary>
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

        /// <summary>
        /// Finds the one visible combo box whose Tag list holds the given value, so "Friday" picks
        /// the day combo and "Weekly" the mode combo. Single throws if no combo or more than one
        /// combo matches. The cast throws if a visible combo's Tag is not an IList&lt;string&gt;.
        /// </summary>
        private static ComboBox ComboFor(Form dialog, string value)
        {
            return Shown(dialog).OfType<ComboBox>().Single(c => ((IList<string>)c.Tag).Contains(value));
        }

        /// <summary>
        /// Opens the wrapper's dialog on the Tracking section as the desktop host does, lets the
        /// user's part run on the shown dialog, and gives back what the wrapper returned.
        /// </summary>
        private static bool ShowAndDo(DesktopConfigurationWrapper wrapper, Action<Form> user, string section = "Baseline.Tracking")
        {
            // Set inside the dialog callback and read after the modal call returns, so a failed
            // assertion can be raised on the test's side.
            Exception failure = null;
            Dialogs.OnNext(dialog =>
            {
                try
                {
                    user((ConfigDialog)dialog);
                }
                catch (Exception ex)
                {
                    // Closing the dialog lets ShowConfigurationDialogOnSection return even when an
                    // assertion fails. The captured exception is then rethrown below.
                    failure = ex;
                    dialog.Close();
                }
            });
            // Blocks until the dialog closes; the registered callback runs while it is shown.
            bool accepted = wrapper.ShowConfigurationDialogOnSection("Settings", section);
            if (failure != null)
                throw failure;
            return accepted;
        }

        private static void PressOk(Form dialog)
        {
            dialog.Find<Button>("cmdOK").PerformClick();
        }

        [Fact]
        public void ValuesEditedInTheDialogComeBackOnOk()
        {
            var wrapper = new DesktopConfigurationWrapper();
            wrapper.InitializeDefaultDesktopConfigurationFor(ConfigurationTests.SampleSchemaXml());

            // Disabling the day key should leave its combo shown but not enabled, which the first
            // assertion checks.
            wrapper.SetKeysToDisable(Day);

            bool accepted = ShowAndDo(wrapper, dialog =>
            {
                Assert.False(ComboFor(dialog, "Friday").Enabled);
                NumericUpDown interval = Shown(dialog).OfType<NumericUpDown>().Single();
                // The validator gave the box the schema's range and step.
                Assert.Equal(10, interval.Minimum);
                Assert.Equal(600, interval.Maximum);
                // The box starts at the default of 10, the bottom of the 10 to 600 range.
                Assert.Equal(10, interval.Value);
                interval.Value = 120;
                ComboBox mode = ComboFor(dialog, "Weekly");
                // Selecting by index in the Tag list keeps the chosen entry tied to the stored
                // value, whatever text the combo shows.
                mode.SelectedIndex = ((IList<string>)mode.Tag).IndexOf("Weekly");
                PressOk(dialog);
            });

            Assert.True(accepted);
            Assert.True(wrapper.HasConfigurationChanged());
            Assert.Equal(120, wrapper.LongValue(Interval));
            Assert.Equal("Weekly", wrapper.StringValue(Mode));
            // The edited interval also reaches the serialized XML, not just the in-memory value.
            Assert.Contains("<value>120</value>", wrapper.SerializeCurrentConfiguration());
        }

        [Fact]
        public void ASectionOfCheckBoxesAloneShowsThemAll()
        {
            var wrapper = new DesktopConfigurationWrapper();
            wrapper.InitializeDefaultDesktopConfigurationFor(ConfigurationTests.SampleSchemaXml());

            ShowAndDo(wrapper, dialog =>
            {
                CheckBox[] days = Shown(dialog).OfType<CheckBox>().ToArray();
                // The PeriodicReport section holds exactly seven check boxes.
                Assert.Equal(7, days.Length);
                // Each box, and every control it stands in, up to the dialog, has a width.
                foreach (CheckBox day in days)
                    for (Control c = day; c != dialog; c = c.Parent)
                        Assert.True(c.Width > 0, c.GetType().Name);
                // Cancel closes the dialog, since this test edits nothing.
                dialog.CancelButton.PerformClick();
            }, "Baseline.Tracking.Behavior.PeriodicReport");
        }

        [Fact]
        public void TheDialogKeepsForcedAndInheritedValuesAsTheyStand()
        {
            // Builds a two-level configuration: the parent forces the interval to 300 as mandatory
            // and sets the mode to Hourly, and the child inherits both.
            ConfigurationSchema schema = Serialization.DeserializeFromString<ConfigurationSchema>(ConfigurationTests.SampleSchemaXml());
            var parent = new XMLBasedConfiguration(schema);
            parent.SetValue(Interval, 300L);
            parent.SetMandatoryStatus(Interval, true);
            parent.SetValue(Mode, "Hourly");
            var child = new XMLBasedConfiguration(schema);
            child.ApplyParentConfiguration(parent.ConfigurationData);
            var wrapper = new DesktopConfigurationWrapper();
            // The wrapper is loaded from the child's serialized form, so the inherited values
            // arrive in the same form the dialog reads.
            wrapper.InitializeDesktopConfigurationFor(Serialization.SerializeToString(child));

            bool accepted = ShowAndDo(wrapper, dialog =>
            {
                NumericUpDown interval = Shown(dialog).OfType<NumericUpDown>().Single();
                Assert.Equal(300, interval.Value);
                // A mandatory inherited value is shown but cannot be edited.
                Assert.False(interval.Enabled);
                Assert.Equal("Hourly", ComboFor(dialog, "Weekly").SelectedItem);
                ComboBox day = ComboFor(dialog, "Friday");
                // Only the day is changed, so after OK it should be the one key that becomes
                // local.
                day.SelectedIndex = ((IList<string>)day.Tag).IndexOf("Friday");
                PressOk(dialog);
            });

            Assert.True(accepted);
            Assert.Equal("Friday", wrapper.StringValue(Day));
            Assert.Equal(300, wrapper.LongValue(Interval));
            // The forced interval is still read-only after the dialog is accepted.
            Assert.True(wrapper.IsReadOnly(Interval));
            // Still taken from the parent, not made local by the dialog.
            Assert.Equal("Hourly", wrapper.StringValue(Mode));
            Assert.False(wrapper.wrappedConfiguration.IsLocal(Mode));
            Assert.True(wrapper.wrappedConfiguration.IsLocal(Day));
        }

        [Fact]
        public void TheDialogRefusesAValueItsValidatorRefusesAndCommitsNothing()
        {
            // A second, wider validation widens the box, so 700 reaches the first one; Enabled
            // false switches the raising mode off.
            string schema = ConfigurationTests.SampleSchemaXml()
                .Replace("max='600' min='10' step='10'/>", "max='600' min='10' step='10'/><validation xsi:type='NumericMinMaxValidation' decimalPlaces='0' max='1000' min='0' step='10'/>")
                .Replace("<item xsi:type='Attribute'  name='Enabled' type='bool' default='false'>", "<item xsi:type='Attribute'  name='Enabled' type='bool' default='false'><disables><disable value='FALSE'><item>EventRaisingMode</item></disable></disables>");
            // Because Enabled defaults to false, the added disable rule turns the mode combo off
            // until the check box is ticked.
            var wrapper = new DesktopConfigurationWrapper();
            wrapper.InitializeDefaultDesktopConfigurationFor(schema);
            string message = null;

            bool accepted = ShowAndDo(wrapper, dialog =>
            {
                ComboBox mode = ComboFor(dialog, "Weekly");
                Assert.False(mode.Enabled);
                // The section shows exactly one check box, the Enabled attribute; ticking it
                // enables the mode combo at once, before OK.
                Shown(dialog).OfType<CheckBox>().Single().Checked = true;
                Assert.True(mode.Enabled);
                ComboBox day = ComboFor(dialog, "Friday");
                day.SelectedIndex = ((IList<string>)day.Tag).IndexOf("Friday");
                // 700 is allowed by the widened 0 to 1000 box range but lies above the first
                // validation's maximum of 600.
                Shown(dialog).OfType<NumericUpDown>().Single().Value = 700;

                // OK marks the refused value, shows the refusal in a message box and keeps the
                // dialog open.
                Dialogs.OnNext(box =>
                {
                    // The message box is a Form, so its Text is the caption, which is checked
                    // after the dialog closes.
                    message = box.Text;
                    box.Close();
                });
                PressOk(dialog);
                Assert.True(dialog.Visible);
                // Of all the captions, only the one for the interval key is checked for the error
                // mark.
                Assert.True(Shown(dialog).OfType<SectionAttributeCaption>().Single(c => c.AttributeTarget.Key == Interval).Error);
                dialog.CancelButton.PerformClick();
            });

            // After cancelling, none of the edits is kept: interval, day and Enabled all hold
            // their values from before the dialog was opened.
            Assert.False(accepted);
            Assert.Equal("Baseline Configuration", message);
            Assert.Equal(10, wrapper.LongValue(Interval));
            Assert.Equal("Mondy", wrapper.StringValue(Day));
            Assert.False(wrapper.BooleanValue("Baseline.Tracking.Enabled"));
        }

        /// <summary>
        /// A stub validator: it returns true from ValidateHide, refuses every apply and leaves the
        /// control unchanged.
        /// </summary>
        private class AnswersFalse : IConfigDialogControlValidator
        {
            public bool ValidateHide(Control control) { return true; }
            public bool ValidateApply(Control control) { return false; }
            public void ConfigureControl(Control control) { }
        }

        [Fact]
        public void AValueItsValidatorAnswersFalseToIsNotWritten()
        {
            var configuration = new XMLBasedConfiguration(Serialization.DeserializeFromString<ConfigurationSchema>(ConfigurationTests.SampleSchemaXml()));
            // The attribute edits the mode key as a string and gets the refusing validator;
            // "Daily" is handed to the data exchanger.
            var attribute = new ConfigDialogAttribute(Mode, null, new StringAttributeFactory(null), new AnswersFalse(), new StringConfigDialogDataExchanger("Daily"));
            // Typing "Weekly" into the created control gives ApplyTo a changed value to refuse.
            attribute.CreateControl().Control.Text = "Weekly";

            // ApplyTo is expected to fail, and the configuration's mode must not have become
            // "Weekly".
            Assert.ThrowsAny<Exception>(() => attribute.ApplyTo(configuration, Mode, true));
            Assert.NotEqual("Weekly", configuration.StringValue(Mode));
        }
    }
}
