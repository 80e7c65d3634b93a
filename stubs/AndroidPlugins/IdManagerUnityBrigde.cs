// Stand-in for the project's Java plugin jp.co.daldatra.android.lorroren.idManager.IdManagerUnityBrigde
// (no Android here): the ids are made on the device, kept in a file under persistentDataPath named by
// the preference key, and sent to the bridge object as "uuid,ttid".
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace AndroidPlugins
{
    static class IdManagerUnityBrigde
    {
        static string preferenceKey = "LORROREN_IDMANAGER";

#pragma warning disable CA2255 // the stand-in registers itself when the game's assembly loads
        [ModuleInitializer]
        internal static void Register()
        {
            AndroidJavaObject.RegisterStandIn("jp.co.daldatra.android.lorroren.idManager.IdManagerUnityBrigde", Answer);
        }

        static object Answer(string method, object[] args)
        {
            if (method == "initializeApplicationValues")
            {
                preferenceKey = (string)args[1];
            }
            else if (method == "fetchUuid")
            {
                var path = Path.Combine(Application.persistentDataPath, preferenceKey + ".txt");
                if (!File.Exists(path))
                {
                    File.WriteAllText(path, Guid.NewGuid() + "," + Guid.NewGuid());
                }
                GameObject.Find((string)args[0]).SendMessage((string)args[1], File.ReadAllText(path).Trim());
            }
            return null;
        }
    }
}
