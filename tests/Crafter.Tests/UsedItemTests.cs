/*
 * Checks how UsedItem holds ingredients and crafts with them, using plank, which gives 4 per craft
 * from 1 wood, and wood, which has no recipe.
 */
using RM;
using Xunit;

namespace Crafter.Tests
{
	public class UsedItemTests
	{
		public UsedItemTests()
		{
			ShippedItems.Load();
		}

		[Fact]
		public void CraftUsesHeldIngredientsPerCraft()
		{
			// A plank craft makes 4 planks from 1 wood.
			UsedItem wood = new UsedItem(Item.GetItem("wood"));
			wood.countInit = 5;
			// Clear runs after countInit is set, so the free stock starts at 5; holding wood for 8
			// planks takes 2, which leaves 3.
			wood.Clear();
			UsedItem planks = new UsedItem(Item.GetItem("plank"));

			planks.UseItem(wood, 8);
			Assert.Equal(2, planks.GetHoldedItems(wood.SelfItem));
			Assert.Equal(3, wood.countFree);

			// 4 planks take one craft and leave nothing missing; asking for 8 then reports 1 more
			// wood.
			planks.Craft(4);
			Assert.Equal(4, planks.countCrafted);
			Assert.Equal(0, planks.countMissing);
			Assert.Equal(4, planks.GetPossibleCraftedResources());
			UsedItem.MissingItem[] missing = planks.GetMissingItems(8);
			Assert.Single(missing);
			Assert.Equal(1, missing[0].count);
			Assert.Same(wood.SelfItem, missing[0].item);

			// 8 planks use both held wood, so the holding drops to 0.
			planks.Craft(8);
			Assert.Equal(8, planks.countCrafted);
			Assert.Equal(4, planks.countMissing);
			Assert.Equal(0, planks.GetHoldedItems(wood.SelfItem));
		}

		[Fact]
		public void ItemWithoutRecipeCountsAllMissing()
		{
			UsedItem wood = new UsedItem(Item.GetItem("wood"));
			// With no recipe, nothing can be crafted and all 3 count as missing.
			wood.Craft(3);
			Assert.Equal(3, wood.countMissing);
			Assert.Equal(0, wood.countCrafted);
		}
	}
}
