using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class PlayerAttack : MonoBehaviour
{
    // wand attack plays animation and sound on hit
    public int wandSpeed = 1;
    public float wandHitTime = 0.25f;
    
    // wand animates holding it in front
    public Vector3 wandPosition = new Vector3(0.5f, 2, 2);
    public Vector3 freezeWandPosition = new Vector3(0, 2, 2);

    // bullet instance
    public Bullet bullet;
    // max range
    public int bulletRange = 20;
    // shoot speed
    public int bulletSpeed = 30;
    // shoot freq
    public float bulletFreq = 0.50f;
    // damage
    public int bulletDamage = 1;

    // Audio clips for firing shots
    public AudioClip bulletSound;
    
    // bullet instance
    public FreezeBullet freezeBullet; 
    // max range
    public int freezeBulletRange = 20;
    // shoot speed
    public int freezeBulletSpeed = 30;
    // shoot freq
    public float freezeBulletFreq = 0.5f;
    // time to freeze
    public int freezeBulletTime = 3;

    // Audio clips for firing shots
    public AudioClip freezeBulletSound;
    
    // busy, isnt finished punch or freeze
    private bool busy = false;
    private Transform nearCamera;
    private OrbitCamera orbitCam;
    // freq is longer than animation, animation plays fully before it could be called again
    private float lastShootTime = 0;
        
    public void Start ()
    {
        // Both shot clips share one playback speed; integer field, so only whole multiples.
        animation["shootA"].speed = this.wandSpeed;
        animation["shootB"].speed = this.wandSpeed;
        
        // Reads the PlayerController's nearCamera; the result is only used as a presence check.
        this.nearCamera = ((PlayerController)this.transform.GetComponent(typeof(PlayerController))).nearCamera;
                        
        if(this.nearCamera)
            this.orbitCam = (OrbitCamera)this.GetComponentInChildren(typeof(OrbitCamera));
    }
    
    public void Update ()
    {
        PlayerController controller = (PlayerController)GetComponent(typeof(PlayerController));
        if(controller.IsControllable())
        {
            // Fire1 and Fire2 share lastShootTime, so either shot blocks the other for bulletFreq
            // seconds, and only while grounded.
            if(Time.time > lastShootTime + this.bulletFreq && Input.GetButtonDown ("Fire1") && controller.IsGrounded())
            {
                lastShootTime = Time.time; 
                // SendMessage starts the coroutine on this object; it also reaches other
                // components with the same method name.
                SendMessage ("DidPunch");
                busy = true;
            }
            
            // Not else-if: if both buttons press on one frame, the first resets the timer and this
            // check then fails.
            if(Time.time > lastShootTime + this.bulletFreq && Input.GetButtonDown ("Fire2") && controller.IsGrounded())
            {
                lastShootTime = Time.time;
                SendMessage ("DidFreeze");
                busy = true;
            }       
        }
    }
        
    public IEnumerator DidPunch ()
    {     
        // PlayNow queues a fresh instance so a new shot restarts the clip even if the last one is
        // still on.
        animation.CrossFadeQueued("shootA", 0.1f, QueueMode.PlayNow);             
                
        // Projectile spawns at the wand hit point of the animation, not at the button press.
        yield return new WaitForSeconds (this.wandHitTime);

        // Spawns at freezeWandPosition, same as the freeze shot; wandPosition is not read.
        Vector3 spawnVector = transform.TransformPoint(this.freezeWandPosition); 
        
        // bullet sound        
        if(this.bulletSound)       
            audio.PlayOneShot(this.bulletSound); 
                    
        // instantiate bullet
        Bullet bullet = (Bullet)Instantiate(this.bullet, spawnVector, transform.rotation);        
        // Aimed at the orbit camera, then the forward axis is negated below, so it travels away
        // from the camera.
        bullet.transform.LookAt(this.orbitCam.transform);
        // Tilts the shot 15 degrees about its local X axis.
        bullet.transform.Rotate(15, 0, 0);
        
        // bullet speed
        int speed = this.bulletSpeed + (GameController.instance.wand1Level - 1) * 10;
        bullet.rigidbody.velocity = bullet.transform.TransformDirection(Vector3.forward * (speed * -1));
        
        bullet.bulletDamage = this.bulletDamage;
        
        bullet.bulletRange = this.bulletRange;        
        // Stored so the bullet can measure travelled distance against bulletRange.
        bullet.shooterPos = this.transform.position;
    }
    
    public IEnumerator DidFreeze ()
    {
        animation.CrossFadeQueued("shootB", 0.1f, QueueMode.PlayNow);
        
        yield return new WaitForSeconds (this.wandHitTime);

        Vector3 spawnVector = transform.TransformPoint(this.freezeWandPosition);
        
        // bullet sound            
        if(this.freezeBulletSound)       
            audio.PlayOneShot(this.freezeBulletSound);                    

        // instantiate bullet
        FreezeBullet bullet = (FreezeBullet)Instantiate(this.freezeBullet, spawnVector, transform.rotation);
        bullet.transform.LookAt(this.orbitCam.transform);
        bullet.transform.Rotate(15, 0, 0);
        
        // bullet speed
        int speed = this.freezeBulletSpeed + (GameController.instance.wand2Level - 1) * 10;
        bullet.rigidbody.velocity = bullet.transform.TransformDirection(Vector3.forward * (speed * -1));
        
        bullet.freezeTime = this.freezeBulletTime;
        bullet.bulletRange = this.freezeBulletRange;
        bullet.shooterPos = this.transform.position;
       
        // freeze might be faster than wand animation, in such case wand animation will be skipped       
        yield return new WaitForSeconds (this.freezeBulletFreq - this.wandHitTime);
        busy = false;
    }
    
    public void OnDrawGizmosSelected () 
    {
    }
}
