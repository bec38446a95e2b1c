/*
 * Adapts WinForms controls and C1FlexGrid grids when DpiUtil reports a non-standard DPI, and
 * suspends or resumes a control's painting. AdjustForDpiScaling walks every descendant through
 * FindDescendants and rescales tab padding and tool strip items. It marks each one through its Tag
 * so that a later call can skip it. BeginControlUpdate and EndControlUpdate are used as a pair
 * around a batch of changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Win.C1FlexGrid;

namespace Telvinex.UtilsManaged.WinForms
{
    public static class ControlExtensions
    {
        const int WM_SETREDRAW = 0x000B;

        /// <summary>
        /// The walk is breadth-first and lazy, and the control itself is not yielded. A control's
        /// children are read only when that control is dequeued.
        /// </summary>
        public static IEnumerable<Control> FindDescendants(this Control control)
        {
            Queue<Control> queue = new Queue<Control>();

            foreach(Control child in control.Controls)
            {
                queue.Enqueue(child);
            }
            while(queue.Count != 0)
            {
                var current = queue.Dequeue();
                yield return current;
                foreach(Control child in current.Controls)
                {
                    queue.Enqueue(child);
                }
            }
        }

        public static void AdjustForDpiScaling(this Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            bool isDpiScaled = DpiUtil.IsNonStandard;
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }

            foreach(Control childControl in FindDescendants(control))
            {
                if (childControl is TabControl t)
                {
                    // The marker is written only when Tag is empty, so a control whose Tag already
                    // holds another value is scaled again on every call.
                    if (isDpiScaled && t.Tag as string != "__DPI_SCALED__")
                    {
                        if (t.Tag == null)
                        {
                            t.Tag = "__DPI_SCALED__";
                        }
                        t.Padding = DpiUtil.Scale(t.Padding);
                    }
                }
                else if (childControl is ToolStrip toolStrip)
                {
                    foreach(ToolStripItem item in toolStrip.Items)
                    {
                        if (isDpiScaled && item.Tag as string != "__DPI_SCALED__")
                        {
                            if (item.Tag == null)
                            {
                                item.Tag = "__DPI_SCALED__";
                            }
                            item.Size = DpiUtil.Scale(item.Size);
                            if (item.Image != null)
                            {
                                item.Image = DpiUtil.Scale(item.Image);
                            }
                        }
                    }
                }
            }
        }

        public static void AdjustFlexGridForDpiScaling(this C1FlexGrid grid)
        {
            AdjustFlexGridForDpiScaling(grid, true);
        }

        public static void AdjustFlexGridForDpiScaling(this C1FlexGrid grid, bool scaleColumnWidths)
        {
            if (!DpiUtil.IsNonStandard)
            {
                return;
            }

            // Both checkbox glyphs are replaced with bitmaps whose size is the current glyph's
            // size passed through DpiUtil.Scale.
            DrawDpiScaledCheckboxGlyph(grid, GlyphEnum.Checked, CheckBoxState.CheckedNormal);
            DrawDpiScaledCheckboxGlyph(grid, GlyphEnum.Unchecked, CheckBoxState.UncheckedNormal);

            if (scaleColumnWidths)
            {
                foreach (Column column in grid.Cols)
                {
                    // A column with an explicit Width has that scaled; otherwise WidthDisplay is
                    // scaled when it is set. Nothing marks columns, so a second call scales widths
                    // again.
                    if (column.Width > -1)
                    {
                        column.Width = DpiUtil.Scale(column.Width);
                    }
                    else if (column.WidthDisplay > -1)
                    {
                        column.WidthDisplay = DpiUtil.Scale(column.WidthDisplay);
                    }
                }
            }
        }

        private static void DrawDpiScaledCheckboxGlyph(C1FlexGrid grid, GlyphEnum glyph, CheckBoxState checkState)
        {
            Image origImage = grid.Glyphs[glyph];
            Bitmap bmp = new Bitmap(DpiUtil.Scale(origImage.Width), DpiUtil.Scale(origImage.Height));
            bmp.SetResolution(origImage.HorizontalResolution, origImage.VerticalResolution);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                // The renderer draws a checkbox at its default size at the top-left of the new
                // bitmap. The copied resolution keeps the bitmap's DPI metadata equal to the
                // original glyph's.
                CheckBoxRenderer.DrawCheckBox(g, Point.Empty, checkState);
            }

            grid.Glyphs[glyph] = bmp;
        }

        public static void BeginControlUpdate(this Control control)
        {
            // WM_SETREDRAW with wParam 0 goes straight to the default window procedure to stop
            // redrawing. Reading Handle creates the window handle if it does not exist yet.
            Message msgSuspendUpdate = Message.Create(control.Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);

            NativeWindow window = NativeWindow.FromHandle(control.Handle);
            window.DefWndProc(ref msgSuspendUpdate);
        }
        //resume painting for the control
        public static void EndControlUpdate(this Control control)
        {
            // Create a C "true" boolean as an IntPtr
            IntPtr wparam = new IntPtr(1);
            Message msgResumeUpdate = Message.Create(control.Handle, WM_SETREDRAW, wparam, IntPtr.Zero);

            NativeWindow window = NativeWindow.FromHandle(control.Handle);
            window.DefWndProc(ref msgResumeUpdate);

            // Once redraw is re-enabled, the control is invalidated and repainted at once, so
            // changes made while suspended become visible.
            control.Invalidate();
            control.Refresh();
        }
    }
}
