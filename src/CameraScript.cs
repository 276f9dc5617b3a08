/*
 * Drives the player camera. LateUpdate follows the player at the offset recorded in Start and adds
 * a small roll that sways with movement, runs faster at low Sanity, and eases back to zero at
 * rest. When the game is over it swings round to face Baldi instead. FixedUpdate moves the player
 * object directly from the Horizontal and Vertical axes and plays a timed turn to 180 degrees and
 * back. Start also builds a disabled point light and two player-attached particle systems, and it
 * records every AudioSource's pitch. Trigger callbacks track whether mbObject is being touched.
 */
using System.Collections;
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public GameObject player;
    public PlayerScript ps;
    public Transform baldi;
    public float initVelocity;
    public float velocity;
    public float gravity;
    /// <summary>
    /// Only read in the code shown, so it keeps its default of 0 and adds no yaw.
    /// </summary>
    private int lookBehind;
    private Vector3 offset;
    public float jumpHeight;
    private Vector3 jumpHeightV3;
    public float ViewLevel;
    public float NoJump;

    private Camera mainCamera;
    private GameObject brightLightObject;
    private AudioSource[] audioSources;
    private float[] originalPitches;
    private Color originalColor;
    public GameObject mbObject;
    private bool isTouchingMB = false;
    private Vector3 originalCameraRotation;
    private float rotationTimeElapsed = 0f;
    private bool rotatingTo180 = false;

    private ParticleSystem particleTrail;
    private ParticleSystem yellowParticleTrail;
    private bool isEmittingParticles = false;
    private bool isEmittingYellowParticles = false;
    /// <summary>
    /// Emitted particles live 10800 seconds.
    /// </summary>
    private const float PARTICLE_LIFETIME = 10800f;

    public float initialYawOffset;

    private float pitchDecreaseRate = 0.1f;
    private float minPitch = 0.5f;
    private float tiltAngle = 10f;
    private float tiltSpeed = 5f;
    private float runMultiplier = 2f;
    private Color targetColor = new Color(0.2f, 0.2f, 0.5f, 1f);
    private float rotationDuration = 0.5f;
    public Vector3 initialRotation = Vector3.zero;

    private float currentTiltZ = 0f;
    /// <summary>
    /// Peak roll in degrees before the 0.75 factor applied in LateUpdate.
    /// </summary>
    private float maxTiltAngle = 1f;
    private float swaySpeedBase = 6f;
    private float swaySpeedRunMultiplier = 2f;

    private bool isFirstFrame = true;
    private int frameCounter = 0;
    private bool isFirstFewFrames = true;

    void Awake()
    {
        transform.localRotation = Quaternion.Euler(0, initialYawOffset, 0);
        Debug.Log($"Player Awake Rotation: {transform.localEulerAngles}");
    }

    void Start()
    {
        // This replaces the Awake rotation. The offset is taken before the rotation is set again
        // below, so it is a pure position difference.
        transform.rotation = Quaternion.identity;
        offset = transform.position - player.transform.position;
        gravity = 20f;
        initVelocity = 10f;
        mainCamera = Camera.main;
        originalColor = mainCamera.backgroundColor;
        originalCameraRotation = transform.rotation.eulerAngles;

        brightLightObject = new GameObject("BrightPointLight");
        Light lightComponent = brightLightObject.AddComponent<Light>();
        lightComponent.type = LightType.Point;
        lightComponent.intensity = 10f;
        lightComponent.range = 10f;
        brightLightObject.SetActive(false);

        // Only sources that exist when Start runs are recorded, with originalPitches kept in the
        // same index order.
        audioSources = FindObjectsOfType<AudioSource>();
        originalPitches = new float[audioSources.Length];
        for (int i = 0; i < audioSources.Length; i++)
        {
            originalPitches[i] = audioSources[i].pitch;
        }

        CreateParticleTrail();
        CreateYellowParticleTrail();

        Quaternion baseRotation = player.transform.rotation;
        // With lookBehind at 0 this equals the player's rotation.
        Quaternion lookBehindRotation = baseRotation * Quaternion.Euler(0, lookBehind, 0);

        transform.rotation = lookBehindRotation;

        Debug.Log($"Camera Start Rotation: {transform.rotation.eulerAngles}");
        Debug.Log($"Player Start Rotation (at Camera Start): {player.transform.rotation.eulerAngles}");
        Debug.Log($"Look Behind Angle: {lookBehind}");
    }

    void Update()
    {
        // The 90 degree yaw set here is overwritten in the same frame's LateUpdate once
        // isFirstFrame is false and NumberPad is 0, so it holds only on the first frame or while
        // NumberPad is nonzero.
        if (Time.time < 0.5f)
        {
            float yaw = GetInitialYaw();
            transform.eulerAngles = new Vector3(0, yaw, 0);
            Debug.Log($"Player Early Update Rotation: {transform.eulerAngles}");
        }
    }

    private float GetInitialYaw()
    {
        return 90;
    }

    void LateUpdate()
    {
        if (frameCounter < 5)
        {
            Debug.Log($"Frame: {frameCounter}, Player Rotation: {player.transform.rotation.eulerAngles}, Camera Rotation: {transform.rotation.eulerAngles}");
        }
        frameCounter++;

        float horizontalInput = Input.GetAxis("Strafe");
        float verticalInput = Input.GetAxis("Forward");
        bool isRunning = Input.GetKey(KeyCode.LeftShift);

        bool isMoving = horizontalInput != 0f || verticalInput != 0f;

        float targetTilt = 0f;
        float currentSwaySpeed = swaySpeedBase;

        // These two blocks change only the sway speed; the targetTilt they set is always replaced
        // in the moving or idle branch below. At Sanity under 5 both apply: 6 × 2 × 16 = 192, and
        // running while moving doubles that to 384.
        if (ps.Sanity < 10)
        {
            currentSwaySpeed *= swaySpeedRunMultiplier;
            targetTilt = Mathf.LerpAngle(currentTiltZ, 0f, Time.deltaTime * 5f);
        }
        if (ps.Sanity < 5)
        {
            currentSwaySpeed *= swaySpeedRunMultiplier * 8f;
            targetTilt = Mathf.LerpAngle(currentTiltZ, 0f, Time.deltaTime * 5f);
        }

        if (isMoving)
        {
            if (isRunning)
            {
                currentSwaySpeed *= swaySpeedRunMultiplier;
            }
            // With maxTiltAngle 1 the roll swings between -0.75 and 0.75 degrees.
            targetTilt = Mathf.Sin(Time.time * currentSwaySpeed) * maxTiltAngle * 0.75f;
        }
        else
        {
            // Moves the roll a fraction deltaTime × 5 of the way to zero each frame, so at 60 fps
            // about 8% of the remaining angle goes per frame.
            targetTilt = Mathf.LerpAngle(currentTiltZ, 0f, Time.deltaTime * 5f);
        }

        currentTiltZ = targetTilt;

        if (ps.gameOver)
        {
            // Places the camera 3 units in front of Baldi and 5 up, then looks at a point 5 above
            // Baldi's origin. Roll is cleared afterwards so the game-over view stays level.
            transform.position = baldi.transform.position + baldi.transform.forward * 3.0f + new Vector3(0f, 5f, 0f);
            transform.LookAt(new Vector3(baldi.position.x, baldi.position.y + 5f, baldi.position.z));

            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 0f);
        }
        else
        {
            transform.position = player.transform.position + offset + jumpHeightV3;
            if (!isFirstFrame && ps.NumberPad == 0f)
            {
                // Skipped on the first frame and while NumberPad is nonzero, which leaves the
                // rotation set elsewhere.
                transform.rotation = player.transform.rotation * Quaternion.Euler(0, lookBehind, (currentTiltZ));
            }
        }

        if (isFirstFrame)
        {
            isFirstFrame = false;
        }

        if (frameCounter >= 5)
        {
            isFirstFewFrames = false;
        }
    }

    private void FixedUpdate()
    {
        // These axes differ from the Strafe and Forward axes read in LateUpdate, so the sway can
        // react to input that does not move the player here, and the reverse.
        float horizontalInput = Input.GetAxis("Horizontal");
        float verticalInput = Input.GetAxis("Vertical");
        bool isMoving = (horizontalInput != 0f) || (verticalInput != 0f);

        Vector3 movement = new Vector3(horizontalInput, 0f, verticalInput);
        float speed = Input.GetKey(KeyCode.LeftShift) ? 10f : 5f;

        // Moves in world space, ignoring the player's facing: 5 units per second, or 10 with Left
        // Shift.
        player.transform.Translate(movement * speed * Time.deltaTime, Space.World);

        if (rotatingTo180)
        {
            rotationTimeElapsed += Time.deltaTime;
            // Two phases of rotationDuration each. At 0.25 s the camera is halfway to yaw 180, at
            // 0.75 s halfway back, and from 1.0 s it snaps to the stored rotation and the turn
            // ends.
            if (rotationTimeElapsed < rotationDuration)
            {
                transform.rotation = Quaternion.Slerp(Quaternion.Euler(originalCameraRotation), Quaternion.Euler(0, 180, 0), rotationTimeElapsed / rotationDuration);
            }
            else if (rotationTimeElapsed >= rotationDuration && rotationTimeElapsed < rotationDuration * 2)
            {
                transform.rotation = Quaternion.Slerp(Quaternion.Euler(0, 180, 0), Quaternion.Euler(originalCameraRotation), (rotationTimeElapsed - rotationDuration) / rotationDuration);
            }
            else
            {
                transform.rotation = Quaternion.Euler(originalCameraRotation);
                rotatingTo180 = false;
            }
        }
    }

    /// <summary>
    /// Loops only while isEmittingParticles is true, emitting one red particle every 0.1 s; the
    /// flag starts false.
    /// </summary>
    private IEnumerator EmitParticles()
    {
        while (isEmittingParticles)
        {
            EmitSingleParticle(Color.red);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator EmitYellowParticles()
    {
        while (isEmittingYellowParticles)
        {
            EmitSingleParticle(Color.yellow);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void EmitSingleParticle(Color color)
    {
        var emitParams = new ParticleSystem.EmitParams
        {
            position = player.transform.position,
            startColor = color,
            startSize = 5f,
            startLifetime = PARTICLE_LIFETIME
        };

        // Any color other than exact red goes to the yellow system.
        if (color == Color.red)
        {
            particleTrail.Emit(emitParams, 1);
        }
        else
        {
            yellowParticleTrail.Emit(emitParams, 1);
        }
    }

    private void CreateParticleTrail()
    {
        GameObject particleObject = new GameObject("RedParticleTrail");
        particleObject.transform.SetParent(player.transform);
        particleObject.transform.localPosition = Vector3.zero;

        particleTrail = particleObject.AddComponent<ParticleSystem>();

        var main = particleTrail.main;
        main.loop = true;
        main.startColor = Color.red;
        main.startSize = 10f;
        main.startLifetime = PARTICLE_LIFETIME;
        // World simulation keeps emitted particles where they were spawned as the parent player
        // moves. Speed 0 and an emission rate of 0 mean particles appear only through explicit
        // Emit calls and never drift.
        main.simulationSpace = ParticleSystemSimulationSpace.World;
        main.startSpeed = 0f;

        var emission = particleTrail.emission;
        emission.rateOverTime = 0f;
        emission.enabled = true;

        var shape = particleTrail.shape;
        shape.shapeType = ParticleSystemShapeType.Sphere;
        shape.radius = 0.1f;

        // Sprites/Default must be included in the build, or Shader.Find returns nothing for this
        // material.
        particleTrail.GetComponent<ParticleSystemRenderer>().material = new Material(Shader.Find("Sprites/Default"));

        InvokeRepeating("EmitParticles", 0f, 0.1f);
    }

    private void CreateYellowParticleTrail()
    {
        GameObject particleObject = new GameObject("YellowParticleTrail");
        particleObject.transform.SetParent(player.transform);
        particleObject.transform.localPosition = Vector3.zero;

        yellowParticleTrail = particleObject.AddComponent<ParticleSystem>();

        var main = yellowParticleTrail.main;
        main.loop = true;
        main.startColor = Color.yellow;
        main.startSize = 10f;
        main.startLifetime = PARTICLE_LIFETIME;
        main.simulationSpace = ParticleSystemSimulationSpace.World;
        main.startSpeed = 0f;

        var emission = yellowParticleTrail.emission;
        emission.rateOverTime = 0f;
        emission.enabled = true;

        var shape = yellowParticleTrail.shape;
        shape.shapeType = ParticleSystemShapeType.Sphere;
        shape.radius = 0.1f;

        yellowParticleTrail.GetComponent<ParticleSystemRenderer>().material = new Material(Shader.Find("Sprites/Default"));

        InvokeRepeating("EmitYellowParticles", 0f, 0.1f);
    }

    void OnTriggerEnter(Collider other)
    {
        // Matched by reference, so only the assigned mbObject changes the flag.
        if (other.gameObject == mbObject)
        {
            isTouchingMB = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject == mbObject)
        {
            isTouchingMB = false;
        }
    }
}
