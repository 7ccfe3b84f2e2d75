/*
 * Keeps the attached game object and this component alive across scene loads.
 */
using UnityEngine;

public class ImmortalGameObject : MonoBehaviour {

    protected virtual void Awake() {
        DontDestroyOnLoad(gameObject);
        DontDestroyOnLoad(this);
    }

}
