/*
 * Exercises the WinForms control extensions at 144 DPI, where DpiUtil scales by 1.5. The tests
 * cover breadth-first descendant search, one-time DPI adjustment of tabs and tool strip images,
 * FlexGrid glyph and column scaling, and repainting after an update block.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Telvinex.UtilsManaged.WinForms;
using Xunit;

namespace Telvinex.UtilsManaged.Tests
{
    // Needs the display at 144 DPI that the README's test command starts.
    [Collection("WinForms")]
    public class ControlExtensionsTests
    {
        [Fact]
        public void DescendantsComeBreadthFirstWithoutTheControl()
        {
            Panel outer = new Panel();
            Panel inner = new Panel();
            Button deep = new Button();
            Label label = new Label();
            inner.Controls.Add(deep);
            outer.Controls.Add(inner);
            outer.Controls.Add(label);
            using (Form form = new Form())
            {
                form.Controls.Add(outer);
                // Breadth-first order puts outer's children, inner and label, before inner's child
                // deep. The form itself is not in the result.
                Assert.Equal(new Control[] { outer, inner, label, deep }, form.FindDescendants().ToArray());
            }
        }

        [Fact]
        public void TabsAndToolStripImagesAreScaledOnce()
        {
            using (Form form = new Form())
            {
                // At a factor of 1.5, a padding of (6, 4) is expected to become (9, 6).
                TabControl tabs = new TabControl { Padding = new Point(6, 4) };
                ToolStrip toolStrip = new ToolStrip();
                ToolStripButton button = new ToolStripButton { Image = new Bitmap(16, 16) };
                // The Tag is set so the test can check that adjusting the image leaves an existing
                // Tag in place.
                ToolStripButton tagged = new ToolStripButton { Image = new Bitmap(16, 16), Tag = "own" };
                toolStrip.Items.Add(button);
                toolStrip.Items.Add(tagged);
                form.Controls.Add(tabs);
                form.Controls.Add(toolStrip);

                form.AdjustForDpiScaling();
                Assert.Equal(new Point(9, 6), tabs.Padding);
                // Each 16-pixel image is expected to be replaced by a 24-pixel one (16 * 1.5).
                Assert.Equal(new Size(24, 24), button.Image.Size);
                Assert.Equal(new Size(24, 24), tagged.Image.Size);
                Assert.Equal("own", tagged.Tag);

                // A second call must leave the padding and image sizes as they are, so scaling is
                // applied only once per object.
                form.AdjustForDpiScaling();
                Assert.Equal(new Point(9, 6), tabs.Padding);
                Assert.Equal(new Size(24, 24), button.Image.Size);
            }
            Assert.Throws<ArgumentNullException>(() => ControlExtensions.AdjustForDpiScaling(null));
        }

        [Fact]
        public void FlexGridGlyphsAndColumnWidthsAreScaled()
        {
            using (C1FlexGrid grid = new C1FlexGrid())
            using (C1FlexGrid fixedWidths = new C1FlexGrid())
            {
                grid.Cols.Count = 2;
                grid.Cols[0].Width = 40;
                Image checkedGlyph = grid.Glyphs[GlyphEnum.Checked];

                // Column 0 goes from 40 to 60. Column 1 was never set and is only checked against
                // its expected value.
                grid.AdjustFlexGridForDpiScaling();
                Assert.Equal(60, grid.Cols[0].Width);
                Assert.Equal(112, grid.Cols[1].Width);
                // The checked glyph is expected to be a new image object, not the original resized
                // in place.
                Assert.NotSame(checkedGlyph, grid.Glyphs[GlyphEnum.Checked]);
                Assert.Equal(new Size(20, 20), grid.Glyphs[GlyphEnum.Checked].Size);
                Assert.Equal(new Size(20, 20), grid.Glyphs[GlyphEnum.Unchecked].Size);

                fixedWidths.Cols.Count = 2;
                fixedWidths.Cols[0].Width = 40;
                // Passing false keeps the column widths, with the unset column staying at -1,
                // while the glyphs are still scaled.
                fixedWidths.AdjustFlexGridForDpiScaling(false);
                Assert.Equal(40, fixedWidths.Cols[0].Width);
                Assert.Equal(-1, fixedWidths.Cols[1].Width);
                Assert.Equal(new Size(20, 20), fixedWidths.Glyphs[GlyphEnum.Unchecked].Size);
            }
        }

        [Fact]
        public void ControlPaintsAgainAfterUpdate()
        {
            using (Form form = new Form())
            {
                int paints = 0;
                form.Paint += (sender, e) => paints++;
                form.Show();
                // Lets the form's first paint finish before counting starts.
                Application.DoEvents();

                form.BeginControlUpdate();
                // The counter is reset after BeginControlUpdate. With no DoEvents afterwards, only
                // a paint that EndControlUpdate itself triggers can make the count positive.
                paints = 0;
                form.EndControlUpdate();
                Assert.True(paints > 0);
            }
        }
    }
}
