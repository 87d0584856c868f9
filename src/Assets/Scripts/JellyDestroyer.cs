/*
 * Switches off any Jelly-tagged object that enters it, but only while reviveDestroy is set.
 */
using UnityEngine;

public class JellyDestroyer : MonoBehaviour {
    public bool reviveDestroy;
    JellyControl _jellyControl;
    private void OnTriggerEnter2D(Collider2D coll) {
        if(coll.tag == "Jelly" && reviveDestroy)
        {
            coll.gameObject.SetActive(false);
        }
    }
}
