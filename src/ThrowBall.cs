/*
 * A ball rides in front of the camera until the player flicks it, and it turns that flick into an
 * impulse throw. Update reads mouse input and sets the flags ballIsTouched and heldDownToLong.
 * ThrowingBall launches the ball and takes one ball from GameManager. The first floor hit or
 * trigger entry runs CheckIfBallInBucket, which either has the Bucket check the ball and destroys
 * the ball, or resets the camera.
 */
using System.Collections;
using UnityEngine;

public class ThrowBall : MonoBehaviour
{
	public PerfectCamera cam;

	public Rigidbody rb;

	private GameManager gameManagerScript;

	private Vector3 touchPos;

	public float maxPower;

	public bool ballTossFinished;

	public bool isRolling;

	public bool heldDownToLong;

	public bool ballIsTouched;

	public bool ballInBucket;

	private GameObject bucketObj;

	private float speedMultiplier;

	private float sensitivity = 0.2f;

	private AudioClip throwingSound;

	private AudioClip hittingFloorSound;

	private AudioClip rollingFloorSound;

	private AudioSource source;

	private void Awake()
	{
		source = GetComponent<AudioSource>();
		throwingSound = Resources.Load<AudioClip>("Sounds/throw");
		hittingFloorSound = Resources.Load<AudioClip>("Sounds/hit");
		rollingFloorSound = Resources.Load<AudioClip>("Sounds/roll");
		rb.useGravity = false;
		cam = GameObject.Find("Main Camera").GetComponent<PerfectCamera>();
		gameManagerScript = GameObject.Find("Game Manager").GetComponent<GameManager>();
		// As a child of the camera, the ball follows the view until ThrowingBall detaches it.
		transform.parent = cam.transform;
		transform.localPosition = new Vector3(0f, -1.2f, 2f);
	}

	private void Start()
	{
		cam.ball = gameObject;
		gameManagerScript.gameStarted = true;
	}

