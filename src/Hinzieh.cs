/*
 * Pulls an item toward Player. On Awake it registers with the ItemPopUp on the same object and
 * hides its shadow. Once Player is set, each frame it moves up to 10 units per second toward the
 * player while facing it.
 */
using UnityEngine;

public class Hinzieh : MonoBehaviour {

    public Transform Player;
    Transform me;

    ItemPopUp PopScript;

    void Awake()
    {
        me = transform;
        PopScript = gameObject.GetComponent<ItemPopUp>();
        PopScript.HinziehScript = this;
        PopScript.isHinzieh = true;
        PopScript.Shadow.SetActive(false);
    }

    void OnEnable()
    {
        // Player is cleared on every enable, so a reused item stays still until something assigns
        // a new target.
        Player = null;
    }

    public void DestroyHinzieh()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {

        // The object hides itself as soon as the item's Failed flag is set.
        if (PopScript.Failed)
        {
            gameObject.SetActive(false);
        }

        if (me != null && Player != null)
        {
            me.position = Vector3.MoveTowards(me.position, Player.position, Time.deltaTime * 10);
            me.LookAt(Player);
        }
    }
}
