/*
 * Shows a file dialog until the user cancels or picks a file that is not locked, and runs a
 * delegate on a control's owning thread.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Telvinex.UtilsManaged.WinForms
{
    public static class DialogHelper
    {
        public static DialogResult ChooseNonLockedFile(FileDialog fileDlg, string messageWhenLocked)
        {
            DialogResult res = DialogResult.Cancel;
            while ((res = fileDlg.ShowDialog()) == DialogResult.OK && FileSystemHelper.IsFileLocked(fileDlg.FileName))
            {
                // Keeps only the file name so the dialog reopens with it filled in, then shows the
                // caller's message.
                fileDlg.FileName = new FileInfo(fileDlg.FileName).Name;
                MessageBox.Show(messageWhenLocked);
            }
            return res;
        }

        public static void InvokeIfRequired(this ISynchronizeInvoke control, Action<ISynchronizeInvoke> action)
        {
            if (control.InvokeRequired)
            {
                // Invoke blocks until the action has run on the owning thread.
                control.Invoke(new Action(() => action(control)), null);
            }
            else
                action(control);
        }
    }
}
