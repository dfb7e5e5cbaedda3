/*
 * Launched projectile that reports where it lands. A trigger on layer 10 raises the scored event
 * and layer 12 the ground event; a collision with layer 11 raises the paper-toilet event and adds
 * random forward speed. A trigger outcome first disables the item, parking it far away and
 * deactivating it. isActive tells the launcher's pool which copies are free.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	
	public float launchForce = 200f;
	public float maxExtraBoostPercentage = 0.1f;
	
	private Rigidbody thisRigidBody;
	private Transform thisTransform;
	private float extraBoostPercentage = 0.1f;
	
	public bool isActive {get; set;}
	
	public delegate void EventItemScored();
    public event EventItemScored E_EventItemScored;	
	public delegate void EventItemTouchGround();
    public event EventItemTouchGround E_EventItemTouchGround;
	public delegate void EventItemTouchPaperToilet();
    public event EventItemTouchPaperToilet E_EventItemTouchPaperToilet;
	
	void Awake () {
		thisTransform = transform;
		thisRigidBody = rigidbody;
		isActive = false;
	}
	
	void Start () {
		DisableItem();	
	}
	
	/// <summary>
	/// With launchForce 200 the start velocity is about (99, 141, 0).
	/// </summary>
	public void LaunchItem(Vector3 pos){
		isActive = true;
		thisTransform.position = pos;
		thisTransform.gameObject.SetActive(true);
		
		// Leaves at 45 degrees, converted to the radians that Mathf.Cos and Mathf.Sin take; the
		// horizontal part is also scaled by 0.7.
		thisRigidBody.velocity = new Vector3(launchForce * .7f * Mathf.Cos(45f * Mathf.Deg2Rad),launchForce * Mathf.Sin(45f * Mathf.Deg2Rad),0f);
	}
	
	public void DisableItem () {
		isActive = false;
		thisRigidBody.sleepVelocity = 0f;
		thisRigidBody.velocity = Vector3.zero;
		thisTransform.position = new Vector3(9999f,-9999f,0f);
		thisTransform.gameObject.SetActive(false);
	}
	
	void DisableOnGround(){
		DisableItem();
		if(E_EventItemTouchGround != null){
			E_EventItemTouchGround();
		}
	}
	
	void DisableOnWC(){
		DisableItem();
		if(E_EventItemScored != null){
			E_EventItemScored();
		}
	}
	
	void OnTriggerEnter(Collider aCollider){
		if(aCollider.gameObject.layer == 10){
			DisableOnWC();
		}
		
		if(aCollider.gameObject.layer == 12){
			DisableOnGround();
		}
	}
	
	void OnCollisionEnter(Collision aCollision){
		if(aCollision.gameObject.layer == 11){
			if(E_EventItemTouchPaperToilet != null){
				E_EventItemTouchPaperToilet();
			}
			// Picks a value in [0.1, max]; with the default max of 0.1 every bounce adds exactly
			// 0.1 × 200 = 20 to x.
			extraBoostPercentage = Random.Range(0.1f, maxExtraBoostPercentage);
			thisRigidBody.velocity += new Vector3(launchForce * extraBoostPercentage , 0f, 0f);
		}
	}
}
