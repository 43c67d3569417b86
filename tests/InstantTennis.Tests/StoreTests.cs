// The store and the saves (jobs 38-40): products listed at start, unpaid purchases refused, a paid purchase (the test's
// own billing call) recorded and saved, saved purchases restored at the next start, the profile kept across starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using App;
using InstantTennis.Example;
using UnityEngine;
using Xunit;

namespace InstantTennis.Tests
{
	public class StoreTests : IDisposable
	{
		private const string CourtsId = "com.selmelix.instanttennis.allcourts";
		private const string GemsId = "com.selmelix.instanttennis.gems100";

		private readonly List<string> log = new List<string>();
		private readonly Action<string> screen = ScreenLog.Write;

		public StoreTests()
		{
			ScreenLog.Write = log.Add;
		}

		public void Dispose()
		{
			ScreenLog.Write = screen;
			Application.platform = RuntimePlatform.LinuxPlayer;
		}

		private static Package Find(string productId)
		{
			return TestHost.Context.PackageRegistry.Find(productId);
		}

		private static int Unlocked(string productId)
		{
			return ((TestGameData)Find(productId).UnlockableContent[0]).Count;
		}

		private static string SavePath(string folder)
		{
			return Path.Combine(folder, "user_purchases.sav");
		}

		// Job 38: at start the store lists the scene's packages through the backend, with their prices.
		[Fact]
		public void Start_ListsTheProductsWithTheirPrices()
		{
			TestHost.Start("menu");

			Assert.NotNull(TestHost.Context.Store);
			Assert.Equal(CourtsId, Find(CourtsId).StoreName);
			Assert.Contains("[store] " + CourtsId + ": $-.--, 50 gems, 5000 coins", log);
			Assert.Contains(log, l => l.StartsWith("[store] com.selmelix.instanttennis.starter") && l.EndsWith("(not for sale)"));
		}

		// The StorePanel keeps only the packages that can be bought and shows their costs.
		[Fact]
		public void StorePanel_ShowsOnlyPackagesForSale_WithTheirCosts()
		{
			TestHost.Start("menu");
			StorePanel panel = (StorePanel)TestHost.Context.UIManager.GetPanel("StorePanel");

			panel.SetPackages(new List<Package>(TestHost.Context.PackageRegistry.Packages));

			List<string> names = new List<string>();
			foreach (CarouselButton button in panel.Buttons)
				names.Add(((StoreSelectionButton)button).ItemName);
			Assert.DoesNotContain("com.selmelix.instanttennis.starter", names);
			StoreSelectionButton center = (StoreSelectionButton)panel.Buttons[1];
			Assert.Equal(CourtsId, center.ItemName);
			Assert.Equal("50", center.gemsLabel.text);
			Assert.Equal("5000", center.coinsLabel.text);
		}

		// Job 38: a purchase that is not paid is refused; nothing is unlocked, recorded or saved.
		[Fact]
		public void UnpaidPurchase_IsRefused_NothingUnlocked()
		{
			string folder = TestHost.NewDataFolder();
			TestHost.Start("menu", "swipe", folder);

			TestHost.Context.Store.Purchase(CourtsId);
			TestHost.Context.Store.Purchase(GemsId);

			Assert.Contains("[store] purchase refused: " + CourtsId, log);
			Assert.Equal(0, Unlocked(CourtsId));
			Assert.Equal(0, Unlocked(GemsId));
			Assert.Empty(TestHost.Context.Store.Packages);
			Assert.False(File.Exists(SavePath(folder)));
		}

