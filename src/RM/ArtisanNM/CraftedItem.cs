/*
 * Builds and evaluates a graph of crafting nodes. There is one node per item reachable from a set
 * of names through the items' needed resources, with parent links to the nodes that consume an
 * item and child links to its components. Project drives each run in order: Reset clears per-run
 * flags from the targets down, ProcessItem pushes Needed from parents to children, and Craft walks
 * down from each target, sizing what stock and components can produce. Craft depends on
 * ProcessItem having run, because CraftCount is derived from Needed.
 */
using System;
using System.Collections;
using System.Drawing;

namespace RM.ArtisanNM
{
	public class CraftedItem : IComparable
	{
		public Item Item
		{
			get{return item;}
		}
		public bool IsPassed
		{
			get{return isPassed;}
			set{isPassed = value;}
		}
		/// <summary>
		/// Nodes whose recipes list this item; LoadParents fills it, so parent links exist only
		/// between items loaded together.
		/// </summary>
		public ArrayList ParentCraftedItems = new ArrayList();
		public ArrayList ChildCraftedItems = new ArrayList();
		
		public int Available
		{
			get{return available;}
			set{available = value;}
		}
		public int Needed
		{
			get{return needed;}
			set{needed = value;}
		}
		public bool IsCraftChecked
		{
			get{return isCraftChecked;}
			set{isCraftChecked = value;}
		}
		public int CraftAvailable
		{
			get{return craftAvailable;}
		}
		/// <summary>
		/// Stock left for consumers during Craft: it starts at Available, grows by what this node
		/// can craft, and drops as each parent deducts its full requirement, so it can go below
		/// zero.
		/// </summary>
		public int FreeCount
		{
			get{return freeCount;}
			set{freeCount = value;}
		}
		public int CraftCount
		{
			get{return item.GetCraftCount(needed - Available);}
		}
		/// <summary>
		/// Traced cases: Needed 5 with Available 3 gives 2; Needed 5 with Available 1 gives 4,
		/// capped to 1; Needed 2 with Available 5 gives -3, so Needed, 2, is returned.
		/// </summary>
		public int OutCount
		{
			get
			{
				int res = needed - Available;
				if(res < 0)
					res = needed;
				else if(res > Available)
					res = Available;
				return res;
			}
		}
		
		/// <summary>
		/// Needed less stock less what Craft found craftable, floored at 0; for example, Needed 10,
		/// Available 4 and CraftAvailable 3 give 3.
		/// </summary>
		public int MissingCount
		{
			get
			{
				int res = needed - Available - CraftAvailable;
				return res >= 0 ? res : 0;
			}
		}
		
		private Item item = null;
		private bool isPassed = false;
		private int available = 0;
		private int needed = 0;
		private bool isCraftChecked = false;
		private int craftAvailable = 0;
		private int freeCount = 0;
		private bool isManaCounting = false;
		
		
		public CraftedItem(Item item)
		{
			this.item = item;
		}
		
