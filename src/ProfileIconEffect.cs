/*
 * Puts the given sprite on this object's renderer as the icon shown.
 */
using UnityEngine;

public class ProfileIconEffect : MonoBehaviour {

    public void setIcon(Sprite icon) {
        GetComponent<SpriteRenderer>().sprite = icon;
    }
}
