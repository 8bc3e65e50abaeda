using UnityEngine;

public class flightpath : MonoBehaviour
{
    public float maxDistance;
    public float rotationSpeed = 10.0f;
    public GameObject lookHelper;
    public GameObject[] pathIcons;
    public GameObject cam;
    float radRotSpeed;
    void Start()
    {
        radRotSpeed = Mathf.Deg2Rad * rotationSpeed;
    }
    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < pathIcons.Length; i++)
        {
            // Icon i is placed at maxDistance/(i+1) ahead, for example 1, 1/2, 1/3 of the
            // distance, so the icons bunch up near the helper.
            Vector3 vec = lookHelper.transform.position + lookHelper.transform.forward * maxDistance / (i + 1);
            pathIcons[i].transform.position = vec;
        }
        Vector3 lookAt = lookHelper.transform.position + lookHelper.transform.forward * maxDistance;
        // This turns the camera by at most rotationSpeed degrees per second toward the world point
        // lookAt.
        Vector3 camLook = Vector3.RotateTowards(cam.transform.forward, lookAt - cam.transform.position, radRotSpeed * Time.deltaTime, 0.0f);
        cam.transform.rotation = Quaternion.LookRotation(camLook);
    }
}
