using System;
using System.Collections;
using System.IO;

namespace RM
{
	/// <summary>
	/// A known item: its recipe, the mana and the output of one craft. One object per name, read
	/// from the item data file by LoadItems.
	/// </summary>
	public class Item : IComparable
	{
		public static Hashtable AllItems = new Hashtable();

		public string name;
		public Hashtable neededResources = new Hashtable();
		private string caption;
		private int mana;
		private int resultCount = 1;

		public string Caption
		{
			get{return caption;}
		}
		public int Mana
		{
			get{return mana;}
		}
		public int ResultCount
		{
			get{return resultCount;}
		}

		private Item(string name, string caption, int mana, int resultCount)
		{
			this.name = name;
			this.caption = caption;
			this.mana = mana;
			this.resultCount = resultCount;
		}

		public static Item GetItem(string name)
		{
			return (Item)AllItems[name];
		}

		/// <summary>
		/// Reads lines "name;caption;mana;result count;component*count,...". Components are joined
		/// after every item is read, so a line may name an item given further down.
		/// </summary>
		public static void LoadItems(string fileName)
		{
			AllItems = new Hashtable();
			ArrayList recipes = new ArrayList();
			using(StreamReader reader = new StreamReader(fileName))
			{
				string line;
				while((line = reader.ReadLine()) != null)
				{
					line = line.Trim();
					if(line.Length == 0 || line.StartsWith("#")) continue;
					string[] parts = line.Split(';');
					Item item = new Item(parts[0], parts[1], int.Parse(parts[2]), int.Parse(parts[3]));
					AllItems.Add(item.name, item);
					recipes.Add(new string[] {item.name, parts[4]});
				}
			}
			foreach(string[] recipe in recipes)
			{
				Item item = GetItem(recipe[0]);
				foreach(string entry in recipe[1].Split(','))
				{
					if(entry.Trim().Length == 0) continue;
					string[] pair = entry.Split('*');
					Item component = GetItem(pair[0].Trim());
					item.neededResources.Add(component, new CraftEntry(int.Parse(pair[1]), component));
				}
			}
		}

		/// <summary>
		/// Whole crafts that make count items, rounded up; 0 when count is 0 or less.
		/// </summary>
		public int GetCraftCount(int count)
		{
			if(count <= 0) return 0;
			return (count + resultCount - 1) / resultCount;
		}

		/// <summary>
		/// How many of the component one craft takes; 0 when it takes none.
		/// </summary>
		public int GetCountNeededItems(Item component)
		{
			CraftEntry ce = (CraftEntry)neededResources[component];
			if(ce == null) return 0;
			return ce.count;
		}

		public int CompareTo(object obj)
		{
			if(!(obj is Item)) return 0;
			return String.Compare(caption, ((Item)obj).caption);
		}

		public class CraftEntry
		{
			public int count;
			public Item item;

			public CraftEntry(int count, Item item)
			{
				this.count = count;
				this.item = item;
			}
		}
	}
}
