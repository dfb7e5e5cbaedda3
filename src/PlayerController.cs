/*
 * Lets one touch drag the player sideways. A touch selects the player only if it begins on its
 * BoxCollider with nothing hit closer along the ray. While selected, x follows the touch delta
 * times extraPlayerSpeed, clamped to 69..720, through the rigidbody. Input is ignored while
 * gameisPaused, which starts true and is cleared by ResetPlayerPosition.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	
	public tk2dSpriteAnimator animationCharacter;
	
	public float extraPlayerSpeed = 2.3f;
	
	public bool gameisPaused {get; set;}
	
	private RaycastHit _hit;
	private bool _selected = false;
	
	private Ray _ray = new Ray();
	
	private GameObject _thisGO;
	private Rigidbody _thisRigidBody;
	private Camera mainCamera;
	private BoxCollider colliderPlayer;
	
	private Vector3 initPosition = Vector3.zero;
	
	void Awake () {
		_thisGO = gameObject;
		_thisRigidBody = rigidbody;
		
		colliderPlayer = gameObject.GetComponent<BoxCollider>();
	}
	
	void Start () {
		gameisPaused = true;
		mainCamera = tk2dCamera.inst.mainCamera;
		initPosition = _thisGO.transform.position;
	}
	
	void Update () {
		if(!gameisPaused){
			MovePlayer();
		}
	}
	
	void MovePlayer () {
		if(Input.touchCount > 0 && Input.touchCount < 2){
			if(Input.GetTouch(0).phase == TouchPhase.Began){
				_ray = mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
				if(colliderPlayer.Raycast (_ray,out _hit,100000000.0f) ){
					// Casting to just short of the player's hit distance leaves the player itself
					// out, so any hit means something is in front.
					if(!Physics.Raycast(_ray,(_hit.distance-0.01f))){
						_selected=true;
					}
				}
			}
			if(Input.GetTouch(0).phase == TouchPhase.Moved){
				if(_selected){
					float xTransform = _thisGO.transform.position.x;
					// Example: at x 100 a delta of 10 moves to 123; past either bound the value
					// sticks at 69 or 720.
					xTransform = Mathf.Clamp(xTransform + Input.GetTouch(0).deltaPosition.x*extraPlayerSpeed ,69f,720f);
					_thisRigidBody.MovePosition(new Vector3(xTransform, _thisGO.transform.position.y, _thisGO.transform.position.z));
				}
		    }
			if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled){
		        _selected=false;
			}
		}
	}

	public void PlayAnimation () {
		animationCharacter.Play();
	}
	
	public void ResetPlayerPosition () {
		gameisPaused = false;
		
		_thisRigidBody.MovePosition(initPosition);
		
		animationCharacter.StopAndResetFrame();
	}
}
