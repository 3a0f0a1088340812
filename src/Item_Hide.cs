/*
 * Ends any item entering this trigger, with the Hide animation when MakeHide is set and with
 * FailHide otherwise.
 */
using UnityEngine;

public class Item_Hide : MonoBehaviour {

    public bool MakeHide = true;

    void OnTriggerEnter (Collider other)
    {
        if (other.CompareTag ("Item"))
        {
            if (MakeHide)
               other.GetComponent<ItemPopUp>().StartCoroutine("Hide");
            else
                other.GetComponent<ItemPopUp>().StartCoroutine("FailHide");
        }
        
    }
}