		// Job 38 with Google billing: refused while unpaid; the test's own approval makes one purchase succeed, which is
		// recorded, saved and unlocks the content; a consumable unlocks its amount and each purchase and consume is counted.
		[Fact]
		public void GoogleBilling_OnlyAnApprovedPurchaseIsRecordedSavedAndUnlocked()
		{
			Application.platform = RuntimePlatform.Android;
			string folder = TestHost.NewDataFolder();
			TestHost.Start("menu", "swipe", folder);
			StoreController store = TestHost.Context.Store;

			store.Purchase(CourtsId);
			Assert.Equal(0, Unlocked(CourtsId));
			Assert.False(File.Exists(SavePath(folder)));

			GoogleIAB.TestApproveNextPurchase(CourtsId);
			store.Purchase(CourtsId);
			store.Purchase(GemsId);
			GoogleIAB.TestApproveNextPurchase(GemsId);
			store.Purchase(GemsId);
			GoogleIAB.TestApproveNextPurchase(GemsId);
			store.Purchase(GemsId);

			Assert.Equal(1, Unlocked(CourtsId));
			Assert.Equal(100, Unlocked(GemsId));
			Assert.True(store.Packages.ContainsKey(CourtsId));
			// Google reports the gems consumed (nothing in the game asks for it): each one is counted in the save.
			GoogleIAB.consumeProduct(GemsId);
			GoogleIAB.consumeProduct(GemsId);
			SaveData saved = new SaveData();
			saved.Load(new TinyXmlReader(SavePath(folder), false));
			Assert.Equal(new[] { CourtsId, GemsId, GemsId }, saved.Purchases.ConvertAll(p => p.ReceiptId));
			Assert.Equal(new[] { GemsId, GemsId }, saved.ConsumedIds);
		}

		// Job 39: purchases saved earlier are restored at the next start (a consumable with its amount, as when bought),
		// for packages that register later too.
		[Fact]
		public void SavedPurchases_AreRestoredAtTheNextStart_AlsoForLaterPackages()
		{
			string folder = TestHost.NewDataFolder();
			SaveData data = new SaveData();
			data.Purchases.Add(new PurchaseRecord(CourtsId, CourtsId, DateTime.Now));
			data.Purchases.Add(new PurchaseRecord(GemsId, GemsId, DateTime.Now));
			TinyXmlWriter writer = new TinyXmlWriter(SavePath(folder), false);
			data.Save(writer);
			writer.Flush(false);

			TestHost.Start("menu", "swipe", folder);
			Assert.Equal(1, Unlocked(CourtsId));
			Assert.Equal(100, Unlocked(GemsId));
			Assert.Equal(0, Unlocked("com.selmelix.instanttennis.allcharacters"));
			Assert.Contains("[store] restored " + CourtsId + ": 1 item(s) unlocked, count 1", log);

			GameObject late = new GameObject("LatePackage");
			late.SetActive(false);
			Package package = late.AddComponent<Package>();
			typeof(Package).GetField("mIos", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(package, StoreSetup.Courts);
			TestGameData content = late.AddComponent<TestGameData>();
			package.UnlockableContent.Add(content);
			late.SetActive(true);
			Assert.Equal(1, content.Count);
		}

		// Job 40: the player's profile (level, XP) is saved and loaded at the next start.
		[Fact]
		public void Profile_IsKeptAcrossStarts()
		{
			string folder = TestHost.NewDataFolder();
			TestHost.Start("menu", "swipe", folder);
			CharacterStats profile = TestHost.Context.ProfileManager.GetCurrentProfile();
			int level = profile.GetLevel();
			profile.UpXp(profile.NextLevelMinimumXP + 12.5f);
			TestHost.Context.ProfileManager.SaveCurrentProfile();

			TestHost.Start("menu", "swipe", folder);
			CharacterStats loaded = TestHost.Context.ProfileManager.GetCurrentProfile();
			Assert.NotSame(profile, loaded);
			Assert.Equal(level + 1, loaded.GetLevel());
			Assert.Equal(12.5f, loaded.EarnedXP);
		}

		// The XML save gives back what was written, plain and compressed, on one line (the reader joins the file's lines).
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void SaveData_RoundTrip(bool compress)
		{
			SaveData data = new SaveData();
			data.Purchases.Add(new PurchaseRecord(CourtsId, "sku.courts", DateTime.Now));
			data.Purchases.Add(new PurchaseRecord(GemsId, "sku.gems", DateTime.Now));
			data.ConsumedIds.Add(GemsId);
			TinyXmlWriter writer = new TinyXmlWriter(null, true);
			data.Save(writer);
			writer.Flush(compress);

			Assert.DoesNotContain("\n", writer.Buffer);
			SaveData read = new SaveData();
			read.Load(new TinyXmlReader(writer.Buffer, true));
			Assert.Equal(data.DeviceId, read.DeviceId);
			Assert.Equal(new[] { CourtsId, GemsId }, read.Purchases.ConvertAll(p => p.ReceiptId));
			Assert.Equal(new[] { "sku.courts", "sku.gems" }, read.Purchases.ConvertAll(p => p.ReceiptData));
			Assert.Equal(new[] { GemsId }, read.ConsumedIds);
		}
	}
}
