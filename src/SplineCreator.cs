using System;
using UnityEngine;

/// <summary>
/// Builds the tube as a rolling array of splineVertex rings and draws rings, obstacles, pickups and
/// particles each frame with Graphics.DrawMesh, with the curve points passed to the shader per
/// draw.
/// </summary>
public class SplineCreator : MonoBehaviour
{
    // some things controllable via the editor:
    //
    // <<<PERFORMANCE>>>
    [Range(1, 50)]
    public int splineRenderDepth = 50; // how many splines near the camera should bothered to be rendered
    [Range(1, 10)]
    public int obstacleRenderDepth = 5; // how many obstacle-sets near the camera should bothered to be rendered
    [Range(1, 10)]
    public int pickupRenderDepth = 3; // how many pickups near the camera should bothered to be rendered
    [Range(0, 10)]
    public int particleRenderDepth = 2; // how many particles near the camera should bothered to be rendered
    //
    // <<<GAMEPLAY>>>
    public int splineLength = 20; // how many vertices does each spline have    1..50...inf
    [Range(1, 5)]
    public int maxObstacleCount = 5; // how many obstacles can spawn per vertor 1..5
    [Range(0, 90)]
    public float splineMaxCurvature = 10; // how wiggly can the spline get     0..90 
    [Range(1, 10)]
    public float splineVertexDistance = 1; // first control point offset 1..10
    [Range(0, 1)]
    public float splineCurviness = 0.5f; // how frequent does the spline wiggle  0..1
    //
    // <<<UNITY ASSETS TO INSTANTIATE>>>
    public GameObject prefab; // a mesh providing the generated ring of squares
    public GameObject prefab_obstacle; // an external mesh to be instantiated at squares
    public GameObject prefab_pickup; // an external mesh to be instantiated into the rig as child
    public GameObject[] obstacles; // for external obstacle handling
    public GameObject prefab_particle; // the external particle mesh
    //
    private splineVertex[] vertices; // the spline consists of vertices per ring
    private int currentQualityLevel;
    //
    // private 
    private Mesh mesh; //  used to render the spline
    private Mesh obstacle_mesh; // used to render the obstacles
    private Mesh pickup_mesh; // used to render pickups
    public int currentElement = 1; // which element to put in focus ( 0 = Big door)
    [Range(0, 1)]
    public float currentT = 0.5f; // a rendering position between the two bordering controlpoints
    //
    private Mesh particle_mesh; // used to render particles     
    //
    Material material;
    Material obstacle_material;
    Material pickup_material;
    Material particle_material;
    float t = 0; // position along the spline
    //
    //
    public Camera cam;
    public Camera secondCam; // for VR single eye render support
    public float speed;

    //
    // randomly initialized particles which are flown along the spiral tubes
    public Vector3[] particles;
    //
    //
    float particleFlush = 0;
    private System.Random internRand = new System.Random(); // for particle stuff
                                                            //
    int particleBounds = 300; // maximum horizontal deviation from center 
    int particleCount = 200; // how many particles are at any given time in range

    //
    //
    public int randomSeed = 123456;
    //
    //
    // A 3d spline vertex consists of a position, two control points, a normal that determines the ring's rotation, some 3d point that optionally states whether there is an obstacle, and a float value whether to use an alternate position between them
    public struct splineVertex
    {
        public Vector3 position;
        public Vector3 altPosition; // the alternative position to "morph" towards

        public Vector3 control;
        public Vector3 altControl; // another alternative to morph towards

        public float morph;     // morph value between 0..1 between the normal and alternative vectors

        public Vector3 up;
        public Vector3 altUp; // to be adjusted to account for morph effect to prevent tunneling

        public Vector3 pickupPosition; // which vector to jump around
        public int pickupType; // type of pickup, nonzero value is showing pickups

        /// <summary>
        /// Twelve entries, where false means an obstacle is present: 0..5 are wall blocks, 6..11
        /// use a different zOffset depth.
        /// </summary>
        public bool[] obstacleMask; // which of the obstacle positions are filled with an obstacle
    }


    [Range(0, 1)]
    public float particleSpeed = 1; // how fast should the particles dance along the tube

