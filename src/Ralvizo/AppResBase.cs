/*
 * Response base that adds common key-value data and history log records to ResBase.
 */
namespace Ralvizo {
using Lorroren.Http;

[MsgpackTypemap]
public class AppResBase : ResBase, TelvonexResBase {
	public AppCommonKeyValueDataRes appCommonKeyValueData;
	public CommonHistoryLogRecord[] commonHistoryLogDataList;
}
}
