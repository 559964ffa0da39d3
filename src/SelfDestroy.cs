/*
 * Removes its whole GameObject when InitiateSelfDestruction is called.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
    public void InitiateSelfDestruction()
    {
        Destroy(this.gameObject);
    }
}
