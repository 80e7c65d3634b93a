using System;
using UnityEngine;

namespace Lorroren.ResourceManager
{
	/// <summary>
	/// One persistent object that raises OnUpdate every frame. GetInstance creates it, so it must
	/// first be called on the main thread.
	/// </summary>
	public class MonoBehaviourUpdateEvent : MonoBehaviour
	{
		private static MonoBehaviourUpdateEvent instance;

		public event Action OnUpdate;

		public static MonoBehaviourUpdateEvent GetInstance()
		{
			if (instance == null)
			{
				var gameObject = new GameObject("MonoBehaviourUpdateEvent");
				DontDestroyOnLoad(gameObject);
				instance = gameObject.AddComponent<MonoBehaviourUpdateEvent>();
			}
			return instance;
		}

		void Update()
		{
			if (OnUpdate != null)
			{
				OnUpdate();
			}
		}
	}
}
