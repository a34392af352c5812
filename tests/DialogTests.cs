/*
 * Drives the door and opening property dialogs through onProperty, handing each dialog to a
 * ModalAnswer callback that reads and edits its controls by name. Each test builds a 4000-long
 * wall on y = 0 and places one item at x = 2000. It then checks what the dialog shows, edits the
 * boxes, and checks the door after the dialog is confirmed with 确认. PressOKOnAWrongNumber is
 * called inside the callback to show that a box that does not parse stops OK without changing the
 * door.
 */
using System.Windows.Forms;
using ScenseBase;
using Xunit;

namespace GARVILIO.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Searches child controls at any depth and takes the first match; a name with no match
        /// leaves an empty array, and indexing it throws IndexOutOfRangeException.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        // OK with a box that is not a number says so and leaves the dialog open.
        private static void PressOKOnAWrongNumber(Form form)
        {
            // closing only becomes true if FormClosing fires during the click, so the last assert
            // proves the dialog did not start to close.
            bool closing = false;
            form.FormClosing += (s, e) => closing = true;
            using (ModalAnswer answer = new ModalAnswer("OK"))
            {
                Find<Button>(form, "btnOK").PerformClick();
                // The size-error text is expected; the door values asserted after the callback
                // show that nothing was applied at this point.
                Assert.Equal("请输入正确的大小", answer.Message);
            }
            Assert.False(closing);
        }

        [Fact]
        public void DoorDialogShowsMovesAndApplies()
        {
            Plan plan = new Plan();
            plan.AddWall(0, 0, 4000, 0);
            DOOR door = plan.Place("单开门", 2000, 300);
            door.elev = 20;

            using (new ModalAnswer("确认", form =>
            {
                Assert.Equal(new[] { "900", "2100", "20", "900" }, new[] { Find<TextBox>(form, "textboxwidth").Text, Find<TextBox>(form, "textboxheight").Text, Find<TextBox>(form, "textboxGNDheight").Text, Find<TextBox>(form, "textBoxthickness").Text });
                NumericUpDown left = Find<NumericUpDown>(form, "newLenght");
                NumericUpDown right = Find<NumericUpDown>(form, "numericUpDownrightdim");
                // A 900-wide door at x 2000 has its ends at 1550 and 2450, so both gaps read 1550:
                // 1550 - 0 on the left and 4000 - 2450 on the right.
                Assert.Equal(new[] { 1550m, 1550m }, new[] { left.Value, right.Value });

                // The checked gap moves the door at once; the other box follows.
                left.Value = 1000;
                // A left gap of 1000 puts startPt at 1000 and the insert point at 1000 + 450 =
                // 1450; the right box becomes 4000 - 1450 - 450 = 2100.
                Assert.Equal(new PointH(1450, 0), door.insertPt);
                // Only x moves; the body centre keeps its 330 offset from the wall axis.
                Assert.Equal(new PointH(1450, 330), door.Center);
                Assert.Equal(2100m, right.Value);

                Find<TextBox>(form, "textboxwidth").Text = "1000";
                Find<TextBox>(form, "textboxheight").Text = "";
                // The empty height blocks OK, so the width of 1000 typed in the same dialog is not
                // applied yet and Doorwidth is still 900.
                PressOKOnAWrongNumber(form);
                Assert.Equal(900, door.Doorwidth);
                Find<TextBox>(form, "textboxheight").Text = "2200";
                Find<TextBox>(form, "textboxGNDheight").Text = "100";
                Find<TextBox>(form, "textBoxthickness").Text = "800";
            }))
            {
                door.onProperty();
            }

            Assert.Equal(new[] { 1000f, 2200f, 100f }, new[] { door.Doorwidth, door.DoorHeight, door.elev });
            Assert.Equal(1000, door.Door.BodyRect.Width, 1);
            Assert.Equal(800, door.Door.BodyRect.Height, 1);
            // The thickness drops from 900 to 800, which moves the body centre from 330 to 280,
            // half of the 100 lost.
            Assert.Equal(new PointH(1450, 280), door.Center);
            // The width grows about the insert point 1450: ends at 1450 ∓ 500 give 950 and 1950.
            Assert.Equal(new PointH(950, 0), door.startPt);
            Assert.Equal(new PointH(1950, 0), door.endPt);
        }

        [Fact]
        public void DoorDialogShowsAndSetsThresholdAndFrame()
        {
            Plan plan = new Plan();
            plan.AddWall(0, 0, 4000, 0);
            DOOR door = plan.Place("双开门", 2000, 300);

            using (new ModalAnswer("确认", form =>
            {
                Assert.True(Find<CheckBox>(form, "CHKboxthreshold").Checked);
                Assert.Equal("10", Find<TextBox>(form, "textBoxthresholdheight").Text);
                Assert.True(Find<CheckBox>(form, "checkBoxdoorcap").Checked);
                Assert.Equal("240", Find<TextBox>(form, "textBoxdoorcap").Text);
                Find<CheckBox>(form, "CHKboxthreshold").Checked = false;
                Find<TextBox>(form, "textBoxthresholdheight").Text = "15";
                Find<TextBox>(form, "textBoxdoorcap").Text = "300";
            }))
            {
                door.onProperty();
            }

            // Unticking the threshold still stores the typed height, so Sill_IsExists is 0 while
            // Sill_height is 15; the frame stays on (1) with width 300.
            Assert.Equal(new object[] { 0, 15f, 1, 300f }, new object[] { door.Sill_IsExists, door.Sill_height, door.Frame_IsExists, door.Frame_width });
        }

        [Fact]
        public void OpeningDialogMovesAndSpansTheWall()
        {
            Plan plan = new Plan();
            plan.AddWall(0, 0, 4000, 0);
            DOOR opening = plan.Place("开口", 2000, 300);

            using (new ModalAnswer("确认", form =>
            {
                Assert.Equal(new[] { "900", "2100" }, new[] { Find<TextBox>(form, "textboxwidth").Text, Find<TextBox>(form, "textboxheight").Text });
                NumericUpDown left = Find<NumericUpDown>(form, "newLenght");
                NumericUpDown right = Find<NumericUpDown>(form, "numericUpDownrightdim");
                Assert.Equal(new[] { 1550m, 1550m }, new[] { left.Value, right.Value });

                // The right radio button makes the right gap the driving box. Right 500 puts the
                // end at 3500 and the insert point at 3500 - 450 = 3050, and the left box follows
                // as 3050 - 450 = 2600.
                Find<RadioButton>(form, "radioButtonrightdim").PerformClick();
                right.Value = 500;
                Assert.Equal(new PointH(3050, 0), opening.insertPt);
                // An opening's centre lies on the wall axis, unlike a door body, which sits off
                // it.
                Assert.Equal(new PointH(3050, 0), opening.Center);
                Assert.Equal(2600m, left.Value);

                Find<CheckBox>(form, "checkBoxmaxKK").Checked = true;
                Find<TextBox>(form, "textboxheight").Text = "高";
                // With the full-wall box ticked, a height that is not a number still stops OK, and
                // the opening has not moved.
                PressOKOnAWrongNumber(form);
                Assert.Equal(new PointH(3050, 0), opening.insertPt);
                Find<TextBox>(form, "textboxheight").Text = "2100";
            }))
            {
                opening.onProperty();
            }

            // After confirming with checkBoxmaxKK ticked, the opening spans the whole 4000 wall,
            // with its centre at 2000 and its ends at 0 and 4000, whatever the gaps were set to
            // before.
            Assert.Equal(4000, opening.Doorwidth);
            Assert.Equal(new PointH(2000, 0), opening.Center);
            Assert.Equal(4000, opening.Door.BodyRect.Width, 1);
            Assert.Equal(new PointH(0, 0), opening.startPt);
            Assert.Equal(new PointH(4000, 0), opening.endPt);
        }
    }
}
