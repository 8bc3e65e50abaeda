/*
 * Pushes the Rigidbody forward with a start impulse and a steady force. It wraps z back toward
 * origin.z once it passes segmentLength, so motion continues on a repeating segment.
 */
using UnityEngine;

public class flight : MonoBehaviour
{
    public float forwardForce;
    public float startingForce;
	public Vector3 origin;
    public float segmentLength;
    Rigidbody rb;
    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.AddForce(Vector3.forward * startingForce);
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.transform.position.z > segmentLength){
            Vector3 newSpawn;
            newSpawn.x = gameObject.transform.position.x;
            newSpawn.y = gameObject.transform.position.y;
            // Keeps the overshoot: with segmentLength 10, origin.z 0 and z at 10.4, the new z is
            // 0.4.
            newSpawn.z = origin.z + (gameObject.transform.position.z - segmentLength);
			gameObject.transform.position = newSpawn;
        }
    }
    void FixedUpdate()
    {
        rb.AddForce(gameObject.transform.forward * forwardForce);
    }
}
