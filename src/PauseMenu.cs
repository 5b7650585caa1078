/*
 * Escape toggles the first child on and off, unlocking the cursor while the child is shown and
 * locking it again when it is hidden.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    void Update(){
        if(Input.GetKeyDown(KeyCode.Escape)){
            // activeSelf reads the child's own flag, so the toggle does not depend on whether its
            // parents are active.
            if(transform.GetChild(0).gameObject.activeSelf){
                transform.GetChild(0).gameObject.SetActive(false);
                Cursor.lockState = CursorLockMode.Locked;
            }else{
                transform.GetChild(0).gameObject.SetActive(true);
                Cursor.lockState = CursorLockMode.None;
            }
        }
    }
}
