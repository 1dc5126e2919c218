/*
 * Sends the keyboard edit commands Ctrl+C, Ctrl+X, Ctrl+V, Ctrl+A, Delete and F2 to the deepest
 * active control that implements IEditSupport, through one application-wide message filter.
 * HandleIEditSupportKeys hooks a form's handle and dispose events and increments a shared static
 * count. Handle creation adds the filter, while handle destruction or disposal removes it, but
 * each only when the count is exactly 1. Disposal also unhooks the form and decrements the count.
 */
using System;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.TSUtils
{
    class DialogEditSupport
    {
        /// <summary>
        /// Counts the forms that have been registered and not yet disposed.
        /// </summary>
        static int sReferenceCount;
        /// <summary>
        /// A single shared instance, so each Add and Remove call refers to the same filter object.
        /// </summary>
        static MessageFilter sMessageFilter = new MessageFilter();

        public static void HandleIEditSupportKeys(Form dialog)
        {
            AddEventHandlers(dialog);
        }

        #region Private Static Methods
        private static void AddEventHandlers(Form dialog)
        {
            // The handlers are static, so the new delegates built in RemoveEventHandlers compare
            // equal to these and unsubscribe them.
            dialog.Disposed += new EventHandler(dialog_Disposed);
            dialog.HandleCreated += new EventHandler(dialog_HandleCreated);
            dialog.HandleDestroyed += new EventHandler(dialog_HandleDestroyed);

            sReferenceCount++;
        }

        private static void RemoveEventHandlers(Form dialog)
        {
            sReferenceCount--;

            dialog.Disposed -= new EventHandler(dialog_Disposed);
            dialog.HandleCreated -= new EventHandler(dialog_HandleCreated);
            dialog.HandleDestroyed -= new EventHandler(dialog_HandleDestroyed);
        }

        static void dialog_HandleCreated(object sender, EventArgs e)
        {
            // With one registered dialog, count 1, creating its handle installs the filter. When a
            // second dialog is registered, the count is 2 and its handle does not add the filter
            // again.
            if (sReferenceCount == 1)
            {
                Application.AddMessageFilter(sMessageFilter);
            }
        }

        static void dialog_HandleDestroyed(object sender, EventArgs e)
        {
            if (sReferenceCount == 1)
            {
                Application.RemoveMessageFilter(sMessageFilter);
            }
        }

        static void dialog_Disposed(object sender, EventArgs e)
        {
            if (sReferenceCount == 1)
            {
                Application.RemoveMessageFilter(sMessageFilter);
            }
            // Disposed is only subscribed on forms, so the cast holds. This step decrements the
            // count after the filter check above.
            RemoveEventHandlers((Form)sender);
        }
        #endregion
        #region MessageFilter Class
        class MessageFilter : IMessageFilter
        {
            #region IMessageFilter 
            public bool PreFilterMessage(ref Message m)
            {
                // Only WM_KEYDOWN reaches key processing. Returning false lets every other message
                // dispatch normally.
                return (m.Msg == WMMessages.WM_KEYDOWN) && ProcessKeyDownMessage(m);
            }
            #endregion

            #region Private Methods
            private bool ProcessKeyDownMessage(Message m)
            {
                bool eatMessage = false;

                // The target is looked up again on each key press, so it follows the current
                // focus.
                IEditSupport activeControl = MiscUtil.GetDeepestActiveControlWithType<IEditSupport>();
                // For WM_KEYDOWN, WParam holds the virtual key code, which maps directly onto
                // Keys.
                Keys keyCode = (Keys)m.WParam;

                if (activeControl != null)
                {
                    // Equality means Ctrl alone, so combinations such as Ctrl+Shift+C fall through
                    // unhandled.
                    if (Control.ModifierKeys == Keys.Control)
                    {
                        switch (keyCode)
                        {
                            case Keys.C:
                                HandleCopyKey(activeControl);
                                // The key is eaten even when CanCopy is false, so the focused
                                // control never receives it. Cut, paste, select all and rename
                                // behave the same way.
                                eatMessage = true;
                                break;
                            case Keys.X:
                                HandleCutKey(activeControl);
                                eatMessage = true;
                                break;
                            case Keys.V:
                                HandlePasteKey(activeControl);
                                eatMessage = true;
                                break;
                            case Keys.A:
                                HandleSelectAllKey(activeControl);
                                eatMessage = true;
                                break;
                        }
                    }
                    else if (Control.ModifierKeys == Keys.None)
                    {
                        switch (keyCode)
                        {
                            case Keys.Delete:
                                // Unlike the other keys, Delete reaches the focused control unless
                                // a delete was actually performed.
                                eatMessage = HandleDeleteKey(activeControl);
                                break;
                            case Keys.F2:
                                HandleRenameKey(activeControl);
                                eatMessage = true;
                                break;
                        }
                    }
                }

                return eatMessage;
            }

            private void HandleCopyKey(IEditSupport activeControl)
            {
                if (activeControl.CanCopy())
                {
                    activeControl.DoCopy();
                }
            }

            /// <summary>
            /// Returns true only when the delete was carried out, so the message is eaten only then
            /// </summary>
            private bool HandleDeleteKey(IEditSupport activeControl)
            {
                bool eatMessage = false;
                if (activeControl.CanDelete())
                {
                    eatMessage = true;
                    activeControl.DoDelete();
                }
                return eatMessage;
            }
            private void HandleSelectAllKey(IEditSupport activeControl)
            {
                if (activeControl.CanSelectAll())
                {
                    activeControl.DoSelectAll();
                }
            }
            private void HandleCutKey(IEditSupport activeControl)
            {
                if (activeControl.CanCut())
                {
                    activeControl.DoCut();
                }
            }
            private void HandlePasteKey(IEditSupport activeControl)
            {
                if (activeControl.CanPaste())
                {
                    activeControl.DoPaste();
                }
            }
            private void HandleRenameKey(IEditSupport activeControl)
            {
                if (activeControl.CanRename())
                {
                    activeControl.DoRename();
                }
            }

            #endregion
        }
        #endregion

    }
}
