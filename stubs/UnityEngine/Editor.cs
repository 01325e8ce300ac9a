// Stand-in for the Unity editor (not Unity's code): the menu attribute and the asset database,
// which writes assets as plain text under the working folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MenuItem : Attribute
    {
        public readonly string path;
        public MenuItem(string itemName) { path = itemName; }
    }

    public static class Selection
    {
        public static UnityEngine.Object activeObject { get; set; }
    }

    public static class EditorUtility
    {
        public static void FocusProjectWindow() { }
    }

    public static class AssetDatabase
    {
        static Dictionary<UnityEngine.Object, string> paths = new Dictionary<UnityEngine.Object, string>();

        public static string GetAssetPath(UnityEngine.Object assetObject) =>
            !ReferenceEquals(assetObject, null) && paths.TryGetValue(assetObject, out string path) ? path : "";

        // The path as given while nothing stands there, else " 1", " 2" ... before the extension.
        public static string GenerateUniqueAssetPath(string path)
        {
            string stem = Path.ChangeExtension(path, null), extension = Path.GetExtension(path);
            string candidate = path;
            for (int n = 1; File.Exists(candidate) || Directory.Exists(candidate); n++) candidate = stem + " " + n + extension;
            return candidate;
        }

        // Writes the asset's type and serialized fields, making folders, and remembers its path.
        public static void CreateAsset(UnityEngine.Object asset, string path)
        {
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            IEnumerable<string> fields = asset.GetType().GetFields()
                .Where(f => !f.IsStatic)
                .Select(f => f.Name + ": " + (f.GetValue(asset) is System.Collections.ICollection c ? "[" + c.Count + "]" : f.GetValue(asset)));
            File.WriteAllLines(path, new[] { asset.GetType().Name }.Concat(fields));
            paths[asset] = path;
        }

        public static void SaveAssets() { }
        public static void Refresh() { }
    }
}
