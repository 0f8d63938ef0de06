using UnityEngine;

namespace dalreno
{
	/// <summary>
	/// Utility class to create a quick and dirty singleton out of a monobehaviour.
	/// Derive your class from this one to turn it into a getter-only singleton.
	/// This is different from the underlying C# static singleton pattern, as instances
	/// are still in the unity inspector.
	/// </summary>
	public class Singleton<T>: MonoBehaviour where T : MonoBehaviour {
		// Internal variable that stores a reference to the singleton instance.
		private static T instance;
		
		// Getter for the singleton's unique instance.
		// If none is found, a new one is created.
		public static T Instance
		{
			get
			{
				// A destroyed instance compares equal to null, so the lookup repeats after scene
				// changes.
				if (instance == null)
				{
					//Search for existing instance.
					T[] instanceList = FindObjectsOfType(typeof(T)) as T[];
					if(instanceList.Length != 0)
					{
						if(instanceList.Length == 1)
						{
							instance = instanceList[0];
						}
						else
						{
							// When several exist, all are destroyed and a new object is created
							// below.
							Debug.LogError("You have more than one " + typeof(T).Name + " in the scene. You only need 1, it's a singleton!");
							for(int i = 0; i < instanceList.Length; ++i)
							{
								Destroy(instanceList[i].gameObject);
							}
						}
					}
					
					//Create new instance if one doesn't already exist.
					if (instance == null)
					{
						//Need to create a new GameObject to attach the singleton to.
						GameObject singletonObject = new GameObject("*Manager: "+ typeof(T).Name, typeof(T));
						instance = singletonObject.GetComponent<T>();
					}
				}
				return instance;
			}
		}
	}
}
