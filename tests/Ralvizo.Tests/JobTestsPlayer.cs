/*
 * Job tests of player-facing services: tutorial and guide steps, name and comment updates, account
 * transfer, history log sync, menu web pages and help details. Each body runs after Job has
 * started the server and logged in user 77. Answers registered with Serve are returned to the
 * game's service calls, and Request reads back the last payload the server got for a path. The
 * asserts check both that payload and what ended up in local storage, cache files or PlayerPrefs,
 * so a service that reaches the server but does not store its result fails.
 */
using System;
using System.IO;
using System.Linq;
using Lorroren.Common;
using Xunit;

namespace Ralvizo.Tests
{
    // Tutorial and guide, profile, account transfer, history, web pages.
    public class JobTestsPlayer : JobTest
    {
        [Fact]
        public void TutorialStepAdvancesOnTheServerOnlyWhenItChangesAndGuideStepIsStored()
        {
            Job(() =>
            {
                // get_step answers Start. The test then checks that Invoke alone sends no
                // next_step, and that NextStep sends one and moves the manager to RegistName.
                Serve("/api/tutorial/get_step", new TutorialRes { step = (int)TutorialConfig.Step.Start });
                Serve("/api/tutorial/next_step", new EmptyRes());
                Serve("/api/guide_step/set_user_guide_step_data", new GetUserGuideStepDataRes { userGuideStepData = new UserGuideStepDataRecord { userId = UserId, stepId = CommonConst.USER_GUIDE_STEP_MISSION } });

                var tutorial = SingletonMonoBehaviour<TutorialManager>.Instance;
                tutorial.Invoke();
                Wait(() => Request("/api/tutorial/get_step") != null);
                // Twenty more frames with a condition that never holds give any late next_step
                // request time to arrive before its absence is asserted.
                RunUntil(() => false, 20);
                Assert.Equal(TutorialConfig.Step.Start, tutorial.Step);
                Assert.Null(Request("/api/tutorial/next_step"));
                tutorial.NextStep();
                Wait(() => Request("/api/tutorial/next_step") != null);
                Assert.Equal(TutorialConfig.Step.RegistName, tutorial.Step);

                GetUserGuideStepDataRes guide = null;
                // The guide step is checked in two places: the stepId sent to the server, and the
                // record stored locally for user 77.
                GuideStepService.setUserGuideStepData(CommonConst.USER_GUIDE_STEP_MISSION, res => guide = res);
                Wait(() => guide != null);
                Assert.Equal(CommonConst.USER_GUIDE_STEP_MISSION, Request("/api/guide_step/set_user_guide_step_data").PayloadAs<SetUserGuideStepDataReq>().stepId);
                Assert.Equal(CommonConst.USER_GUIDE_STEP_MISSION, new UserGuideStepDataAccess().GetUserGuideStepData(UserId).stepId);
            });
        }
        [Fact]
        public void NameAndCommentUpdatesSendTheTextAndReplaceTheStoredUserData()
        {
            Job(() =>
            {
                // The two answers differ only in comment, so the record read after the second call
                // shows whether the comment update replaced the stored user data.
                Serve("/api/player/update_user_name", new UserDataOwnRes { userDataRecord = new UserDataRecord { userId = UserId, name = "Neo", comment = "old" } });
                Serve("/api/player/update_user_comment", new UserDataOwnRes { userDataRecord = new UserDataRecord { userId = UserId, name = "Neo", comment = "hello" } });
                UserDataOwnRes named = null, commented = null;
                // The error callback does nothing, so a failure shows up as the wait timing out.
                PlayerService.UpdateUserName("Neo", res => named = res, e => { });
                Wait(() => named != null);
                Assert.Equal("Neo", Request("/api/player/update_user_name").PayloadAs<UserDataNameUpdateReq>().name);
                Assert.Equal("Neo", new UserDataAccess().GetUserData().name);

                PlayerService.UpdateUserComment("hello", res => commented = res);
                Wait(() => commented != null);
                Assert.Equal("hello", Request("/api/player/update_user_comment").PayloadAs<UserDataCommentUpdateReq>().comment);
                // Single requires exactly one UserDataRecord to be stored, so the second update
                // must replace the first rather than add a row.
                var stored = AppUtilty.GetData<UserDataRecord>(this).Single();
                Assert.Equal(new[] { "Neo", "hello" }, new[] { stored.name, stored.comment });
            });
        }

