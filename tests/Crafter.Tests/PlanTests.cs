/*
 * Runs Project calculation on the shipped item data and checks the counts, the log lines and the
 * target mana. It also checks that a recipe cycle ends, that repeat and removed targets behave,
 * that a saved project reopens with its stock, and that a file with a type the binder does not
 * accept is refused. Every test reloads the static item table, which is why parallel runs are
 * turned off.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using RM;
using RM.ArtisanNM;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Crafter.Tests
{
	internal static class ShippedItems
	{
		public static void Load()
		{
			// items.txt is expected next to the test assembly.
			Item.LoadItems(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "items.txt"));
		}
	}

	public class PlanTests
	{
		private ArrayList lines = new ArrayList();

		public PlanTests()
		{
			ShippedItems.Load();
		}

		private void OnLog(Color color, string message)
		{
			// Known colours give names such as Green and Blue, which the assertions match as
			// prefixes.
			lines.Add(color.Name + ":" + message);
		}

		private Project SwordAndAxe()
		{
			Project project = new Project();
			project.AddTarget("sword");
			project.AddTarget("axe");
			// Stock is set after both targets are added, since GetCraftedItem can return null for
			// an item that is not in the project.
			project.GetCraftedItem("ore").Available = 6;
			project.GetCraftedItem("coal").Available = 5;
			project.GetCraftedItem("wood").Available = 1;
			project.GetCraftedItem("leather").Available = 1;
			project.GetCraftedItem("iron").Available = 1;
			return project;
		}

		[Fact]
		public void CalculateFillsCountsLogAndMana()
		{
			Project project = SwordAndAxe();
			project.Calculate(new CraftedItem.OnLogDelegate(OnLog));

			CraftedItem iron = project.GetCraftedItem("iron");
			// One iron of the 5 needed is in stock, which leaves 4 crafts; the stock of components
			// covers 3 of them and 1 stays missing.
			Assert.Equal(5, iron.Needed);
			Assert.Equal(4, iron.CraftCount);
			Assert.Equal(3, iron.CraftAvailable);
			Assert.Equal(1, iron.MissingCount);
			Assert.Equal(-1, iron.FreeCount);
			Assert.Equal(1, iron.OutCount);
			Assert.Equal(2, project.GetCraftedItem("ore").MissingCount);
			Assert.Equal(0, project.GetCraftedItem("coal").CraftCount);
			Assert.Equal(4, project.GetCraftedItem("plank").CraftAvailable);
			Assert.Equal(0, project.GetCraftedItem("sword").MissingCount);
			Assert.Equal(1, project.GetCraftedItem("axe").MissingCount);

			// The sword's first line comes at index 0 and the axe's at 18, in the order the
			// targets were added.
			Assert.Equal(19, lines.Count);
			Assert.Equal("Green:Не хватает Меч. Требуется крафт. Проверяю недостающие компоненты.", lines[0]);
			Assert.True(lines.Contains("Blue:..Есть возможности скрафтить 3 штук Железный слиток."));
			Assert.True(lines.Contains("Blue:....Так, уже Уголь достаточно!"));
			Assert.True(lines.Contains("Blue:......Так, уже Дерево достаточно!"));
			Assert.Equal("Green:Не хватает Топор. Требуется крафт. Проверяю недостающие компоненты.", lines[18]);

			int mana = 0;
			foreach(CraftedItem target in project.Targets)
				mana += target.GetManaForCraft();
			Assert.Equal(32, mana);
		}

		[Fact]
		public void RecipeCycleIsWalkedOnce()
		{
			string file = Path.GetTempFileName();
			try
			{
				// bar makes 9 per craft from 1 block, and block takes 9 bar, so the two recipes
				// form a cycle.
				File.WriteAllText(file, "bar;Слиток;1;9;block*1\nblock;Блок;2;1;bar*9\n");
				Item.LoadItems(file);
				int needed = 0, mana = 0;
				// Under Mono a stack overflow can end only the thread that runs into it, so the
				// walk runs on its own thread and the counts are checked after it.
				Thread thread = new Thread(delegate()
				{
					Project project = new Project(new string[] {"block"});
					// A null log delegate is accepted.
					project.Calculate(null);
					needed = project.GetCraftedItem("bar").Needed;
					mana = project.Targets[0].GetManaForCraft();
				});
				thread.Start();
				thread.Join();
				// One block needs 9 bar; mana 3 equals block's 2 plus one bar craft's 1.
				Assert.Equal(9, needed);
				Assert.Equal(3, mana);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void AddTargetAgainRaisesItsCount()
		{
			Project project = new Project();
			project.AddTarget("axe");
			project.AddTarget("axe");
			project.Calculate(null);
			Assert.Single(project.Targets);
			Assert.Equal(2, project.Targets[0].Needed);
			// Two axes need 4 iron.
			Assert.Equal(4, project.GetCraftedItem("iron").Needed);
		}

		[Fact]
		public void DelTargetKeepsAnItemWithStock()
		{
			Project project = new Project();
			project.AddTarget("strap");
			project.AddTarget("axe");
			project.GetCraftedItem("strap").Available = 3;
			project.DelTarget("strap");
			project.DelTarget("axe");
			Assert.Empty(project.Targets);
			Assert.Equal(3, project.GetCraftedItem("strap").Available);
			// An item that has stock stays in the project after its target is removed; one without
			// stock is dropped.
			Assert.Null(project.GetCraftedItem("axe"));
		}

		[Fact]
		public void SavedProjectOpensWithTargetsAndStock()
		{
			string file = Path.GetTempFileName();
			try
			{
				SwordAndAxe().GetStoredProject().SaveProject(file);
				Project project = new Project(StoredProject.LoadProject(file));
				Assert.Equal(2, project.Targets.Length);
				Assert.True(project.IsTarget("sword"));
				Assert.True(project.IsTarget("axe"));
				Assert.Equal(6, project.GetCraftedItem("ore").Available);
				Assert.Equal(1, project.GetCraftedItem("iron").Available);
				// Calculate is never called here, so building the Project from the stored data
				// already yields the craft count.
				Assert.Equal(4, project.GetCraftedItem("iron").CraftCount);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void FileWithTypeOutsideBinderListIsRefused()
		{
			string file = Path.GetTempFileName();
			try
			{
				StoredProject stored = SwordAndAxe().GetStoredProject();
				// Queue is not among the types the binder accepts, so the save succeeds and the
				// load throws.
				stored.extParameters["queue"] = new Queue();
				stored.SaveProject(file);
				Assert.Throws<SerializationException>(delegate { StoredProject.LoadProject(file); });
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