		public CraftedItem(Item item, ArrayList parentCraftedItems, ArrayList childCraftedItems, int available)
		{
			this.item = item;
			ParentCraftedItems = parentCraftedItems;
			ChildCraftedItems = childCraftedItems;
			this.available = available;
		}
		/// <summary>
		/// The per-craft count of CheckItem in this recipe times CraftCount; 2 per craft and 3
		/// crafts give 6.
		/// </summary>
		public int GetNeededResCount(Item CheckItem)
		{
			return item.GetCountNeededItems(CheckItem) * CraftCount;
		}
		/// <summary>
		/// Parents are processed first so their Needed, and hence their CraftCount, is final before
		/// it is summed here. A target's Needed is left as the project set it. The flag is set
		/// first, so a recipe cycle ends at this node.
		/// </summary>
		public void ProcessItem(Project project)
		{
			if(isPassed)  return;
			isPassed = true;
			foreach(CraftedItem pci in ParentCraftedItems)
			{
				if(!pci.IsPassed)
					pci.ProcessItem(project);
			}
			if(!project.IsTarget(item.name))
			{
				needed = 0;
				foreach(CraftedItem pci in ParentCraftedItems)
				{
					needed += pci.GetNeededResCount(item);
				}
			}
		}

		
		public void Craft(OnLogDelegate onLogHandler)
		{
			Craft(onLogHandler,0);
		}
		public void Craft(OnLogDelegate onLogHandler, int level)
		{
			// A component shared by several parents is checked once per run, so they all draw on
			// its single FreeCount.
			if(IsCraftChecked) return;
			IsCraftChecked = true;
			craftAvailable = 0;
			freeCount = available;
			if(this.CraftCount == 0)
			{
				OnMessage(onLogHandler, level, Color.Blue, "Так, уже {0} достаточно!",item.Caption);
				return;
			}
			OnMessage(onLogHandler, level, Color.Green, "Не хватает {0}. Требуется крафт. Проверяю недостающие компоненты.", this.Item.Caption);
			// Children go first so that their FreeCount already includes what they can craft when
			// this node sizes its own crafts.
			foreach(CraftedItem ci in ChildCraftedItems) ci.Craft(onLogHandler,level + 1);

			int craftCountForThis = GetCraftAvailableCount();
			if(craftCountForThis > 0)
				OnMessage(onLogHandler, level, Color.Blue, "Есть возможности скрафтить {0} штук {1}.", item.ResultCount * craftCountForThis, item.Caption);
			
			// Each child is charged the full need for CraftCount, not just for the crafts found
			// possible.
			foreach(CraftedItem ci in ChildCraftedItems)
				ci.FreeCount -= item.GetCountNeededItems(ci.item) * CraftCount;

			// This is in result units: ResultCount 2 and 3 possible crafts add 6.
			int itemCraftCount = item.ResultCount * craftCountForThis;
			freeCount += itemCraftCount;
			craftAvailable = itemCraftCount;

			if(MissingCount == 0)
				OnMessage(onLogHandler, level, Color.Blue, "Так, уже {0} достаточно!", item.Caption);
		}
		/// <summary>
		/// Takes the smallest, over the children, of FreeCount divided by the per-craft need,
		/// floored at 0 and capped at CraftCount; a node without components returns 0. For example,
		/// free 7 at 2 per craft gives 3 and free 5 at 1 gives 5, so 3, which becomes 2 if
		/// CraftCount is 2.
		/// </summary>
		private int GetCraftAvailableCount()
		{
			if(ChildCraftedItems.Count == 0) return 0;
			int res = 100000000;
			foreach(CraftedItem ci in ChildCraftedItems)
			{
				int k = ci.FreeCount / item.GetCountNeededItems(ci.item);
				if(k < 0) k = 0;
				if( k < res) res = k;
			}
			return res <= CraftCount ? res : CraftCount;
		}
		
		/// <summary>
		/// Clears only the per-run flags and counters; Available and Needed are kept. A node that
		/// is already clear ends the walk, so a recipe cycle is walked once.
		/// </summary>
		public void Reset()
		{
			if(!IsPassed && !IsCraftChecked) return;
			IsPassed = false;
			IsCraftChecked = false;
			craftAvailable = 0;
			freeCount = 0;
			foreach(CraftedItem ci in ChildCraftedItems) ci.Reset();
		}
		
		/// <summary>
		/// There is no visited check, so a component reached through two parents is counted once
		/// per path. A node already on the path counts 0, so a recipe cycle is walked once.
		/// </summary>
		public int GetManaForCraft()
		{
			if(isManaCounting) return 0;
			isManaCounting = true;
			int res = CraftCount * item.Mana;
			foreach(CraftedItem ci in ChildCraftedItems)
				res += ci.GetManaForCraft();
			// The flag is cleared on return, so the same node reached on another path is counted
			// again.
			isManaCounting = false;
			return res;
		}
		
