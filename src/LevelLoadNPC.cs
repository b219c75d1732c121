/*
 * Opens a level-load dialogue when the player enters this trigger. It takes player control and
 * turns the parent and player to face each other. It then asks GameController for the last
 * completed zone, lights that zone's gem for zones 1 to 5, and passes the matching text to
 * HUD.openLevelLoadWindow. The HUD calls back one of the two windowClosed overloads: the plain one
 * queues Zone1 and returns control, and the string one fades out and starts the named level. OnGUI
 * shows download progress or its error whenever download is set.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("NPCs/Level Load NPC")]
[RequireComponent (typeof (CapsuleCollider))]
public class LevelLoadNPC : MonoBehaviour {
	
	private bool hasTalked = false;
	
	/// <summary>
	/// Start writes this into the _Color property of the first Renderer found on this object or its
	/// children.
	/// </summary>
	public Color activeColor = new Color(1, 0, 1);
	
    /// <summary>
    /// Text used when GetLastCompletedZone returns anything other than Zone1 to Zone5.
    /// </summary>
    public string noZoneComplete;
	public string Zone1CompleteCopy;
    public string Zone2CompleteCopy;
    public string Zone3CompleteCopy;
    public string Zone4CompleteCopy;
    public string Zone5CompleteCopy;
    public string Zone1CurrentCopy;
    
	public Vector3 panTo = new Vector3(0.5f, -1.0f, -8.0f);
	public Vector3 panFocus = new Vector3(0.5f, -1.0f, 0.0f);
	public float panTime=1.0f;
	
	private bool isTalking = false;
	private PlayerController controller;

    public WWW download;
	public string url = "packed_resource.unity3d";
	public string resourcePath = "LoadScene";
	/// <summary>
	/// Vertical space in pixels that OnGUI leaves above the progress row.
	/// </summary>
	public int guiOffset = 20;
	public AssetBundle assetBundle;
	
	public void Awake () {
		
	}
	    
    public void Start() {
        (GetComponentInChildren(typeof(Renderer)) as Renderer).material.SetColor("_Color", activeColor);
    }
    
	public void OnTriggerEnter(Collider col){
		if(!controller){
			controller = col.GetComponent(typeof(PlayerController)) as PlayerController;
		}
		// The collider must be the same object as the cached controller, so another collider
		// entering while a controller is cached does not open the window.
		if(controller != null && col.transform == controller.transform){
			isTalking = true;
			controller.RemoveControl();
			
				var animControl = col.GetComponent(typeof(PlayerAnimation));
				var plTransform =  col.GetComponent(typeof(Transform)) as Transform;
				var parentTransform = transform.parent.transform;
				
				//Rotate the parent transform to be in front of the player
				Vector3 relativePos = parentTransform.InverseTransformPoint(plTransform.position);
				// Atan2(x, z) of the player in the parent's space is the yaw that turns the parent
				// to face them.
				var plAngle = Mathf.Atan2(relativePos.x, relativePos.z)*Mathf.Rad2Deg;
				parentTransform.Rotate(0,plAngle,0);
				
				//Then rotate the player to look at parent's eyes
				var aiAngle = Mathf.Atan2(plTransform.InverseTransformPoint(parentTransform.position).x, plTransform.InverseTransformPoint(parentTransform.position).z)*Mathf.Rad2Deg;
				plTransform.Rotate(0,aiAngle,0);
				
	        // Exact string match; the gem index is the zone number minus one, so Zone3 lights gem
	        // 2.
	        var zoneComplete = GameController.instance.GetLastCompletedZone();
	        if (zoneComplete == "Zone1") {
	            Zone1Controller.instance.StartCoroutine(Zone1Controller.instance.activateGem(0));
	            HUD.instance.openLevelLoadWindow(Zone1CompleteCopy, this);
	        } else
	        if (zoneComplete == "Zone2") {
	            Zone1Controller.instance.StartCoroutine(Zone1Controller.instance.activateGem(1));
	            HUD.instance.openLevelLoadWindow(Zone2CompleteCopy, this);
	        } else
	        if (zoneComplete == "Zone3") {
	            Zone1Controller.instance.StartCoroutine(Zone1Controller.instance.activateGem(2));
	            HUD.instance.openLevelLoadWindow(Zone3CompleteCopy, this);
	        } else
	        if (zoneComplete == "Zone4") {
	            Zone1Controller.instance.StartCoroutine(Zone1Controller.instance.activateGem(3));
	            HUD.instance.openLevelLoadWindow(Zone4CompleteCopy, this);
	        } else
	        if (zoneComplete == "Zone5") {
	            Zone1Controller.instance.StartCoroutine(Zone1Controller.instance.activateGem(4));
	            HUD.instance.openLevelLoadWindow(Zone5CompleteCopy, this);
	        } else
	            HUD.instance.openLevelLoadWindow(noZoneComplete, this);
		}
	}
	
	public void OnTriggerExit(Collider col){
		if(!controller){
			controller = col.GetComponent(typeof(PlayerController)) as PlayerController;
		}
		// Only clears the flag; control comes back through windowClosed, not by leaving the
		// trigger.
		if(controller != null && isTalking){
			isTalking = false;
		}
	}
	
    /// <summary>
    /// Callback for a window with no answer: it queues Zone1 through GameController and returns
    /// control to the controller cached on entry.
    /// </summary>
    public void windowClosed() {
        GameController.instance.StartCoroutine(GameController.instance.SetLevelLoad("Zone1"));
        controller.AddControl();
    }

    /// <summary>
    /// Callback for a window that returns an answer, which is passed on as the level name; control
    /// is not restored here.
    /// </summary>
    public void windowClosed(string answer)
    {
		StartCoroutine( StartDownload( answer ) );
    }

	void OnDrawGizmosSelected() {
		//The point the camera starts panning to
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.TransformPoint(panFocus), 0.1f);
	
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.TransformPoint(panTo), 0.1f);
	
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.TransformPoint(panFocus), transform.TransformPoint(panTo));
	}
    
    IEnumerator StartDownload( string level ){
		// Without a Fade instance the level switch starts at once instead of after the one-second
		// wait.
		if( Fade.instance ){
			Fade.instance.fadeOut();		
			yield return new WaitForSeconds(1);
		}

		// SetLevelLoad runs on GameController, and PlayFlyingGame is called right after it starts
		// without waiting for it.
		GameController.instance.StartCoroutine(GameController.instance.SetLevelLoad(level));
		GameController.instance.PlayFlyingGame();		
	}
	
    public void OnGUI() {
        GUILayout.Space(guiOffset);
        GUILayout.BeginHorizontal();
        if (download != null){
            if (download.error == null){
    	        // progress runs from 0 to 1, so 0.42 shows as 42%, and the cast truncates, so
    	        // 0.999 shows 99%.
    	        var progress = (int)(download.progress * 100);
                GUILayout.Label(progress + "%");
            }
            else{
                GUILayout.Label(download.error);
            }
        }
        GUILayout.EndHorizontal();
    }
    
    
	
}