    //
    // to adjust the amount of rendered particles, called when quality settings are changed 
    //
    public void createParticles()
    {
        // At zero, particles keeps its old array, so the particle loop still draws the previous
        // set wherever particleRenderDepth allows.
        if (particleCount > 0)
        {
            particles = new Vector3[particleCount];
            for (int i = 0; i < particles.Length; i++)
            {
                // x and y fall in [-0.3, 0.3) for a bound of 300, and z in [0, 1) is the starting
                // phase along a segment.
                particles[i].Set(internRand.Next(-particleBounds, particleBounds) / 1000f, internRand.Next(-particleBounds, particleBounds) / 1000f, internRand.Next(0, 1000) / 1000f);
            }
        }
    }

    //
    // setter function for render quality
    public void setQuality()
    {
        // Runs every frame from Update, so the depth limits below overwrite any values set in the
        // editor.
        int newSetting = GlobalDataContainer.Instance.getIntValue("GraphicQuality");
        switch (newSetting)
        {
            case (0): // low settings
                particleCount = 0;
                particleRenderDepth = 0;
                obstacleRenderDepth = 4;
                splineRenderDepth = 6;
                break;
            case (2): // high settings
                particleCount = 200;
                particleRenderDepth = 4;
                obstacleRenderDepth = 10;
                splineRenderDepth = 25;
                break;
            default:  // default, meaning medium settings
                particleCount = 50;
                particleRenderDepth = 2;
                obstacleRenderDepth = 7;
                splineRenderDepth = 15;
                break;
        }
        // The particle array is rebuilt only when the level changes, which keeps each frame from
        // reallocating it.
        if (currentQualityLevel != newSetting)
        {
            createParticles();
            currentQualityLevel = newSetting;
        }
    }

    // function to direct new spline control vertices reaching the spline end
    public void growSpline()
    {
        // Shifts every ring down by one and drops index 0; the new last ring continues from the
        // previous last ring.
        for (int i = 1; i < splineLength; i++)
        {
            vertices[i - 1] = vertices[i];
        }
        vertices[splineLength - 1] = generateNextSpline(vertices[splineLength - 2]);
    }

    // helper function to perform obstacle instancing and obstacle act / deactivation
    public void updateObstacles()
    {
        // deactivation phase
        for (int obj = 0; obj < obstacles.Length; obj++)
        {
            obstacles[obj].SetActive(false);
        }
        // instantiate phase
        for (int obj = 0; obj < vertices[1].obstacleMask.Length; obj++)
        {
            if (!vertices[1].obstacleMask[obj])
            {
                obstacles[obj].SetActive(true);
            }
        }
        if (vertices[1].pickupType > 0)
        {
            prefab_pickup.SetActive(true);
            prefab_pickup.transform.position = vertices[1].pickupPosition;
        }
        else
        {
            prefab_pickup.SetActive(false);
        }
    }