	private void Update()
	{
		if (gameManagerScript.balls <= 0 && !isRolling)
		{
			Destroy(gameObject);
		}
		if (ballTossFinished && isRolling)
		{
			return;
		}
		if (!Input.GetMouseButton(0))
		{
			heldDownToLong = false;
		}
		if (isRolling)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0) && ballIsTouched)
		{
			touchPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
			// HoldTouchTimer marks a press held over one second as too long and clears
			// ballIsTouched, so that release throws nothing.
			StartCoroutine(HoldTouchTimer());
			heldDownToLong = false;
		}
		else if (Input.GetMouseButtonUp(0) && !heldDownToLong && ballIsTouched)
		{
			ThrowingBall();
		}
	}

	private void ThrowingBall()
	{
		isRolling = true;
		Vector3 releasePos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
		// Viewport units run from 0 to 1, so the swipe length does not depend on screen
		// resolution.
		float deltaY = releasePos.y - touchPos.y;
		float deltaX = releasePos.x - touchPos.x;
		// Example: a 0.5 sideways swipe with sensitivity 0.2 gives a 0.1 sideways impulse.
		float sideForce = deltaX * sensitivity;
		float power = deltaY;
		gameManagerScript.ballIsThrown = true;
		transform.parent = null;
		rb.useGravity = true;
		// Power is the absolute vertical swipe, clamped to the range 0.01 to maxPower. For
		// example, a downward swipe of 0.3 gives 0.3, and a 0.001 swipe gives 0.01.
		if (power < 0f)
		{
			power *= -1f;
		}
		if (power < 0.01f)
		{
			power = 0.01f;
		}
		if (power > maxPower)
		{
			power = maxPower;
		}
		// Equal shares along the camera's forward and up axes lift the ball as it goes forward.
		rb.AddForceAtPosition(cam.transform.forward * power + cam.transform.up * power, transform.forward * power, ForceMode.Impulse);
		rb.AddForce(sideForce, 0f, 0f, ForceMode.Impulse);
		rb.AddTorque(transform.forward * (power * 10f) * cam.transform.forward.x);
		gameManagerScript.balls--;
		// If nothing has ended the toss within 3 seconds, AutoSpawnBall resets the camera.
		StartCoroutine(AutoSpawnBall());
		if (gameManagerScript.soundEffects == 0)
		{
			source.pitch = Random.Range(0.75f, 1.25f);
			source.PlayOneShot(throwingSound, Random.Range(0.65f, 0.8f));
		}
	}

	private void OnMouseDown()
	{
		ballIsTouched = true;
	}

	private void OnCollisionEnter(Collision col)
	{
		// Sounds play only while soundEffects is 0, and relative speed 50 divides the hard-hit
		// sounds from the rolling sound.
		if (col.relativeVelocity.magnitude >= 50f && gameManagerScript.soundEffects == 0)
		{
			source.pitch = Random.Range(0.8f, 1.1f);
			if (col.transform.name.Contains("Bucket"))
			{
				source.PlayOneShot(hittingFloorSound, Random.Range(0.45f, 0.65f));
			}
			else
			{
				source.PlayOneShot(rollingFloorSound, Random.Range(0.2f, 0.3f));
			}
		}
		if (col.relativeVelocity.magnitude < 50f && gameManagerScript.soundEffects == 0)
		{
			source.pitch = Random.Range(0.8f, 1.1f);
			// Volume scales with speed. For example, a relative speed of 20 gives a volume of 0.1.
			float volume = col.relativeVelocity.magnitude / 200f;
			source.PlayOneShot(rollingFloorSound, volume);
		}
		if (col.transform.tag == "Floor" && !ballTossFinished)
		{
			StartCoroutine(CheckIfBallInBucket(0.75f));
		}
		if (col.transform.name.Contains("Ball"))
		{
			rb.AddForce(Vector3.up);
		}
	}

	private void OnTriggerEnter(Collider col)
	{
		// The last trigger entered is kept so CheckIfBallInBucket can find its Bucket parent.
		bucketObj = col.gameObject;
		if (col.transform.name == "Bucket Sensor")
		{
			ballInBucket = true;
		}
		if (!ballTossFinished)
		{
			StartCoroutine(CheckIfBallInBucket(0.65f));
		}
	}

	private void OnTriggerStay(Collider col)
	{
		if (col.transform.name == "Slow Down Sensor")
		{
			// Game time runs at 0.75 while the ball stays in this sensor, and OnTriggerExit
			// restores it.
			Time.timeScale = 0.75f;
		}
	}

	private void OnTriggerExit(Collider col)
	{
		if (col.transform.name == "Bucket Sensor")
		{
			ballInBucket = false;
		}
		if (col.transform.name == "Slow Down Sensor")
		{
			Time.timeScale = 1f;
		}
	}

	private IEnumerator CheckIfBallInBucket(float timer)
	{
		// Setting this flag first stops later hits from starting more checks and makes Update
		// ignore input while the ball rolls.
		ballTossFinished = true;
		yield return new WaitForSeconds(timer);
		if (ballInBucket)
		{
			StartCoroutine(bucketObj.GetComponentInParent<Bucket>().CheckBucket());
			StartCoroutine(DestroyBall());
			StartCoroutine(ResetCamera(1.25f));
		}
		else
		{
			StartCoroutine(ResetCamera(0f));
		}
	}

	private IEnumerator ResetCamera(float timer)
	{
		ballTossFinished = true;
		yield return new WaitForSeconds(timer);
		cam.BallReset();
	}

	private IEnumerator HoldTouchTimer()
	{
		yield return new WaitForSeconds(1f);
		heldDownToLong = true;
		ballIsTouched = false;
	}

	private IEnumerator DestroyBall()
	{
		MeshRenderer mesh = GetComponent<MeshRenderer>();
		// The ball is hidden at once and destroyed after 1.25 seconds, the same delay as its
		// camera reset.
		mesh.enabled = false;
		yield return new WaitForSeconds(1.25f);
		Destroy(gameObject);
	}

	private IEnumerator AutoSpawnBall()
	{
		yield return new WaitForSeconds(3f);
		if (!ballTossFinished && gameManagerScript.ballIsThrown)
		{
			Debug.Log("Reset Camera Triggered");
			cam.BallReset();
		}
	}
}
