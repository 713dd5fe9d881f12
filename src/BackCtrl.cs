/*
 * On mouse release, slides the shop scroll back unless the static allow flag is cleared.
 */
using UnityEngine;

public class BackCtrl : MonoBehaviour {
    public static bool allow = true;
    void OnMouseUp()
    {
        if(allow)
        {
            E_BtControl.Instance.ScrollMoveBack();
        }
    }
}
