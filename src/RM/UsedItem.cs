/*
 * Tracks one craftable item during a crafting plan: units it starts with, ingredient units it
 * holds, and units crafted or missing. A caller runs Clear, then UseItem per ingredient to reserve
 * that ingredient's countFree, then Craft, and GetMissingItems to list shortfalls. Only countInit
 * and ItemName are serialized; Clear rebuilds the rest.
 */
using System;
using System.Collections;

namespace RM
{
	[Serializable]
	public class UsedItem : IComparable
	{
		public int countInit = 0;

		[NonSerialized]
		private Item selfItem = null;

		public Item SelfItem
		{
			get
			{
				// The item reference is not serialized, so after deserialization it is looked up
				// again by ItemName.
				if (null == selfItem)
					selfItem = (Item)Item.AllItems[ItemName];
				return selfItem;
			}
		}

		public string ItemName = "";
		[NonSerialized]
		public int countCrafted = 0;
		[NonSerialized]
		public int countFree = 0;
		[NonSerialized]
		public int countMissing = 0;
		[NonSerialized]
		public Hashtable holdedItemsItemToCE = new Hashtable();


		public UsedItem(Item item)
		{
			countInit = 0;
			Clear();
			this.selfItem = item;
			ItemName = item.name;
		}

		public void Clear()
		{
			holdedItemsItemToCE = new Hashtable();
			countCrafted = 0;
			countFree = countInit;
			countMissing = 0;
		}

		public void UseItem(UsedItem uitem, int NeededCount)
		{
			int countCrafts = SelfItem.GetCraftCount(NeededCount);
			int countNeeded = SelfItem.GetCountNeededItems(uitem.SelfItem);
			if (0 == countNeeded) return;

			// Reserves only what is still lacking: 3 needed per craft, 2 crafts and 1 already held
			// asks for 5 more.
			HoldItems(uitem, countNeeded * countCrafts - GetHoldedItems(uitem.SelfItem));
		}

		private void HoldItems(UsedItem uitem, int count)
		{
			// Capping at the ingredient's free units keeps its countFree from going negative; a
			// shortage leaves the hold short.
			if (count > uitem.countFree)
				count = uitem.countFree;

			if (count <= 0) return;

			uitem.countFree -= count;
			Item.CraftEntry ce = (Item.CraftEntry) holdedItemsItemToCE[uitem.SelfItem];
			if (null == ce)
			{
				ce = new Item.CraftEntry(count, uitem.SelfItem);
				holdedItemsItemToCE.Add(uitem.SelfItem, ce);
			}
			else
			{
				ce.count += count;
			}
		}

		public int GetHoldedItems(Item item)
		{
			Item.CraftEntry ce = (Item.CraftEntry) holdedItemsItemToCE[item];
			if (null == ce) return 0;
			return ce.count;
		}

		public int GetPossibleCraftedResources()
		{
			int pl = 10000000;
			foreach (DictionaryEntry de in SelfItem.neededResources)
			{
				Item.CraftEntry ce = (Item.CraftEntry) de.Value;
				int hold = GetHoldedItems(ce.item);
				// The fewest whole crafts over all ingredients wins: 5 held of 2 and 7 held of 3
				// both give 2, times ResultCount 4 gives 8.
				int possible = hold / ce.count;
				if (possible < pl)
					pl = possible;
			}
			return pl * SelfItem.ResultCount;
		}

		public void Craft(int NeededCount)
		{
			if (0 == SelfItem.neededResources.Count)
			{
				countMissing += NeededCount;
				return;
			}
			int pl = GetPossibleCraftedResources();
			if (pl > NeededCount) pl = NeededCount;
			pl = SelfItem.GetCraftCount(pl) * SelfItem.ResultCount;
			this.countMissing += NeededCount - pl;

			if (0 == pl) return;

			ArrayList toRemove = new ArrayList();
			foreach(DictionaryEntry de in holdedItemsItemToCE)
			{
				Item.CraftEntry ce = (Item.CraftEntry) de.Value;
				ce.count -= SelfItem.GetCraftCount(pl) * selfItem.GetCountNeededItems(ce.item);
				if (0 >= ce.count)
					toRemove.Add(de.Key);
			}

			// Keys are removed after the loop because a Hashtable cannot change while it is
			// enumerated.
			foreach(Object ob in toRemove)
				holdedItemsItemToCE.Remove(ob);

			this.countCrafted += pl;
			// Crafted units become free, so other UsedItems can reserve them.
			this.countFree += pl;
		}

		public MissingItem[] GetMissingItems(int NeededCount)
		{
			int cc = SelfItem.GetCraftCount(NeededCount);
			ArrayList mi = new ArrayList();

			foreach(DictionaryEntry de in SelfItem.neededResources)
			{
				Item.CraftEntry ce = (Item.CraftEntry) de.Value;
				int hr = GetHoldedItems(ce.item);
				int nr = ce.count * cc;
				if (hr < nr)
					mi.Add(new MissingItem(nr - hr, ce.item));
			}
			
			return (MissingItem[])mi.ToArray(typeof(MissingItem));
		}

		public int CompareTo(object obj)
		{
			// Objects of another type compare as equal.
			if (!(obj is UsedItem)) return 0;
			return this.ItemName.CompareTo(((UsedItem)obj).ItemName);
		}

		public class MissingItem
		{
			public int count;
			public Item item;

			public MissingItem(int count, Item item)
			{
				this.count = count;
				this.item = item;
			}
		}
	}
}
