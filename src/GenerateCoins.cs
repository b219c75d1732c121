/*
 * Spawns collectItem copies on a timer at a point that wanders randomly in front of a reference
 * transform, then fires each one along negative world z. Start fixes the wandering point and its
 * anchor, Update spawns once every spawnTime seconds, and updateCurrentPosition nudges the point
 * before each spawn.
 */
using UnityEngine;

[System.Serializable]
public class GenerateCoins : MonoBehaviour
{
    
    public float minRandomTime = 0.5f;
    public float maxRandomTime = 3.0f;
    public float distance = 50.0f;
    public float speed = 200.0f;
    public float wait  = 2.0f;
    public bool busy = false;
    public float xBounds = 5.0f;
    public float yBounds = 8.0f;
    public float spawnTime = 1f;
    private float nextSpawn = 0f;
    public float randomFactor = 2f;
    private Vector3 currentPosition;
    private Vector3 startPosition;
    public GameObject collectItem;
    
    public void Awake()
    {
    }
    
    public void Start()
    {
        // The reference is the transform of a GenerateCoins found in the scene; the anchor sits 2
        // units above the start point.
        Transform mainCamera = ((GenerateCoins)FindObjectOfType(typeof(GenerateCoins))).transform;
        currentPosition = mainCamera.TransformPoint(0, 0, distance);
        startPosition = mainCamera.TransformPoint(0, 2, distance);
    }
    
    public void Update()
    {
        if (Time.time > nextSpawn)
        {
            updateCurrentPosition();
    
            var diff = currentPosition - transform.position;
            var rot = Quaternion.LookRotation( diff );
            
            GameObject item = (GameObject)Instantiate(collectItem, currentPosition, rot);
            // Faces the item toward a point distance + 20 units behind it along its own z.
            item.transform.LookAt(item.transform.TransformPoint(0, 0, distance * -1 - 20));
            
            // For example, speed 200 gives a z velocity of -2000.
            float tempZVelocity = speed * -1 * 10;
            
            // velocity is a struct, so it is copied, changed and assigned back.
            Vector3 tempVelocity = item.rigidbody.velocity;
            tempVelocity.z = tempZVelocity;
            item.rigidbody.velocity = tempVelocity;
            nextSpawn = Time.time + spawnTime;
        }
    }
    
    public void updateCurrentPosition()
    {
        float newX = Random.Range(currentPosition.x - randomFactor, currentPosition.x + randomFactor);
        float newY = Random.Range(currentPosition.y - randomFactor, currentPosition.y + randomFactor);
        
        // Out-of-range x steps 1 unit back toward the anchor, e.g. anchor x 0, xBounds 5, current
        // 4.5, roll 6 gives 3.5.
        if (newX > (startPosition.x + xBounds))
        {
           newX = currentPosition.x - 1;
           Debug.Log("newX was greater than X");
           
        }
        
        if (newX < (startPosition.x - xBounds))
        {
           newX = currentPosition.x + 1;
           Debug.Log ("newX was Less than X");
        }
        
        // y is checked against yBounds and 2 as absolute heights, not relative to startPosition.
        if (newY > yBounds)
        {
           newY = currentPosition.y - 1;
           Debug.Log("newY was greater than X");
        }
        
        if (newY < 2)
            newY = currentPosition.y + 1;
            
        currentPosition = new Vector3(newX, newY, currentPosition.z);
    }
}
