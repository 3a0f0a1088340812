/*
 * Spike trigger with two roles set by isEinKlapp. The unfolding trigger plays AniName, marks its
 * partner StachelTriggerScript as unfolded and arms the spike cube's deadly triggers. The folding
 * trigger then plays AniName2 and returns itself to its pool, or calls AbbauFertig if nothing
 * unfolded.
 */
using UnityEngine;

public class StachelEinklapp : MonoBehaviour
{
	public Animation Ani;
	public bool isEinKlapp = true;
	public string AniName = "BildUpStachel";
	public string AniName2 = "AbbauStachel";
	public bool Ausgeklappt;
	public StachelEinklapp StachelTriggerScript;
	public AnimationEvents EventScript; 	
	public bool played;
    public SpikeCube mSpikeScript;

	void OnEnable()
	{
		// Reset here so a reused pooled object can fire its role again.
		played = false;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			if(isEinKlapp)
			{
                if (Ausgeklappt)
                {
                    if (played)
                        return;
                    Ani.Play (AniName2);
					played = true;
					PoolObj pool = GetComponent<PoolObj> ();
					if (pool != null)
						pool.FastDistroy ();
				} else {
					EventScript.AbbauFertig ();
				}
            }
			else {
                if (played)
                    return;
                StachelTriggerScript.Ausgeklappt = true;
				Ani.Play (AniName);
				played = true;
                mSpikeScript.ActiveDeadTriggers();
			}
		}
	}
}
