/*
 * Runs a fixed sequence of guild server calls for debugging and appends a line for each result to
 * a StringBuilder and Text supplied by the caller. ExecuteApiGuild stores both in static fields
 * and hands executeApiGuild to the LorrorenCoroutine runner, which starts
 * execGetGuildDataWhenJoined. Each exec coroutine sends GuildService requests with fixed inputs.
 * It then yields one frame at a time until a local done counter reaches zero; each success
 * callback takes one off that counter.
 */
using System.Text;
using UnityEngine.UI;

namespace Ralvizo {
    /// <summary>
    /// Guildに関するデバッグ用処理
    /// </summary>
    public static class DebugGuildUnitTestLogic {
        /// <summary>
        /// 進捗表示位置
        /// </summary>
        static Text progressingText;

        /// <summary>
        /// 進捗表示
        /// </summary>
        static StringBuilder sb = new StringBuilder();

        /// <summary>
        /// Guild API実行
        /// </summary>
        public static void ExecuteApiGuild(Text text, StringBuilder sb) {
            // These are static fields, so a second call replaces them, and any sequence still
            // running from an earlier call then writes to the new text and builder.
            progressingText = text;
            // The caller's builder is used as given, so any lines already in it stay above the new
            // output.
            DebugGuildUnitTestLogic.sb = sb;
            // The coroutine is started on the shared LorrorenCoroutine runner because this static
            // class has no MonoBehaviour of its own.
            Lorroren.Coroutines.LorrorenCoroutine.Process(executeApiGuild());
        }

        /// <summary>
        /// Guild API実行
        /// </summary>
        static System.Collections.IEnumerator executeApiGuild() {
            // The nested StartCoroutine keeps this wrapper alive until that sequence ends;
            // changing the coroutine named here changes which guild sequence ExecuteApiGuild runs.
            yield return Lorroren.Common.SingletonMonoBehaviour<Lorroren.Coroutines.LorrorenCoroutine>.Instance.StartCoroutine(execGetGuildDataWhenJoined());
        }

