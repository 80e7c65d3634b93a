/*
 * Keeps one AssetBundleManifest for each bundle group, plus a list of preferred variants. Each
 * query finds the bundle's group through IResourceConfig and then asks that group's manifest. A
 * group whose manifest was never set through SetAssetBundleManifest throws KeyNotFoundException.
 * RemapVariantName uses the variant list to pick which variant of a bundle to load.
 */
using System;
using System.Collections.Generic;
using Lorroren.Common;

using UnityEngine;

using Object = UnityEngine.Object;
#pragma warning disable 168

namespace Lorroren.ResourceManager
{
	public static class AssetBundleManifestManager
	{
		/// <summary>
		/// The order of the entries is their priority: a variant at a lower index wins. The array
		/// starts empty, so no variant matches until it is set.
		/// </summary>
		private static string[] variants = new string[0];
		private static Dictionary<string, AssetBundleManifest> assetBundleManifests = new Dictionary<string, AssetBundleManifest>();

		#region Variants

		public static string[] Variants
		{
			get { return AssetBundleManifestManager.variants; }
			set { AssetBundleManifestManager.variants = value; }
		}
		#endregion

		#region Dependencies

		public static AssetBundleManifest GetAssetBundleManifest(string assetBundleName)
		{
			string group = DefaultContainer.Resolve<IResourceConfig>().GetAssetBundleGroup(assetBundleName);
			return assetBundleManifests[group];
		}

		public static void SetAssetBundleManifest(string assetBundleGroup, AssetBundleManifest manifest)
		{
			assetBundleManifests[assetBundleGroup] = manifest;
		}

		public static string[] GetAllDependencies(string assetBundleName)
		{
			AssetBundleManifest manifest = GetAssetBundleManifest(assetBundleName);
			return manifest.GetAllDependencies(assetBundleName);
		}

		public static Hash128 GetAssetBundleHash(string assetBundleName)
		{
			AssetBundleManifest manifest = GetAssetBundleManifest(assetBundleName);
			return manifest.GetAssetBundleHash(assetBundleName);
		}

		public static string FitAssetBundleName(string assetBundleName)
		{
			string variantAssetBundleName = RemapVariantName(assetBundleName);
			return variantAssetBundleName;
		}

		#endregion

		#region RemapVariantName

		/// <summary>
		/// A name not listed among the variant bundles is returned unchanged. Otherwise every
		/// variant bundle sharing the text before the first dot is a candidate, and the one whose
		/// second segment comes earliest in variants wins. For example, with variants ["sd","hd"],
		/// a request for "chara.hd" with candidates "chara.sd" and "chara.hd" returns "chara.sd".
		/// If no candidate's variant is listed, the original name is returned.
		/// </summary>
		private static string RemapVariantName(string assetBundleName)
		{
			AssetBundleManifest manifest = GetAssetBundleManifest(assetBundleName);
			string[] bundlesWithVariant = manifest.GetAllAssetBundlesWithVariant();

			if (Array.IndexOf(bundlesWithVariant, assetBundleName) < 0)
			{
				return assetBundleName;
			}

			string[] split = assetBundleName.Split('.');

			string baseName = split[0] + ".";
			int bestFit = int.MaxValue;
			int bestFitIndex = -1;

			// Loop all the assetBundles with variant to find the best fit variant assetBundle.
			for (int i = 0, max = bundlesWithVariant.Length; i < max; i++)
			{
				string currentName = bundlesWithVariant[i];

				if (!currentName.StartsWith(baseName)) continue;

				string[] curSplit = currentName.Split('.');
				int found = System.Array.IndexOf(variants, curSplit[1]);

				if (found != -1 && found < bestFit)
				{
					bestFit = found;
					bestFitIndex = i;
				}
			}

			if (bestFitIndex != -1)
			{
				return bundlesWithVariant[bestFitIndex];
			}

			return assetBundleName;
		}

		#endregion
	}
}
