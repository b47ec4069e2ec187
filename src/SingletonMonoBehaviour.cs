/*
 * Generic base that gives each MonoBehaviour subclass one shared static instance. The first
 * component to run Awake claims it, and later duplicates destroy their own component. Instance
 * falls back to a scene search when nothing has claimed it.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
	protected static T instance;

	protected virtual void Awake ()
	{
		CheckInstance ();
	}

	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType (typeof(T));
				if (instance == null) {
					Debug.LogWarning (typeof(T) + "is nothing");
				}	
			}

			return instance;
		}
	}

	protected bool CheckInstance ()
	{
		if (instance == null) {
			instance = (T)(object)this;
			return true;
		} else if (Instance == this) {
			return true;
		}

		Destroy (this);
		return false;
	}

}
