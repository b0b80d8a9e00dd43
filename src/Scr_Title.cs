/*
 * Leaves the title object visible only when scr_Perm.isShowTitle is set, then clears that flag so
 * every later enable hides it at once.
 */
using UnityEngine;

public class Scr_Title : MonoBehaviour
{
    private void OnEnable()
    { 
        if(!scr_Perm.isShowTitle)
        {
            gameObject.SetActive(false);
        }
        scr_Perm.isShowTitle = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
