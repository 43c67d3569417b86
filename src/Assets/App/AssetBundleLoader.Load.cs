using System.Collections;
using UnityEngine;

namespace App
{
	// One asset bundle to load: its index, file name and URL.
	internal class BundleLoadRequest
	{
		internal int Index;
		internal string Name;
		internal string Url;

		internal BundleLoadRequest(int bundleIndex)
		{
			Index = bundleIndex;
			Name = "bundle" + bundleIndex;
			Url = "file://" + Application.persistentDataPath + "/" + Name + ".unity3d";
		}
	}

	internal partial class AssetBundleLoader
	{
		// Coroutine: reports start, runs the download iterator, reports progress and completion.
		internal IEnumerator LoadBundle(BundleLoadRequest request)
		{
			if (trackStarted != null)
				trackStarted(request.Index);

			BundleDownloadIterator download = new BundleDownloadIterator();
			download.Owner = this;
			download.BundleUrl = request.Url;
			download.BundleName = request.Name;

			// Progress is reported as 0 on every step; 1 comes only after the iterator ends.
			while (download.MoveNext())
			{
				if (trackProgressed != null)
					trackProgressed(request.Index, 0f);
				yield return download.Current;
			}

			// Completion is reported even when the download failed, so listeners must check
			// LoadedBundle, which stays null then.
			if (trackProgressed != null)
				trackProgressed(request.Index, 1f);
			if (trackCompleted != null)
				trackCompleted(request.Index);
		}
	}
}
