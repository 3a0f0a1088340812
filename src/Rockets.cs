/*
 * Steers a homing rocket. For 0.3 s after enable it moves along the negative up axis of
 * StartLookAt, then Aim raises the turn rate Accurate from 0 to 7 over 0.2 s while Update turns it
 * toward the target's last position and flies it forward at 10 units per second. An inactive
 * target makes it spawn an explosion and return to the rocket pool; coming within one unit of a
 * missing or Untagged target calls SelfDestruct on ZerberstScript. Without StartLookAt it does not
 * move.
 */
using UnityEngine;
using System.Collections;

public class Rockets : MonoBehaviour {
	
	public bool StartPhaseEnd;
	
	public Transform Target;
	
	public Rigidbody MyRig;
	
	public Transform MyTrans, StartLookAt;
	
	public float Speed;
	
	public ZerberstLaser ZerberstScript;
	
	public Transform Player;
	
	public float Accurate;
	
	Quaternion MyRotate;
	
	public Vector3 LastPosition;
	
	public float Distance, zpos;
	
	void OnEnable () {
		StartPhaseEnd = false;
		StartCoroutine(StartPhaseQuit());
		if(StartLookAt != null){
			MyTrans.LookAt(StartLookAt);
		}
	}
	
	public IEnumerator StartPhaseQuit(){
		yield return new WaitForSeconds(0.3f);
		StartCoroutine(Aim(0, 7f, 0.2f));
		StartPhaseEnd = true;
	}
	
	IEnumerator Aim(float start, float end, float length)
	{
		float i = 0f;
		float rate = 1f/length;
		
		
		// i grows by deltaTime divided by length each frame; e.g. length 0.2 gives rate 5, so at
		// 60 fps the loop ends after about 12 frames and Accurate is then set exactly to end.
		while ( i <= 1f )
		{
			Accurate = Mathf.Lerp(start, end, i);
			yield return new WaitForEndOfFrame();
			i += Time.deltaTime * rate;
		}
		Accurate = end;
	}
	
	public void Destroy(){
		StaticManager.explosionPool.FastInstantiate(transform.position, Quaternion.identity, null);
		StaticManager.rocketPool.FastDestroy(gameObject);
	}

	void Update () {
		if(StartPhaseEnd && StartLookAt != null){
			
			if(Target != null){
				LastPosition =	Target.position;	
				if(!Target.gameObject.activeInHierarchy){
					Destroy();
				}
			}
		
			Quaternion targetRotation = Quaternion.LookRotation(LastPosition - MyTrans.position);
			MyTrans.rotation = Quaternion.Slerp(MyTrans.rotation, targetRotation, Time.deltaTime * Accurate);
			
			MyTrans.Translate(Vector3.forward * Time.deltaTime * 10f);
				
			Distance = Vector3.Distance(LastPosition, MyTrans.position);
			if(Distance < 1f){
				if(Target == null){
					ZerberstScript.SelfDestruct();
				}else{
					if(Target.tag == "Untagged"){
						ZerberstScript.SelfDestruct();
					}
				}
			}
			
		}else if(StartLookAt != null){
			MyTrans.Translate(-StartLookAt.up * Time.deltaTime * 10f);
		}
	}
}
