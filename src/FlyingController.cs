/*
 * Moves a CharacterController every frame straight from raw input: the horizontal axis slides
 * along the object's flattened right vector, and the vertical axis moves along its local up. Start
 * asks GameController to load the level and sets the HUD objective. HidePlayer and ShowPlayer
 * switch the renderer on the object named "rootJoint" and set isControllable. moveSpeed is eased
 * toward the input strength and read through GetSpeed, while GetDirection returns the forward
 * vector taken in Awake.
 */
using UnityEngine;

//Require a character controller to be attached to the same game object
[System.Serializable]
[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("Third Person Player/Flying Controller")]
public class FlyingController : MonoBehaviour {
    public float walkSpeed = 3.0f;
    public float trotSpeed = 4.0f;
    public float runSpeed = 6.0f;

    public float speedSmoothing = 10.0f;
    public Texture2D objectiveImage;
    
    private Vector3 moveDirection = Vector3.zero;
    private float verticalSpeed = 0.0f;
    private float moveSpeed = 0.0f;
    private CollisionFlags collisionFlags;
    private bool isMoving = false;
    private bool isControllable = true;
    public System.Object targetDirection;

	#region Private Functions

	public void Start()
    {
		GameController.instance.LoadLevel();
		
		HUD.instance.setObjective ("Collect Honey Money!", objectiveImage, 0);
    }
    
    public void Awake()
    {
        moveDirection = transform.TransformDirection(Vector3.forward);
	}


	public void HidePlayer()
	{
		((SkinnedMeshRenderer)GameObject.Find ("rootJoint").GetComponent(typeof(SkinnedMeshRenderer))).enabled = false;
		isControllable = false;
	}
	
	public void ShowPlayer()
	{
		((SkinnedMeshRenderer)GameObject.Find ("rootJoint").GetComponent(typeof(SkinnedMeshRenderer))).enabled = true;
		isControllable = true;
	}

    public void UpdateSmoothedMovementDirection()
    {
        Vector3 cameraForward = transform.TransformDirection(Vector3.forward);
        cameraForward.y = 0;
        cameraForward = cameraForward.normalized;
        // Rotates the flattened forward 90 degrees about y, so forward (0,0,1) gives right
        // (1,0,0).
        Vector3 right = new Vector3(cameraForward.z, 0, (cameraForward.x * -1));
        Vector3 up = transform.TransformDirection(Vector3.up);

        float v = Input.GetAxisRaw("Vertical");
        float h = Input.GetAxisRaw("Horizontal");

        // Stored boxed as System.Object, so Update must cast it back to Vector3.
        targetDirection = (h * right) + (v * up);

        float smooth = speedSmoothing * Time.deltaTime;
        // Clamped to 1 so diagonal input (h=1, v=1, length about 1.41) is no faster than one axis.
        float tempLength = Mathf.Min(((Vector3)targetDirection).magnitude, 1);
        // With speedSmoothing 10 at 60 fps the factor is about 0.17, closing roughly a sixth of
        // the gap per frame.
        moveSpeed = Mathf.Lerp(moveSpeed, tempLength, smooth);
    }
    
    public void Update()
    {
		UpdateSmoothedMovementDirection();
		// Turns the input direction into this frame's displacement at 15 units per second.
		targetDirection = (Vector3)targetDirection * (Time.deltaTime * 15);
			
		var cc = (CharacterController)this.GetComponent(typeof(CharacterController));
		collisionFlags = cc.Move((Vector3)targetDirection);
    }
    
    public void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Hits made while moving upward are ignored.
        if (hit.moveDirection.y > 0.01f)
            return;

        Vector3 pushDirection = hit.normal;
       
    }
    
    #endregion
    
    #region Sometimes Useful, Public Functions

    //These  functions are potentially useful for other objects
    //Like UI system, so they are kept public
    
    public float  GetSpeed()
    {
        return moveSpeed;
    }
    
    
    public Vector3 GetDirection()
    {
        return moveDirection;
    }
    
    #endregion
    
    #region Editor functions (Only called when inspector is changed)
    
    public void Reset()
    {
    	// Unity calls Reset when the component is added or reset in the editor.
    	gameObject.tag = "Player";
    }
    
    #endregion


}
