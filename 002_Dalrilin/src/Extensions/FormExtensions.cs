/*
 * Shortcuts for modal message boxes shown from a form: a delete confirmation with OK and Cancel, a
 * warning and an error, the last also accepting an exception and showing its Message. The delete
 * dialog makes Cancel the default button, so pressing Enter does not confirm.
 */
using System;
using System.Windows.Forms;

namespace Dalrilin.Extensions
{
    public static class FormExtensions
    {
        public static DialogResult ShowDeleteDialog(this Form self, string caption, string text)
        {
            return MessageBox.Show(text, caption,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
        }

        public static void ShowWarning(this Form self, string caption, string text)
        {
            MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public static void ShowError(this Form self, string caption, string text)
        {
            MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowError(this Form self, string caption, Exception exception)
        {
            self.ShowError(caption, exception.Message);
        }
    }
}
