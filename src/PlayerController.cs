using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(CharacterController))]
public class PlayerController : MonoBehaviour
{
    // These are the speed control variables
    // They're exposed to the editor so you can set them there, and you can change these during gameplay
    // when implementing things like powerups
    public float speed = 6.0f;
    public float jumpSpeed = 8.0f;
    public float gravity = 20.0f;

    // The gameobject that contains the near clipping plane camera
    public Transform nearCamera;
    
    // These variables control the camera's mouselook sensitivity, 
    // along with the minimum and maximum upward and downward angles
    // The mouse sensitivity needs to be low in WebPlayer mode
    // You should experiment with these values in the inspector
    public float sensitivityX = 0;
    public float sensitivityY = 0;

    // These are the variables that control the actual vertical and horizontal movement of the camera
    private float rotationX = 0;
    private float rotationY = 0;
    
    // The direction that the character is moving in
    private Vector3 moveDirection = Vector3.zero;

    // Player/Character state variables
    private bool grounded = false;
    private bool isControllable = true;
    private bool isJumping = false;
    
    // These are the variables that store the mouse orientations
    private float minimumX = -360;
    private float maximumX = 360;
    private float minimumY = -15;
    private float maximumY = 15;
    
    private Quaternion playerRotation;
    private Quaternion cameraRotation;
    
    private Vector3 originalPos;
    private Quaternion originalRot;
    private float panTime = 1.0f;

    private Vector3 lookAt; // keep original lookAt and use in lerp

    private Vector3 beforeJump = Vector3.zero;
    private Vector3 beforeJumpCam = Vector3.zero;
    private OrbitCamera orbitCam;
    
    // Wall jump variables
    private Vector3 wallJumpContactNormal;

    // Cache the character controller to avoid repeated GetComponent calls
    private CharacterController controller;
    
    private bool slide = false;
    private float slideTime = 0.0f;

    private float jumpDelay = 0.0f;

    
    // used for push back
    private Vector3 directionFacing;
    private Vector3 currentBackDirection;
    
    private float originalHeight = 0.0f;
        
    public void Start()
    {
        this.controller = (CharacterController)GetComponent(typeof(CharacterController));
        this.currentBackDirection = Vector3.zero;
                
        this.playerRotation = this.transform.localRotation;
        if(this.nearCamera)
        {
            this.cameraRotation = this.nearCamera.localRotation;
            this.beforeJumpCam = this.nearCamera.localPosition;
            this.orbitCam = (OrbitCamera)GetComponentInChildren(typeof(OrbitCamera));
        }
    }


