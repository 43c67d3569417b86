/*
 * Keeps the list of registered packages, raising PackageRegistered once for each newly added one,
 * and looks packages up by store product id.
 */
using System;
using System.Collections.Generic;

namespace App
{
    // The store packages present in the scene (each registers itself in Awake).
    internal class PackageRegistry
    {
        private List<Package> packages = new List<Package>();

        internal Action<Package> PackageRegistered;

        internal List<Package> Packages
        {
            get { return packages; }
        }

        internal void Register(Package package)
        {
            // Null and already-listed packages are ignored, so a package registering twice is not
            // added or announced again.
            if (package == null || packages.Contains(package))
                return;
            packages.Add(package);
            if (PackageRegistered != null)
                PackageRegistered(package);
        }

        internal void Unregister(Package package)
        {
            packages.Remove(package);
        }

        /// <summary>
        /// Linear scan that returns the first match, or null when no package has that id.
        /// </summary>
        internal Package Find(string storeProductId)
        {
            foreach (Package package in packages)
            {
                if (package != null && package.StoreProductID == storeProductId)
                    return package;
            }
            return null;
        }
    }
}