        /// <summary>
        /// ギルドデータ作成
        /// </summary>
        static System.Collections.IEnumerator execCreateGuild() {
            // サーバー結果に依存しないように
            string guildName = "Debugギルド名";
            string guildDescription = "Debugギルド名 説明";
            // NotApproval here differs from the Approval that execUpdateGuild sends, so running
            // create and then update also changes the approval type.
            GuildCode.ApprovalType guildApprovalType = GuildCode.ApprovalType.NotApproval;

            // 処理終了確認用変数
            int done = 1;

            // ギルドデータ作成
            GuildService.CreateGuildData(guildName, guildDescription, guildApprovalType,
            (res) => {
                display("ギルドデータ作成完了：" + res.guildJoinStatus);
                // done starts at 1 for the single request, and this decrement is the only thing
                // that lets the wait loop below exit.
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                // Each pass waits one frame, and the loop ends only after the success callback has
                // set done to 0.
                yield return null;
            }
        }

        /// <summary>
        /// ギルド脱退
        /// </summary>
        static System.Collections.IEnumerator execResignGuild() {
            // 処理終了確認用変数
            int done = 1;

            // ギルド脱退
            GuildService.ResignGuild(
            (res) => {
                display("ギルド脱退完了：" + res.guildJoinStatus);
                // This follows the same single-request pattern: the callback's decrement ends the
                // wait below.
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }
        }

        /// <summary>
        /// ギルドデータ更新
        /// </summary>
        static System.Collections.IEnumerator execUpdateGuild() {
            // サーバー結果に依存しないように
            string guildName = "情報更新ギルド名";
            string guildDescription = "情報更新ギルド名 説明";
            // Approval here and NotApproval in execCreateGuild let a create-then-update run show
            // the setting switching.
            GuildCode.ApprovalType guildApprovalType = GuildCode.ApprovalType.Approval;

            // 処理終了確認用変数
            int done = 1;

            // ギルドデータ更新
            GuildService.UpdateGuildData(guildName, guildDescription, guildApprovalType,
            (res) => {
                display("ギルド情報更新：" + res.guildJoinStatus);
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }
        }

        /// <summary>
        /// ギルドデータ取得：ギルドに入っていない時
        /// </summary>
        static System.Collections.IEnumerator execGetGuildDataWhenNotJoined() {
            // サーバー結果に依存しないように
            int guildDataId = 1;
            // The fixed search word and guild id 1 feed the search and member-list requests below.
            string searchWord = "Test";

            // 処理終了確認用変数
            int done = 5;

            // ギルド所属状態取得
            GuildService.GetGuildJoinStatus(
            (res) => {
                // All five requests are sent before any wait, and done starts at 5. Each callback
                // takes one off, in whatever order the replies arrive, and the loop at the end
                // resumes only after all five have answered. Adding or removing a request means
                // changing that 5 to match.
                display(string.Format("ギルド所属状態取得完了 ステータス：{0}", res.guildJoinStatus));
                done--;
            }, null);

            // おすすめギルドデータリスト取得
            GuildService.GetRecommendGuildDataList(
            (res) => {
                // The count is the list length, e.g. three recommended guilds print 3件.
                display(string.Format("おすすめギルドデータリスト取得：{0}件", res.guildInfoList.Length));
                done--;
            }, null);

            // 申請中ギルドデータリスト取得
            GuildService.GetProgressJoinRequestDataList(
            (res) => {
                display(string.Format("申請中ギルドデータリスト取得：{0}", res.guildInfoList.Length));
                done--;
            }, null);

            // ギルド検索
            GuildService.SearchGuildData(searchWord,
            (res) => {
                display(string.Format("ギルド検索：{0}件", res.guildInfoList.Length));
                done--;
            }, null);

            // ギルドユーザーデータリスト取得
            GuildService.GetGuildUserDataList(guildDataId,
            (res) => {
                display(string.Format("ギルドユーザーデータリスト取得：{0}名", res.guildUserInfoList.Length));
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                // This loop waits for the remaining count of all five callbacks, not just the
                // first one.
                yield return null;
            }
        }

        /// <summary>
        /// ギルドデータ取得：ギルドに入っている時
        /// </summary>
        static System.Collections.IEnumerator execGetGuildDataWhenJoined() {
            // サーバー結果に依存しないように
            int guildDataId = 1;

            // 処理終了確認用変数
            int done = 1;

            // ギルド所属状態取得
            // 所属していないギルドの取得は失敗するので先に所属状態を確認して所属していない場合、所属させる
            GuildCode.JoinStatus joinStatus = GuildCode.JoinStatus.NotJoined;
            // The join status is needed first because it decides two things: whether to join guild
            // 1 before reading, and whether to resign at the end. The callback copies it into
            // joinStatus.
            GuildService.GetGuildJoinStatus(
            (res) => {
                display(string.Format("ギルド所属状態取得完了 ステータス：{0}", res.guildJoinStatus));
                joinStatus = res.guildJoinStatus;
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                // Nothing below may run until joinStatus holds the server's answer.
                yield return null;
            }

            // 所属していない場合
            if (joinStatus != GuildCode.JoinStatus.Joined) {
                // Resets the counter for the next request; without this, done would still be 0 and
                // the wait below would not wait.
                done = 1;

                // ギルド加入
                GuildService.JoinGuild(guildDataId,
                (res) => {
                    display(string.Format("ギルド加入完了：{0}", res.guildJoinStatus));
                    done--;
                }, null);

                // 処理完了まで待機
                while (0 < done) {
                    yield return null;
                }
            }

            // Reset again for the next request; each request in this sequence needs done set back
            // to 1.
            done = 1;

            // 自身の所属ギルドデータ取得
            GuildService.GetMyGuildData(
            (res) => {
                display(string.Format("自身の所属ギルドデータ取得：{0}", res.guildInfo.guildData.guildName));
                // The fixed id 1 is replaced by the user's real guild id, so the join-request list
                // below is read for the guild the user is in.
                guildDataId = res.guildInfo.guildData.guildDataId;  // 次のメソッドに渡すため
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }

            // Reset for the join-request list call, which uses the guildDataId set by the previous
            // callback.
            done = 1;

            // ギルドが受けている加入申請データリスト取得
            GuildService.GetGuildReceivedJoinRequestDataList(guildDataId,
            (res) => {
                display(string.Format("ギルドが受けている申請中データの取得完了：{0}件", res.guildJoinRequestUserInfoList.Length));
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }

            // 元々所属していない場合
            if (joinStatus != GuildCode.JoinStatus.Joined) {
                // The resign runs only when the starting status was not Joined. A user already in
                // a guild keeps that membership, while a user joined to guild 1 by this run is
                // taken back out. E.g. with NotJoined the sequence is join, read, read, resign;
                // with Joined it is just read, read.
                done = 1;

                // ギルド脱退
                GuildService.ResignGuild(
                (res) => {
                    display(string.Format("ギルド脱退完了：{0}", res.guildJoinStatus));
                    done--;
                }, null);

                // 処理完了まで待機
                while (0 < done) {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// ギルドデータ:ギルド加入
        /// </summary>
        static System.Collections.IEnumerator execJoinGuild() {
            // サーバー結果に依存しないように
            int guildDataId = 1;

            // 処理終了確認用変数
            int done = 1;

            // ギルド加入
            GuildService.JoinGuild(guildDataId,
            (res) => {
                display(string.Format("ギルド加入完了：{0}", res.guildJoinStatus));
                // Join and then resign on guild 1, so when both succeed the user's membership ends
                // as it was.
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }

            done = 1;

            // ギルド脱退
            GuildService.ResignGuild(
            (res) => {
                display(string.Format("ギルド脱退完了：{0}", res.guildJoinStatus));
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }
        }

        /// <summary>
        /// ギルドデータ:申請中ギルドの申請キャンセル
        /// </summary>
        static System.Collections.IEnumerator execCancelGuild() {
            // サーバー結果に依存しないように
            int guildDataId = 1;

            // 処理終了確認用変数
            int done = 1;

            // ギルド加入申請送信
            GuildService.SendGuildJoinRequest(guildDataId,
            (res) => {
                display(string.Format("ギルド加入申請送信完了 ID：{0}", res.guildJoinRequestDataId));
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }

            // Reset for the cancel, which passes the same guild id 1 as the request rather than
            // the request id the first callback printed.
            done = 1;

            // ギルド加入申請キャンセル
            GuildService.CancelGuildJoinRequest(guildDataId,
            (res) => {
                display(string.Format("ギルド加入申請キャンセル完了 ID：{0}", res.guildJoinRequestDataId));
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }
        }

        /// <summary>
        /// ギルドデータ:申請中ギルドの申請拒否
        /// </summary>
        static System.Collections.IEnumerator execRejectGuild() {
            // サーバー結果に依存しないように
            int guildDataId = 1;
            // Starts at 0 and is overwritten by the send callback; the reject call reads it only
            // after the wait, so it gets the id the server returned.
            int guildJoinRequestDataId = 0;

            // 処理終了確認用変数
            int done = 1;

            // ギルド加入申請送信
            GuildService.SendGuildJoinRequest(guildDataId,
            (res) => {
                display(string.Format("ギルド加入申請送信完了 ID：{0}", res.guildJoinRequestDataId));
                guildJoinRequestDataId = res.guildJoinRequestDataId;  // 次のメソッドに渡すため
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }

            // Reset for the reject request, which uses the request id captured above.
            done = 1;

            // ギルド加入申請拒否
            GuildService.RejectGuildJoinRequest(guildJoinRequestDataId,
            (res) => {
                display(string.Format("ギルド加入申請拒否完了 ID：{0}", res.guildJoinRequestDataId));
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }
        }
        /// <summary>
        /// ギルドデータ:申請中ギルドの申請承認
        /// </summary>
        static System.Collections.IEnumerator execAcceptGuild() {
            // サーバー結果に依存しないように
            int guildDataId = 1;
            // As in execRejectGuild, the accept call reads this id only after the send callback
            // has filled it in.
            int guildJoinRequestDataId = 0;

            // 処理終了確認用変数
            int done = 1;

            // ギルド加入申請送信
            GuildService.SendGuildJoinRequest(guildDataId,
            (res) => {
                display(string.Format("ギルド加入申請送信完了 ID：{0}", res.guildJoinRequestDataId));
                guildJoinRequestDataId = res.guildJoinRequestDataId;  // 次のメソッドに渡すため
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }

            // Reset for the accept request, which uses the id the send callback stored.
            done = 1;

            // ギルド加入申請承認
            GuildService.AcceptGuildJoinRequest(guildJoinRequestDataId,
            (res) => {
                display(string.Format("ギルド加入申請承認完了：{0}", res.guildJoinRequestDataId));
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }

            // A third request, a resign, closes the sequence, so done is set back to 1 once more.
            done = 1;

            // ギルド脱退
            GuildService.ResignGuild(
            (res) => {
                display(string.Format("ギルド脱退完了：{0}", res.guildJoinStatus));
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }
        }

        /// <summary>
        /// ギルドデータ:ギルドメンバー除名
        /// </summary>
        static System.Collections.IEnumerator execBanGuildMember() {
            // サーバー結果に依存しないように
            int banUserId = 1;

            // 処理終了確認用変数
            int done = 1;

            // ギルドメンバー除名
            GuildService.BanGuildMember(banUserId,
            (res) => {
                // Bans the fixed user id 1 and prints the join status the server returns.
                display(string.Format("ギルド メンバー除名完了：{0}", res.guildJoinStatus));
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }
        }

        /// <summary>
        /// ギルドデータ:ギルドマスター委任
        /// </summary>
        static System.Collections.IEnumerator execDelegateRoleMaster() {
            // サーバー結果に依存しないように
            int targetUserId = 10;

            // 処理終了確認用変数
            int done = 1;

            // ギルドマスター委任
            GuildService.DelegateRoleMaster(targetUserId,
            (res) => {
                // Hands the master role to the fixed user id 10.
                display(string.Format("ギルドマスター委任完了：{0}", res.guildJoinStatus));
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }
        }

        /// <summary>
        /// ギルドデータ:ギルドサブマスター任命
        /// </summary>
        static System.Collections.IEnumerator execAppointRoleSubMaster() {
            // サーバー結果に依存しないように
            int targetUserId = 10;

            // 処理終了確認用変数
            int done = 1;

            // ギルドサブマスター任命
            GuildService.AppointRoleSubMaster(targetUserId,
            (res) => {
                display(string.Format("ギルドサブマスター任命完了：{0}", res.guildJoinStatus));
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }

            // The same user 10 is dismissed right after being appointed, so when both succeed the
            // sub-master role ends as it began.
            done = 1;

            // ギルドサブマスター解除
            GuildService.DismissalRoleSubMaster(targetUserId,
            (res) => {
                display(string.Format("ギルドサブマスター解除完了：{0}", res.guildJoinStatus));
                done--;
            }, null);

            // 処理完了まで待機
            while (0 < done) {
                yield return null;
            }
        }

        /// <summary>
        /// 表示
        /// </summary>
        static void display(string text) {
            // Appends the text and a line break to the shared builder, then shows the whole
            // builder, so the label grows with each result; e.g. two calls with A and B show A and
            // B on separate lines.
            progressingText.text = sb.Append(text).AppendLine().ToString();
        }
    }
}
