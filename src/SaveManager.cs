using System.IO;

using UnityEngine;
using LitJson;

/// <summary>
/// Keeps each save as a JSON file named after its slot under the application's data folder.
/// </summary>
public class SaveManager : GlobalSingletonBehaviour<SaveManager>
{
	public int currentSlot;

	/// <summary>
	/// Slot 0 is the name itself, e.g. "book2"; other slots get a suffix, e.g. "book2_1".
	/// </summary>
	public static string MakeSlotName(string name, int slot)
	{
		return slot == 0 ? name : name + "_" + slot;
	}

	/// <summary>
	/// Null data deletes the save.
	/// </summary>
	public void Save(string name, JObject data)
	{
		string path = GetPath(name);
		if(data == null)
		{
			if(File.Exists(path))
				File.Delete(path);
			return;
		}

		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(path, data.ToJson());
	}

	public JObject Load(string name)
	{
		string path = GetPath(name);
		return File.Exists(path) ? JValue.Parse(File.ReadAllText(path)) as JObject : null;
	}

	static string GetPath(string name)
	{
		return Path.Combine(Application.persistentDataPath, name + ".json");
	}
}
