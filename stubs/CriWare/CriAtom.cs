// Stand-in for CRIWARE ADX2 (CriAtom*): sound is a device and none is played here. Cue sheets are
// registered and found by name, category volumes and mutes are kept, plays are logged and each
// source keeps its playback status. An ACB file is read as a list of cue names, one a line (a
// binary file gives none), since the real format is not decoded here.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class CriAtomEx
{
    public struct CueInfo
    {
        public string name;
    }
}

public class CriAtomExAcb
{
    readonly string path;

    internal CriAtomExAcb(string acbPath)
    {
        path = acbPath;
    }

    public CriAtomEx.CueInfo[] GetCueInfoList()
    {
        if (!File.Exists(path)) return new CriAtomEx.CueInfo[0];
        var bytes = File.ReadAllBytes(path);
        if (bytes.Contains((byte)0)) return new CriAtomEx.CueInfo[0];
        return System.Text.Encoding.UTF8.GetString(bytes).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0)
            .Select(l => new CriAtomEx.CueInfo { name = l }).ToArray();
    }
}

public class CriAtomCueSheet
{
    public string name;
    public CriAtomExAcb acb;
}

public static class CriAtomExCategory
{
    internal static readonly HashSet<int> muted = new HashSet<int>();

    public static void Mute(int id, bool mute)
    {
        if (mute) muted.Add(id); else muted.Remove(id);
    }
}

public struct CriAtomExPlayback
{
    public uint id;
}

public class CriAtom : MonoBehaviour
{
    static readonly Dictionary<string, CriAtomCueSheet> cueSheets = new Dictionary<string, CriAtomCueSheet>();
    static readonly Dictionary<int, float> categoryVolumes = new Dictionary<int, float>();

    public string acfFile = "";
    // The inspector's "Dont Destroy On Load" of the component: a prefab that ticks it outlives scene loads.
    public bool dontDestroyOnLoad = false;

    void Awake()
    {
        if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
    }

    public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile, CriAtomExAcb binder = null)
    {
        var sheet = new CriAtomCueSheet { name = name, acb = new CriAtomExAcb(acbFile) };
        cueSheets[name] = sheet;
        return sheet;
    }

    public static CriAtomCueSheet GetCueSheet(string name)
    {
        CriAtomCueSheet sheet;
        return cueSheets.TryGetValue(name, out sheet) ? sheet : null;
    }

    public static float GetCategoryVolume(int id)
    {
        float volume;
        return categoryVolumes.TryGetValue(id, out volume) ? volume : 1f;
    }

    public static void SetCategoryVolume(int id, float volume)
    {
        categoryVolumes[id] = volume;
    }
}

public class CriAtomSource : MonoBehaviour
{
    public enum Status { Stop, Playing, Paused }

    static uint lastPlaybackId;

    public string cueSheet = "";
    public string cueName = "";

    public Status status { get; private set; }

    public CriAtomExPlayback Play()
    {
        status = Status.Playing;
        var playback = new CriAtomExPlayback { id = ++lastPlaybackId };
        UnityEngine.Debug.Log(string.Format("[CriAtom] play {0}/{1} (playback {2})", cueSheet, cueName, playback.id));
        return playback;
    }

    public void Stop()
    {
        status = Status.Stop;
    }

    public void Pause(bool sw)
    {
        if (sw && status == Status.Playing) status = Status.Paused;
        else if (!sw && status == Status.Paused) status = Status.Playing;
    }
}
