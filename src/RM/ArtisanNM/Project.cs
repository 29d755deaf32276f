/*
 * Persists and rebuilds crafting projects. StoredProject is the serializable snapshot, holding
 * stock counts by item name, target names, recipe strings and extra parameters, written and read
 * with BinaryFormatter. Project turns a snapshot or a list of names into CraftedItem nodes,
 * keeping all nodes in citems and the targets in Targets. Every edit that changes the item set
 * rebuilds the whole graph and carries Available across by name, and Calculate must run afterwards
 * to refresh the counts.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace RM.ArtisanNM
{
	[Serializable()]
	public class StoredProject
	{
		public string projectName = "Unnamed project";
		/// <summary>
		/// Maps item name to Available count; its keys are also the item set a Project loads.
		/// </summary>
		public Hashtable ResNameToCount = new Hashtable();
		public Hashtable extParameters = new Hashtable();
		public string[] TargetNames = new string[0];
		public string[] recipes = new string[0];
		public StoredProject()
		{
		}
		public StoredProject(string ProjectName, Hashtable resNameToCount, string[] targetNames, Hashtable ExtParameters, string[] Recipes)
		{
			projectName = ProjectName;
			ResNameToCount = resNameToCount;
			TargetNames = targetNames;
			extParameters = ExtParameters;
			recipes = Recipes;
		}
		public void SaveProject(string FileName)
		{
			using(FileStream fs = new FileStream(FileName, FileMode.Create))
			{
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(fs, this);
			}			
		}
		public static StoredProject LoadProject(string FileName)
		{
			using(FileStream fs = new FileStream(FileName, FileMode.Open))
			{
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new ProjectBinder();
				return (StoredProject)bf.Deserialize(fs);
			}
		}

		private sealed class ProjectBinder : SerializationBinder
		{
			/// <summary>
			/// Tries the assembly-qualified name, then the name alone in this assembly, and throws
			/// when neither resolves or the type is not allowed.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName);
				if(type == null)
					type = typeof(StoredProject).Assembly.GetType(typeName);
				if(type == null || !IsAllowed(type))
					throw new SerializationException("Unexpected type in project file: " + typeName);
				return type;
			}
			/// <summary>
			/// Arrays are judged by their element type. This assembly's types are allowed, and from
			/// the core library so are primitives, enums, string, object, decimal, DateTime,
			/// Hashtable and ArrayList.
			/// </summary>
			private static bool IsAllowed(Type type)
			{
				while(type.IsArray)
					type = type.GetElementType();
				if(type.Assembly == typeof(StoredProject).Assembly)
					return true;
				if(type.Assembly != typeof(object).Assembly)
					return false;
				return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(object)
					|| type == typeof(decimal) || type == typeof(DateTime)
					|| type == typeof(Hashtable) || type == typeof(ArrayList);
			}
		}
	}

	/// <summary>
	/// Summary description for Project.
	/// </summary>
	public class Project
	{
		public string projectName = "Unnamed project";
		public string[] recipes = new string[0];
		public CraftedItem[] Targets = new CraftedItem[0];
		public CraftedItem[] citems = new CraftedItem[0];
		public Hashtable extParameters = new Hashtable();
		public Project()
		{
		}
		
		public Project(string[] TargetNames)
		{
			Load(TargetNames,TargetNames);
			Calculate(null);
		}
		
		public Project(StoredProject storedProject)
		{
			projectName = storedProject.projectName;
			recipes = storedProject.recipes;
			extParameters = storedProject.extParameters;
			// Each target name must be reachable from these keys, because CreateTargetsArray looks
			// targets up among the loaded nodes.
			ICollection col = storedProject.ResNameToCount.Keys;
			string[] itemNames = new string[col.Count];
			col.CopyTo(itemNames,0);
			
			Load(itemNames,storedProject.TargetNames);
			foreach(DictionaryEntry entry in storedProject.ResNameToCount)
			{
				// Stock is set after Load, which creates every node with Available 0; each value
				// must be a boxed int.
				GetCraftedItem(entry.Key.ToString()).Available = (int)entry.Value;
			}
			Calculate(null);
		}
		private void Load(string[] AllItemNames, string[] TargetNames)
		{
			citems = CraftedItem.LoadCraftedItems(AllItemNames);
			CreateTargetsArray(TargetNames);
		}
		/// <summary>
		/// Every call sets each listed target's Needed back to 1, so a count raised by AddTarget is
		/// lost when the array is rebuilt.
		/// </summary>
		private void CreateTargetsArray(string[] TargetNames)
		{
			Targets = new CraftedItem[TargetNames.Length];
			for(int i = 0; i < TargetNames.Length;i++)
			{
				Targets[i] = GetCraftedItem(TargetNames[i]);
				Targets[i].Needed = 1;
			}
		}
		
		/// <summary>
		/// AddItem first ensures a node exists, reloading the graph when the name is new; an
		/// existing target is requested once more instead of being listed twice.
		/// </summary>
		public void AddTarget(string targetName)
		{
			AddItem(targetName);
			CraftedItem target;
			if((target = GetTarget(targetName))!= null)
			{
				target.Needed +=1;
				return;
			}
			string[] newTargetNames = new string[Targets.Length + 1];
			for(int i=0;i<Targets.Length;i++)
			{
				newTargetNames[i] = Targets[i].Item.name;
			}
			
			newTargetNames[newTargetNames.Length - 1] = targetName;
			CreateTargetsArray(newTargetNames);
		}
		private CraftedItem GetTarget(string targetName)
		{
			foreach(CraftedItem ci in Targets)
			{
				if(ci.Item.name == targetName)
					return ci;
			}
			return null;
		}
		
		public void DelTarget(string targetName)
		{
			CraftedItem ci = GetCraftedItem(targetName);
			// The node leaves the item set only when no stock is recorded for it.
			if(ci.Available == 0)
				DelItem(targetName);

			string[] newTargetNames= new string[Targets.Length-1];
			int newIndex = 0;
			for(int i=0;i<Targets.Length;i++)
			{
				// DelItem leaves the removed target's slot null, since ReloadCraftedItems found no
				// node for that name.
				if(Targets[i] == null) continue;
				if(Targets[i].Item.name != targetName)
					newTargetNames[newIndex++] = Targets[i].Item.name;
			}
				
			CreateTargetsArray(newTargetNames);
		}
		public void AddItem(string itemName)
		{
			CraftedItem ci = GetCraftedItem(itemName);
			if(ci != null) return;
			
			string[] newItemNames = new string[citems.Length + 1];
			for(int i=0;i<citems.Length;i++)
			{
				newItemNames[i] = citems[i].Item.name;
			}
			newItemNames[newItemNames.Length - 1] = itemName;
			ReloadCraftedItems(newItemNames);
		}
		public void DelItem(string itemName)
		{
			// The array is one shorter, so itemName is expected to be loaded.
			string[] newItemNames= new string[citems.Length-1];
			int newIndex = 0;
			for(int i=0;i<citems.Length;i++)
			{
				if(citems[i].Item.name != itemName)
					newItemNames[newIndex++] = citems[i].Item.name;
			}
			ReloadCraftedItems(newItemNames);
		}
		public bool IsTarget(string ItemName)
		{
			foreach(CraftedItem ci in Targets)
			{
				if(ci.Item.name == ItemName)
					return true;
			}
			return false;
		}
		/// <summary>
		/// The graph is rebuilt whole because parent and child links depend on which items are
		/// loaded. Available is copied while citems still holds the old nodes, since GetCraftedItem
		/// searches citems; Targets are then repointed at the new nodes.
		/// </summary>
		private void ReloadCraftedItems(string[] newItemNames)
		{
			CraftedItem[] newCraftedItems = CraftedItem.LoadCraftedItems(newItemNames);
			foreach(CraftedItem newCraftedItem in newCraftedItems)
			{
				CraftedItem oldCraftedItem = GetCraftedItem(newCraftedItem.Item.name);
				if(oldCraftedItem != null)
				{
					newCraftedItem.Available = oldCraftedItem.Available;
				}
			}
			citems = newCraftedItems;
			for(int i = 0;i < Targets.Length;i++)
				Targets[i] = GetCraftedItem(Targets[i].Item.name);
		}
		/// <summary>
		/// Target Needed counts are not stored, so each reloaded target gets 1.
		/// </summary>
		public StoredProject GetStoredProject()
		{
			Hashtable NameToAvailable = new Hashtable();
			foreach(CraftedItem ci in citems)
			{
				NameToAvailable.Add(ci.Item.name, ci.Available);
			}
			string[] TargetNames = new string[Targets.Length];
			for(int i = 0;i < Targets.Length;i++)
				TargetNames[i] = Targets[i].Item.name;
			
			return new StoredProject(projectName, NameToAvailable, TargetNames, extParameters, recipes);
		}
		public CraftedItem GetCraftedItem(string name)
		{
			foreach(CraftedItem ci in citems)
			{
				if(ci.Item.name == name)
					return ci;
			}
			return null;
		}
		public CraftedItem GetCraftedItem(Item item)
		{
			foreach(CraftedItem ci in citems)
			{
				if(ci.Item.Equals(item))
					return ci;
			}
			return null;
		}
		/// <summary>
		/// Order matters: Reset clears flags from the targets down, ProcessItem then sets every
		/// node's Needed from its parents, and Craft walks from the targets using those counts. A
		/// null handler runs the same steps without logging.
		/// </summary>
		public void Calculate(CraftedItem.OnLogDelegate onLogHandler)
		{
			foreach(CraftedItem ci in Targets)
				ci.Reset();
			
			foreach(CraftedItem ci in citems)
				ci.ProcessItem(this);
			
			foreach(CraftedItem ci in Targets)
				ci.Craft(onLogHandler);
		}
	}
}
