/*
 * Debug pull-down for choosing an API category and running it. Awake clears the list grid and
 * creates one prefab entry per ApiType value, handing each this controller and its type through
 * DebugApiView.Initialize; picking an entry stores the type, shows its name and closes the list,
 * and OnClickExecuteApi passes the stored type with the progress label to DebugApiLogic.
 */
namespace Ralvizo
{
	using UnityEngine;
	using UnityEngine.UI;

	public class DebugApiController : MonoBehaviour
	{
		public Text PullDownText;

		[SerializeField]
		public ApiType SelectedApiType = ApiType.All;

		public Toggle PullDownToggle;

		public GameObject PullDownListGrid;

		public GameObject PullDownContentPrefab;

		public Text ProgressingText;

		public enum ApiType
		{
			All,
			Battle,
			Guild,
			Item,
			Player,
			Unit,
			User,
			PresentBox,
			Sound,
			BattleResult,
		}
	
		private void Awake()
		{
			ProgressingText.text = string.Empty;
			PullDownText.text = SelectedApiType.ToString();

			foreach (Transform trans in PullDownListGrid.transform)
			{
				Destroy(trans.gameObject);
			}

			foreach (ApiType type in System.Enum.GetValues(typeof(ApiType)))
			{
				GameObject pulldown = Instantiate(PullDownContentPrefab);
				pulldown.transform.SetParent(PullDownListGrid.transform);
				pulldown.transform.localPosition = Vector3.zero;
				pulldown.transform.localScale = Vector3.one;
				pulldown.name = type.ToString();
				pulldown.GetComponent<DebugApiView>().Initialize(this, type);
			}
		}
	
		public void OnClickPullDownToggle()
		{
			// Shows or hides the grid's parent, which holds the list, to match the toggle's state.
			PullDownListGrid.transform.parent.gameObject.SetActive(PullDownToggle.GetComponent<Toggle>().isOn);
		}

		public void OnClickSelectedApi(ApiType type)
		{
			SelectedApiType = type;
			PullDownText.text = SelectedApiType.ToString();
			PullDownToggle.GetComponent<Toggle>().isOn = false;
			PullDownListGrid.transform.parent.gameObject.SetActive(false);
		}

		public void OnClickExecuteApi() 
		{
			DebugApiLogic.ExecuteApi(ProgressingText, SelectedApiType);
		}
	}
}
