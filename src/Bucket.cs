/*
 * Counts itself into the shared bucket total on wake and glows until CheckBucket scores it.
 * Scoring flags GameManager so the clown claps and the camera swings, and drops this bucket's name
 * from the camera's target list. After 1.2 seconds the bucket decrements the remaining count and
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bucket : MonoBehaviour
{
    public GameObject glow;
    public GameObject starParticles;
    private GameManager gameManagerScript;
    private bool bucketGlowing;
    private AudioClip bucketMadeSound;
    private AudioSource source;
    private PerfectCamera cam;

    void Awake()
    {
        gameManagerScript = GameObject.Find("Game Manager").GetComponent<GameManager>();
        // Each bucket adds one in Awake, so once every Awake has run, bucketsRemaining equals the
        // number of buckets in the scene.
        gameManagerScript.bucketsRemaining = gameManagerScript.bucketsRemaining + 1;

		source = GetComponent<AudioSource>();

		bucketMadeSound = Resources.Load<AudioClip>("Sounds/bucketmade");

        cam = GameObject.Find("Main Camera").GetComponent<PerfectCamera>();
    }

    void Start ()
    {
        bucketGlowing = true;
        glow.SetActive(true);
    }

    public IEnumerator CheckBucket()
    {
        // A repeat call after scoring exits here, so the bucket is counted, decremented and
        // destroyed only once.
        if (bucketGlowing == false)
        {
            yield break;
        }
        else
        {
            if (bucketGlowing == true)
            {
                starParticles.SetActive(true);
                gameManagerScript.bucketMade = true;
                gameManagerScript.playClapAnimation = true;
                gameManagerScript.totalBucketsMade = gameManagerScript.totalBucketsMade + 1;
                bucketGlowing = false;
                glow.SetActive(false);

				if (gameManagerScript.soundEffects == 0)
				{
                    source.pitch = Random.Range(0.85f, 1.1f);
					source.PlayOneShot(bucketMadeSound, 0.5f);
				}



                // Removing the matching entry shifts the next bucket to index 0, which is the
                // entry the camera turns toward.
                for (int x = 0; x < 10; x++)
                {
                    if (this.transform.name == cam.bucketPos[x].transform.name)
                    {
                        cam.bucketPos.RemoveAt(x);
                        break;
                    }
                }           
            }
            yield return new WaitForSeconds(1.2f);            
        }
        gameManagerScript.bucketsRemaining = gameManagerScript.bucketsRemaining - 1;
		Destroy(gameObject);
    }
}
