/*
 * Tests reading the IO configuration store through the engine. The constructor writes a store with
 * one plug-in and one configuration, Bench, holding the DMM session DMM1, into a fresh temporary
 * folder, and points EDITOR_ENGINE_HOME at that folder before the test creates any engine. The
 * single test then checks configurations, sessions, the step's property form, plug-in lookup and
 * adapter support, the plug-in version settings and some utility helpers. Dispose removes the
 * folder, including the settings the test saves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.IOConfigurationFramework;
using NationalInstruments.TestStand.IOConfigurationPlugin;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>
	/// The IO configuration store: a plug-in and one configuration with a DMM session, written into a temporary engine folder.
	/// </summary>
	public class IOConfigurationFrameworkTests : IDisposable
	{
		/// <summary>
		/// The "N" format gives 32 hex digits without hyphens, so each test instance gets its own
		/// folder.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "ioc" + Guid.NewGuid().ToString("N"));

		public IOConfigurationFrameworkTests()
		{
			Directory.CreateDirectory(Path.Combine(dir, "Cfg"));
			Environment.SetEnvironmentVariable("EDITOR_ENGINE_HOME", dir);
			// The selected version 3.0 is not among the offered 1.0 and 2.0, only DotNet Adapter
			// is listed, and only Range is sweepable; the assertions below depend on each of
			// these.
			File.WriteAllText(Path.Combine(dir, "Cfg", "IOConfigurations.xml"),
				"<IOConfigurationStore><Plugin id=\"dmm\" name=\"DMM editor\" versions=\"1.0;2.0\" selectedVersion=\"3.0\" adapters=\"DotNet Adapter\"/>" +
				"<IOConfiguration name=\"Bench\" pluginId=\"dmm\" extension=\".iocfg\"><Session logicalName=\"DMM1\" instrumentType=\"DMM\" modelName=\"4071\" location=\"PXI1Slot2\">" +
				"<Attribute name=\"Range\" value=\"10\" type=\"float64\" units=\"V\" sweepable=\"true\"/><Attribute name=\"Mode\" value=\"DC\" type=\"String\"/>" +
				"</Session></IOConfiguration></IOConfigurationStore>");
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		[Fact]
		public void ConfigurationSessionsPluginsAndDescriptions()
		{
			Engine engine = new EngineClass();
			var manager = IOConfigurationManager.GetInstance(engine);
			Assert.Equal(new[] { "Bench" }, manager.GetListOfConfiguration());
			// The key is the import depot path, the configuration's name and its extension, here
			// ".iocfg".
			Assert.True(manager.TryGetIOConfiguration(IOConfigsConstants.ImportDepotPath + "/Bench.iocfg", out var configuration));
			Assert.Equal(IOConfiguration.LoadState.Success, configuration.CurrentLoadState);
			var session = configuration.Sessions.Single();
			// The short description joins instrument type and model, then the location.
			Assert.Equal("DMM 4071, PXI1Slot2", session.GetDescription(IOConfigFrameworkUtil.DescriptionType.Short));
			Assert.Equal(AttributeDataType.float64, session.AllAttributes["Range"].Attribute.DataType);

			// The step's form: one session with its sweepable attribute only.
			var po = configuration.ToPropertyObject(engine);
			var sessionPo = po.GetPropertyObject("IOSessions", 0).GetPropertyObjectByOffset(0, 0);
			Assert.Equal("DMM1", sessionPo.Attributes.GetValString("SessionData.SessionInfo.LogicalName", 0));
			Assert.Equal(1, sessionPo.Attributes.GetPropertyObject("SessionData.SweepableAttributes", 0).GetNumElements());
			Assert.Equal(2, sessionPo.Attributes.GetPropertyObject("SessionData.AllAttributes", 0).GetNumElements());

			// Sweepable attributes, valued from the serialized session.
			Assert.True(IOConfigFrameworkHelper.TryGetPluginById(engine, "DMM", out var plugin, out _));
			var info = new Dictionary<string, AttributeInfo>();
			// Only the sweepable attributes are asked for, so the dictionary gets one entry,
			// Range, valued "10" from the serialized data.
			IOConfigFrameworkUtil.PopulateAttributesInformation(plugin, 0, Encoding.UTF8.GetBytes(configuration.SerializedDataStr), plugin.GetSweepableAttributes("DMM", "4071"), info, "DMM", "4071");
			Assert.Equal("10", info.Single().Value.Attribute.CurrentValue);

			Assert.True(IOConfigFrameworkHelper.IsPluginCapabilitySupported(engine, "dmm", "DMM", "DotNet Adapter", out _));
			// LabVIEW is not in the plug-in's adapters list, so the check fails and gives a
			// message.
			Assert.False(IOConfigFrameworkHelper.IsPluginCapabilitySupported(engine, "dmm", "DMM", "LabVIEW", out var error));
			Assert.NotEmpty(error);
			Assert.False(IOConfigFrameworkHelper.TryGetPluginById(engine, "scope", out _, out _));

			// A selected version the plug-in doesn't offer makes it invalid until one it offers is chosen and saved.
			var settings = IOConfigurationPluginsSetting.GetInstance(engine, IOConfigFrameworkHelper.GetAllPlugins(engine));
			// Invalid because 3.0 is not one of 1.0 and 2.0.
			Assert.False(settings.GetPluginInfo(0).IsValidPlugin);
			settings.GetPluginInfo(0).SelectedVersion = "2.0";
			settings.SaveDataInConfigFile();
			// A fresh instance reads the saved file, so this shows that 2.0 was written.
			Assert.True(IOConfigurationPluginsSetting.GetInstance(engine, IOConfigFrameworkHelper.GetAllPlugins(engine)).GetPluginInfo(0).IsValidPlugin);

			Assert.True(IOConfigFrameworkUtil.IsIOSessionVarNotConfigured(false, 0, "", ""));
			Assert.False(IOConfigFrameworkUtil.IsIOSessionVarNotConfigured(true, 0, "", ""));
			// The slash becomes an underscore and the extension is appended.
			Assert.Equal("Bench_1.iocfg", IOConfigFrameworkUtil.GetFileNameFromDisplayName("Bench/1", ".iocfg"));
		}
	}
}
