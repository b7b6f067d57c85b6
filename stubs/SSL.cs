// Small working replacement of the save library: objects saved as JSON files (Newtonsoft.Json)
// under Application.persistentDataPath.
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public static class SSL
{
	static string FullPath(string path)
	{
		return Path.Combine(Application.persistentDataPath, path);
	}

	public static void SaveJSON(object obj, string path, bool pretty)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(FullPath(path)));
		File.WriteAllText(FullPath(path), JsonConvert.SerializeObject(obj, pretty ? Formatting.Indented : Formatting.None));
	}

	// leaves obj as it is when there is no such file
	public static void LoadJSON<T>(ref T obj, string path, bool pretty)
	{
		if (File.Exists(FullPath(path)))
			obj = JsonConvert.DeserializeObject<T>(File.ReadAllText(FullPath(path)));
	}

	public static bool Exists(string path)
	{
		return File.Exists(FullPath(path)) || Directory.Exists(FullPath(path));
	}

	public static void Delete(string path)
	{
		if (Directory.Exists(FullPath(path)))
			Directory.Delete(FullPath(path), true);
		else
			File.Delete(FullPath(path));
	}
}
