/*
 * Drives modal file dialogs and message boxes from a UI-thread timer to test DialogHelper.
 * ChooseNonLockedFile is expected to refuse a locked file, show the given message, and reopen the
 * dialog. InvokeIfRequired is expected to run an action on the control's thread whether it is
 * called from another thread or from that thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Telvinex.UtilsManaged.WinForms;
using Xunit;

namespace Telvinex.UtilsManaged.Tests
{
    [Collection("WinForms")]
    public class DialogHelperTests
    {
        // Answers the forms the call shows: the file dialog gets the next name, or Cancel when none
        // is left; a message box is noted by its text and closed with OK.
        private static System.Windows.Forms.Timer AnswerDialogs(Queue<string> names, List<string> seen)
        {
            // A Windows Forms timer ticks on the UI thread, and it keeps ticking inside the
            // message loop of a modal dialog, so it can answer the dialog.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Takes the most recently opened visible form, which is taken to be the dialog
                // currently shown.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (form == null)
                {
                    return;
                }
                List<Control> controls = form.FindDescendants().ToList();
                // The file-name box is found as the only editable drop-down combo box. A form
                // without one is treated as a message box.
                ComboBox nameBox = controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                string button = "OK";
                if (nameBox == null)
                {
                    // The message text is read by reflection from a private msgbox_text field of
                    // the message-box form.
                    seen.Add("message " + form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                }
                else
                {
                    seen.Add("dialog " + nameBox.Text);
                    button = names.Count == 0 ? "Cancel" : "Open";
                    // Cancel is clicked with an empty name once the queue runs out, so the call
                    // under test returns Cancel.
                    nameBox.Text = names.Count == 0 ? "" : names.Dequeue();
                }
                controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            };
            timer.Start();
            // The timer is returned so the caller's using block disposes it, and ticking stops
            // before the next test step.
            return timer;
        }

        [Fact]
        public void LockedFileIsRefusedUntilAFreeOneIsChosen()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            string locked = Path.Combine(dir, "locked.txt");
            string free = Path.Combine(dir, "free.txt");
            File.WriteAllText(locked, "");
            File.WriteAllText(free, "");
            List<string> seen = new List<string>();
            // The exclusive handle keeps locked.txt locked for the whole block.
            using (new FileStream(locked, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                using (AnswerDialogs(new Queue<string>(new[] { locked, free }), seen))
                {
                    Assert.Equal(DialogResult.OK, DialogHelper.ChooseNonLockedFile(dialog, "The file is in use."));
                }
                Assert.Equal(free, dialog.FileName);
                // The first dialog opens with an empty name. After the refusal message, the dialog
                // reopens showing locked.txt, and then free.txt is accepted.
                Assert.Equal(new[] { "dialog ", "message The file is in use.", "dialog locked.txt" }, seen);

                using (AnswerDialogs(new Queue<string>(), seen))
                {
                    Assert.Equal(DialogResult.Cancel, DialogHelper.ChooseNonLockedFile(dialog, "The file is in use."));
                }
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ActionRunsOnTheControlsThread()
        {
            using (Control control = new Control())
            {
                control.CreateControl();
                int uiThread = Thread.CurrentThread.ManagedThreadId;
                int ranOn = 0;
                Thread other = new Thread(() => control.InvokeIfRequired(c => ranOn = Thread.CurrentThread.ManagedThreadId));
                other.Start();
                // Join would block without pumping messages, so a call marshalled to this thread
                // could not run. DoEvents processes it while the other thread waits.
                while (other.IsAlive)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.Equal(uiThread, ranOn);

                ranOn = 0;
                // Called on the UI thread itself, the action must still run and record that
                // thread.
                control.InvokeIfRequired(c => ranOn = Thread.CurrentThread.ManagedThreadId);
                Assert.Equal(uiThread, ranOn);
            }
        }
    }
}