		/// <summary>
		/// Works in three passes: gather every reachable item by name, create nodes with parent
		/// links, then add child links once all nodes exist. Duplicate names collapse to one node,
		/// and the array follows Hashtable order, not the order of TargetNames.
		/// </summary>
		public static CraftedItem[] LoadCraftedItems(string[] TargetNames)
		{
			Hashtable ItemNameToItem = new Hashtable();
			foreach(string name in TargetNames)
			{
				Item item = Item.GetItem(name);
				LoadTransitedItems(item, ItemNameToItem);
			}
			
			CraftedItem[] res = new CraftedItem[ItemNameToItem.Count];
			Hashtable CreatedCraftedItems = new Hashtable();
			int i = 0;
			foreach(DictionaryEntry entry in ItemNameToItem)
			{
				res[i] = LoadParents((Item)entry.Value, ItemNameToItem, CreatedCraftedItems);
				i++;
			}
			foreach(DictionaryEntry entry in ItemNameToItem)
			{
				LoadChilds((Item)entry.Value, ItemNameToItem, CreatedCraftedItems);
			}
			return res;
		}
		private static CraftedItem LoadParents(Item item, Hashtable ItemNameToItem, Hashtable CreatedCraftedItems)
		{
			// Memoized by Item, so each item gets one node even when it is reached as a parent
			// several times. The node is stored before its parents are sought, so a recipe cycle
			// finds it and ends there.
			if(CreatedCraftedItems[item] != null)
				return (CraftedItem)CreatedCraftedItems[item];

			CraftedItem res = new CraftedItem(item, new ArrayList(), null, 0);
			CreatedCraftedItems[item] = res;
			res.ParentCraftedItems.AddRange(FindParentItems(item, CreatedCraftedItems, ItemNameToItem));
			return res;
		}
		private static void LoadChilds(Item item, Hashtable ItemNameToItem, Hashtable CreatedCraftedItems)
		{
			CraftedItem lci = (CraftedItem)CreatedCraftedItems[item];
			ArrayList childs = new ArrayList();
			
			foreach(DictionaryEntry entry in item.neededResources)
			{
				Item childItem = (Item)entry.Key;
				// A recipe that lists its own item does not become its own child.
				if(childItem.name == item.name) continue;
				childs.Add(CreatedCraftedItems[childItem]);
			}
			lci.ChildCraftedItems = childs;
		}
		/// <summary>
		/// Scans every loaded item for a recipe naming this item, comparing names rather than Item
		/// objects; the break adds each parent once even if it lists the item twice.
		/// </summary>
		private static ArrayList FindParentItems(Item item, Hashtable CreatedCraftedItems, Hashtable ItemNameToItem)
		{
			ArrayList res = new ArrayList();
			foreach(DictionaryEntry entry in ItemNameToItem)
			{
				Item parentItem = (Item)entry.Value;
				if(parentItem.name == item.name) continue;

				foreach(DictionaryEntry entryNeeded in parentItem.neededResources)
				{
					if(((Item)entryNeeded.Key).name == item.name)
					{
						res.Add(LoadParents(parentItem, ItemNameToItem, CreatedCraftedItems));
						break;
					}
				}
			}
			return res;
		}
		/// <summary>
		/// Walks depth-first by name, and the check before Add stops both repeats and recipe
		/// cycles. Each component is fetched again through Item.GetItem by its name.
		/// </summary>
		private static void LoadTransitedItems(Item item, Hashtable ItemNameToItem)
		{
			if(ItemNameToItem.ContainsKey(item.name)) 
				return;
			ItemNameToItem.Add(item.name, item);
			foreach(DictionaryEntry entry in item.neededResources)
			{
				Item childItem = Item.GetItem(((Item)entry.Key).name);
				LoadTransitedItems(childItem, ItemNameToItem);
			}
		}
		public int CompareTo(object obj)
		{
			if(!(obj is CraftedItem)) return 0;
			return Item.CompareTo(((CraftedItem)obj).Item);
		}
		
		private void OnMessage(OnLogDelegate OnLogHandler, int level, Color color, string message, params object[] par)
		{
			if(OnLogHandler == null) return;
			// Uses two dots per level, so level 2 prefixes four dots.
			string space = new string('.', level * 2);
			OnLogHandler(color, space + String.Format(message, par));
		}

		public delegate void OnLogDelegate(Color color, string message);
	}
}
