/*
 * UI tests for window helpers, each run on a single-threaded apartment thread as WinForms
 * requires. They cover MDI child windows kept in step with a menu item's tick, the collection of
 * checked tree nodes, StickyForm snapping a moving window to the working-area edges, and a file
 * dialog helper answered by keystrokes sent through xdotool. The Sticky subclass feeds StickyForm
 * a synthetic move message so that snapping can be read back without moving a real window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using QuavaVex.Helpers;
using Xunit;

namespace QuavaVex.Tests
{
    public class FormsTests
    {
        // Runs the body on its own STA thread; a hang fails the test instead of blocking the run.
        static void OnUiThread(Action body)
        {
            // The exception is caught on the UI thread and rethrown here through
            // ExceptionDispatchInfo, which keeps its stack trace, so a failed assertion inside the
            // body fails the test.
            Exception error = null;
            // As a background thread, a hung body cannot keep the test process alive after the
            // join times out.
            var thread = new Thread(() => { try { body(); } catch (Exception e) { error = e; } }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(15)), "UI thread did not finish");
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        [Fact]
        public void UserControlHelper_ManagesMdiChildAndMenuTick()
        {
            OnUiThread(() =>
            {
                var parent = new Form { IsMdiContainer = true, Size = new Size(800, 600) };
                parent.Show();
                var item = new ToolStripMenuItem("Log");
                var box = new Panel();

                // Creates the named child with the given title, size and location, places box
                // inside it 14 by 16 pixels smaller than the window, and ticks the menu item.
                var child = UserControlHelper.SelectChildWindow(parent, "log", "Log window",
                    new Size(300, 200), new Point(20, 30), box, item);
                // DoEvents processes the queued window messages before the state is read.
                Application.DoEvents();
                Assert.Equal(new object[] { "log", "Log window", new Size(300, 200), new Point(20, 30) },
                    new object[] { child.Name, child.Text, child.Size, child.Location });
                Assert.Same(child, box.Parent);
                Assert.Equal(new Size(300 - 14, 200 - 16), box.Size);
                Assert.True(item.Checked);
                Assert.Same(child, UserControlHelper.FindChildWindow(parent, "log"));
                // A second call with an existing name returns the same window and ignores the new
                // title, size and control.
                Assert.Same(child, UserControlHelper.SelectChildWindow(parent, "log", "Other",
                    new Size(10, 10), Point.Empty, new TextBox(), item));
                // With the last argument false, a missing name is not created and null comes back.
                Assert.Null(UserControlHelper.SelectChildWindow(parent, "absent", "x",
                    new Size(10, 10), Point.Empty, new TextBox(), item, false));

                // Closing the child unticks the menu item and removes it from the lookup; DoEvents
                // lets the close be processed first.
                child.Close();
                Application.DoEvents();
                Assert.False(item.Checked);
                Assert.Null(UserControlHelper.FindChildWindow(parent, "log"));
                parent.Close();
            });
        }

        [Fact]
        public void GetCheckedNodes_DepthFirstIncludingChildrenOfUncheckedParents()
        {
            var tree = new TreeView { CheckBoxes = true };
            var a = tree.Nodes.Add("a");
            var a1 = a.Nodes.Add("a1");
            var a11 = a1.Nodes.Add("a11");
            var b = tree.Nodes.Add("b");
            var b1 = b.Nodes.Add("b1");
            a.Checked = a11.Checked = b1.Checked = true;

            // Depth-first order: a, then a11 under the unchecked a1, then b1 under the unchecked
            // b; a null collection gives an empty result.
            Assert.Equal(new[] { a, a11, b1 }, UserControlHelper.GetCheckedNodes(tree.Nodes));
            Assert.Empty(UserControlHelper.GetCheckedNodes(null));
        }

        /// <summary>
        /// Sequential layout keeps the fields in declaration order in unmanaged memory, matching
        /// the Win32 WINDOWPOS that the form's handler reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct WINDOWPOS
        {
            public IntPtr hwnd, hwndInsertAfter;
            public int x, y, cx, cy;
            public uint flags;
        }

        class Sticky : StickyForm
        {
            // Sends WM_WINDOWPOSCHANGING with a WINDOWPOS block, as Windows does before a move.
            public Point Moving(int x, int y, int cx, int cy)
            {
                // The message's LParam must point at unmanaged memory holding the structure, and
                // the finally block always frees that memory.
                var block = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINDOWPOS)));
                try
                {
                    Marshal.StructureToPtr(new WINDOWPOS { hwnd = Handle, x = x, y = y, cx = cx, cy = cy }, block, false);
                    var m = Message.Create(Handle, 0x46, IntPtr.Zero, block);
                    // WndProc is called directly, so any snapping edits x and y in the block, and
                    // reading the block back gives the adjusted position.
                    WndProc(ref m);
                    var pos = (WINDOWPOS) Marshal.PtrToStructure(block, typeof(WINDOWPOS));
                    return new Point(pos.x, pos.y);
                }
                finally { Marshal.FreeHGlobal(block); }
            }
        }

        [Fact]
        public void StickyForm_SnapsToNearWorkingAreaEdges()
        {
            OnUiThread(() =>
            {
                var area = SystemInformation.WorkingArea;
                using (var form = new Sticky())
                {
                    // Offsets of 7 and 10 from the left and top edges snap to the corner; 5 and 8
                    // from the right and bottom snap the window's far edges onto them; left + 150
                    // and top + 11 stay put, so a top offset of 10 snaps and 11 does not.
                    Assert.Equal(new Point(area.Left, area.Top), form.Moving(area.Left + 7, area.Top + 10, 200, 100));
                    Assert.Equal(new Point(area.Right - 200, area.Bottom - 100),
                        form.Moving(area.Right - 205, area.Bottom - 108, 200, 100));
                    Assert.Equal(new Point(area.Left + 150, area.Top + 11), form.Moving(area.Left + 150, area.Top + 11, 200, 100));
                }
            });
        }

        // Shows Prepare's dialog and answers it through the X server as a user would, with xdotool,
        // once the dialog's modal loop runs (keys sent earlier can be lost) and it has the focus.
        static List<string> Answer(string value, bool relative, params string[] input)
        {
            // A unique title lets xdotool find only this dialog by exact name.
            var title = "Pick " + Guid.NewGuid().ToString("N");
            var shown = new ManualResetEventSlim();
            var active = new ManualResetEventSlim();
            // Runs off the UI thread: it waits for the dialog's loop to run, focuses the dialog,
            // waits until the form reports it active, then sends each step.
            var user = System.Threading.Tasks.Task.Run(() =>
            {
                if (!shown.Wait(5000)) return;
                Xdotool($"search --sync --onlyvisible --name \"^{title}$\" windowfocus --sync");
                active.Wait(2000);
                foreach (var step in input) Xdotool(step);
            });
            List<string> result = null;
            OnUiThread(() =>
            {
                // A WinForms timer ticks only while a message loop runs on this thread, so a tick
                // during Prepare shows that the modal loop is running, and each tick also checks
                // which form is active.
                var poll = new System.Windows.Forms.Timer { Interval = 50 };
                poll.Tick += (s, e) =>
                {
                    shown.Set();
                    if (Form.ActiveForm?.Text == title) active.Set();
                };
                poll.Start();
                // Prepare blocks until the dialog closes; the tests show it returns a list with
                // the chosen file, or null on Escape.
                result = OpenFileDialogHelper.Prepare(title, value, "Text|*.txt", false, relative);
                poll.Dispose();
            });
            // Waiting for the input task keeps a late keystroke from reaching the next dialog.
            user.Wait(5000);
            return result;
        }

        static void Xdotool(string args)
        {
            // UseShellExecute false runs xdotool directly, and a call that is still running after
            // 5 seconds is killed.
            using (var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
                if (!p.WaitForExit(5000)) p.Kill();
        }

        [Fact]
        public void OpenFileDialogHelper_ReturnsTypedFileOrNullOnCancel()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            var first = Path.Combine(dir, "first.txt");
            var second = Path.Combine(dir, "second.txt");
            File.WriteAllText(first, "1");
            File.WriteAllText(second, "2");

            // Typing the name and pressing Return picks second.txt; with relative set, the path
            // comes back relative to the current directory.
            Assert.Equal(new[] { second }, Answer(first, false, "type second.txt", "key Return"));
            Assert.Equal(new[] { QuavaVex.Convert.Path.ToRelativePath(Directory.GetCurrentDirectory(), second) },
                Answer(first, true, "type second.txt", "key Return"));
            Assert.Null(Answer(first, false, "key Escape"));
            Directory.Delete(dir, true);
        }
    }
}
