// Part of the stand-in of the host program (see stubs/): the host's message box. The stand-in runs
// without anyone at the screen, so it writes the message to standard error.
using System;
using System.Windows.Forms;

namespace Sellezo.MelvaRio.Gui.Utils
{
    /// <summary>
    /// Shows messages to the user.
    /// </summary>
    public static class MelvaRioMessageBox
    {
        /// <summary>
        /// Shows a message.
        /// </summary>
        /// <param name="text">The message.</param>
        /// <param name="buttons">The buttons the message offers.</param>
        /// <param name="icon">The icon of the message.</param>
        /// <returns>What the user chose: the first button's answer, as nobody can click.</returns>
        public static DialogResult Show(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(text, null, buttons, icon);
        }

        /// <summary>
        /// Shows a message with a caption.
        /// </summary>
        /// <param name="text">The message.</param>
        /// <param name="caption">The caption of the message.</param>
        /// <param name="buttons">The buttons the message offers.</param>
        /// <param name="icon">The icon of the message.</param>
        /// <returns>What the user chose: the first button's answer, as nobody can click.</returns>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            string prefix = String.IsNullOrEmpty(caption) ? icon.ToString() : caption + " (" + icon + ")";
            Console.Error.WriteLine(prefix + ": " + text);

            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                case MessageBoxButtons.OK:
                    return DialogResult.OK;
                case MessageBoxButtons.YesNo:
                case MessageBoxButtons.YesNoCancel:
                    return DialogResult.Yes;
                case MessageBoxButtons.RetryCancel:
                    return DialogResult.Retry;
                default:
                    return DialogResult.Abort;
            }
        }
    }
}
