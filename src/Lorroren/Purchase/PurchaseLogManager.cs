/*
 * Records an iOS transaction result. When purchase logging is enabled, a coroutine writes the
 * result as JSON to a uniquely named file in the client log directory, and the same result is then
 * sent to the server. The file is deleted only after the send succeeds, so a failed send leaves it
 * on disk.
 */
using System;
using System.Collections;
using System.IO;

using Lorroren.Coroutines;
using Lorroren.FileManager;
using Lorroren.Purchase.Native;
using Lorroren.Purchase.Server;
using Lorroren.Common;
using LitJson;

namespace Lorroren.Purchase {
  public static class PurchaseLogManager {
    public static void Log(TransactionIosRes response) {
      ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogFormat("[Purchase] record client log: {0}", response);

      var config = DefaultContainer.Resolve<IPurchaseConfig>();
      // When logging is disabled, nothing is written or sent; only the debug line above is logged.
      if (!config.IsPurchaseLogEnabled()) {
        return;
      }

      LorrorenCoroutine.Process<string>(writeToFile(response), logFilePath => {
        ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogFormat("[Purchase] purchase log file path = {0}", logFilePath);

        var req = new PurchaseClientLogReq(response);
        PurchaseAPI.ClientLog(req, () => {
          // An empty path means the file write failed, so there is nothing to delete.
          if (!string.IsNullOrEmpty(logFilePath)) {
            ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogFormat("[Purchase] sent log to server successfully. delete purchase log file");
            FileManager.FileManager.DeleteFile(logFilePath);
          } else {
            ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogWarningFormat("[Purchase] Failed to send log to server");
          }
        }, () => {
            ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogWarningFormat("[Purchase] Failed to send log to server");
        });
      });
    }

    public static void Log(TransactionIos transaction) {
      // The response carries only productId and error, so the saved JSON holds no transaction
      // data.
      var response = new TransactionIosRes();
      response.productId = transaction.productId;
      response.error = transaction.error;

      Log(response);
    }

    private static IEnumerator writeToFile(TransactionIosRes response) {
      var config = DefaultContainer.Resolve<IPurchaseConfig>();
      // A millisecond timestamp makes the names sort by creation time, and the GUID keeps two logs
      // made in the same millisecond apart.
      var fileName = string.Format("{0}-{1}", DateTime.Now.ToString("yyyyMMddHHmmssfff"), Guid.NewGuid());
      var filePath = Path.Combine(config.GetClientLogDirectory(), fileName);
      ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogFormat("[Purchase] purchase log file path = {0}", filePath);
      // Yields once before the write so the file work runs on a later step of the coroutine.
      yield return null;

      try {
        FileManager.FileManager.CreateDirectory(Path.GetDirectoryName(filePath));
        File.WriteAllText(filePath, JsonMapper.ToJson(response));
        ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogFormat("[Purchase] saved Purchase log file successfully");
      } catch (Exception e) {
        ValbeTec.StaticUnityLoggerT<PurchaseLogger>.LogException(e);
        // On failure an empty path is yielded instead, so Log's callback skips the delete.
        filePath = string.Empty;
      }

      yield return filePath;
    }
  }
}
