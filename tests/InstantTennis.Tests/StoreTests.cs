// The store and its saves (jobs 38-39): products listed at start, unpaid purchases refused, a paid purchase (the test's
// own billing call) recorded and saved, saved purchases restored at the next start. The profile's save: MatchTests.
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
			// Screen lines are collected for the asserts. Dispose restores the writer.
			ScreenLog.Write = log.Add;
		}

		public void Dispose()
		{
			ScreenLog.Write = screen;
			// The billing test switches to Android, and later tests expect the default platform.
			Application.platform = RuntimePlatform.LinuxPlayer;
		}

		private static Package Find(string productId)
		{
			return TestHost.Context.PackageRegistry.Find(productId);
		}

		private static int Unlocked(string productId)
		{
			// Count is how much of the package's first unlockable content has been unlocked.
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

			Assert.Equal(CourtsId, Find(CourtsId).StoreName);
			Assert.Contains("[store] " + CourtsId + ": $-.--, 50 gems, 5000 coins", log);
			Assert.Contains(log, l => l.StartsWith("[store] com.selmelix.instanttennis.starter") && l.EndsWith("(not for sale)"));
		}

		// Job 38: a purchase that is not paid is refused; nothing is unlocked, recorded or saved.
		[Fact]
		public void UnpaidPurchase_IsRefused_NothingUnlocked()
		{
			string folder = TestHost.NewDataFolder();
			// A new folder has no save file, so any file that appears was written by this test.
			TestHost.Start("menu", "swipe", folder);

			TestHost.Context.Store.Purchase(CourtsId);
			TestHost.Context.Store.Purchase(GemsId);

			Assert.Contains("[store] purchase refused: " + CourtsId, log);
			Assert.Equal(0, Unlocked(CourtsId));
			Assert.Equal(0, Unlocked(GemsId));
			// Packages holds only recorded purchases.
			Assert.Empty(TestHost.Context.Store.Packages);
			Assert.False(File.Exists(SavePath(folder)));
		}

		// Job 38 with Google billing: refused while unpaid; the test's own approval makes one purchase succeed, which is
		// recorded, saved and unlocks the content; a consumable unlocks its amount and each purchase is counted.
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
			// With no approval pending, this gems purchase is refused. Two gem receipts are saved,
			// not three.
			store.Purchase(GemsId);
			GoogleIAB.TestApproveNextPurchase(GemsId);
			store.Purchase(GemsId);
			GoogleIAB.TestApproveNextPurchase(GemsId);
			store.Purchase(GemsId);

			Assert.Equal(1, Unlocked(CourtsId));
			Assert.Equal(100, Unlocked(GemsId));
			Assert.True(store.Packages.ContainsKey(CourtsId));
			SaveData saved = new SaveData();
			// With false, the reader opens the file at this path. At 305, true reads the given
			// text instead.
			saved.Load(new TinyXmlReader(SavePath(folder), false));
			Assert.Equal(new[] { CourtsId, GemsId, GemsId }, saved.Purchases.ConvertAll(p => p.ReceiptId));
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
			// The file must be on disk before the next start reads it.
			writer.Flush(false);

			TestHost.Start("menu", "swipe", folder);
			Assert.Equal(1, Unlocked(CourtsId));
			Assert.Equal(100, Unlocked(GemsId));
			// A package with no saved purchase stays locked.
			Assert.Equal(0, Unlocked("com.selmelix.instanttennis.allcharacters"));
			Assert.Contains("[store] restored " + CourtsId + ": 1 item(s) unlocked, count 1", log);

			GameObject late = new GameObject("LatePackage");
			// Components added to an inactive object do not start until it is activated. The
			// product and content are set first, and the package registers only when activated.
			late.SetActive(false);
			Package package = late.AddComponent<Package>();
			// The private field gives the late package the courts product, which already has a
			// saved purchase.
			typeof(Package).GetField("mIos", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(package, StoreSetup.Courts);
			TestGameData content = late.AddComponent<TestGameData>();
			package.UnlockableContent.Add(content);
			late.SetActive(true);
			Assert.Equal(1, content.Count);
		}

		// The XML save gives back what was written, on one line (the reader joins the file's lines).
		[Fact]
		public void SaveData_RoundTrip()
		{
			SaveData data = new SaveData();
			data.Purchases.Add(new PurchaseRecord(CourtsId, "sku.courts", DateTime.Now));
			data.Purchases.Add(new PurchaseRecord(GemsId, "sku.gems", DateTime.Now));
			data.ConsumedIds.Add(GemsId);
			TinyXmlWriter writer = new TinyXmlWriter(null, true);
			data.Save(writer);
			writer.Flush(false);

			// The reader joins the file's lines, so the output must hold no line break.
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
