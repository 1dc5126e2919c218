// Stand-in for the commercial control suite's base and styling namespaces (Infragistics.Win, .AppStyling,
// .AppStyling.Runtime; can't be had here): appearances, the draw-filter interface and a style library read from an
// XML style file (format in README.md), plus the namespaces the code imports without using a type from them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Win.AppStyling;

namespace Infragistics.Win
{
	public enum Alpha { Default, Opaque, Transparent, UseAlphaLevel }

	[Flags]
	public enum DrawPhase { None = 0, BeforeDrawBackColor = 1, BeforeDrawBorders = 2, BeforeDrawForeground = 4, BeforeDrawFocus = 8, AfterDrawElement = 16 }

	/// <summary>What an element is drawn with when a draw filter is asked about it.</summary>
	public struct UIElementDrawParams
	{
		internal Graphics Graphics;
		internal Rectangle ElementBounds;
	}

	/// <summary>Lets a control's owner take over drawing phases of its elements; DrawElement returns true when it drew.</summary>
	public interface IUIElementDrawFilter
	{
		DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
		bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
	}

	public static class DrawUtility
	{
		public static bool UseGDIPlusTextRendering { get; set; } = true;
	}

	public class FontData
	{
		public string Name { get; set; }
		public float SizeInPoints { get; set; }
	}

	public class Appearance
	{
		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
		public Color BorderColor { get; set; }
		public Alpha BorderAlpha { get; set; }
		public FontData FontData { get; } = new FontData();
	}
}

namespace Infragistics.Win.AppStyling
{
	public enum RoleState { Normal, HotTracked, Selected, Pressed, Disabled, Focused, Active }

	public class StyleState
	{
		public Appearance Appearance { get; } = new Appearance();
	}

	public class StateCollection
	{
		readonly Dictionary<RoleState, StyleState> mStates = new Dictionary<RoleState, StyleState>();
		public bool Exists(RoleState state) { return mStates.ContainsKey(state); }
		public StyleState this[RoleState state] => mStates.TryGetValue(state, out StyleState s) ? s : (mStates[state] = new StyleState());
	}

	public class RoleStyle
	{
		public StateCollection States { get; } = new StateCollection();
	}

	public class RoleStylesCollection
	{
		readonly Dictionary<string, RoleStyle> mStyles = new Dictionary<string, RoleStyle>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The style of a role; with create, a missing role gets an empty style.</summary>
		public RoleStyle GetStyle(string role, bool create)
		{
			if (!mStyles.TryGetValue(role, out RoleStyle style) && create)
				mStyles[role] = style = new RoleStyle();
			return style;
		}
	}

	public class StyleSet
	{
		public RoleStylesCollection RoleStyles { get; } = new RoleStylesCollection();
	}

	public class StyleSetsCollection : Dictionary<string, StyleSet>
	{
		internal StyleSetsCollection() : base(StringComparer.OrdinalIgnoreCase) { }
	}

	/// <summary>The application's loaded style library; Load reads a style file (format in README.md).</summary>
	public static class StyleManager
	{
		internal static StyleSetsCollection StyleSets = new StyleSetsCollection();
		public static string DefaultStyleSetName { get; private set; } = string.Empty;
		public static Color HighlightPopupMenuItemOverrideColor { get; set; }

		public static void Load(string fileName)
		{
			XDocument doc = XDocument.Load(fileName);
			var sets = new StyleSetsCollection();
			foreach (XElement setElement in doc.Descendants("styleSet"))
			{
				var set = new StyleSet();
				foreach (XElement styleElement in setElement.Descendants("style"))
				{
					RoleStyle style = set.RoleStyles.GetStyle((string)styleElement.Attribute("role") ?? string.Empty, true);
					foreach (XElement stateElement in styleElement.Descendants("state"))
						if (Enum.TryParse((string)stateElement.Attribute("name"), true, out RoleState state))
							ReadAppearance(stateElement, style.States[state].Appearance);
				}
				sets[(string)setElement.Attribute("name") ?? string.Empty] = set;
			}
			string defaultName = doc.Descendants().Select(e => (string)e.Attribute("defaultStyleSet")).FirstOrDefault(n => n != null);
			StyleSets = sets;
			DefaultStyleSetName = defaultName ?? sets.Keys.FirstOrDefault() ?? string.Empty;
		}

		static void ReadAppearance(XElement e, Appearance appearance)
		{
			appearance.FontData.Name = (string)e.Attribute("fontName");
			if (float.TryParse((string)e.Attribute("fontSize"), NumberStyles.Float, CultureInfo.InvariantCulture, out float size))
				appearance.FontData.SizeInPoints = size;
			appearance.BackColor = ReadColor(e, "backColor");
			appearance.ForeColor = ReadColor(e, "foreColor");
			appearance.BorderColor = ReadColor(e, "borderColor");
		}

		static Color ReadColor(XElement e, string name)
		{
			string text = (string)e.Attribute(name);
			return string.IsNullOrEmpty(text) ? Color.Empty : ColorTranslator.FromHtml(text);
		}
	}
}

namespace Infragistics.Win.AppStyling.Runtime
{
	/// <summary>A copy of the style library the style manager has loaded.</summary>
	public class ApplicationStyleLibrary
	{
		public StyleSetsCollection StyleSets { get; private set; } = new StyleSetsCollection();
		public string DefaultStyleSet { get; private set; }

		public void LoadFromStyleManager()
		{
			StyleSets = StyleManager.StyleSets;
			DefaultStyleSet = string.IsNullOrEmpty(StyleManager.DefaultStyleSetName) ? null : StyleManager.DefaultStyleSetName;
		}
	}
}

// The code imports these namespaces without using a type from them.
namespace Infragistics { internal static class NamespaceMarker { } }
namespace Infragistics.Shared { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinToolbars { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinTree { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinExplorerBar { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinGrid { internal static class NamespaceMarker { } }
namespace Infragistics.Win.Misc.ToastNotification { internal static class NamespaceMarker { } }
