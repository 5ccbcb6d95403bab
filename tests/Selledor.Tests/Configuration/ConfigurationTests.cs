/*
 * Checks the configuration library through its tests: values are set and read through
 * DesktopConfigurationWrapper, XMLBasedConfiguration, FileConfigurationSource and
 * HashmapConfiguration, and checked against the schema loaded from sample-schema.xml. Each test
 * builds its own configurations from a freshly deserialized schema, so no state is shared between
 * tests. Several tests apply a parent's ConfigurationData to a child and check which values the
 * child inherits, which it may override and which are enforced. Others check that a value survives
 * being written out and read back through string serialization, a file pair, purging or
 * BinaryFormatter.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Selledor.Baseline.Configuration;
using Selledor.Baseline.Configuration.XML.Data;
using Selledor.Baseline.Configuration.XML.Schema;
using Selledor.Util;
using Xunit;

namespace Selledor.Tests.Configuration
{
    public class ConfigurationTests
    {
        /// <summary>
        /// Keys of four values in the sample schema; in the schema the tests use, Interval defaults
        /// to 10, Mode to "Daily", Threshold to 2 and Percentil to 0.9.
        /// </summary>
        private const string Interval = "Baseline.Tracking.ReportProcessInterval";
        private const string Mode = "Baseline.Tracking.EventRaisingMode";
        private const string Threshold = "Baseline.Tracking.Behavior.UnattendedDelayThreshold";
        private const string Percentil = "Baseline.Tracking.EarnedValue.EstimationRiskPercentil";

        /// <summary>
        /// The default schema of Tests/InsertBaseConfigurationContext, as examples/Settings holds it.
        /// </summary>
        internal static string SampleSchemaXml()
        {
            // The file is read from the test run's base directory, so it must be copied next to
            // the test assembly.
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-schema.xml"));
        }

        private static ConfigurationSchema SampleSchema()
        {
            // A new schema object is built on each call, so tests never share one.
            return Serialization.DeserializeFromString<ConfigurationSchema>(SampleSchemaXml());
        }

        [Fact]
        public void TheWrapperSerializesAValueSetThroughItAndReadsItBack()
        {
            var wrapper = new DesktopConfigurationWrapper();
            // The call returns true when a default configuration is built from the schema text;
            // before anything is set, Interval reads the schema's default of 10.
            Assert.True(wrapper.InitializeDefaultDesktopConfigurationFor(SampleSchemaXml()));
            Assert.Equal(10, wrapper.LongValue(Interval));
            wrapper.SetLongValue(Interval, 120);
            wrapper.SetStringValue(Mode, "Weekly");
            wrapper.SetDoubleValue(Percentil, 0.75);

            var copy = new DesktopConfigurationWrapper();
            // The copy is built only from the serialized text, so every value it reads back must
            // have travelled through that text.
            copy.InitializeDesktopConfigurationFor(wrapper.SerializeCurrentConfiguration());
            Assert.Equal(120, copy.LongValue(Interval));
            Assert.Equal("Weekly", copy.StringValue(Mode));
            Assert.Equal(0.75, copy.DoubleValue(Percentil));
            // A value never set keeps the schema's default.
            Assert.False(copy.BooleanValue("Baseline.Tracking.Options.AllowPrematureStart"));
            // Resetting a value that was never set must not throw; the test would fail if it did.
            copy.ResetToDefault("Baseline.Tracking.Options.AllowPrematureStart");

            copy.ResetToDefault(Interval);
            Assert.Equal(10, copy.LongValue(Interval));
        }

        [Fact]
        public void AValueOfTheWrongTypeOrOutsideItsEnumerationIsRefused()
        {
            var config = new XMLBasedConfiguration(SampleSchema());
            // Text is checked against each value's schema type: "ten" is not a long, "Monthly" is
            // outside Mode's enumeration, a comma decimal is not accepted as a double, and "yes"
            // is refused for Enabled.
            Assert.Throws<ConfigurationTypeException>(() => config.SetValue(Interval, "ten"));
            Assert.Throws<ConfigurationTypeException>(() => config.SetValue(Mode, "Monthly"));
            Assert.Throws<ConfigurationTypeException>(() => config.SetValue(Percentil, "0,5"));
            Assert.Throws<ConfigurationTypeException>(() => config.SetValue("Baseline.Tracking.Enabled", "yes"));
            // An unknown key gives a not-found error rather than a type error.
            Assert.Throws<ConfigurationValueNotFoundException>(() => config.SetValue("Baseline.Tracking.Unknown", "1"));
            // A section is not a value.
            Assert.Throws<ConfigurationValueNotFoundException>(() => config.SetValue("Baseline.Tracking.Behavior", "1"));
            // Refused sets leave the defaults in place, so a failed SetValue has no side effect.
            Assert.Equal(10, config.LongValue(Interval));
            Assert.Equal("Daily", config.StringValue(Mode));
        }

        [Fact]
        public void AChildInheritsTheValuesItsParentEnforces()
        {
            var parent = new XMLBasedConfiguration(SampleSchema());
            parent.SetValue(Interval, 300L);
            // Marking Interval mandatory on the parent is what later makes the child's own 20 give
            // way to 300.
            parent.SetMandatoryStatus(Interval, true);
            parent.SetValue(Mode, "Hourly");
            // A section enforced by the parent fixes every value under it.
            parent.SetValue(Threshold, 5L);
            parent.SetMandatoryStatus("Baseline.Tracking.Behavior", true);
            // A value never set is enforced at its default.
            parent.SetMandatoryStatus(Percentil, true);

            var child = new XMLBasedConfiguration(SampleSchema());
            child.SetValue(Interval, 20L);
            // Clearing the local status makes Mode follow the parent rather than keep its own
            // value.
            child.SetLocalStatus(Mode, false);
            // The parent is applied after the child's own sets, so the test checks that enforced
            // parent values win over values the child already holds.
            child.ApplyParentConfiguration(parent.ConfigurationData);
            Assert.Equal(0.9, child.DoubleValue(Percentil));
            Assert.True(child.IsReadOnly(Percentil));

            Assert.Equal(300, child.LongValue(Interval));
            Assert.True(child.IsReadOnly(Interval));
            // An enforced value cannot be changed in the child; trying to change it raises a
            // permission error, not a type error.
            Assert.Throws<ConfigurationPermissionException>(() => child.SetValue(Interval, 40L));
            Assert.Equal(5, child.LongValue(Threshold));
            Assert.Throws<ConfigurationPermissionException>(() => child.SetValue(Threshold, 6L));

            // A value the parent only sets is inherited until the child sets its own.
            Assert.Equal("Hourly", child.StringValue(Mode));
            Assert.True(child.HasParent(Mode));
            Assert.False(child.IsLocal(Mode));
            // Setting the value in the child makes it local, while the parent's "Hourly" stays
            // readable through StringParentValue.
            child.SetValue(Mode, "Weekly");
            Assert.True(child.IsLocal(Mode));
            Assert.Equal("Hourly", child.StringParentValue(Mode));

            // Through the wrapper, as the desktop host reads it: forced is read-only, not mandatory.
            var wrapper = new DesktopConfigurationWrapper();
            // The child is serialized as a whole and rebuilt in the wrapper, so its inherited and
            // enforced status must survive the round trip.
            wrapper.InitializeDesktopConfigurationFor(Serialization.SerializeToString(child));
            Assert.True(wrapper.IsReadOnly(Interval));
            Assert.False(wrapper.IsMandatory(Interval));
            // Marking a value mandatory on this level makes it mandatory but not read-only; only
            // enforcement by a parent makes a value read-only.
            wrapper.SetMandatoryStatus(Mode, true);
            Assert.True(wrapper.IsMandatory(Mode));
            Assert.False(wrapper.IsReadOnly(Mode));
        }

        [Fact]
        public void AFileSourceSavesAndLoadsAConfiguration()
        {
            // A fresh directory named with a Guid keeps parallel or repeated runs apart; the
            // finally block removes it even when an assertion fails.
            string dir = Path.Combine(Path.GetTempPath(), "selledor-config-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            try
            {
                string schemaFile = Path.Combine(dir, "schema.xml");
                string dataFile = Path.Combine(dir, "data.xml");
                File.WriteAllText(schemaFile, SampleSchemaXml());
                // The data file starts out holding the schema's default configuration data.
                Serialization.SerializeToFile(new XMLBasedConfiguration(SampleSchema()).ConfigurationData, dataFile);

                var source = new FileConfigurationSource(schemaFile, dataFile);
                // The context name is read from the schema file.
                Assert.Equal("BaselinePortfolioConfiguraion", source.ContextName);
                IConfiguration config = source.GetConfiguration();
                config.SetValue(Interval, 50L);
                config.SetValue(Mode, "Weekly");
                source.SaveConfiguration(config);

                IConfiguration loaded = new FileConfigurationSource(schemaFile, dataFile).GetConfiguration();
                Assert.Equal(50, loaded.LongValue(Interval));
                Assert.Equal("Weekly", loaded.StringValue(Mode));
                // Threshold was never set, so it reads the default of 2 from the data file on
                // disk.
                Assert.Equal(2, loaded.LongValue(Threshold));
                // A source backed by XML files refuses a configuration of another kind.
                Assert.Throws<ArgumentException>(() => source.SaveConfiguration(new HashmapConfiguration()));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void PurgedDataKeepsOnlyLocalAndMandatoryValues()
        {
            var parent = new XMLBasedConfiguration(SampleSchema());
            parent.SetValue(Mode, "Hourly");
            var child = new XMLBasedConfiguration(SampleSchema());
            child.SetValue(Interval, 30L);
            child.SetValue(Threshold, 3L);
            child.SetMandatoryStatus(Threshold, true);
            child.ApplyParentConfiguration(parent.ConfigurationData);

            // Purged data is read back under the schema, so anything dropped by purging falls back
            // to its default.
            var purged = new XMLBasedConfiguration(child.GetPurgedData(), SampleSchema());
            Assert.Equal(30, purged.LongValue(Interval));
            Assert.True(purged.IsMandatory(Threshold));
            // The inherited value is not stored with the child: the default shows again.
            Assert.Equal("Daily", purged.StringValue(Mode));
            // Purging works on a copy.
            Assert.Equal("Hourly", child.StringValue(Mode));
        }

        [Fact]
        public void RuntimeSerializationKeepsValuesAndParentValues()
        {
            var parent = new XMLBasedConfiguration(SampleSchema());
            parent.SetValue(Mode, "Hourly");
            var child = new XMLBasedConfiguration(SampleSchema());
            child.ApplyParentConfiguration(parent.ConfigurationData);
            child.SetValue(Percentil, 0.5);

            var stream = new MemoryStream();
            // The BinaryFormatter copy must carry the parent's values and the schema too: the
            // refused "Monthly" shows that type checks still hold after deserializing.
            new BinaryFormatter().Serialize(stream, child);
            stream.Position = 0;
            var copy = (XMLBasedConfiguration)new BinaryFormatter().Deserialize(stream);

            Assert.Equal(0.5, copy.DoubleValue(Percentil));
            Assert.True(copy.HasParent(Mode));
            Assert.Equal("Hourly", copy.StringParentValue(Mode));
            Assert.Throws<ConfigurationTypeException>(() => copy.SetValue(Mode, "Monthly"));
        }

        [Fact]
        public void AByteArrayReadsBackAsItWasSet()
        {
            var config = new HashmapConfiguration();
            config.SetValue("Key", new byte[] { 0x1f, 0x0a, 0x00, 0xff });
            Assert.Equal(new byte[] { 0x1f, 0x0a, 0x00, 0xff }, config.ByteArrayValue("Key"));
        }

        [Fact]
        public void DataWithoutValuesGetsAnEmptyRootNamedAfterTheSchema()
        {
            // Data that names the context but holds no values still gives a working configuration,
            // with every value at its default.
            var data = new ConfigurationData { context = "BaselinePortfolioConfiguraion", version = "" };
            var config = new XMLBasedConfiguration(data, SampleSchema());
            Assert.Equal(10, config.LongValue(Interval));
        }

        [Fact]
        public void AValueSetAfterAResetSurvivesARoundTrip()
        {
            var wrapper = new DesktopConfigurationWrapper();
            wrapper.InitializeDefaultDesktopConfigurationFor(SampleSchemaXml());
            wrapper.SetLongValue(Interval, 120);
            // Resetting between two sets must not stop the second value from being serialized; the
            // copy reads 200, not the default of 10.
            wrapper.ResetToDefault(Interval);
            wrapper.SetLongValue(Interval, 200);

            var copy = new DesktopConfigurationWrapper();
            copy.InitializeDesktopConfigurationFor(wrapper.SerializeCurrentConfiguration());
            Assert.Equal(200, copy.LongValue(Interval));
        }
    }
}
