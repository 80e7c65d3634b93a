/*
 * Loads notice records and tracks which ones count as new. GetNewNoticeMstByUpdateTime first takes
 * a snapshot of the locally cached notices, then asks the server. On success it removes expired
 * and disabled local rows and keeps the enabled records, sorted by sortOrder and then startDate,
 * both descending. An id is marked new when it is missing from the snapshot or its server
 * updatedTime is later. New ids go into a static list shared by all instances, which
 * DeleteNewNoticeMstId and Clear shrink. GetNoticeMstById checks the local cache first and asks
 * the server only when it finds no local record.
 */
#define ENABLE_VALBETEC
using System.Collections.Generic;
using UnityEngine;
using Lorroren.Common;
using System;
using System.IO;
using System.Linq;

namespace Ralvizo
{
    public class NoticeRoot : MonoBehaviour
    {
        
        /// <summary>
        /// Static reference to the button that opened the popup; the popup controller re-enables it
        /// on close.
        /// </summary>
        public static GameObject staticNoticeButton;
        /// <summary>
        /// Static so that new-notice state outlives popup instances; it is passed to success
        /// callbacks as the same list object.
        /// </summary>
        public static List<int> staticNewNoticeMstIds = new List<int>();

        private List<NoticeMstRecord> noticeMstRecordListlocal = new List<NoticeMstRecord>();
        /// <summary>
        /// Kept parallel to noticeMstRecordListlocal, so the IndexOf result in the success handler
        /// also indexes the matching local record.
        /// </summary>
        private List<int> noticeMstIdListlocal = new List<int>(); 

        private List<NoticeMstRecord> noticeMstRecordList = new List<NoticeMstRecord>();
        /// <summary>
        /// Get new notice and update table by updatedTime
        /// </summary>
        public void GetNewNoticeMstByUpdateTime(Action<List<NoticeMstRecord>, List<int>> SuccessCallBack)
        {
            //Routine To Check So We will reload it.
            noticeMstRecordListlocal.Clear();
            // Both lists are cleared first, so a missing cache file leaves them empty and every
            // enabled server record then counts as new.
            noticeMstIdListlocal.Clear();

            string path = SingletonMonoBehaviour<LocalDBManager>.Instance.localCachePath(typeof(NoticeMstRecord));
            if (File.Exists(path))
            {
                NoticeMstAccess noticeaccess = new NoticeMstAccess();
                noticeMstRecordListlocal = noticeaccess.GetAllNoticeMst();
                foreach (NoticeMstRecord noticeMstRecord in noticeMstRecordListlocal)
                {
                    noticeMstIdListlocal.Add(noticeMstRecord.noticeMstId);
                }
            }

            GetNoticeFromServer(SuccessCallBack);
        }


        private void GetNoticeFromServer(Action<List<NoticeMstRecord>, List<int>> SuccessCallBack)
        {
            NoticeMstAccess noticeMstAccess = new NoticeMstAccess();

            System.Action<NewNoticeMstSelectRes> success = (NewNoticeMstSelectRes res) =>
            {
                noticeMstRecordList.Clear();


                // Local rows that have expired are deleted using the server's current time.
                noticeMstAccess.DeleteNoticeMstOutOfTime(res.nowForServer);


                foreach (NoticeMstRecord noticeMstRecord in res.noticeMstRecordList.OrderByDescending(elem => elem.sortOrder).ThenByDescending(elem => elem.startDate))
                {
                    // Any isEnabled value other than 1 deletes the local row and leaves the record
                    // out of the result.
                    if (noticeMstRecord.isEnabled != 1)
                    {
                        noticeMstAccess.DeleteNoticeMstByNoticeMstId(noticeMstRecord.noticeMstId);
                    }
                    else
                    {
                        noticeMstRecordList.Add(noticeMstRecord);

                        // The comparison happens only when a local snapshot exists; otherwise the
                        // else branch marks every enabled record as new.
                        if (noticeMstIdListlocal.Count > 0 && noticeMstRecordListlocal.Count > 0)
                        {
                            if (!noticeMstIdListlocal.Contains(noticeMstRecord.noticeMstId))
                            {
                                staticNewNoticeMstIds.Add(noticeMstRecord.noticeMstId);
                            }
                            else
                            {
                                int index = noticeMstIdListlocal.IndexOf(noticeMstRecord.noticeMstId);
                                NoticeMstRecord localNoticeMstRecord = noticeMstRecordListlocal[index];
                                // Example: local updatedTime 100 and server 120 marks the notice
                                // as new; equal values do not.
                                if (localNoticeMstRecord.updatedTime < noticeMstRecord.updatedTime)
                                {
                                    staticNewNoticeMstIds.Add(noticeMstRecord.noticeMstId);
                                }
                            }
                        }
                        else
                        {
                            staticNewNoticeMstIds.Add(noticeMstRecord.noticeMstId);
                        }
                    }
                }
                // Hands over the shared static list itself, so a later Clear also empties the
                // caller's copy.
                SuccessCallBack.Invoke(noticeMstRecordList, staticNewNoticeMstIds);

            };
            System.Action<AppResErrorContainer> failure = error =>
            {
                // On failure the error is only logged and SuccessCallBack is not called.
                ValbeTec.StaticUnityLoggerT<Debug>.Log("Failed To Get NoitceMst!");
            };
            NoticeService.GetNoticeMst(success, failure);
        }

        /// <summary>
        /// 打开以后修改NewIcon为无
        /// </summary>
        /// <param name="noticeMstId"></param>
        public virtual void DeleteNewNoticeMstId(int noticeMstId)
        {
            // List.Remove drops only the first matching entry and does nothing when the id is
            // absent.
            staticNewNoticeMstIds.Remove(noticeMstId);
        }

        public void Clear()
        {
            noticeMstRecordList.Clear();
            staticNewNoticeMstIds.Clear();
        }

        /// <summary>
        /// A local hit calls SuccessCallBack right away with a one-item list and null new ids; the
        /// server request is made only on a miss.
        /// </summary>
        public void GetNoticeMstById(int noticeMstId, Action<List<NoticeMstRecord>, List<int>> SuccessCallBack)
        {
            NoticeMstRecord noticeMstResult = null;
            // A new list for each call, separate from the noticeMstRecordList field.
            List<NoticeMstRecord> noticeMstRecordList = new List<NoticeMstRecord>();
#region Local Path
            string path = SingletonMonoBehaviour<LocalDBManager>.Instance.localCachePath(typeof(NoticeMstRecord));
            if (File.Exists(path))
            {
                NoticeMstAccess noticeMstaccess = new NoticeMstAccess();
                noticeMstResult = noticeMstaccess.GetNoticeMstByNoticeMstId(noticeMstId);

                if (noticeMstResult != null)
                {
                    noticeMstRecordList.Add(noticeMstResult);
                    SuccessCallBack.Invoke(noticeMstRecordList, null);
                }
            }
#endregion

            #region Play From Server
            if(noticeMstResult == null)
            {
                System.Action<GetNoticeMstByIdRes> success = (GetNoticeMstByIdRes res) =>
                {
                    noticeMstRecordList.Add(res.noticeMstRecord);
                    SuccessCallBack.Invoke(noticeMstRecordList, null);
                };
                System.Action<AppResErrorContainer> failure = error =>
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.Log("GetNoticeMstByIdでお知らせ取得失敗！");
                };
                 
                NoticeService.GetNoticeMstByNoticeMstId(noticeMstId, success, failure);
            }
#endregion

        }

    }
}