    // helper function to help generating new spline rings
    private splineVertex generateNextSpline(splineVertex lastVertex)
    {
        splineVertex retval;
        retval.position = new Vector3();
        retval.altPosition = new Vector3();
        retval.control = new Vector3();
        retval.altControl = new Vector3();
        retval.up = new Vector3();
        retval.altUp = new Vector3();

        // Each new ring starts from zeroed vectors; the fields after this are all filled in before
        // the return.
        retval.obstacleMask = new bool[12]; // [0,5] are the blocks, [6,11] should be modified last to spawn player damaging objects
        retval.pickupType = 0;
        retval.pickupPosition = Vector3.zero;
        retval.morph = 0.0f;
        int obstacleCount = 0;
        for (int i = 0; i < retval.obstacleMask.Length; i++)
        {
            // The count restarts at index 6, so each half can hold up to maxObstacleCount
            // obstacles, at most 2 × 5 = 10 per ring.
            if (i == 6)
            {
                obstacleCount = 0;
            }
            // Range(0, 100) gives 0..99, so draw > 70 places an obstacle about 29% of the time per
            // slot, within the cap.
            int draw = UnityEngine.Random.Range(0, 100);
            if (obstacleCount < maxObstacleCount && draw > 70)
            {
                retval.obstacleMask[i] = false;
                obstacleCount++;
            }
            else
            {
                retval.obstacleMask[i] = true;
            }
        }
        Vector3 dir = lastVertex.control - lastVertex.position;
        dir.Normalize();
        // The straight case moves splineVertexDistance along the previous tangent and keeps the
        // previous up vector.
        Vector3 cp =   // normal position
                        lastVertex.position + dir * splineVertexDistance;
        Vector3 nup =
                        lastVertex.up;

        // The control point extends the step by a third: with a step of 1 from the origin to
        // (0,0,1), cpc is (0,0,1.333).
        Vector3 cpc =
                        cp + (cp - lastVertex.position) * 0.33333333f;
        float xAngle = UnityEngine.Random.Range(-splineMaxCurvature, splineMaxCurvature);
        float yAngle = UnityEngine.Random.Range(-splineMaxCurvature, splineMaxCurvature);

        float drawCurve = UnityEngine.Random.Range(0.0f, 1.0f);
        if (drawCurve < splineCurviness)
        {
            // Pitches about the side axis and then rolls about the tangent, by up to
            // ±splineMaxCurvature degrees each; up turns with it so the ring stays aligned.
            Vector3 axis = Vector3.Cross(dir, lastVertex.up);
            Quaternion firstRot = Quaternion.AngleAxis(xAngle, axis);
            Quaternion secondRot = Quaternion.AngleAxis(yAngle, dir);
            Vector3 altDir = firstRot * dir;
            altDir = secondRot * altDir;

            cp =
                        lastVertex.position + altDir.normalized * splineVertexDistance;
            nup =
                        firstRot * lastVertex.up;
            nup = secondRot * nup;
            cpc =
                        cp + (cp - lastVertex.position) * 0.33333333f;
        }
        // The offset is within ±0.12 of the tube axis; it is drawn every ring so the random
        // sequence stays the same whether or not a pickup appears.
        float dirx = (UnityEngine.Random.value * 2 - 1) * 0.12f;
        float diry = (UnityEngine.Random.value * 2 - 1) * 0.12f;
        // Only 96..99 pass, which puts a pickup on about 4% of rings.
        if (UnityEngine.Random.Range(0, 100) > 95)
        {
            retval.pickupType = 1;
            retval.pickupPosition = new Vector3(dirx, diry);
        }

        retval.position = cp;
        retval.up = nup;
        retval.control = cpc;

        // The alternate target is a second independent draw from the same previous ring, and
        // rendering morphs between the two.
        dir = lastVertex.control - lastVertex.position;
        dir.Normalize();

        xAngle = UnityEngine.Random.Range(-splineMaxCurvature, splineMaxCurvature);
        yAngle = UnityEngine.Random.Range(-splineMaxCurvature, splineMaxCurvature);
        drawCurve = UnityEngine.Random.Range(0.0f, 1.0f);
        if (drawCurve < splineCurviness)
        {
            Vector3 axis = Vector3.Cross(dir, lastVertex.up);
            Quaternion firstRot = Quaternion.AngleAxis(xAngle, axis);
            Quaternion secondRot = Quaternion.AngleAxis(yAngle, dir);
            Vector3 altDir = firstRot * dir;
            altDir = secondRot * altDir;

            cp =
                        lastVertex.position + altDir.normalized * splineVertexDistance;
            nup =
                        firstRot * lastVertex.up;
            nup = secondRot * nup;
            cpc =
                        cp + (cp - lastVertex.position) * 0.33333333f;
        }
        else
        {
            cp =
                        lastVertex.position + dir * splineVertexDistance;
            nup =
                        lastVertex.up;
            cpc =
                        cp + (cp - lastVertex.position) * 0.33333333f;
        }

        // pack alt values
        retval.altUp = nup;
        retval.altPosition = cp;
        retval.altControl = cpc;

        return retval;
    }

    // access the morphed position
    public Vector3 getMorphedPosition(int i)
    {
        // Morph 0 gives the base position and 1 the alternate; renderSpline keeps it within ±0.25.
        return Vector3.Lerp(vertices[i].position, vertices[i].altPosition, vertices[i].morph);
    }

