/*
 * Creates a new ScriptableObject asset of type T in the folder selected in the Project window, or
 * in Assets when the selection has no path, then saves it, refreshes the database and selects the
 * new asset.
 */
#if UNITY_EDITOR
using UnityEngine;
using UnityEditor;
using System.IO;

public static class ScriptableObjectUtility
{
    /// <summary>
    //	This makes it easy to create, name and place unique new ScriptableObject asset files.
    /// </summary>
    public static void CreateAsset<T> () where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();

        string path = AssetDatabase.GetAssetPath (Selection.activeObject);
        
		if (path == "")
		{
			path = "Assets";
		} 
		else if (Path.GetExtension (path) != "") 
		{
			// A selected file is cut down to its folder.
			path = path.Replace (Path.GetFileName (AssetDatabase.GetAssetPath (Selection.activeObject)), "");
		}

		// GenerateUniqueAssetPath adds a number when the name is already taken.
		string assetPathAndName = AssetDatabase.GenerateUniqueAssetPath(path + "/New " + typeof(T).ToString() + ".asset");
		
		AssetDatabase.CreateAsset (asset, assetPathAndName);

		AssetDatabase.SaveAssets ();
		AssetDatabase.Refresh();
		EditorUtility.FocusProjectWindow ();
		Selection.activeObject = asset;
	}
}
#endif
