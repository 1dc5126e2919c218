/*
 * Formats messages from the engine's string table, builds the text that describes an IO session,
 * recognises the two IO session step types by their type name, turns configuration display names
 * into file names, and fills attribute tables for a session. PopulateAttributesInformation is the
 * point where this helper meets the store classes. It parses the serialized configuration XML that
 * IOConfiguration keeps in SerializedDataStr. It then overlays that configuration's session values
 * on the sweepable attributes the plugin reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.IOConfigurationPlugin;

namespace NationalInstruments.TestStand.IOConfigurationFramework
{
	/// <summary>
	/// Text and step helpers of the IO configuration framework.
	/// </summary>
	public static class IOConfigFrameworkUtil
	{
		public enum DescriptionType
		{
			Truncated,
			Short,
			Long,
			FullDesc
		}

		internal const string CreateSessionStepTypeName = "NI_CreateIOSessionAndApplyIOConfig";
		internal const string ApplySessionStepTypeName = "NI_ApplyIOConfig";
		private const string ErrorCategory = "IO_CONFIGURATION_ERRORS";
		private const int TruncatedLength = 60;

		/// <summary>
		/// Looks the tag up in the engine's string table (the tag itself when it is absent); arguments fill {0}, {1}... or follow the text.
		/// </summary>
		public static string GetLocalizedStr(IEngine engine, string category, string tag, params object[] args)
		{
			object found;
			// The tag is passed as the default, so a tag missing from the table comes back as the
			// tag text itself; the found flag is not read.
			string text = engine.GetResourceString(category, tag, tag, out found);
			if (args == null || args.Length == 0)
			{
				return text;
			}
			// With text "Plugin {0} not found" and argument "X" the result is "Plugin X not
			// found". An absent tag "PLUGIN_NOT_FOUND" with "X" has no {0} and yields
			// "PLUGIN_NOT_FOUND X", so arguments are never lost.
			return text.Contains("{0}") ? string.Format(text, args) : text + " " + string.Join(" ", args.Select(a => Convert.ToString(a)));
		}

		public static string GetLocalizedErrorMessage(IEngine engine, string tag, params object[] args)
		{
			return GetLocalizedStr(engine, ErrorCategory, tag, args);
		}

		/// <summary>
		/// A session variable is unconfigured when it was created by hand and names no instrument and no sweepable attribute.
		/// </summary>
		public static bool IsIOSessionVarNotConfigured(bool isAutoCreated, int sweepableAttributesCount, string instrumentType, string modelName)
		{
			// All four conditions must hold, so an auto-created variable is never reported as
			// unconfigured, whatever its fields hold.
			return !isAutoCreated && sweepableAttributesCount == 0 && string.IsNullOrEmpty(instrumentType) && string.IsNullOrEmpty(modelName);
		}

		public static string GetIOSessionVariableDesc(IEngine engine, bool isAutoCreated, int sweepableAttributesCount, string logicalName, string instrumentType, string modelName, string location, string channelList, string description)
		{
			if (IsIOSessionVarNotConfigured(isAutoCreated, sweepableAttributesCount, instrumentType, modelName))
			{
				return GetLocalizedStr(engine, "IO_CONFIGURATION_STEPTYPE", "SESSION_NOT_CONFIGURED");
			}
			return GetFormattedSessionDescription(DescriptionType.Short, logicalName, instrumentType, modelName, location, channelList, description);
		}

		public static string GetFormattedSessionDescription(DescriptionType type, string logicalName, string instrumentType, string modelName, string location, string channelList, string description)
		{
			var parts = new List<string>();
			// Only non-empty parts are joined, so type "DMM" with an empty model gives "DMM" with
			// no trailing space.
			string model = string.Join(" ", new[] { instrumentType, modelName }.Where(s => !string.IsNullOrEmpty(s)));
			switch (type)
			{
				// Short and Truncated show only the model and the location. Location "PXI1Slot2"
				// with channel list "0:3" gives "PXI1Slot2/0:3". Without a location the channel
				// list is dropped too.
				case DescriptionType.Short:
				case DescriptionType.Truncated:
					parts.Add(model);
					if (!string.IsNullOrEmpty(location))
					{
						parts.Add(location + (string.IsNullOrEmpty(channelList) ? "" : "/" + channelList));
					}
					break;
				// Long and FullDesc list every field; only FullDesc starts with the logical name.
				default:
					if (type == DescriptionType.FullDesc)
					{
						parts.Add(logicalName);
					}
					parts.Add(model);
					parts.Add(location);
					parts.Add(channelList);
					parts.Add(description);
					break;
			}
			// Empty parts are removed before joining, so no blank lines or doubled separators
			// appear; Long puts one part per line, the other formats use ", ".
			string text = string.Join(type == DescriptionType.Long ? Environment.NewLine : ", ", parts.Where(s => !string.IsNullOrEmpty(s)));
			// A Truncated text longer than 60 characters keeps its first 57 and gains "...", which
			// makes 60 again; a text of exactly 60 stays as it is.
			return type == DescriptionType.Truncated && text.Length > TruncatedLength ? text.Substring(0, TruncatedLength - 3) + "..." : text;
		}

		public static bool IsStepOfCreateSessionType(Step step)
		{
			// The comparison is exact and case-sensitive.
			return step.StepType.Name == CreateSessionStepTypeName;
		}

		public static bool IsStepOfApplySessionType(Step step)
		{
			return step.StepType.Name == ApplySessionStepTypeName;
		}

		/// <summary>
		/// The configuration's file name: its display name with characters a file name can't hold replaced by '_', plus the extension.
		/// </summary>
		public static string GetFileNameFromDisplayName(string displayName, string extension)
		{
			// Each character the file system rejects becomes '_': "Bench:1" gives "Bench_1"; a
			// null display name gives an empty name.
			string name = new string((displayName ?? "").Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
			// The extension is added only when the name doesn't already end with it, ignoring
			// case. "Bench_1" with ".xml" gives "Bench_1.xml", while "a.XML" stays unchanged.
			return string.IsNullOrEmpty(extension) || name.EndsWith(extension, StringComparison.OrdinalIgnoreCase) ? name : name + extension;
		}

		/// <summary>
		/// Fills attributesInfo with each sweepable attribute, valued from the session at sessionIndex of the serialized configuration where it sets one.
		/// </summary>
		public static void PopulateAttributesInformation(IIOConfigurationPluginInternal plugin, ulong sessionIndex, byte[] serializedData, IEnumerable<IAttribute> sweepableAttributes, Dictionary<string, AttributeInfo> attributesInfo, string instrumentType, string modelName)
		{
			IOSessionInfo session = null;
			if (serializedData != null && serializedData.Length > 0)
			{
				// The bytes must be UTF-8 XML of a single configuration element. A null engine is
				// passed, so the parsed configuration has no Engine.
				var configuration = IOConfiguration.FromXml(XElement.Parse(System.Text.Encoding.UTF8.GetString(serializedData)), plugin.Id, null);
				// An index past the last session leaves session null, so every attribute falls
				// back to its plugin default.
				session = sessionIndex < (ulong)configuration.Sessions.Count ? configuration.Sessions[(int)sessionIndex] : null;
			}
			foreach (var attribute in sweepableAttributes)
			{
				AttributeInfo fromSession = null;
				// Values are taken from the session only when its instrument type and model equal
				// the requested ones exactly.
				if (session != null && session.SessionInformation.InstrumentType == instrumentType && session.SessionInformation.ModelName == modelName)
				{
					session.AllAttributes.TryGetValue(attribute.Name, out fromSession);
				}
				// Existing entries with the same name are overwritten. The fallback casts to
				// IOAttribute, so each sweepable attribute must be one, as GetSweepableAttributes
				// yields.
				attributesInfo[attribute.Name] = fromSession ?? new AttributeInfo((IOAttribute)attribute);
			}
		}
	}
}
