/*
 * Removes the tile it belongs to when the player enters this trigger: pooled tiles go back to the
 * base line pool and the generator is told, while the start tile is only deactivated.
 */
using UnityEngine;

public class DeleteTrigger : MonoBehaviour
{

    public GameObject MainTile;
    public bool startTile;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (!this.startTile)
            {
                StaticManager.baseLinePool.FastDestroy(this.MainTile);
                StaticManager.globalGeneratorScript.TileDeleted();
            }
            else
            {
                this.MainTile.SetActive(false);
            }
        }
    }
}