    public void Update()
    {
        // Horizontal speed from the last Move, used to decide whether sliding continues.
        Vector3 originalVel = this.controller.velocity;
        originalVel.y = 0;
        float origSpeed = originalVel.magnitude;

        // Normal movement runs unless sliding slowly; a slide at nearly full speed (above speed-1)
        // is ignored.
        if(!this.slide || origSpeed > (this.speed-1.0f))
        {
            currentBackDirection = Vector3.zero;
        
            // Only allow movement and jumps while grounded            
            if (this.grounded && this.isControllable)
            {
                // Input is only read while grounded, so mid air keeps the launch direction.
                this.moveDirection = new Vector3 (Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
                // Kept in local space before the transform.
                this.directionFacing = this.moveDirection;
                //target direction relative to the avatar's current transform
                this.moveDirection = this.transform.TransformDirection(this.moveDirection);
                //scale by speed
                this.moveDirection *= this.speed;
                    
                this.isJumping = false;
                    
                // Check for jump only when grounded
                if (Input.GetButtonDown ("Jump") && this.jumpDelay < Time.time)
                {
                    this.moveDirection.y = this.jumpSpeed;   
                    this.beforeJump = this.transform.position;
                    
                    this.isJumping = true;
                }
            }
            
            // Apply gravity
            this.moveDirection.y -= this.gravity * Time.deltaTime;

            if (!this.isControllable)
            {
                // Without control, horizontal motion is dropped and a fixed 8 downward pull
                // replaces the accumulated velocity.
                this.moveDirection = new Vector3 (0,0,0);
                this.moveDirection.y -= 8f;
                this.isJumping = false;
            }

            // Move the controller
            CollisionFlags flags = this.controller.Move(this.moveDirection * Time.deltaTime);    
            // Grounded only from this Move's flags; sliding frames leave it unchanged.
            this.grounded = (flags & CollisionFlags.CollidedBelow) != 0;
        
        } // slide
        else
        {
            // Slide mode pushes away from the first wall found within 2 units, checked forward,
            // back, left, right.
            if(Physics.Raycast(this.transform.position, this.transform.TransformDirection(Vector3.forward), 2))
            {
                Vector3 pushVec = this.transform.TransformDirection(Vector3.back);
                // SimpleMove applies gravity itself and ignores y, so this pushes 2 units per
                // second horizontally.
                this.controller.SimpleMove (pushVec*2);
            }
            else if(Physics.Raycast(this.transform.position, this.transform.TransformDirection(Vector3.back), 2))
            {
                Vector3 pushVec = this.transform.TransformDirection(Vector3.forward);
                this.controller.SimpleMove (pushVec*2);
            }
            else if(Physics.Raycast(this.transform.position, this.transform.TransformDirection(Vector3.left), 2))
            {
                Vector3 pushVec = this.transform.TransformDirection(Vector3.right);
                this.controller.SimpleMove (pushVec*2);
            }
            else if(Physics.Raycast(this.transform.position, this.transform.TransformDirection(Vector3.right), 2))
            {
                Vector3 pushVec = this.transform.TransformDirection(Vector3.left);
                this.controller.SimpleMove (pushVec*2);
            }
            else
                this.slide = false;            
        }

        if(isControllable)
        {
            // Read input
            float inpX = Input.GetAxis("Mouse X");
            float inpY = Input.GetAxis("Mouse Y");
        
            // Rotate
            this.rotationX += inpX * this.sensitivityX;
            // Clamped to plus or minus 360, so yaw never leaves one full turn either way.
            this.rotationX = (float)ClampAngle (this.rotationX, this.minimumX, this.maximumX);
            
            Quaternion characterRotation = Quaternion.AngleAxis(this.rotationX, Vector3.up);
            
            // Yaw stacks on the rotation captured at Start or AddControl.
            this.transform.rotation = this.playerRotation * characterRotation;
            // Throws if no OrbitCamera was found in Start.
            this.orbitCam.MoveCamera(inpX, inpY, this.transform.position);
        }
    }

    public void Land()
    {
        this.moveDirection.y -= this.gravity * Time.deltaTime;
    }

    //This function clamps the rotation
    public object ClampAngle (object angle, object min, object max)
    {
        // Takes object to accept any numeric type; a non-numeric value throws in Convert.
        float value = Convert.ToSingle(angle);
        // Only one wrap is applied, so 800 becomes 440 and then clamps to max.
        if (value < -360)
            value += 360;
        if (value > 360)
            value -= 360;
        return
        Mathf.Clamp (value, Convert.ToSingle(min), Convert.ToSingle(max));
    }
    
    // Launches the player off the ground so that he rises height units, then gravity brings him
    // down as after a jump.
    public void SuperJump (float height)
    {
        this.moveDirection.y = Mathf.Sqrt(2 * height * this.gravity);
        this.grounded = false;
        this.isJumping = true;
    }

    // Knocks the player off the ground along direction; the move direction carries him through
    // the air as it carries a jump.
    public void Slam (Vector3 direction)
    {
        this.moveDirection = direction * this.speed;
        this.moveDirection.y = this.jumpSpeed;
        this.grounded = false;
    }

    // The current horizontal speed.
    public float GetSpeed ()
    {
        Vector3 velocity = this.controller.velocity;
        velocity.y = 0;
        return velocity.magnitude;
    }

    public bool IsControllable ()
    {
        return isControllable;
    }
    
    public void RemoveControl ()
    {
        isControllable = false;
    }
    
    public void AddControl ()
    {
        // Rebases yaw on the current facing so control resumes without a jump in rotation.
        this.playerRotation = this.transform.localRotation;
        this.rotationX = 0;
        this.orbitCam.ResetAngles();
        isControllable = true;
    }
    
    public bool IsMoving ()
    {
        // Raw axes, so it reacts without smoothing; for example 0.3 + 0.3 = 0.6 counts as moving.
        return Mathf.Abs (Input.GetAxisRaw ("Vertical")) + Mathf.Abs (Input.GetAxisRaw ("Horizontal")) > 0.5f;
    } 
        
    public bool IsJumping ()
    {
        return isJumping;
    }
        
    public bool IsGrounded ()
    {
        return grounded;
    }
 
    // additional functions
    public IEnumerator PanCamera(Vector3 moveTo, Vector3 lookAt, float time)
    {
        // Saved for ResetCamera to use the same duration.
        this.panTime = time;
    
        this.lookAt = lookAt;
    
        this.originalPos = this.nearCamera.position;
        this.originalRot = this.nearCamera.rotation;
        
        float totalTime = time;
        float halfTime = time/2;
        float rotateTimeLeft = time/2;
 
        // This helper object is destroyed when the pan ends.
        GameObject halfwayAim = new GameObject();
 
        halfwayAim.transform.position = this.originalPos;
        // Midpoint between target and start; its look-at rotation is the halfway aim.
        halfwayAim.transform.position = Vector3.Lerp(moveTo, this.originalPos, 0.5f);
        halfwayAim.transform.LookAt(lookAt);
 
        while(time > 0.0f)
        {    
            time -= Time.deltaTime;
            
            // time/totalTime falls from 1 to 0, moving the camera from the original spot to moveTo.
            this.nearCamera.position = Vector3.Lerp(moveTo, this.originalPos, time/totalTime);
        
            // First half slerps from the start rotation toward the midpoint aim; second half looks
            // straight at the target.
            if(((time)/totalTime) >= 0.5f)
            {
                rotateTimeLeft -= Time.deltaTime;
            
                this.nearCamera.rotation = Quaternion.Slerp(halfwayAim.transform.rotation, this.originalRot, rotateTimeLeft/halfTime);
            }
            else
            {
                this.nearCamera.LookAt(this.lookAt);
            }
            
            yield return null;
        }
        Destroy(halfwayAim);
    }
    
    public IEnumerator ResetCamera()
    {
        // Uses the last PanCamera duration, so it must run after a pan has set originalPos and
        // lookAt.
        float time = this.panTime;
    
        Vector3 oldPos = this.nearCamera.position;
        Quaternion oldRot = this.nearCamera.rotation;
        
        float totalTime = time;
        float halfTime = time/2;
        float rotateTimeLeft = time/2;
        
        while(time > 0.0f)
        {    
            time -= Time.deltaTime;
            
            this.nearCamera.position = Vector3.Lerp(this.originalPos, oldPos, time/totalTime);
            
            // Mirrors the pan: keeps looking at the target first, then slerps to the stored
            // rotation.
            if(((time)/totalTime) > 0.5f)
            {
                this.nearCamera.LookAt(this.lookAt);
                
                // Last look rotation becomes the slerp source for the second half.
                oldRot = this.nearCamera.rotation;
            }
            else
            {
                rotateTimeLeft -= Time.deltaTime; 
                
                this.nearCamera.rotation = Quaternion.Slerp(this.originalRot, oldRot, rotateTimeLeft/halfTime);
            }
            
            yield return null;
        }
    }
    
    public void CameraOff()
    {
        this.nearCamera.gameObject.SetActiveRecursively(false);
    }
    
    public void CameraOn()
    {
        this.nearCamera.gameObject.SetActiveRecursively(true);
    } 
    
    // wall normal
    public void OnControllerColliderHit (ControllerColliderHit hit)
    {
        // Hits from upward movement are ignored, so ceilings never start a slide.
        if (hit.moveDirection.y > 0.01f)
            return;
        
        this.wallJumpContactNormal = hit.normal;
        
        // Normals with y at 0.4 or less count as walls too steep to stand on.
        if(this.wallJumpContactNormal.y <= 0.4f)
        {
            this.slide = true;
            this.slideTime = Time.time + 0.2f;
            
            // Jumping stays blocked 0.1 seconds past the slide window.
            this.jumpDelay = this.slideTime + 0.1f;
        }
        else
        {
            this.slide = false;
        }  
    }
}
