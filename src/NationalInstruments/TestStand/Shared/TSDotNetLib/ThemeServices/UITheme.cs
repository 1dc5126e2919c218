/*
 * Loads the sequence editor's Infragistics style library and exposes theme colors to the user
 * interface. LoadThemeFile returns at once if a default style set is already named. Otherwise it
 * registers a DevExpress grid skin from this assembly, makes sure the user configuration folder
 * holds a current copy of the shipped theme file, and loads that copy into StyleManager, or the
 * shipped file itself when no copy can be made. It then turns font and color settings into a JSON
 * string, setting PaneCaptionFont and the popup highlight color along the way. GridLineColor and
 * TextColor are read lazily from UIStyleClass and cached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices; // For Marshal class
using System.Drawing;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using Infragistics.Win.AppStyling;
using Infragistics.Win.AppStyling.Runtime;

using Newtonsoft.Json;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using DevExpress.LookAndFeel.Design;
using DevExpress.Skins.Info;

namespace NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices
{
    /// <summary>
    /// This class loads the UI theme and provides the theme colors.
    /// </summary>
    public static class UITheme
    {

        /// <summary>
        /// Name of the marker file dropped into a SeqEdit folder that LoadThemeFile has just
        /// created.
        /// </summary>
        private const string NewlyCreatedConfigFolderFilename = ".NewlyCreated";
        private const string SequenceEditorConfigDirectory = "SeqEdit";
        private const string BIN_DIR = "Bin";
        private const string DEFAULT_SEQUENCE_EDITOR_THEME_FILENAME = "DefaultSequenceEditorTheme.isl";
        private const string SEQUENCE_EDITOR_THEME_FILENAME = "SequenceEditor.isl";

        /// <summary>
        /// Keys of the JSON object built by GenerateJsonStringUsingThemeFile.
        /// </summary>
        private const string FontName = "FontName";
        private const string FontSize = "FontSize";
        private const string Background = "Background";
        private const string Foreground = "Foreground";

        private const string SelectedBackground = "SelectedBackground";
        private const string SelectedForeground = "SelectedForeground";

        private const string HeaderForeground = "HeaderForeground";
        private const string GridLine = "GridLineColor";

        /// <summary>
        /// Infragistics role names whose styles supply the exported font and color values.
        /// </summary>
        private const string InfragisticsBaseStyleName = "Base";
        private const string InfragisticsDockPaneCaptionStyleName = "DockPaneCaption";
        private const string InfragisticsGridColumnHeaderStyleName = "GridColumnHeader";
        private const string InfragisticsGridRowStyleName = "GridRow";


        /// <summary>
        ///  Loads the theme file into the Style Manager.
        /// </summary>
        public static void LoadThemeFile(Engine engine, out string jsonString)
        {
            // Set first so that every early return leaves the out parameter as an empty string
            // rather than unassigned.
            jsonString = string.Empty;

            // A named default style set means a style library is already loaded, so no skin is
            // registered, nothing is reloaded and jsonString stays empty.
            if (!string.IsNullOrEmpty(StyleManager.DefaultStyleSetName))
            {
                return;
            }

            // Register the grid control skin (to be called in the main thread).
            var gridSkinName = "NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices.DevExpressSkins";
            // The skin is built from resources in this assembly under the gridSkinName namespace
            // and registered as gridcontrolskin, the name SetSkinStyle selects below.
            MethodInvoker method = new MethodInvoker(() =>
            {
                var gridSkinCreator = new SkinBlobXmlCreator("gridcontrolskin", gridSkinName, typeof(UITheme).Assembly, null);
                SkinManager.Default.RegisterSkin(gridSkinCreator);
                
            });
            ApplicationSettingsHelper.LoadSettings(method);

            // Call UserLookAndFeel to set the static LookAndFeel style, that all skinnable elements will be drawn with.
            UserLookAndFeel.Default.SetSkinStyle("gridcontrolskin");

            // Initializing settings to be used later.
            var seqEditorDirectory = Path.Combine(engine.GetTestStandPath((TestStandPaths)TestStandAbsolutePathOptions.UserConfigurationDirectory), SequenceEditorConfigDirectory);
            // The user's own writable copy of the theme; the shipped default in the Common
            // directory's Bin folder is its source.
            var targetFile = Path.Combine(seqEditorDirectory, SEQUENCE_EDITOR_THEME_FILENAME);
            bool isExistSeqDir = Directory.Exists(seqEditorDirectory);
            // True once a current user copy is known to exist; after the fallback below it means
            // targetFile is ready to load.
            bool newThemeFileCopied = false;

            // Creates the SeqEdit directory and copies the default theme file into it.
            if (!isExistSeqDir)
            {
                try
                {
                    Directory.CreateDirectory(seqEditorDirectory);
                    isExistSeqDir = true;
                    // The marker file goes only into a folder created by this call.
                    File.Create(Path.Combine(seqEditorDirectory, NewlyCreatedConfigFolderFilename));
                    // A failed copy reports its own error and returns false, and the block below
                    // then tries the copy again.
                    newThemeFileCopied = CopyDefaultThemeFileToSequenceEditorConfigDirectory(engine);                    
                }
                catch (Exception e)
                {
                    // Failing to create the folder ends loading here, with no style library loaded
                    // and jsonString empty.
                    MiscUtil.DisplayException(engine, e);
                    return;
                }

            }

            // Reached for an existing folder and also after a failed first copy into a new one.
            if (isExistSeqDir && !newThemeFileCopied)
            {
                // At this point the flag only means that a user copy exists; it is cleared again
                // if the shipped default is newer.
                newThemeFileCopied = File.Exists(targetFile);
                if(newThemeFileCopied)
                {
                    var sourceFile = Path.Combine(Path.Combine(engine.GetTestStandPath((TestStandPaths)TestStandAbsolutePathOptions.CommonDirectory), BIN_DIR), DEFAULT_SEQUENCE_EDITOR_THEME_FILENAME);
                    var destThemeTime = File.GetLastWriteTime(targetFile);
                    var sourceThemeTime = File.GetLastWriteTime(sourceFile);
                    // For example, a default written after the user copy makes the copy stale, so
                    // the copy is overwritten, replacing any edits in it.
                    if (sourceThemeTime > destThemeTime)
                    {
                        newThemeFileCopied = false;
                    }
                }

                if(!newThemeFileCopied)
                {
                    newThemeFileCopied = (CopyDefaultThemeFileToSequenceEditorConfigDirectory(engine));
                }
            }


            // If no current user copy could be produced, the shipped default is loaded in place
            // instead.
            if ( !newThemeFileCopied)
            {
                targetFile = Path.Combine(Path.Combine(engine.GetTestStandPath((TestStandPaths)TestStandAbsolutePathOptions.CommonDirectory), BIN_DIR), DEFAULT_SEQUENCE_EDITOR_THEME_FILENAME);
                // From here the flag is true on every path, so the load below always runs.
                newThemeFileCopied = true;
            }


            if (newThemeFileCopied)
            {
                try
                {
                    // A failure in loading or in building the JSON is shown through MiscUtil and
                    // leaves jsonString empty.
                    StyleManager.Load(targetFile);
                    jsonString = GenerateJsonStringUsingThemeFile();
                }
                catch (Exception e)
                {
                    MiscUtil.DisplayException(engine, e);
                }
            }
        }

        // Theme Colors
        public static Color ErrorTextForegroundColor = Color.Red;
        /// <summary>
        /// Amber used for warning text; like ErrorTextForegroundColor it is a mutable static field,
        /// unlike the readonly colors below.
        /// </summary>
        public static Color WarningTextForegroundColor = Color.FromArgb(255, 180, 0);

        ///<summary>The font of the DockPaneCaption style</summary>
        public static System.Drawing.Font PaneCaptionFont { get; private set; }

        /// <summary>
        /// The Grid Line Color from the UI style.
        /// </summary>
        public static Color GridLineColor
        {
            get
            {
                // Color.Empty means not read yet; the UIStyleClass lookup happens on first access
                // and its result, never Empty, is cached.
                if (mGridLineColor.IsEmpty)
                {
                    UIStyleClass tempStyle = new UIStyleClass();
                    // The style gives the color as a Win32 integer, which FromWin32 turns into a
                    // Color.
                    mGridLineColor = ColorTranslator.FromWin32(tempStyle.GridLineColor);
                }
                return mGridLineColor;
            }
        }

        /// <summary>
        /// Returns the foreground color from the UI style.
        /// </summary>
        public static Color TextColor
        {
            get
            {
                if (mTextColor.IsEmpty)
                {
                    UIStyleClass tempStyle = new UIStyleClass();
                    mTextColor = ColorTranslator.FromWin32(tempStyle.ForegroundColor);
                }
                return mTextColor;
            }
        }
        /// <summary>
        /// Caches for the two lazy properties above; static initializers set them to Empty before
        /// either getter can run.
        /// </summary>
        private static Color mGridLineColor = Color.Empty;
        private static Color mTextColor = Color.Empty;

        // Colors (not themable)

        public static readonly Color DefaultLoopVariableBackgroundColor = Color.FromArgb(245, 245, 245); // offwhite
        public static readonly Color ValueSummaryTableOffsetBackgroundColor = Color.FromArgb(215, 215, 215);

        public static readonly Color DragWindowColor = Color.FromArgb(232, 248, 243);

        public static readonly Color ErrorColor = Color.FromArgb(241, 178, 185);
        public static readonly Color InformationColor = Color.FromArgb(217, 208, 229);
        public static readonly Color WarningColor = Color.FromArgb(255, 203, 174);
        public static readonly Color InformationLightColor = Color.FromArgb(235, 231, 242);
        public static readonly Color LabelColor = Color.FromArgb(129, 131, 134);
        public static readonly Color ReadOnlyColor = Color.FromArgb(241, 241, 242);

        internal static readonly Color ParameterHighlightColor = Color.FromArgb(255, 167, 0);
        internal static readonly Color GetValueForegroundColor = Color.FromArgb(157, 157, 157);
        internal static readonly Color ValueChangeHighlightAndNestedColor = Color.FromArgb(187, 237, 196);
        internal static readonly Color DisabledValueChangeHighlightAndNestedColor = Color.FromArgb(221, 246, 225);
        internal static readonly Color DisabledRowColor = Color.FromArgb(241, 241, 242);

        public const int SplitterWidth = 25;

        /// <summary>
        /// Reads the default style set now in StyleManager and returns the Base role's font and
        /// colors, the selected colors, the grid header foreground and the grid line color as a
        /// JSON object. Returns null when there are no style sets, no default set, or no Normal
        /// state on the Base role.
        /// </summary>
        private static string GenerateJsonStringUsingThemeFile()
        {
            string jsonEncodedValueForJavaScript = null;

            var appStyleLibrary = new ApplicationStyleLibrary();
            appStyleLibrary.LoadFromStyleManager();
            if(appStyleLibrary.StyleSets.Count > 0 && appStyleLibrary.DefaultStyleSet != null)
            {
                var defaultStyleSet = appStyleLibrary.StyleSets[appStyleLibrary.DefaultStyleSet];

                var baseStyle = defaultStyleSet.RoleStyles.GetStyle(InfragisticsBaseStyleName, true);
                // Without a Normal base state no JSON is produced, though the pane caption font
                // below is still read.
                if (baseStyle.States.Exists(RoleState.Normal))
                {
                    var dictionary = new Dictionary<string, object>();
                    var normalState = baseStyle.States[RoleState.Normal];

                    var fontName = normalState.Appearance.FontData.Name;
                    var fontSize = normalState.Appearance.FontData.SizeInPoints;
                    var backgroundColor = normalState.Appearance.BackColor;
                    var foregroundColor = normalState.Appearance.ForeColor;

                    // Each value is added only when the theme sets it, so a theme with just a font
                    // name and a back color yields a two-key object.
                    if(!String.IsNullOrEmpty(fontName))
                    {
                        dictionary[FontName] = fontName;
                    }

                    if(fontSize > 0.0)
                    {
                        dictionary[FontSize] = fontSize;
                    }

                    if(!backgroundColor.IsEmpty)
                    {
                        // Colors go out as Win32 integers, the same form the FromWin32 calls above
                        // read back.
                        dictionary[Background] = ColorTranslator.ToWin32(backgroundColor);
                    }

                    if(!foregroundColor.IsEmpty)
                    {
                        dictionary[Foreground] = ColorTranslator.ToWin32(foregroundColor);
                    }

                    if (baseStyle.States.Exists(RoleState.Selected))
                    {
                        var selectedState = baseStyle.States[RoleState.Selected];

                        var selectedBackgroundColor = selectedState.Appearance.BackColor;
                        var selectedForegroundColor = selectedState.Appearance.ForeColor;
                        if(!selectedBackgroundColor.IsEmpty)
                        {
                            dictionary[SelectedBackground] = ColorTranslator.ToWin32(selectedBackgroundColor);
                        }

                        if(!selectedForegroundColor.IsEmpty)
                        {
                            dictionary[SelectedForeground] = ColorTranslator.ToWin32(selectedForegroundColor);
                        }

                        // Side effect on the whole style manager: popup menu highlights use the
                        // selected back color, even when that color is empty.
                        StyleManager.HighlightPopupMenuItemOverrideColor = selectedBackgroundColor;
                    }

                    var gridColumnHeaderStyle = defaultStyleSet.RoleStyles.GetStyle(InfragisticsGridColumnHeaderStyleName, true);
                    if (gridColumnHeaderStyle.States.Exists(RoleState.Normal))
                    {
                        var headerForegroundColor = gridColumnHeaderStyle.States[RoleState.Normal].Appearance.ForeColor;
                        if (!headerForegroundColor.IsEmpty)
                        {
                            dictionary[HeaderForeground] = ColorTranslator.ToWin32(headerForegroundColor);
                        }
                    }

                    var gridRowStyle = defaultStyleSet.RoleStyles.GetStyle(InfragisticsGridRowStyleName, true);
                    if (gridRowStyle.States.Exists(RoleState.Normal))
                    {
                        // The grid line color is taken from the grid row's border color.
                        var gridLineColor = gridRowStyle.States[RoleState.Normal].Appearance.BorderColor;
                        if (!gridLineColor.IsEmpty)
                        {
                            dictionary[GridLine] = ColorTranslator.ToWin32(gridLineColor);
                        }
                    }

                    // Serializes all keys gathered above into one flat JSON object.
                    jsonEncodedValueForJavaScript = JsonConvert.SerializeObject(dictionary);
                }

                var dockPaneCaptionStyle = defaultStyleSet.RoleStyles.GetStyle(InfragisticsDockPaneCaptionStyleName, true);
                if (dockPaneCaptionStyle.States.Exists(RoleState.Normal))
                {
                    var dockPaneCaptionstate = dockPaneCaptionStyle.States[RoleState.Normal];

                    var fontName = dockPaneCaptionstate.Appearance.FontData.Name;
                    var fontSize = dockPaneCaptionstate.Appearance.FontData.SizeInPoints;

                    // Only a non-null name replaces PaneCaptionFont; otherwise it keeps its
                    // previous value, which is null until first set.
                    if (fontName != null)
                        PaneCaptionFont = new System.Drawing.Font(fontName, fontSize);
                }


            }

            return jsonEncodedValueForJavaScript;
        }


        /// <summary>
        /// Copies the shipped default theme over the user copy and clears its read-only flag; any
        /// failure is shown through MiscUtil and gives false.
        /// </summary>
        private static bool CopyDefaultThemeFileToSequenceEditorConfigDirectory(Engine engine)
        {
            bool success = false;
            var fileName = Path.Combine(Path.Combine(engine.GetTestStandPath((TestStandPaths)TestStandAbsolutePathOptions.CommonDirectory), BIN_DIR), DEFAULT_SEQUENCE_EDITOR_THEME_FILENAME);
            // Same path as targetFile in LoadThemeFile, built here with the three-argument
            // Path.Combine.
            var targetFile = Path.Combine(engine.GetTestStandPath((TestStandPaths)TestStandAbsolutePathOptions.UserConfigurationDirectory), SequenceEditorConfigDirectory, SEQUENCE_EDITOR_THEME_FILENAME);
            try
            {
                File.Copy(fileName, targetFile, true);
                System.IO.FileAttributes attributes = System.IO.File.GetAttributes(targetFile);
                // File.Copy keeps the source's attributes, so a read-only default would give a
                // read-only copy that a later overwriting copy could not replace.
                System.IO.File.SetAttributes(targetFile, attributes & ~System.IO.FileAttributes.ReadOnly);                
                success = true;
            }
            catch (Exception e)
            {
                MiscUtil.DisplayException(engine, e);
            }
            return success;
        }

    }
}
