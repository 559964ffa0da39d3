/*
 * Generic base that keeps one static instance per subclass. A persistent object moves to the scene
 * root and survives scene loads, and later copies are destroyed. A non-persistent object simply
 * overwrites instance on each Awake.
 */
using UnityEngine;

public class PersistantSingleton<Instance> : MonoBehaviour where Instance : PersistantSingleton<Instance> {

    public static Instance instance;
    public bool isPersistant;


	
	public virtual void Awake () {
        if (isPersistant ) {
            transform.parent = null;
            if (!instance) instance = this as Instance;
            else
                DestroyObject(gameObject);

            DontDestroyOnLoad(gameObject);
        }
        else {
            instance = this as Instance;
        }

       
	}


}