    // access the morphed control
    public Vector3 getMorphedControl(int i)
    {
        return Vector3.Lerp(vertices[i].control, vertices[i].altControl, vertices[i].morph);
    }
    /// <summary>
    /// Both Awake handlers set landscape mode and a 60 fps target, so each scene has them no matter
    /// which runs first.
    /// </summary>
    void Awake()
    {
        // on startup, force the device into landscape mode.
        Screen.orientation = ScreenOrientation.Landscape;
        Application.targetFrameRate = 60;
    }
    // Use this for initialization
    void Start()
    {
        setQuality();
        createParticles();
        // load params from previous scene
        int obstacleCount = GlobalDataContainer.Instance.getIntValue("maxObstacleCount");
        // A stored value of 0 is read as unset and falls back to 5 obstacles per half-ring.
        if (obstacleCount == 0)
        {
            obstacleCount = 5;
        }
        maxObstacleCount = obstacleCount;

        // Seed 0 means a new level: a fresh seed is drawn and saved so that replay can rebuild it,
        // while any other value replays that exact layout.
        int possibleSeed = GlobalDataContainer.Instance.getIntValue("levelSeed");
        if (possibleSeed == 0)
        {
            int newSeed = UnityEngine.Random.Range(0, 42000000);
            UnityEngine.Random.seed = newSeed;
            UIgeneralControl.storeSeed(newSeed);
            possibleSeed = newSeed;
        }
        else
        {
            UnityEngine.Random.seed = possibleSeed;
        }
        // initialize all meshes to render
        mesh = prefab.GetComponent<MeshFilter>().sharedMesh;
        obstacle_mesh = prefab_obstacle.GetComponent<MeshFilter>().sharedMesh;
        pickup_mesh = prefab_pickup.GetComponent<MeshFilter>().sharedMesh;
        particle_mesh = prefab_particle.GetComponent<MeshFilter>().sharedMesh;

        // set bounds far away to disable culling,
        Bounds ourBounds = new Bounds(Vector3.zero, Vector3.one * 5e4f);
        mesh.bounds = ourBounds;
        obstacle_mesh.bounds = ourBounds;
        pickup_mesh.bounds = ourBounds;
        particle_mesh.bounds = ourBounds;

        // copy material properties
        material = prefab.GetComponent<Renderer>().sharedMaterial;
        obstacle_material = prefab_obstacle.GetComponent<Renderer>().sharedMaterial;
        pickup_material = prefab_pickup.GetComponent<Renderer>().sharedMaterial;
        particle_material = prefab_particle.GetComponent<Renderer>().sharedMaterial;
        // initialize the spline
        vertices = new splineVertex[splineLength];

        // The first ring sits at the origin facing +z with up +y, and generation seeds from it.
        splineVertex start;

        start.position = new Vector3(0, 0, 0);
        start.altPosition = new Vector3(0, 0, 0);
        start.control = new Vector3(0, 0, 1);
        start.altControl = new Vector3(0, 0, 1);
        start.up = new Vector3(0, 1, 0);
        start.altUp = new Vector3(0, 1, 0);
        start.obstacleMask = new bool[12];
        start.pickupType = 0;
        start.pickupPosition = Vector3.zero;
        start.morph = 0.0f;

        vertices[0] = start;

        for (int i = 1; i < splineLength; i++)
        {
            vertices[i] = generateNextSpline(vertices[i - 1]);
        }
        for (int i = 0; i < obstacles.Length; i++)
        {
            obstacles[i].SetActive(false);
        }
        updateObstacles();
    }

    private float splineMotion = 0;

