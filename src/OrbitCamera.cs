using UnityEngine;

/// <summary>
/// The player's camera, on the camera object under the player. The player's yaw already turns it
/// with him, so MoveCamera only orbits it up and down around the player from mouse Y, within
/// minimumY..maximumY degrees, and keeps it aimed at the player.
/// </summary>
[System.Serializable]
public class OrbitCamera : MonoBehaviour
{
    public float sensitivityY = 1.0f;
    public float minimumY = -15;
    public float maximumY = 15;

    private float rotationY = 0;
    private Vector3 startPosition;
    private Quaternion startRotation;

    public void Awake()
    {
        this.startPosition = this.transform.localPosition;
        this.startRotation = this.transform.localRotation;
    }

    public void MoveCamera(float mouseX, float mouseY, Vector3 playerPosition)
    {
        this.rotationY = Mathf.Clamp(this.rotationY + mouseY * this.sensitivityY, this.minimumY, this.maximumY);

        // Orbit about the player's sideways axis; looking up brings the camera down.
        Vector3 pivot = this.transform.parent.InverseTransformPoint(playerPosition);
        this.transform.localPosition = pivot + Quaternion.AngleAxis(-this.rotationY, Vector3.right) * (this.startPosition - pivot);
        this.transform.LookAt(playerPosition);
    }

    // Puts the orbit back where it started, so control resumes without a jump.
    public void ResetAngles()
    {
        this.rotationY = 0;
        this.transform.localPosition = this.startPosition;
        this.transform.localRotation = this.startRotation;
    }
}
