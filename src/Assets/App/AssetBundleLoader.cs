/*
 * Loads asset bundles through hand-written coroutine iterators and keeps at most one loaded bundle
 * in LoadedBundle. TrackStartIterator builds a BundleLoadRequest for its BundleIndex, starts
 * Owner.LoadBundle with it on the GameContext coroutine host, and waits for that coroutine to
 * finish. BundleDownloadIterator first unloads the bundle being held, then fetches its URL from
 * the cache or the network and stores the result only if the fetch succeeded. The track events
 * share static delegate fields, so every instance sees the same subscribers.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace App
{
	internal partial class AssetBundleLoader : ServiceLocator<AssetBundleLoader>
	{
		/// <summary>
		/// Null while a download is running and after a failed one, because BundleDownloadIterator
		/// clears it before fetching and sets it again only when the fetch had no error.
		/// </summary>
		internal AssetBundle LoadedBundle;

		internal delegate void TrackStartedHandler(int trackId);
		private static AssetBundleLoader.TrackStartedHandler trackStarted;
		
		internal delegate void TrackProgressHandler(int trackId, float progress);
		private static AssetBundleLoader.TrackProgressHandler trackProgressed;
		
		internal delegate void TrackCompletedHandler(int trackId);
		private static AssetBundleLoader.TrackCompletedHandler trackCompleted;

		private List<BundleLoadRequest> requests = new List<BundleLoadRequest>();
		
		/// <summary>
		/// The handlers live in a static field, so they are shared by all instances. Synchronized
		/// on a static accessor locks on the type, so adds and removes from different threads are
		/// applied one at a time.
		/// </summary>
		internal static event AssetBundleLoader.TrackStartedHandler TrackStarted
		{
		    [MethodImpl(MethodImplOptions.Synchronized)]
		    add
		    {
		        trackStarted += value;
		    }
		    [MethodImpl(MethodImplOptions.Synchronized)]
		    remove
		    {
		        trackStarted -= value;
		    }
		}

		internal static event AssetBundleLoader.TrackProgressHandler TrackProgressed
		{
		    [MethodImpl(MethodImplOptions.Synchronized)]
		    add
		    {
		        trackProgressed += value;
		    }
		    [MethodImpl(MethodImplOptions.Synchronized)]
		    remove
		    {
		        trackProgressed -= value;
		    }
		}

		internal static event AssetBundleLoader.TrackCompletedHandler TrackCompleted
		{
		    [MethodImpl(MethodImplOptions.Synchronized)]
		    add
		    {
		        trackCompleted += value;
		    }
		    [MethodImpl(MethodImplOptions.Synchronized)]
		    remove
		    {
		        trackCompleted -= value;
		    }
		}

		private sealed class TrackStartIterator : IEnumerator, IDisposable, IEnumerator<object>
		{
			internal int BundleIndex;
			internal BundleLoadRequest Request;
			internal int State;
			internal object Current;
			internal int Phase;
			internal AssetBundleLoader Owner;

			public TrackStartIterator()
			{
			}

			/// <summary>
			/// State 0 is the first step, 1 means the step is waiting on the started coroutine, and
			/// -1 means finished or disposed.
			/// </summary>
			public bool MoveNext()
			{
				int state = this.State;
				// State is set to -1 before the switch, so any state without a case ends the
				// iteration and returns false.
				this.State = -1;
				switch (state)
				{
				    case 0:
				        this.Request = new BundleLoadRequest(this.BundleIndex);
				        // Yielding the Coroutine object makes Unity resume this iterator only
				        // after LoadBundle has run to its end.
				        this.Current = ServiceLocator<GameContext>.ServiceContainer.CoroutineHost.StartCoroutine(this.Owner.LoadBundle(this.Request));
				        this.State = 1;
				        return true;
				    
				    case 1:
				        this.State = -1;
				        break;
				}
				return false;
			}

			[DebuggerHidden]
			public void Reset()
			{
				// The iterator can run only once; Reset is not supported.
				throw new NotSupportedException();
			}

			[DebuggerHidden]
			public void Dispose()
			{
				// Setting -1 makes any later MoveNext return false at once.
				this.State = -1;
			}

			object IEnumerator<object>.Current
			{
			    [DebuggerHidden]
			    get
				{
					return this.Current;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return this.Current;
				}
			}
		}

		private sealed class BundleDownloadIterator : IEnumerator, IDisposable, IEnumerator<object>
		{
			internal string BundleUrl;
			internal WWW Request;
			internal int State;
			internal object Current;
			internal string BundleName;
			internal AssetBundleLoader Owner;

			public BundleDownloadIterator()
			{
			}

			public bool MoveNext()
			{
				int state = this.State;
				this.State = -1;
				switch (state)
				{
				    case 0:
				        if (this.Owner.LoadedBundle != null)
				        {
				            // Unload(false) frees the bundle but keeps objects already loaded from
				            // it, so assets in use stay valid.
				            this.Owner.LoadedBundle.Unload(false);
				            this.Owner.LoadedBundle = null;
				        }
				        // The cache is keyed on this URL together with version 1, so a bundle
				        // cached once under that URL is reused rather than downloaded again.
				        this.Request = WWW.LoadFromCacheOrDownload(this.BundleUrl, 1);
				        this.Current = this.Request;
				        this.State = 1;
				        return true;
				
				    case 1:
				        // This step runs once, after Unity resumes the coroutine when the WWW is
				        // done. On an error LoadedBundle stays null.
				        if (this.Request.isDone)
				        {
				            if (this.Request.error == null)
				            {
				                this.Owner.LoadedBundle = this.Request.assetBundle;
				            }
				        }
				        break;
				}
				return false;
			}

			[DebuggerHidden]
			public void Reset()
			{
				throw new NotSupportedException();
			}

			[DebuggerHidden]
			public void Dispose()
			{
				this.State = -1;
			}

			object IEnumerator<object>.Current
			{
				[DebuggerHidden]
				get
				{
					return this.Current;
				}
			}

			object IEnumerator.Current 
			{
				[DebuggerHidden]
				get 
				{
					return this.Current;
				}
			}
		}
	}
}
