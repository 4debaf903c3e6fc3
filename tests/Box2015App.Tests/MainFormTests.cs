/*
 * Runs the main form against a StandInBox: waits until the map rows mirror the box's cells, sends
 * one edited cell back with the send button, then checks that closing the form disconnects the
 * box.
 */
using System.Linq;
using System.Windows.Forms;
using Box2015App.Map;
using PedalBox;
using Xunit;

namespace Box2015App.Tests
{
    [Collection("Forms")]
    public class MainFormTests
    {
        [Fact]
        public void MapReadFillsTheRowsAndAnEditedRowReachesTheBoxWithSendMap()
        {
            var box = new StandInBox();
            var presenter = new MainFormPresenter();
            var form = new MainForm(presenter);
            form.Show();
            presenter.Connect(box);
            var rows = form.Controls.Find("mapPanel", false).Single().Controls.OfType<Map2DView>().ToArray();
            // Polling sleeps on this thread, which also owns the form, so each poll pumps the
            // form's messages first.
            Wait.Until(() =>
            {
                Application.DoEvents();
                return rows.SelectMany(row => row.MapCells.Cast<int>()).SequenceEqual(box.MapCells.Select(cell => (int)cell));
            });

            rows[2].MapCells[0, 5] = 201;
            ((Button)form.Controls.Find("sendMapButton", true).Single()).PerformClick();
            // Rows hold 16 cells each, so row 2, column 5 is box cell 37.
            Wait.Until(() => box.MapCells[2 * 16 + 5] == 201);
            form.Close();
            Assert.False(box.IsConnected);
        }
    }
}