        [Fact]
        public void TransferIdIsCreatedAndExecutedThenTheDeviceDataIsWiped()
        {
            Job(() =>
            {
                Serve("/api/transfer/check_create_transfer_id", new CreateTransferIdCheckRes { checkResult = true });
                Serve("/api/transfer/create_transfer_id", new CreateTransferIdRes { transferId = "T-100" });
                Serve("/api/transfer/execute_transfer", new ExecuteTransferRes { transferResult = true });
                // A name update is served and run first only so that a user data cache file exists
                // on disk for the wipe to remove.
                Serve("/api/player/update_user_name", new UserDataOwnRes { userDataRecord = new UserDataRecord { userId = UserId, name = "Old" } });
                UserDataOwnRes stored = null;
                PlayerService.UpdateUserName("Old", res => stored = res, e => { });
                Wait(() => stored != null);
                var userDb = LocalDBManager.Instance.localCachePath(typeof(UserDataRecord));
                Assert.True(File.Exists(userDb));
                // A nonzero entry version in PlayerPrefs lets the wipe be seen resetting it to 0.
                UnityEngine.PlayerPrefs.SetFloat(ResourceEntryHelper.ResourceEntryVersionKeyName, 2f);

                CreateTransferIdCheckRes check = null;
                CreateTransferIdRes created = null;
                ExecuteTransferRes executed = null;
                // Check and create are started together and both awaited; null error callbacks are
                // passed to both.
                TransferService.CheckCreateTransferId(res => check = res, null);
                TransferService.CreateTransferId(new CreateTransferIdReq { transferPassword = "pw1234" }, res => created = res, null);
                Wait(() => check != null && created != null);
                Assert.True(check.checkResult);
                Assert.Equal("pw1234", Request("/api/transfer/create_transfer_id").PayloadAs<CreateTransferIdReq>().transferPassword);

                // The transfer id is taken from the create answer, so the execute payload must
                // carry T-100 together with the same password.
                TransferService.ExecuteTransfer(new ExecuteTransferReq { transferId = created.transferId, transferPassword = "pw1234" }, res => executed = res, null);
                Wait(() => executed != null);
                var sent = Request("/api/transfer/execute_transfer").PayloadAs<ExecuteTransferReq>();
                Assert.Equal(new[] { "T-100", "pw1234" }, new[] { sent.transferId, sent.transferPassword });
                Assert.True(executed.transferResult);

                // After a transfer the page wipes the device data as a restore does.
                SingletonMonoBehaviour<ResourceEntryHelper>.Instance.Restore();
                // Restore must delete the user cache file and bring the local entry version from 2
                // back to 0.
                Assert.False(File.Exists(userDb));
                Assert.Equal(0f, ResourceEntryHelper.LocalResourceEntryVersion);
            });
        }