    // renders the genrated structures to a given camera
    private void renderSpline(Camera currentCam)
    {
        // only the main camera's pass moves time on, so a second camera draws the same frame
        float deltaTime = currentCam == cam ? Time.deltaTime : 0;
        // apply morphing
        splineMotion += deltaTime * 0.1f;
        for (int i = 0; i < splineLength; i++)
        {
            // Every ring gets the same morph, so the whole tube sways together.
            vertices[i].morph = Mathf.Sin(splineMotion) * 0.25f;
        }

        // some optimalization measures

        // set to center of far clip plane
        // Bounds is a struct, so the Set calls below change copies and the mesh bounds stay the
        // same.
        Vector3 newCenter = currentCam.transform.position + currentCam.transform.forward * (currentCam.farClipPlane - currentCam.nearClipPlane) / 2.0f;
        // apply new bounds center
        mesh.bounds.center.Set(newCenter.x, newCenter.y, newCenter.z);
        obstacle_mesh.bounds.center.Set(newCenter.x, newCenter.y, newCenter.z);
        particle_mesh.bounds.center.Set(newCenter.x, newCenter.y, newCenter.z);

        t += deltaTime * speed;  // progress the time value to travel the spline
        //
        if (t > 1)
        {
            t--;
            growSpline();
            updateObstacles();
        }


        Quaternion q = Quaternion.identity; // orientation to use, for every ring
        Vector3 pos = Vector3.zero; // current position, determines the lookup for deciding which vertex to use as origin
        Vector3 scale = Vector3.one; // scaling to apply to the obstacle 

        // instantiate property block
        MaterialPropertyBlock propBlock = new MaterialPropertyBlock();
        // first line of code, generate rings
        for (int ci = 1; ci < Mathf.Min(splineLength, splineRenderDepth + 1); ci++)
        {
            propBlock.SetVector("zOffset", new Vector3(1, 0.5f, 1));
            propBlock.SetVector("p0", getMorphedPosition(ci - 1));
            propBlock.SetVector("p1", getMorphedControl(ci - 1));
            // p2 mirrors ring ci's control across its position, which gives a cubic Bézier whose
            // tangent is continuous at each ring.
            propBlock.SetVector("p2", (2 * getMorphedPosition(ci) - getMorphedControl(ci)));
            propBlock.SetVector("p3", getMorphedPosition(ci));
            propBlock.SetMatrix("modelMatrix", Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one));
            Graphics.DrawMesh(mesh, Vector3.zero, Quaternion.identity, material, 0, currentCam, 0, propBlock);
        }
        // second line of code, render obstacles

        // initialize new block
        propBlock = new MaterialPropertyBlock();
        propBlock.SetTexture("_MainTex", obstacle_material.GetTexture("_MainTex"));
        propBlock.SetTexture("_Metallic", obstacle_material.GetTexture("_Metallic"));
        propBlock.SetTexture("_Normal", obstacle_material.GetTexture("_Normal"));

        // render obstacles
        for (int ci = 0 + 1; ci < Mathf.Min(splineLength, obstacleRenderDepth + 1); ci++)
        {
            propBlock.SetVector("zOffset", new Vector3(0, 0.5f, 0));
            propBlock.SetVector("p0", getMorphedPosition(ci - 1));
            propBlock.SetVector("p1", getMorphedControl(ci - 1));
            propBlock.SetVector("p2", (2 * getMorphedPosition(ci) - getMorphedControl(ci)));
            propBlock.SetVector("p3", getMorphedPosition(ci));
            propBlock.SetMatrix("modelMatrix", Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one));

