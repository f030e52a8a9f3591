using UnityEngine;

/// <summary>
/// Base of the game's controllers: the one live instance, found in the scene or made on first use, kept between scenes.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance = null;

	public static T get {
		get {
			if (instance == null) {
				instance = GameObject.FindObjectOfType(typeof(T)) as T;
				if (instance == null) {
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					instance = go.AddComponent(typeof(T)) as T;
				}
			}
			return instance;
		}
	}

	public static bool exist {
		get { return instance != null; }
	}
}
