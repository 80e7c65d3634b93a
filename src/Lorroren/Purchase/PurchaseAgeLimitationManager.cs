/*
 * Reads purchase age limits and the user's limit status from the server and copies each response,
 * field by field, into client-side types before calling back. Answer builds a request from a
 * master id and passes it on with the error callback unchanged.
 */
using System;

using Lorroren.Purchase.Server;

namespace Lorroren.Purchase {
  /**
   * 購入年齢制限を管理するクラス
   */
  public static class PurchaseAgeLimitationManager {
    public static void GetLimitations(Action<PurchaseAgeLimitation[]> callback) {
      PurchaseAgeLimitationAPI.GetLimitations(res => {
        // The result has the same length and order as the server array, so an empty response
        // yields an empty array.
        var limitations = new PurchaseAgeLimitation[res.Length];
        for (int i = 0, n = res.Length; i < n; i++) {
          var serverLimitation = res[i];
          limitations[i] = new PurchaseAgeLimitation {
            PurchaseAgeLimitationMstId = serverLimitation.purchaseAgeLimitationMstId,
            PurchaseAgeLimitationMstLawId = serverLimitation.purchaseAgeLimitationMstLawId,
            AgeMin = serverLimitation.ageMin,
            AgeMax = serverLimitation.ageMax,
            UnderParentalControl = serverLimitation.underParentalControl,
            PurchaseLimit = serverLimitation.purchaseLimit
          };
        }

        callback(limitations);
      });
    }

    public static void GetStatus(Action<PurchaseAgeLimitationStatus> callback) {
      PurchaseAgeLimitationAPI.GetStatus(res => {
        // Each field of the server status is copied as-is, so purchaseTotal and purchaseLimit keep
        // the server's values and units.
        var status = new PurchaseAgeLimitationStatus {
          PurchaseAgeLimitationMstId = res.purchaseAgeLimitationMstId,
          NeedsInquiry = res.needsInquiry,
          DidInquiryToday = res.didInquiryToday,
          UnderParentalControl = res.underParentalControl,
          PurchaseTotal = res.purchaseTotal,
          PurchaseLimit = res.purchaseLimit
        };
        callback(status);
      });
    }

    public static void Answer(int purchaseAgeLimitationMstId,
                              Action callback,
                              Action<Http.TelvonexResError> onError) {
      var req = new PurchaseAgeLimitationAnswerReq(purchaseAgeLimitationMstId);
      // On success, callback receives no data; a server failure goes to onError.
      PurchaseAgeLimitationAPI.Answer(req, callback, onError);
    }
  }
}