        [Fact]
        public void HistorySyncStoresLogsAndTheNextSyncStartsAfterTheNewestKeptLog()
        {
            Job(() =>
            {
                // Creation times are sent in UTC. Log 5 is two hours old and log 3 ten days old,
                // so a seven-day cut keeps only log 5.
                var now = AppUtilty.Now;
                Serve("/api/common_history_log/sync_common_history_log", new AppResBase
                {
                    commonHistoryLogDataList = new[]
                    {
                        new CommonHistoryLogRecord { logId = 5, userId = UserId, type = 2, createdTime = now.AddHours(-2).ToUniversalTime() },
                        new CommonHistoryLogRecord { logId = 3, userId = UserId, type = 1, createdTime = now.AddDays(-10).ToUniversalTime() },
                    },
                });
                AppResBase synced = null;
                CommonHistoryLogService.SyncCommonHistoryLog(0, res => synced = res);
                Wait(() => synced != null);
                // The first sync starts from id 0, asking for every log.
                Assert.Equal(0, Request("/api/common_history_log/sync_common_history_log").PayloadAs<SyncCommonHistoryLogReq>().latestlogId);
                Assert.Equal(2, AppUtilty.GetData<CommonHistoryLogRecord>(this).Count);

                // What the history page does on open: drop logs older than seven days, show the rest,
                // and ask only for logs after the newest one kept.
                var access = new CommonHistoryLogAccess();
                var weekAgo = now.AddDays(-7);
                access.DeleteCommonHistoryLogMstForPeriod(weekAgo);
                // The count is polled until it drops from 2 to 1, rather than checked once
                // straight after the delete.
                Wait(() => AppUtilty.GetData<CommonHistoryLogRecord>(this).Count == 1);
                var kept = access.GetCommonHistoryLogForPeriod(weekAgo);
                Assert.Equal(new[] { 5 }, kept.Select(r => r.logId));
                synced = null;
                // The next sync starts from the newest kept id, 5, so the payload's latestlogId
                // must be 5.
                CommonHistoryLogService.SyncCommonHistoryLog(kept.Max(r => r.logId), res => synced = res);
                Wait(() => synced != null);
                Assert.Equal(5, Request("/api/common_history_log/sync_common_history_log").PayloadAs<SyncCommonHistoryLogReq>().latestlogId);
            });
        }

        [Fact]
        public void MenuWebPagesOpenOnTheGameServerWithTheAndroidTermsAndTheUserId()
        {
            Job(() =>
            {
                // The popup object holds the web view controller whose WebviewObject.url is read
                // after each click.
                var popup = new UnityEngine.GameObject("WebViewPopup");
                var webView = popup.AddComponent<WebviewPopupController>();
                var menu = new UnityEngine.GameObject("MenuTopPage").AddComponent<MenuPageController>();
                // The scene links the menu to its web view popup.
                typeof(MenuPageController).GetField("popupWebView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(menu, popup);

                menu.OnClickTermsShowWebView();
                // Terms use the Android document path on the normal game server domain; contact-us
                // adds userId=77 as a query.
                Assert.Equal("https://" + GlobalDefine.GameServerDomain + "/web/legal_document/get_terms_document_android", webView.WebviewObject.url);
                menu.OnClickContactUsShowWebView();
                Assert.Equal("https://" + GlobalDefine.GameServerDomain + "/web/contact_us?userId=" + UserId, webView.WebviewObject.url);
                // Review mode switches the help page to the review domain. The finally block
                // resets the static so later tests see normal mode.
                GlobalDefine.IsReviewMode = true;
                try
                {
                    menu.OnClickHelpShowWebView();
                    Assert.Equal("https://" + GlobalDefine.ReviewGameServerDomain + "/web/help_menu", webView.WebviewObject.url);
                }
                finally
                {
                    GlobalDefine.IsReviewMode = false;
                }
            });
        }

        [Fact]
        public void HelpDetailKeepsEveryPageOfAHelpAndTheSameOrderUnderAnotherHelp()
        {
            Job(() =>
            {
                var db = SingletonMonoBehaviour<LocalDBManager>.Instance;
                // Help 1 has two pages and help 2 has one page that shares order 1, so the query
                // must filter by help id and not merge pages that have the same order.
                db.LocalInsertData<HelpDetailMstRecord>(new HelpDetailMstRecord { helpMstId = 1, order = 1, title = "a" });
                db.LocalInsertData<HelpDetailMstRecord>(new HelpDetailMstRecord { helpMstId = 1, order = 2, title = "b" });
                db.LocalInsertData<HelpDetailMstRecord>(new HelpDetailMstRecord { helpMstId = 2, order = 1, title = "c" });
                var pages = new HelpDetailMstAccess().GetHelpDetailDataList(1);
                Assert.Equal(new[] { "a", "b" }, pages.OrderBy(p => p.order).Select(p => p.title));
                Assert.Single(new HelpDetailMstAccess().GetHelpDetailDataList(2));
            });
        }
    }
}
