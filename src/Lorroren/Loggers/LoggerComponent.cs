/*
 * On Start, calls the config repository's MayLoad first, then applies the stored prefs to
 * LoggerManager.
 */
using Lorroren.Loggers.ConfigEditor;
using UnityEngine;

namespace Lorroren.Loggers
{
    public class LoggerComponent : MonoBehaviour
    {
        void Start()
        {
            LorrorenLoggerConfigFileRepository.MayLoad();
            LoggerManager.Apply(LorrorenLoggerPrefs.ToSetting());
        }
    }
}
