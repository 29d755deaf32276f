/*
 * Shows one crafting project: the constructor fills the item picker from Item.AllItems, and each
 * edit (add or remove a target, set a stock count, new or open) changes or replaces the project
 * and then calls Recalculate, which reruns Calculate and rebuilds the log, the target list, the
 * mana label and the item table. Rows carry the item name rather than the row's object, so
 * handlers look up the live entry with GetCraftedItem after every rebuild. Main must load the item
 * file before the form is built, because the constructor reads Item.AllItems.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using RM.ArtisanNM;

namespace RM.Main_form
{
	/// <summary>
	/// The main window: the targets and the stock of one project, its items with their counts,
	/// the mana of the targets and the log of the last Calculate.
	/// </summary>
	public class MainForm : Form
	{
		private MainMenu mainMenu1;
		private MenuItem menuItemFile;
		private MenuItem menuItemNew;
		private MenuItem menuItemOpen;
		private MenuItem menuItemSave;
		private MenuItem menuItemHelp;
		private MenuItem menuItemAbout;
		private Label label1;
		private ComboBox comboBoxItems;
		private Raldador.Licensing.ISControls.RoundButton buttonAdd;
		private Label label2;
		private ListBox listBoxTargets;
		private Raldador.Licensing.ISControls.RoundButton buttonDel;
		private ListView listViewItems;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader3;
		private ColumnHeader columnHeader4;
		private ColumnHeader columnHeader5;
		private ColumnHeader columnHeader6;
		private Label label3;
		private NumericUpDown numericAvailable;
		private Raldador.Licensing.ISControls.RoundButton buttonSetAvailable;
		private Label labelMana;
		private Raldador.Licensing.ISControls.Log log1;
		private OpenFileDialog openFileDialog1;
		private SaveFileDialog saveFileDialog1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		/// <summary>
		/// Read by every handler; New and Open swap in a whole new object rather than changing this
		/// one.
		/// </summary>
		private Project project = new Project();

		public MainForm()
		{
			InitializeComponent();
			// Sort uses Item.CompareTo, which orders by caption, and the combo shows Caption
			// through its DisplayMember.
			ArrayList items = new ArrayList(Item.AllItems.Values);
			items.Sort();
			comboBoxItems.Items.AddRange(items.ToArray());
			// With no items loaded the combo stays empty, and buttonAdd_Click then sees a null
			// selection and does nothing.
			if(comboBoxItems.Items.Count > 0)
				comboBoxItems.SelectedIndex = 0;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			this.menuItemOpen = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxItems = new System.Windows.Forms.ComboBox();
			this.buttonAdd = new Raldador.Licensing.ISControls.RoundButton();
			this.label2 = new System.Windows.Forms.Label();
			this.listBoxTargets = new System.Windows.Forms.ListBox();
			this.buttonDel = new Raldador.Licensing.ISControls.RoundButton();
			this.listViewItems = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.label3 = new System.Windows.Forms.Label();
			this.numericAvailable = new System.Windows.Forms.NumericUpDown();
			this.buttonSetAvailable = new Raldador.Licensing.ISControls.RoundButton();
			this.labelMana = new System.Windows.Forms.Label();
			this.log1 = new Raldador.Licensing.ISControls.Log();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.numericAvailable)).BeginInit();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemFile,
				this.menuItemHelp});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemNew,
				this.menuItemOpen,
				this.menuItemSave});
			this.menuItemFile.Text = "&Файл";
			// 
			// menuItemNew
			// 
			this.menuItemNew.Index = 0;
			this.menuItemNew.Text = "&Новый проект";
			this.menuItemNew.Click += new System.EventHandler(this.menuItemNew_Click);
			// 
			// menuItemOpen
			// 
			this.menuItemOpen.Index = 1;
			this.menuItemOpen.Text = "&Открыть...";
			this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
			// 
			// menuItemSave
			// 
			this.menuItemSave.Index = 2;
			this.menuItemSave.Text = "&Сохранить...";
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Index = 1;
			this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemAbout});
			this.menuItemHelp.Text = "&Справка";
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 0;
			this.menuItemAbout.Text = "&О программе";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			this.label1.Text = "Предмет:";
			// 
			// comboBoxItems
			// 
			this.comboBoxItems.DisplayMember = "Caption";
			this.comboBoxItems.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxItems.Location = new System.Drawing.Point(72, 9);
			this.comboBoxItems.Name = "comboBoxItems";
			this.comboBoxItems.Size = new System.Drawing.Size(200, 21);
			this.comboBoxItems.TabIndex = 1;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Location = new System.Drawing.Point(280, 4);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(120, 30);
			this.buttonAdd.TabIndex = 2;
			this.buttonAdd.Text = "Добавить цель";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 44);
			this.label2.Name = "label2";
			this.label2.TabIndex = 3;
			this.label2.Text = "Цели:";
			// 
			// listBoxTargets
			// 
			this.listBoxTargets.Location = new System.Drawing.Point(8, 60);
			this.listBoxTargets.Name = "listBoxTargets";
			this.listBoxTargets.Size = new System.Drawing.Size(264, 160);
			this.listBoxTargets.TabIndex = 4;
			// 
			// buttonDel
			// 
			this.buttonDel.Location = new System.Drawing.Point(8, 224);
			this.buttonDel.Name = "buttonDel";
			this.buttonDel.Size = new System.Drawing.Size(120, 30);
			this.buttonDel.TabIndex = 5;
			this.buttonDel.Text = "Удалить цель";
			this.buttonDel.Click += new System.EventHandler(this.buttonDel_Click);
			// 
			// listViewItems
			// 
			this.listViewItems.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.listViewItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader1,
				this.columnHeader2,
				this.columnHeader3,
				this.columnHeader4,
				this.columnHeader5,
				this.columnHeader6});
			this.listViewItems.FullRowSelect = true;
			this.listViewItems.HideSelection = false;
			this.listViewItems.Location = new System.Drawing.Point(280, 40);
			this.listViewItems.MultiSelect = false;
			this.listViewItems.Name = "listViewItems";
			this.listViewItems.Size = new System.Drawing.Size(472, 180);
			this.listViewItems.TabIndex = 6;
			this.listViewItems.View = System.Windows.Forms.View.Details;
			this.listViewItems.SelectedIndexChanged += new System.EventHandler(this.listViewItems_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Предмет";
			this.columnHeader1.Width = 120;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Есть";
			this.columnHeader2.Width = 50;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Нужно";
			this.columnHeader3.Width = 55;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Крафтов";
			this.columnHeader4.Width = 65;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Можно скрафтить";
			this.columnHeader5.Width = 105;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Не хватает";
			this.columnHeader6.Width = 70;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(280, 232);
			this.label3.Name = "label3";
			this.label3.TabIndex = 7;
			this.label3.Text = "Есть на складе:";
			// 
			// numericAvailable
			// 
			this.numericAvailable.Location = new System.Drawing.Point(384, 229);
			this.numericAvailable.Maximum = new System.Decimal(new int[] {
				1000000,
				0,
				0,
				0});
			this.numericAvailable.Name = "numericAvailable";
			this.numericAvailable.Size = new System.Drawing.Size(72, 20);
			this.numericAvailable.TabIndex = 8;
			// 
			// buttonSetAvailable
			// 
			this.buttonSetAvailable.Location = new System.Drawing.Point(464, 224);
			this.buttonSetAvailable.Name = "buttonSetAvailable";
			this.buttonSetAvailable.Size = new System.Drawing.Size(100, 30);
			this.buttonSetAvailable.TabIndex = 9;
			this.buttonSetAvailable.Text = "Установить";
			this.buttonSetAvailable.Click += new System.EventHandler(this.buttonSetAvailable_Click);
			// 
			// labelMana
			// 
			this.labelMana.AutoSize = true;
			this.labelMana.Location = new System.Drawing.Point(584, 232);
			this.labelMana.Name = "labelMana";
			this.labelMana.TabIndex = 10;
			this.labelMana.Text = "Мана: 0";
			// 
			// log1
			// 
			this.log1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.log1.Location = new System.Drawing.Point(8, 264);
			this.log1.Name = "log1";
			this.log1.Size = new System.Drawing.Size(744, 288);
			this.log1.TabIndex = 11;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "Проекты (*.cpr)|*.cpr|Все файлы (*.*)|*.*";
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.DefaultExt = "cpr";
			this.saveFileDialog1.Filter = "Проекты (*.cpr)|*.cpr|Все файлы (*.*)|*.*";
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(760, 560);
			this.Controls.Add(this.log1);
			this.Controls.Add(this.labelMana);
			this.Controls.Add(this.buttonSetAvailable);
			this.Controls.Add(this.numericAvailable);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.listViewItems);
			this.Controls.Add(this.buttonDel);
			this.Controls.Add(this.listBoxTargets);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.comboBoxItems);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Crafter";
			((System.ComponentModel.ISupportInitialize)(this.numericAvailable)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The item data ships beside the program and is read once, before the window opens.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// A missing file or a line with too few fields throws out of Main, so no window opens.
			Item.LoadItems(Path.Combine(Application.StartupPath, "items.txt"));
			Application.Run(new MainForm());
		}

		/// <summary>
		/// Runs Calculate with the log, then shows the targets, the items with their counts and
		/// the mana of the targets. The selected item stays selected.
		/// </summary>
		private void Recalculate()
		{
			// The name is taken before the list view is cleared, because clearing drops the
			// selection.
			string selected = SelectedItemName();
			log1.Clear();
			// The log is cleared first so that it holds only this run; Calculate writes to it
			// through OnLog.
			project.Calculate(new CraftedItem.OnLogDelegate(OnLog));

			int mana = 0;
			listBoxTargets.Items.Clear();
			foreach(CraftedItem ci in project.Targets)
			{
				// Only the targets are summed, not their components; the sword and axe project in
				// the tests gives 32.
				mana += ci.GetManaForCraft();
				listBoxTargets.Items.Add(ci.Item.Caption + " x " + ci.Needed);
			}
			labelMana.Text = "Мана: " + mana;

			// Sorting a copy leaves project.citems in its own order; ArrayList.Sort relies on the
			// items' IComparable.
			ArrayList citems = new ArrayList(project.citems);
			citems.Sort();
			listViewItems.BeginUpdate();
			listViewItems.Items.Clear();
			foreach(CraftedItem ci in citems)
			{
				ListViewItem lvi = new ListViewItem(new string[] {ci.Item.Caption, ci.Available.ToString(),
					ci.Needed.ToString(), ci.CraftCount.ToString(), ci.CraftAvailable.ToString(), ci.MissingCount.ToString()});
				lvi.Tag = ci.Item.name;
				listViewItems.Items.Add(lvi);
				// The previously selected row is found again by name; when nothing was selected,
				// every row stays unselected.
				lvi.Selected = ci.Item.name == selected;
			}
			listViewItems.EndUpdate();
		}

		/// <summary>
		/// Puts the delegate's (color, message) arguments into the log's (message, color) order.
		/// </summary>
		private void OnLog(Color color, string message)
		{
			log1.AddLogString(message, color);
		}

		private string SelectedItemName()
		{
			// MultiSelect is off, so there is at most one selected row.
			if(listViewItems.SelectedItems.Count == 0) return null;
			return (string)listViewItems.SelectedItems[0].Tag;
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			Item item = (Item)comboBoxItems.SelectedItem;
			if(item == null) return;
			// Adding an item that is already a target raises its count instead of adding a second
			// entry, as AddTargetAgainRaisesItsCount shows.
			project.AddTarget(item.name);
			Recalculate();
		}

		private void buttonDel_Click(object sender, System.EventArgs e)
		{
			// The list box is filled by iterating project.Targets, so its index matches the index
			// into Targets.
			if(listBoxTargets.SelectedIndex < 0) return;
			project.DelTarget(project.Targets[listBoxTargets.SelectedIndex].Item.name);
			Recalculate();
		}

		private void listViewItems_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string name = SelectedItemName();
			if(name != null)
				numericAvailable.Value = project.GetCraftedItem(name).Available;
		}

		private void buttonSetAvailable_Click(object sender, System.EventArgs e)
		{
			string name = SelectedItemName();
			if(name == null) return;
			// The spinner's minimum is 0 and its maximum 1000000, so the cast always fits in an
			// int.
			project.GetCraftedItem(name).Available = (int)numericAvailable.Value;
			Recalculate();
		}

		private void menuItemNew_Click(object sender, System.EventArgs e)
		{
			// Targets and stock are dropped without asking to save.
			project = new Project();
			Recalculate();
		}

		/// <summary>
		/// A file that the project binder refuses is reported and the current project stays.
		/// </summary>
		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{
			if(openFileDialog1.ShowDialog(this) != DialogResult.OK) return;
			try
			{
				// project is assigned only if LoadProject returns, so a refused file leaves the
				// current project as it was.
				project = new Project(StoredProject.LoadProject(openFileDialog1.FileName));
			}
			catch(SerializationException ex)
			{
				MessageBox.Show(this, ex.Message, "Ошибка открытия проекта", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			Recalculate();
		}

		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			if(saveFileDialog1.ShowDialog(this) != DialogResult.OK) return;
			// Saving changes no counts, so no Recalculate follows.
			project.GetStoredProject().SaveProject(saveFileDialog1.FileName);
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			// A form shown with ShowDialog is not disposed when it closes, so the using block
			// disposes it.
			using(About about = new About())
			{
				about.ShowDialog(this);
			}
		}
	}
}
