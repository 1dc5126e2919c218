using System;
using NationalInstruments.TestStand.Interop.API;
using System.Windows.Forms;
using System.Drawing;

namespace NationalInstruments.TestStand.TSUtils
{
	/// <summary>
	/// Shared utility methods for dealing with menus.
	/// </summary>
	public static class MenuUtility
	{
        /// <summary>
        /// Create the insert variable menu items for variables that may be instantiated dynamically. This method will also
        /// create sub-menus for instantiating array variables.
        /// </summary>
        /// <param name="engine">An <see cref="Engine"/> object used to instantiate RStrings.</param>
        /// <param name="flags">Insert variable menu flags. See ITSEngine2.GetInsertVariableMenuStructure for specific flag values.</param>
        /// <param name="file">An optional reference to a <see cref="PropertyObjectFile"/> context (this is only needed if by name
        /// references (file globals, local variables etc) are supported).</param>
        /// <param name="insertPropertyHandler">Event handler for inserting types.</param>
        /// <param name="insertPropertyArrayHandler">Event handler for inserting type arrays.</param>
        /// <param name="insertTypedPropertyHandler">Event handler for inserting typed property types.</param>
        /// <param name="insertTypedPropertyArrayHandler">Event handler for inserting typed property type arrays.</param>
        /// <param name="typesSubmenuMenuItem">The "Types" sub-menu of the "Insert Variable" menu that will also be created by this method.</param>
        /// <param name="arrayTypesSubmenuMenuItem">The "Types" sub-menu of the "Array Of" menu that will also be created by this method.</param>
        /// <returns>A menu item array that can be used to create the "Insert Variable" menu.</returns>
        public static MenuItem[] CreateInsertVariablesMenuItems(Engine engine,
            int flags,
            PropertyObjectFile file,
            EventHandler insertPropertyHandler,
            EventHandler insertPropertyArrayHandler,
            EventHandler insertTypedPropertyHandler,
            EventHandler insertTypedPropertyArrayHandler,
            out MenuItem typesSubmenuMenuItem,
            out MenuItem arrayTypesSubmenuMenuItem)
        {
            // Both the plain and the array "Types" sub-menus are built from this one structure, so
            // the engine is asked for it only once.
            PropertyObject menuStructure = engine.GetInsertVariableMenuStructure(file, flags).GetPropertyObject("MenuItems", 0);

            arrayTypesSubmenuMenuItem = new MenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "Type"));
            // The array flags (128, 256, 64, 512, 1024) differ from the scalar flags used below
            // (2, 4, 1, 8, 16), so the handler can tell an array insert from a scalar insert by
            // the flag alone.
            MenuItem[] arrayMenuItems = new MenuItem[] {
                    new InsertVariableMenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "Num"),
                                              insertPropertyArrayHandler,
                                              128),
                    new InsertVariableMenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "Str"),
                                              insertPropertyArrayHandler,
                                              256),
                    new InsertVariableMenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "Bool"),
                                              insertPropertyArrayHandler,
                                              64),
                    new InsertVariableMenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "Ref"),
                                              insertPropertyArrayHandler,
                                              512),
                    new MenuItem("-"),
                    new InsertVariableMenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "Obj"),
                                              insertPropertyArrayHandler,
                                              1024),
                    arrayTypesSubmenuMenuItem};
            // The array "Types" sub-menu must be filled here, because arrayMenuItems only holds a
            // reference to it and the array is handed to the "ArrayOf" item below.
            CreateVariableMenu(engine, arrayTypesSubmenuMenuItem, menuStructure, insertTypedPropertyArrayHandler, true);

            typesSubmenuMenuItem = new MenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "Type"));
            // The "ArrayOf" item is built last from arrayMenuItems, so the array sub-menu has to
            // be complete before this array is created.
            MenuItem[] menuItems = new MenuItem[] {
                    new InsertVariableMenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "Num"),
                                              insertPropertyHandler,
                                              2
                                              ),
                    new InsertVariableMenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "Str"),
                                              insertPropertyHandler,
                                              4),
                    new InsertVariableMenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "Bool"),
                                              insertPropertyHandler,
                                              1),
                    new InsertVariableMenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "Ref"),
                                              insertPropertyHandler,
                                              8),
                    new MenuItem("-"),
                    new InsertVariableMenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "Obj"),
                                              insertPropertyHandler,
                                              16),
                    typesSubmenuMenuItem,
                    new MenuItem("-"),
                    new MenuItem(
                        MiscUtil.RString(engine, "OBJECT TYPES", "ArrayOf"),
                        arrayMenuItems)};

            CreateVariableMenu(engine, typesSubmenuMenuItem, menuStructure, insertTypedPropertyHandler, false);
            return menuItems;
        }

        /// <summary>
        /// Sorts the engine's type entries into grouped sub-menus and appends each group to
        /// parentMenu only when it is not empty, in this order: semiconductor module, IVI, LabVIEW,
        /// then ATML with its STD group nested inside it.
        /// </summary>
        public static void CreateVariableMenu(Engine engine,
                                          MenuItem parentMenu,
                                          PropertyObject menuStructure,
                                          EventHandler eventHandler,
                                          bool isArray)
        {
            MenuItem ni_iviMenu = new MenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "IVI"));
            MenuItem labviewMenu = new MenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "LabVIEW"));
            MenuItem atmlMenu = new MenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "ATML"));

            MenuItem atmlStdMenu = new MenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "STD"));

            MenuItem semiconductorModuleMenu = new MenuItem(MiscUtil.RString(engine, "OBJECT TYPES", "SemiconductorModule"));

            // The group menus are filled first and added to parentMenu afterwards, so the grouped
            // entries always come after the ungrouped ones and an empty group never shows up.
            CreateVariableMenuImpl(engine,
                                   parentMenu,
                                   ni_iviMenu,
                                   labviewMenu,
                                   atmlMenu,
                                   atmlStdMenu,
                                   semiconductorModuleMenu,
                                   menuStructure,
                                   eventHandler,
                                   isArray);

            // Semiconductor module menu comes first
            if (semiconductorModuleMenu.MenuItems.Count > 0)
            {
                parentMenu.MenuItems.Add(semiconductorModuleMenu);
            }

            // ni-ivi menu comes next
            if (ni_iviMenu.MenuItems.Count > 0)
            {
                parentMenu.MenuItems.Add(ni_iviMenu);
            }

            // LabVIEW menu comes next
            if (labviewMenu.MenuItems.Count > 0)
            {
                parentMenu.MenuItems.Add(labviewMenu);
            }

            // Add the types under the STD menu
            if (atmlStdMenu.MenuItems.Count > 0)
            {
                // The STD group has to be added to the ATML menu before the ATML count is checked;
                // otherwise an ATML menu holding only STD types would be left out.
                atmlMenu.MenuItems.Add(atmlStdMenu);
            }

            // ATML menu comes after the other custom class types
            if (atmlMenu.MenuItems.Count > 0)
            {
                parentMenu.MenuItems.Add(atmlMenu);
            }
        }

        /// <summary>
        /// Walks menuStructure recursively. Group menus are passed down unchanged, so a matching
        /// type in any nested sub-menu is moved into its top-level group instead of staying under
        /// its sub-menu.
        /// </summary>
        private static void CreateVariableMenuImpl(Engine engine,
                                  MenuItem parentMenu,
                                  MenuItem ni_iviMenu,
                                  MenuItem labviewMenu,
                                  MenuItem atmlMenu,
                                  MenuItem stdMenu,
                                  MenuItem semiconductorModuleMenu,
                                  PropertyObject menuStructure,
                                  EventHandler eventHandler,
                                  bool isArray)
        {
            for (int menuItemIndex = 0, numMenuItems = menuStructure.GetNumElements();
                 menuItemIndex < numMenuItems;
                 menuItemIndex++)
            {
                PropertyObject menuItemObject = menuStructure.GetPropertyObjectByOffset(menuItemIndex, 0);

                MenuItem menuItem = new InsertVariableMenuItem(menuItemObject.GetValString("Name", 0),
                                                               eventHandler,
                                                               isArray);
                menuItem.Enabled = !menuItemObject.GetValBoolean("IsDimmed", 0);

                // A separator is never added as the first entry, so no menu starts with one.
                if (menuItemObject.GetValBoolean("SeparatorAbove", 0) && (parentMenu.MenuItems.Count > 0))
                {
                    parentMenu.MenuItems.Add(new MenuItem("-"));
                }

                if (menuItemObject.GetValBoolean("IsSubMenu", 0))
                {
                    PropertyObject subMenuStructure = menuItemObject.GetPropertyObject("MenuItems", 0);
                    // The sub-menu is filled before its own item is placed below, so a sub-menu
                    // whose name matches a group prefix is moved into that group along with its
                    // children.
                    CreateVariableMenuImpl(engine,
                        menuItem,
                        ni_iviMenu,
                        labviewMenu,
                        atmlMenu,
                        stdMenu,
                        semiconductorModuleMenu,
                        subMenuStructure,
                        eventHandler,
                        isArray);
                }

                // Order matters: "NI_ATMLSTD" must be tested before "NI_ATML", because every STD
                // name also starts with the ATML prefix. Matching is ordinal and case sensitive.
                if (menuItem.Text.StartsWith("NI_Ivi", StringComparison.Ordinal))
                {
                    ni_iviMenu.MenuItems.Add(menuItem);
                }
                else if (menuItem.Text.StartsWith("LabVIEW", StringComparison.Ordinal))
                {
                    labviewMenu.MenuItems.Add(menuItem);
                }
                else if (menuItem.Text.StartsWith("NI_ATMLSTD", StringComparison.Ordinal))
                {
                    stdMenu.MenuItems.Add(menuItem);
                }
                else if (menuItem.Text.StartsWith("NI_ATML", StringComparison.Ordinal))
                {
                    atmlMenu.MenuItems.Add(menuItem);
                }
                else if (menuItem.Text.StartsWith("NI_SemiconductorModule", StringComparison.Ordinal))
                {
                    semiconductorModuleMenu.MenuItems.Add(menuItem);
                }
                else
                {
                    parentMenu.MenuItems.Add(menuItem);
                }
            }
        }

        #region .NET Menu Utilities

        /// <summary>
        /// Creates the insert step menu items from the given menu structure. Step type items show the icon of the step type,
        /// or the adapter icon if the step type has neither an icon nor a module.
        /// </summary>
        /// <param name="engine">An <see cref="Engine"/> object used to look up the step types.</param>
        /// <param name="insertStepMenu">The menu to which the items are added.</param>
        /// <param name="menuStructure">The menu structure that holds the "MenuItems" to create.</param>
        /// <param name="menuItemEventHandler">Event handler called when a step type menu item is clicked.</param>
        /// <param name="adapterIcon">An optional icon of the adapter.</param>
        public static void CreateDotNetStepTypeMenu(Engine engine,
                                          MenuItem insertStepMenu,
                                          PropertyObject menuStructure,
                                          EventHandler menuItemEventHandler,
                                          Icon adapterIcon)
        {
            // Recursive: each sub-menu item is passed back in as the new menuStructure, so its own
            // "MenuItems" property is read here.
            PropertyObject menuItems = menuStructure.GetPropertyObject("MenuItems", 0);
            MenuItem parentMenu = insertStepMenu;

            for (int menuItemIndex = 0, numMenuItems = menuItems.GetNumElements();
                 menuItemIndex < numMenuItems;
                 menuItemIndex++)
            {
                PropertyObject menuItemObject = menuItems.GetPropertyObjectByOffset(menuItemIndex, 0);
                string menuText = menuItemObject.GetValString("Name", 0);
                bool isSubMenu = menuItemObject.GetValBoolean("IsSubMenu", 0);
                bool separatorAbove = menuItemObject.GetValBoolean("SeparatorAbove", 0);
                // Sub-menu items are never dimmed; only leaf step type items read "IsDimmed".
                bool isDimmed = false;

                DotNetInsertStepMenuItem menuItem = new DotNetInsertStepMenuItem();
                if (isSubMenu)
                {
                    CreateDotNetStepTypeMenu(engine, menuItem, menuItemObject, menuItemEventHandler, adapterIcon);
                }
                else
                {
                    isDimmed = menuItemObject.GetValBoolean("IsDimmed", 0);
                    string typeName = menuItemObject.Name;
                    // The "as" cast gives null when the type definition is not a StepType, and
                    // stepType is then dereferenced without a check.
                    StepType stepType = engine.GetTypeDefinition(typeName) as StepType;

                    // Use the adapter icon for step types that have neither an icon nor a module of their own.
                    if (adapterIcon != null && stepType.IconName.Length == 0 && stepType.Module == null)
                    {
                        // Each icon is cloned, so every menu item owns its own copy and frees it
                        // when it is disposed, independent of the source icon.
                        menuItem.TypeIcon = adapterIcon.Clone() as Icon;
                    }
                    else
                    {
                        // The icon is built from the step type's native handle and then cloned, so
                        // the menu item does not depend on the lifetime of that handle.
                        menuItem.TypeIcon = Icon.FromHandle(new IntPtr(stepType.MenuIcon.Handle)).Clone() as Icon;
                    }
                    menuItem.TypeName = typeName;
                    menuItem.Click += menuItemEventHandler;
                }

                // Mnemonics are removed because DotNetImageMenuItem draws its text with
                // HotkeyPrefix.Show, which would otherwise underline letters.
                menuText = MiscUtil.RemoveMnemonics(menuText);
                menuItem.Text = menuText;
                menuItem.Enabled = !isDimmed;

                if (separatorAbove)
                {
                    parentMenu.MenuItems.Add(new MenuItem("-"));
                }
                parentMenu.MenuItems.Add(menuItem);
            }
        }

        /// <summary>
        /// Provides a MenuItem that displays an Icon to the left of the Text.
        /// </summary>
        public class DotNetImageMenuItem : MenuItem
        {
            /// <summary>
            /// Owned by this item and disposed with it; an icon assigned through Icon must not be
            /// used elsewhere after the item is disposed.
            /// </summary>
            Icon mIcon;
            Size mDefaultIconSize;

            public DotNetImageMenuItem()
                : this(new Size(16, 16))
            {
            }

            public DotNetImageMenuItem(Size defaultIconSize)
            {
                this.mDefaultIconSize = defaultIconSize;
                // OwnerDraw makes Windows Forms call OnMeasureItem and OnDrawItem. In
                // large-address-aware hosts that also needs LAAOwnerDrawMenuWorkaround.
                OwnerDraw = true;
            }

            #region MenuItem Overrides

            protected override void Dispose(bool disposing)
            {
                try
                {
                    if (disposing && mIcon != null)
                        mIcon.Dispose();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }

            /// <summary>
            /// Gets or sets an Icon that represents a value that will be drawn on the menu item.
            /// </summary>
            /// <returns>An Icon that represents a value, the default is null.</returns>
            /// <remarks>If null, the size of the DefaultIconSize will be used when measuring the menu item.</remarks>
            public Icon Icon
            {
                get { return mIcon; }
                set { mIcon = value; }
            }

            private static Size MeasureMenuText(Graphics g, string text)
            {
                // Remove the mnemonic character if it exists.
                int index = text.IndexOf('&');
                // Only the first '&' is removed, and only when it is not at index 0, so a leading
                // '&' stays part of the measured text.
                if (index > 0)
                    text = text.Remove(index, 1);
                return g.MeasureString(text, Control.DefaultFont).ToSize();
            }

            /// <summary>
            /// Overrides OnDrawItem. Draws the MenuItem.
            /// </summary>
            /// <param name="e">The information required to draw the MenuItem.</param>
            protected override void OnDrawItem(DrawItemEventArgs e)
            {
                /* The structure of the MenuItem is defined by the following diagram...
                        2, 2                           heightI            | creates a square
                 <---><--->-----------------------<--------------->       |
                      Icon  Arrow space      Text                  Carrot |
                */

                int heightI = 0;

                // The item width is 2 + IconWidth + 4 + TextWidth + 2.
                Size iconSize;
                if (Icon != null)
                {
                    iconSize = Icon.Size;
                }
                else
                {
                    iconSize = mDefaultIconSize;
                }
                // The measured text is used only for vertical centering here; the width comes from
                // OnMeasureItem.
                Size textSize = MeasureMenuText(e.Graphics, Text);

                // The height is the height of the bounds given for the item.
                heightI = e.Bounds.Bottom - e.Bounds.Top;

                bool selected = ((e.State & DrawItemState.Selected) != 0);
                bool grayed = ((e.State & DrawItemState.Grayed) != 0);

                Brush background;
                Brush textBrush;

                if (selected)
                {
                    // This MenuItem is selected, show that.
                    background = SystemBrushes.Highlight;
                    textBrush = SystemBrushes.HighlightText;
                }
                else
                {
                    // Get the colors from System.Drawing.SystemColors.
                    background = SystemBrushes.Menu;
                    textBrush = SystemBrushes.FromSystemColor(SystemColors.MenuText);
                }

                if (grayed)
                {
                    // Ignore selected.  Selected and Grayed are mutually exclusive.
                    textBrush = SystemBrushes.ControlDark;
                }

                // Regardless of what background we decided to draw, actually draw it now.
                e.Graphics.FillRectangle(background, e.Bounds);

                // Matches the layout in OnMeasureItem: 2 px margin, icon, then 4 px gap. With a
                // 16x16 icon, text starts 22 px from the left edge.
                int textLeft = e.Bounds.Left + 2 + iconSize.Width + 4;
                // Centers the text vertically. For example, a 20 px row with 13 px text gives a
                // top offset of (20 - 13) / 2 = 3 by integer division.
                int textTop = e.Bounds.Top + (heightI - textSize.Height) / 2;

                //------------

                StringFormat stringFormat = new StringFormat(StringFormat.GenericDefault);
                stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;

                // Draw the text shadow if necessary (the light gray shadow on the menu text).
                if (grayed && !selected)
                {
                    // Text shadow (light gray shadow on disabled menu text).  Only draw if the system colors are like the defaults.

                    // We can't detect "Office12", so use a simple heuristic to detect any light-on-light color scheme.
                    if (SystemColors.Control.ToArgb() == SystemColors.Menu.ToArgb())
                    {
                        // The shadow is drawn one pixel down and right, before the main text, so
                        // the main text ends up painted on top of it.
                        e.Graphics.DrawString(Text, Control.DefaultFont, SystemBrushes.ControlLightLight, textLeft + 1, textTop + 1, stringFormat);
                    }
                }

                //------------
                // Draw the menu text.
                e.Graphics.DrawString(Text, Control.DefaultFont, textBrush, textLeft, textTop, stringFormat);

                //------------

                // Draw the icon.
                if (Icon != null)
                {
                    // Drawn after the text and background, centered vertically in the row the same
                    // way as the text.
                    e.Graphics.DrawIcon(Icon, e.Bounds.Left + 2, e.Bounds.Top + (heightI - iconSize.Height) / 2);
                }
            }

            /// <summary>
            /// Overrides OnMeasureItem.
            /// </summary>
            /// <param name="e">The information required to measure this menu item.</param>
            protected override void OnMeasureItem(MeasureItemEventArgs e)
            {
                Size iconSize;
                if (Icon != null)
                    iconSize = Icon.Size;
                else
                    iconSize = mDefaultIconSize;

                Size textSize = MeasureMenuText(e.Graphics, Text);
                // The check mark width is subtracted because Windows adds room for it to every
                // owner-drawn menu item.
                Size check = SystemInformation.MenuCheckSize;

                // The item width is margin on the left + IconWidth + Spacer/Padding + TextWidth + BlankSpace/Margin - CheckBoxWidth (so the icon lines up with the checkbox)
                e.ItemWidth = 2 + iconSize.Width + 4 + textSize.Width + 2 - check.Width + (this.MenuItems.Count > 0 ? 15 : 0);

                // The item height is padding + the later of the Icon or Text, plus padding.
                e.ItemHeight = 2 + Math.Max(textSize.Height, iconSize.Height) + 2;
            }
            #endregion
        }

        /// <summary>
        /// This menu item will show an icon when formatting the text for a MenuItem. The Icon is normally 16x16, but some
        /// are also 24x24 and 32x32
        /// </summary>
        public class DotNetInsertStepMenuItem : DotNetImageMenuItem
        {
            // The name of the step type this menu item inserts.
            public string TypeName;

            /// <summary>
            /// Another name for Icon, so the item owns and disposes the step type icon too.
            /// </summary>
            public Icon TypeIcon
            {
                get { return Icon; }
                set { Icon = value; }
            }
        }

        /// <summary>
        /// Routes WM_MEASUREITEM and WM_DRAWITEM for menus to the private MenuItem handlers through
        /// reflection. When the expected members are not found, every field stays null and nothing
        /// is handled.
        /// </summary>
        public class LAAOwnerDrawMenuWorkaround
        {
            #region LAA Workaround

            /// <summary>
            /// In older versions of .NET the OwnerDraw handling is disabled if
            /// Large Address Aware (LAA) is checked for the host executable. This class
            /// addresses this by providing methods that inspect the Windows messages. If
            /// they are OwnerDraw messages this code addresses this by calling the correct
            /// internal handlers.
            /// </summary>
            static LAAOwnerDrawMenuWorkaround sSingleton = new LAAOwnerDrawMenuWorkaround();

            /// <summary>
            /// All five fields are set together or left null together; the constructor assigns them
            /// only after every check passes.
            /// </summary>
            Type mMsaaMenuInfoWithIdType;
            System.Reflection.MethodInfo mGetMenuItemFromUniqueIDMethodInfo;
            System.Reflection.MethodInfo mWmMeasureItemMethodInfo;
            System.Reflection.MethodInfo mWmDrawItemMethodInfo;
            System.Reflection.FieldInfo mUniqueIDFieldInfo;

            /// <summary>
            /// This method inspects the WndProc messages handled by the Control to determine
            /// if the message is a window message indicating owner draw should take place.
            /// If it is an OwnerDraw messages the internal .NET handlers are called to render
            /// the menu. This method should only be used for 'older' versions of .NET that
            /// check for Large Address Aware to disable owner draw.
            /// </summary>
            public static bool HandleOwnerDrawMessagesInWndProc(ref Message m)
            {
                // Returns true when the message was handled, so the caller's WndProc must then
                // skip its normal processing of that message.
                return sSingleton.InternalHandleOwnerDrawMessagesInWndProc(ref m);
            }

            private bool InternalHandleOwnerDrawMessagesInWndProc(ref Message m)
            {
                // Owner Draw does not work on LAA compiled executables. This is a work-
                // around for this, however the WmMeasureItem and WmDrawItem member functions
                // that are used are private within the System.Windows.Forms.MenuItem class.
                // Therefore we need to resort to using reflection to access the methods.
                switch (m.Msg)
                {
                    case 0x002C: // WM_MEASUREITEM
                    {
                        // A wParam of zero means the message was sent for a menu rather than a
                        // control, so control messages are passed on.
                        if (m.WParam == IntPtr.Zero)
                        {
                            // Lookup the MenuItem and if it is the expected type call its MeasureItem member.
                            MEASUREITEMSTRUCT mis = (MEASUREITEMSTRUCT)m.GetLParam(typeof(MEASUREITEMSTRUCT));
                            MenuItem mi = GetMenuItemFromItemData(mis.itemData);
                            if (mi != null)
                            {
                                // Invoke on a method taking a by-ref Message works on a copy in
                                // the argument array, so any changes the handler makes to the
                                // message are not written back to m.
                                mWmMeasureItemMethodInfo.Invoke(mi, new object[] { m });
                                return true;
                            }
                        }
                        break;
                    }
                    case 0x002B: // WM_DRAWITEM
                    {
                        if (m.WParam == IntPtr.Zero)
                        {
                            DRAWITEMSTRUCT dis = (DRAWITEMSTRUCT)m.GetLParam(typeof(DRAWITEMSTRUCT));
                            MenuItem mi = GetMenuItemFromItemData(dis.itemData);
                            if (mi != null)
                            {
                                mWmDrawItemMethodInfo.Invoke(mi, new object[] { m });
                                return true;
                            }
                        }
                        break;
                    }
                }
                return false;
            }

            /// <summary>
            /// We can't access the item data directly. We can access the unique ID integer
            /// value by digging it out of the value passed as via the itemData. Once we have
            /// the unique ID, we can use the internal .NET MenuItem method
            /// GetMenuItemFromUniqueID to locate the MenuItem object on which to invoke the
            /// OwnerDraw methods.
            /// </summary>
            /// <param name="itemData">The item data passed with the owner draw message.</param>
            /// <returns>The MenuItem for the item data, or null if it cannot be found.</returns>
            private MenuItem GetMenuItemFromItemData(IntPtr itemData)
            {
                // The null check on the method info also covers the other cached members, since
                // they are all set together, so no reflection runs when the workaround is
                // inactive.
                if (itemData != IntPtr.Zero && mGetMenuItemFromUniqueIDMethodInfo != null)
                {
                    // itemData points at the framework's own MsaaMenuInfoWithId data, so its
                    // layout has to match that private nested type exactly.
                    object mamii = System.Runtime.InteropServices.Marshal.PtrToStructure(itemData, mMsaaMenuInfoWithIdType);
                    object uniqueID = mUniqueIDFieldInfo.GetValue(mamii);
                    return mGetMenuItemFromUniqueIDMethodInfo.Invoke(null, new object[] { uniqueID }) as MenuItem;
                }
                return null;
            }

            /// <summary>
            /// Create an instance of a class that we know how to handle to determine if this
            /// version of .NET has the issue that hides menu ownder draw when LAA is checked.
            /// </summary>
            private LAAOwnerDrawMenuWorkaround()
            {
                Type laaType = typeof(MenuItem);
                Type laaMsaaMenuInfoWithIdType = laaType.GetNestedType("MsaaMenuInfoWithId", System.Reflection.BindingFlags.NonPublic);
                System.Reflection.MethodInfo laaGetMenuItemFromUniqueIDMethodInfo = laaType.GetMethod("GetMenuItemFromUniqueID", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
                System.Reflection.MethodInfo laaWmMeasureItemMethodInfo = laaType.GetMethod("WmMeasureItem", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                System.Reflection.MethodInfo laaWmDrawItemMethodInfo = laaType.GetMethod("WmDrawItem", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

                // Every private member is looked up by name and its exact signature is checked
                // before caching, so a framework with a different layout just leaves the
                // workaround turned off.
                if ((laaMsaaMenuInfoWithIdType != null) &&
                    laaGetMenuItemFromUniqueIDMethodInfo != null &&
                    laaWmMeasureItemMethodInfo != null &&
                    laaWmDrawItemMethodInfo != null)
                {
                    System.Reflection.ParameterInfo[] laaGetMenuItemFromUniqueIDMethodParameters = laaGetMenuItemFromUniqueIDMethodInfo.GetParameters();
                    System.Reflection.ParameterInfo[] laaWmMeasureItemMethodParameters = laaWmMeasureItemMethodInfo.GetParameters();
                    System.Reflection.ParameterInfo[] laaWmDrawItemMethodParameters = laaWmDrawItemMethodInfo.GetParameters();

                    // Verify that the methods have the expected type signatures before caching them for later use.
                    if (laaGetMenuItemFromUniqueIDMethodInfo.ReturnType == laaType &&
                        laaGetMenuItemFromUniqueIDMethodParameters.Length == 1 &&
                        laaGetMenuItemFromUniqueIDMethodParameters[0].ParameterType == typeof(uint) &&
                        laaWmMeasureItemMethodInfo.ReturnType == typeof(void) &&
                        laaWmMeasureItemMethodParameters.Length == 1 &&
                        laaWmMeasureItemMethodParameters[0].ParameterType.IsByRef &&
                        laaWmMeasureItemMethodParameters[0].ParameterType.GetElementType() == typeof(Message) &&
                        laaWmDrawItemMethodInfo.ReturnType == typeof(void) &&
                        laaWmDrawItemMethodParameters.Length == 1 &&
                        laaWmDrawItemMethodParameters[0].ParameterType.IsByRef &&
                        laaWmDrawItemMethodParameters[0].ParameterType.GetElementType() == typeof(Message))
                    {
                        System.Reflection.FieldInfo laaUniqueIDFieldInfo = laaMsaaMenuInfoWithIdType.GetField("uniqueID", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                        if (laaUniqueIDFieldInfo != null)
                        {
                            if (laaUniqueIDFieldInfo.FieldType == typeof(uint))
                            {
                                // This version of .NET exhibits the "owner draw doesn't work on LAA-compiled executables" issue... cache
                                // the types and methods that will be needed to dig out the menu items.
                                mMsaaMenuInfoWithIdType = laaMsaaMenuInfoWithIdType;
                                mGetMenuItemFromUniqueIDMethodInfo = laaGetMenuItemFromUniqueIDMethodInfo;
                                mWmMeasureItemMethodInfo = laaWmMeasureItemMethodInfo;
                                mWmDrawItemMethodInfo = laaWmDrawItemMethodInfo;
                                mUniqueIDFieldInfo = laaUniqueIDFieldInfo;
                            }
                        }
                    }
                }
            }

            #region win32.cs copied helper methods and constants
            /// <summary>
            /// Field order and types must match the Win32 MEASUREITEMSTRUCT, because GetLParam
            /// copies the native memory in sequence.
            /// </summary>
            [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
            class MEASUREITEMSTRUCT
            {
                public int CtlType;
                public int CtlID;
                public int itemID;
                public int itemWidth;
                public int itemHeight;
                public IntPtr itemData = IntPtr.Zero;
            }

            /// <summary>
            /// Field order must match the Win32 DRAWITEMSTRUCT so that itemData is read at the
            /// correct offset after the pointer and RECT fields.
            /// </summary>
            [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
            class DRAWITEMSTRUCT
            {
                public int CtlType;
                public int CtlID;
                public int itemID;
                public int itemAction;
                public int itemState;
                public IntPtr hwndItem = IntPtr.Zero;
                public IntPtr hDC = IntPtr.Zero;
                public RECT rcItem;
                public IntPtr itemData = IntPtr.Zero;
            }
            private struct RECT
            {
                public int left, top, right, bottom;
            }
            #endregion

            #endregion
        }
        #endregion
    }
}
