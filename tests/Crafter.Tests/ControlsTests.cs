/*
 * Drives the real controls: it finds them by name in the main window and checks the table, the log
 * and the mana after a target is added. It also checks that About loads its images and closes from
 * its one button, compares a RoundButton pixel while enabled and disabled, and reads the Log's
 * private line list by reflection.
 */
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Raldador.Licensing.ISControls;
using RM.Main_form;
using Xunit;

namespace Crafter.Tests
{
	public class ControlsTests
	{
		private static Control Find(Control parent, string name)
		{
			// The search goes through all descendants; a missing name makes [0] throw, so a
			// renamed control fails here.
			return parent.Controls.Find(name, true)[0];
		}

		[Fact]
		public void MainWindowAddsTargetAndLogsCalculate()
		{
			// Must run before the MainForm is built, because its constructor fills the combo from
			// Item.AllItems.
			ShippedItems.Load();
			using(MainForm form = new MainForm())
			{
				form.Show();
				ComboBox items = (ComboBox)Find(form, "comboBoxItems");
				// Selection goes by reference, which works because the combo holds these same Item
				// objects.
				items.SelectedItem = RM.Item.GetItem("axe");
				((RoundButton)Find(form, "buttonAdd")).PerformClick();

				Assert.Single(((ListBox)Find(form, "listBoxTargets")).Items);
				// One row for the axe and one for each of the other items the shipped data brings
				// in for it.
				Assert.Equal(7, ((ListView)Find(form, "listViewItems")).Items.Count);
				// logBox is a child of the Log control, reached by the deep search.
				ListBox log = (ListBox)Find(form, "logBox");
				Assert.Equal("Не хватает Топор. Требуется крафт. Проверяю недостающие компоненты.", log.Items[0]);
				Assert.Equal("Мана: 10", Find(form, "labelMana").Text);
			}
		}

		[Fact]
		public void AboutLoadsResourcesAndClosesByItsButton()
		{
			using(About about = new About())
			{
				about.Show();
				Assert.NotNull(about.Icon);
				Assert.NotNull(((PictureBox)Find(about, "pictureBox1")).Image);
				RoundButton ok = (RoundButton)Find(about, "button1");
				Assert.NotNull(ok.Image);
				// The same button serves as both the Accept and the Cancel button.
				Assert.Same(ok, about.AcceptButton);
				Assert.Same(ok, about.CancelButton);
				ok.PerformClick();
				Assert.False(about.Visible);
			}
		}

		[Fact]
		public void RoundButtonDrawsEnabledAndDisabled()
		{
			using(Form form = new Form())
			{
				RoundButton button = new RoundButton();
				button.Size = new Size(100, 30);
				button.Text = "Ok";
				form.Controls.Add(button);
				form.Show();
				Bitmap enabled = new Bitmap(100, 30);
				button.DrawToBitmap(enabled, button.ClientRectangle);
				button.Enabled = false;
				Bitmap disabled = new Bitmap(100, 30);
				button.DrawToBitmap(disabled, button.ClientRectangle);
				// The centre is the white gradient when enabled and the flat disabled surface after.
				Assert.NotEqual(enabled.GetPixel(50, 5), disabled.GetPixel(50, 5));
			}
		}

		[Fact]
		public void LogKeepsOneColourPerLineAndClears()
		{
			Log log = new Log();
			log.AddLogString("первая", Color.Red);
			// The overload without a colour stores black, as the later check on the second line
			// shows.
			log.AddLogString("вторая");
			ListBox box = (ListBox)log.Controls[0];
			Assert.Equal(2, box.Items.Count);
			Assert.Equal(1, box.SelectedIndex);
			// Reads a private field, so renaming linesDsc breaks this test.
			ArrayList lines = (ArrayList)typeof(Log).GetField("linesDsc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(log);
			Assert.Equal(Color.Red.ToArgb(), LineColour(lines[0]));
			Assert.Equal(Color.Black.ToArgb(), LineColour(lines[1]));
			log.Clear();
			Assert.Empty(box.Items);
			Assert.Empty(lines);
			// An empty list with focus is drawn with index -1.
			MethodInfo draw = typeof(Log).GetMethod("logBox_DrawItem", BindingFlags.NonPublic | BindingFlags.Instance);
			using(Bitmap bitmap = new Bitmap(10, 10))
			using(Graphics graphics = Graphics.FromImage(bitmap))
				draw.Invoke(log, new object[] {box, new DrawItemEventArgs(graphics, box.Font, new Rectangle(0, 0, 10, 10), -1, DrawItemState.Focus)});
		}

		private static int LineColour(object line)
		{
			return ((SolidBrush)line.GetType().GetField("fontBrush").GetValue(line)).Color.ToArgb();
		}
	}
}
