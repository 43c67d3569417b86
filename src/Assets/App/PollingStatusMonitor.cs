/*
 * Reports whether the network is reachable and whether the device is online, caching each answer
 * for Interval (3 seconds). This way CheckReachable and CheckOnline each run at most once per
 * interval, however often the properties are read. Update raises the change handlers when a fresh
 * check returns a different value.
 */
using System;
using UnityEngine;

namespace App
{
	internal partial class PollingStatusMonitor
	{
		protected static int IntervalSeconds = 3;

		protected TimeSpan Interval;
		
		protected DateTime LastCheck;
		
		protected bool CachedReachable;
		
		internal BoolChangedHandler ReachableChanged;
		
		protected DateTime LastOnlineCheck;
		
		protected bool CachedOnline;
		
		internal BoolChangedHandler OnlineChanged;
		
		internal PollingStatusMonitor()
		{
			this.CachedReachable = false;
			this.Interval = new TimeSpan(0, 0, IntervalSeconds);
		}
		
		internal void Update()
		{
			if (this.ReachableChanged != null)
			{
				if (this.ReachableChanged.GetInvocationList().Length > 0)
				{
					// The old cached value is read first, then IsReachable may refresh it, so the
					// handler gets the new value. Example: cached false, check returns true, so
					// false != true and the handler is invoked with true.
					if (this.CachedReachable != this.IsReachable)
					{
						this.ReachableChanged.Invoke(this.CachedReachable);
					}
				}
			}
			if (this.OnlineChanged != null)
			{
				if (this.OnlineChanged.GetInvocationList().Length > 0)
				{
					if (this.CachedOnline != this.IsOnline)
					{
						this.OnlineChanged.Invoke(this.CachedOnline);
					}
				}
			}
		}
		
		internal bool IsReachable
		{
		    get
		    {
		        // LastCheck starts at DateTime.MinValue, so the first read always runs the check.
		        if (DateTime.Now - this.LastCheck > this.Interval)
		        {
		            this.LastCheck = DateTime.Now;
		            this.CachedReachable = this.CheckReachable();
		        }
		        return this.CachedReachable;
		    }
		}
		
		internal bool IsOnline
		{
		    get
		    {
		        if (DateTime.Now - this.LastOnlineCheck > this.Interval)
		        {
		            this.LastOnlineCheck = DateTime.Now;
		            this.CachedOnline = this.CheckOnline();
		        }
		        return this.CachedOnline;
		    }
		}
	}
}
