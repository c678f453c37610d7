using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

/// <summary>
/// Stores each session as one JSON file, named by its id, under Application.persistentDataPath.
/// </summary>
[System.Serializable]
public class TrainerDatabase : MonoBehaviour
{
	/// <summary>
	/// Ascending, so the newest session is last.
	/// </summary>
	public List<int> sessionIDs = new List<int>();

	private string folder;
	private static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	public virtual void Awake ()
	{
		folder = Path.Combine(Application.persistentDataPath, "sessions");
		Directory.CreateDirectory(folder);
		foreach(string file in Directory.GetFiles(folder, "*.json"))
			sessionIDs.Add(int.Parse(Path.GetFileNameWithoutExtension(file)));
		sessionIDs.Sort();
	}

	/// <summary>
	/// 0 when nothing is stored, so the first session gets id 1.
	/// </summary>
	public virtual int MostRecentSessionID ()
	{
		return sessionIDs.Count > 0 ? sessionIDs[sessionIDs.Count - 1] : 0;
	}

	public virtual void WriteSession (TrainerSession session)
	{
		File.WriteAllText(SessionPath(session.id), JsonSerializer.Serialize(session, options));
		if(!sessionIDs.Contains(session.id)) {
			sessionIDs.Add(session.id);
			sessionIDs.Sort();
		}
	}

	public virtual TrainerSession GetSession (int id)
	{
		return JsonSerializer.Deserialize<TrainerSession>(File.ReadAllText(SessionPath(id)), options);
	}

	public virtual void DeleteSession (int id)
	{
		File.Delete(SessionPath(id));
		sessionIDs.Remove(id);
	}

	private string SessionPath (int id)
	{
		return Path.Combine(folder, id + ".json");
	}
}
