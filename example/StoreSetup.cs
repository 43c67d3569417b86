// The store's part of the menu scene: its packages (each with the content it unlocks) and the StorePanel.
// The packages register themselves (Package.Awake); the GameContext's StoreController, made at the first frame, lists
// them through the store backend, restores the purchases saved on this device and logs what it does ("[store] ...").
// Nothing in the game's code shows the StorePanel or fills it (StorePanel.SetPackages has no caller): the scene holds
// it as any other panel, registered and not shown.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace InstantTennis.Example
{
	internal static class StoreSetup
	{
		// Product ids as the store console knows them (Package turns "com.selmelix.dev.X" into BundlePrefix + ".X").
		internal const string Courts = "com.selmelix.dev.allcourts";
		internal const string Characters = "com.selmelix.dev.allcharacters";
		internal const string Gems = "com.selmelix.dev.gems100";
		internal const string Starter = "com.selmelix.dev.starter";

		internal static void Add(SceneBuilder builder)
		{
			GameObject store = builder.Root("Store");
			AddPackage<Package>(store, "PackCourts", Courts, "All courts", 50, 5000, Package.EPackageStatus.Purchasable);
			AddPackage<Package>(store, "PackCharacters", Characters, "All characters", 80, 8000, Package.EPackageStatus.Purchasable);
			ConsumablePackage gems = AddPackage<ConsumablePackage>(store, "PackGems", Gems, "100 gems", 0, 0, Package.EPackageStatus.Purchasable);
			gems.Amount = 100;
			gems.Key = "gems";
			AddPackage<Package>(store, "PackStarter", Starter, "Starter pack", 0, 0, Package.EPackageStatus.PreInstalled);

			GameObject panel = builder.Root("StorePanel", typeof(UIPanel), typeof(StorePanel));
			StorePanel storePanel = panel.GetComponent<StorePanel>();
			List<CarouselButton> buttons = new List<CarouselButton>();
			for (int i = 0; i < 3; i++)
				buttons.Add(SceneBuilder.Child<StoreSelectionButton>(panel, "StoreButton" + i));
			storePanel.Buttons = buttons.ToArray();
		}

		// A package with its costs and one piece of content that a purchase (or a restored one) unlocks.
		private static T AddPackage<T>(GameObject store, string name, string productId, string title, int gems, int coins, Package.EPackageStatus status) where T : Package
		{
			GameObject go = SceneBuilder.Child(store, name, typeof(T));
			T package = go.GetComponent<T>();
			typeof(Package).GetField("mIos", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(package, productId);
			package.DefaultName = title;
			package.DefaultDescription = title;
			package.GemCost = gems;
			package.CoinsCost = coins;
			package.status = status;
			package.Visible = true;
			// No parent package (Package.Parent is never read); left empty the builder would fill it with a blank package.
			package.Parent = package;
			package.UnlockableContent.Add(SceneBuilder.Child<TestGameData>(go, name + "Content"));
			return package;
		}
	}
}
