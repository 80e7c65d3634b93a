namespace Lorroren.ResourceManager
{
	public class LoadTextOperation : LoadResourceOperationBase<string>
	{
		public static readonly ResourceCategory DefaultCategory = ResourceCategory.Text;

		public LoadTextOperation(ResourceCategory category, string filePath) : base(category, filePath)
		{
		}

		public LoadTextOperation(string filePath) : this(DefaultCategory, filePath)
		{
		}

		protected override void dispatch(UnityEngine.WWW www)
		{
			OnLoad.Dispatch(www.text);
		}

		protected override void dispatch(byte[] bytes)
		{
			// A leading byte order mark stays in the string as U+FEFF.
			OnLoad.Dispatch(System.Text.Encoding.UTF8.GetString(bytes));
		}
	}
}
