// Stand-in for Stan's Assets' Google Play saved games: snapshots are files "snapshot_<name>.json" in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using SA.Common.Pattern;

public class GP_SnapshotMeta
{
    public string Title;
    public string Description;
    public long LastModifiedTimestamp; // milliseconds since 1970 (UTC)
    public long TotalPlayedTime;
}

public class GP_Snapshot
{
    public GP_SnapshotMeta meta = new GP_SnapshotMeta();
    public byte[] bytes = new byte[0];
    public string stringData { get { return Encoding.UTF8.GetString(bytes); } }
}

public class GP_SpanshotLoadResult
{
    public GP_Snapshot Snapshot { get; private set; }
    public string Message { get; private set; }
    public bool IsSucceeded { get; private set; }
    public bool IsFailed { get { return !IsSucceeded; } }

    public GP_SpanshotLoadResult(bool succeeded, string message, GP_Snapshot snapshot)
    {
        IsSucceeded = succeeded;
        Message = message;
        Snapshot = snapshot;
    }
}

/// <summary>Two versions of one snapshot; Resolve keeps the chosen one. (A single local store never raises it.)</summary>
public class GP_SnapshotConflict
{
    public GP_Snapshot Snapshot { get; private set; }
    public GP_Snapshot ConflictingSnapshot { get; private set; }

    public GP_SnapshotConflict(GP_Snapshot snapshot, GP_Snapshot conflicting)
    {
        Snapshot = snapshot;
        ConflictingSnapshot = conflicting;
    }

    /// <summary>
    /// The plugin resolves the conflict through Google Play. Here it only overwrites the local file
    /// named by the chosen snapshot's Title.
    /// </summary>
    public void Resolve(GP_Snapshot snapshot) { GooglePlaySavedGamesManager.Write(snapshot); }
}

public class GooglePlaySavedGamesManager : Singleton<GooglePlaySavedGamesManager>
{
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult = delegate { };
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded = delegate { };
    public static event Action<GP_SnapshotConflict> ActionConflict = delegate { };

    readonly Queue<Action> answers = new Queue<Action>();

    static GooglePlaySavedGamesManager()
    {
        EngineHost.OnReset += () =>
        {
            ActionGameSaveResult = delegate { };
            ActionGameSaveLoaded = delegate { };
            ActionConflict = delegate { };
        };
    }

    /// <summary>Writes the snapshot file now; ActionGameSaveResult follows on the next frame. The cover image is not kept.</summary>
    public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string spanshotData, long PlayedTime)
    {
        var snapshot = new GP_Snapshot();
        snapshot.meta.Title = name;
        snapshot.meta.Description = description;
        snapshot.meta.LastModifiedTimestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        snapshot.meta.TotalPlayedTime = PlayedTime;
        snapshot.bytes = Encoding.UTF8.GetBytes(spanshotData ?? "");
        GP_SpanshotLoadResult result;
        try
        {
            Write(snapshot);
            result = new GP_SpanshotLoadResult(true, "Snapshot saved: " + name, snapshot);
        }
        catch (IOException e)
        {
            result = new GP_SpanshotLoadResult(false, "Snapshot save failed: " + e.Message, null);
        }
        // In the plugin, this result comes from Google Play's callback once the cloud save ends.
        // Here it carries only the local file write's outcome.
        answers.Enqueue(() => ActionGameSaveResult(result));
    }

    /// <summary>Reads the snapshot file; ActionGameSaveLoaded follows on the next frame (IsSucceeded false when there is none).</summary>
    public void LoadSpanshotByName(string name)
    {
        GP_Snapshot snapshot = Read(name);
        var result = snapshot == null
            ? new GP_SpanshotLoadResult(false, "Snapshot not found: " + name, null)
            : new GP_SpanshotLoadResult(true, "Snapshot loaded: " + name, snapshot);
        answers.Enqueue(() => ActionGameSaveLoaded(result));
    }

    void Update()
    {
        int count = answers.Count;
        for (int i = 0; i < count && answers.Count > 0; i++)
            answers.Dequeue()();
    }

    static string PathOf(string name)
    {
        return Path.Combine(Application.persistentDataPath, "snapshot_" + name + ".json");
    }

    internal static void Write(GP_Snapshot snapshot)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        var file = new SnapshotFile { meta = snapshot.meta, data = snapshot.stringData };
        File.WriteAllText(PathOf(snapshot.meta.Title), JsonConvert.SerializeObject(file, Formatting.Indented));
    }

    static GP_Snapshot Read(string name)
    {
        string path = PathOf(name);
        if (!File.Exists(path)) return null;
        SnapshotFile file;
        try { file = JsonConvert.DeserializeObject<SnapshotFile>(File.ReadAllText(path)); }
        catch (JsonException) { return null; }
        if (file == null || file.meta == null) return null;
        return new GP_Snapshot { meta = file.meta, bytes = Encoding.UTF8.GetBytes(file.data ?? "") };
    }

    class SnapshotFile
    {
        public GP_SnapshotMeta meta;
        public string data;
    }
}