            for (int obsIndex = 0; obsIndex < vertices[ci].obstacleMask.Length; obsIndex++)
            {
                if (obsIndex < 6)
                {
                    if (!vertices[ci].obstacleMask[obsIndex])
                    {
                        // Slots 0..5 and 6..11 give the same six 60° angles (slot 7 matches slot
                        // 1), so they differ only by zOffset.
                        q = Quaternion.Euler(0, 0, (obsIndex) * 360.0f / 6.0f);
                        propBlock.SetVector("zOffset", new Vector3(1, 0.15f, 1));
                        propBlock.SetMatrix("modelMatrix", Matrix4x4.TRS(pos, q, scale));
                        Graphics.DrawMesh(obstacle_mesh, Vector3.zero, Quaternion.identity, material, 0, currentCam, 0, propBlock);
                    }
                }
                else
                {
                    if (!vertices[ci].obstacleMask[obsIndex])
                    {
                        q = Quaternion.Euler(0, 0, (obsIndex) * 360.0f / 6.0f);
                        propBlock.SetVector("zOffset", new Vector3(1, 0.8f, 1));
                        propBlock.SetMatrix("modelMatrix", Matrix4x4.TRS(pos, q, scale));
                        Graphics.DrawMesh(obstacle_mesh, Vector3.zero, Quaternion.identity, material, 0, currentCam, 0, propBlock);
                    }
                }
            }
        }
        // third line of code, render pickups

        // initialize new block
        propBlock = new MaterialPropertyBlock();
        propBlock.SetTexture("_MainTex", pickup_material.GetTexture("_MainTex"));
        propBlock.SetTexture("_Metallic", pickup_material.GetTexture("_Metallic"));
        propBlock.SetTexture("_Normal", pickup_material.GetTexture("_Normal"));
        propBlock.SetTexture("_Emission", pickup_material.GetTexture("_Emission"));

        // render pickups 
        for (int ci = 0 + 1; ci < Mathf.Min(splineLength, pickupRenderDepth + 1); ci++)
        {
            if (vertices[ci].pickupType > 0)
            {
                // On the live ring, the pickup is drawn only while its GameObject is active; the
                // draw is skipped once it has been hidden.
                if (prefab_pickup.activeSelf || ci != 1)
                {
                    propBlock.SetVector("p0", getMorphedPosition(ci - 1));
                    propBlock.SetVector("p1", getMorphedControl(ci - 1));
                    propBlock.SetVector("p2", (2 * getMorphedPosition(ci) - getMorphedControl(ci)));
                    propBlock.SetVector("p3", getMorphedPosition(ci));

                    q = Quaternion.identity;
                    pos = vertices[ci].pickupPosition;

                    propBlock.SetVector("zOffset", new Vector3(1, 0.5f, 1));
                    propBlock.SetMatrix("modelMatrix", Matrix4x4.TRS(pos, q, scale));
                    Graphics.DrawMesh(pickup_mesh, Vector3.zero, Quaternion.identity, material, 0, currentCam, 0, propBlock);
                }
            }
        }
        propBlock.SetTexture("_MainTex", particle_material.GetTexture("_MainTex"));
        propBlock.SetTexture("_Normal", particle_material.GetTexture("_Normal"));
        propBlock.SetTexture("_Emission", particle_material.GetTexture("_Emission"));

        // Keeps the flow phase in [0, 1) so that particle z plus the phase stays within one
        // segment after % 1.
        particleFlush += particleSpeed * deltaTime;
        particleFlush = particleFlush % 1;

        q = Quaternion.identity;
        scale = new Vector3(0.002f, 0.002f, 0.002f);
        Vector3 offset = new Vector3(1, 0f, 0.002f);

        // render particles obstacles
        for (int ci = 0 + 1; ci < Mathf.Min(splineLength, particleRenderDepth + 1); ci++)
        {
            // pack the formular for the millionth time
            propBlock.SetVector("p0", getMorphedPosition(ci - 1));
            propBlock.SetVector("p1", getMorphedControl(ci - 1));
            propBlock.SetVector("p2", (2 * getMorphedPosition(ci) - getMorphedControl(ci)));
            propBlock.SetVector("p3", getMorphedPosition(ci));
            for (int pIndex = 0; pIndex < particles.Length; pIndex++)
            {
                pos = new Vector3(particles[pIndex].x, particles[pIndex].y, 0);
                // Example: z 0.9 with phase 0.3 gives 0.2, so the particle wraps back to the start
                // of the segment.
                offset.y = (particles[pIndex].z + particleFlush) % 1;
                propBlock.SetVector("zOffset", offset);
                propBlock.SetMatrix("modelMatrix", Matrix4x4.TRS(pos, q, scale));
                Graphics.DrawMesh(particle_mesh, Vector3.zero, Quaternion.identity, particle_material, 0, currentCam, 0, propBlock);
            }
         }
    }


    // Update is called once per frame
    void Update()
    {
        // The quality level is read again each frame so that a change in the menu takes effect
        // without a restart.
        setQuality();
        renderSpline(cam); // renders to main cam no matter what
        // A second camera triggers a full second render pass.
        if (secondCam != null)
        {
            renderSpline(secondCam); // renders to second cam in case of VR render
        }
    }
}
