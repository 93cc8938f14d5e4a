/*
 * Guards a boundary around this object: OnGUI flashes an alert banner while the player is past a z
 * threshold, and entering this object's trigger fails the mission. The trigger sets failed and
 * paused and freezes time; OnGUI then draws the failure image and Update reloads the current level
 * when Return is pressed. Update caches the player and center positions each frame for OnGUI to
 * compare, searching for the Player tag until one exists.
 */
using UnityEngine;

public class MensajeAviso : MonoBehaviour
{
    public GameObject player;
    public Texture2D menssage_Alert;
    [HideInInspector]
    public string nivel = string.Empty;
    public float radio;
    /// <summary>
    /// Chooses the side of the threshold: true warns once the player's z exceeds center z minus
    /// radio, false once it falls below center z plus radio; e.g. center 100, radio 20, true warns
    /// above z 80.
    /// </summary>
    public bool aumenta;
    public Transform centerObject;
    [HideInInspector]
    public Vector3 playerPos;
    [HideInInspector]
    public Vector3 centerObjectPos;
    public Texture2D mision_Failed1;
    public Texture2D mision_Failed2;
    public Texture2D mision_Failed3;
    private bool oneTime = true;

    [HideInInspector]
    public bool paused;
    Event e;
    bool failed;
    [HideInInspector]
    public float time;
    [HideInInspector]
    public bool timeCont;

    void Start()
    {
        player = GameObject.FindWithTag("Player");
        // The center always ends up being this object, replacing whatever was assigned in the
        // inspector.
        centerObject = gameObject.transform;
    }

    void Update()
    {
        if (player == null)
        {
            player = GameObject.FindWithTag("Player");
        }
        else
        {
            playerPos = player.transform.position;
            centerObjectPos = centerObject.position;

            if (paused)
            {
                if (Input.GetKeyDown("return"))
                {
                    nivel = Application.loadedLevelName;
                    Application.LoadLevel(nivel);
                    Time.timeScale = 1;
                }
            }
        }
    }

    void OnGUI()
    {
        if (player != null)
        {
            if (Time.timeScale != 0)
            {
                if (timeCont)
                {
                    time = Time.realtimeSinceStartup;
                    timeCont = false;
                }

                if (aumenta)
                {
                    if (!failed)
                    {
                        if (playerPos.z > (centerObjectPos.z - radio))
                        {
                            // The banner blinks on unscaled time: drawn for 0.7 s after time,
                            // hidden until 1.4 s, then timeCont makes the next OnGUI call restart
                            // the cycle.
                            if (time + 0.7 >= Time.realtimeSinceStartup)
                            {
                                Rect backRect = new Rect(0, 40, 800, 49);
                                GUI.DrawTexture(backRect, menssage_Alert);
                            }
                            else
                            {
                                if (time + 1.4 < Time.realtimeSinceStartup)
                                {
                                    timeCont = true;
                                }

                            }
                        }
                    }

                }
                else
                {
                    if (!failed)
                    {
                        if (playerPos.z < (centerObjectPos.z + radio))
                        {
                            if (time + 0.7 >= Time.realtimeSinceStartup)
                            {

                                Rect backRect = new Rect(0, 40, 800, 49);
                                GUI.DrawTexture(backRect, menssage_Alert);
                            }
                            else
                            {
                                if (time + 1.4 < Time.realtimeSinceStartup)
                                {
                                    timeCont = true;
                                }

                            }
                        }
                    }

                }
            }


            // Drawn outside the timeScale check so the failure image stays visible while the game
            // is frozen.
            if (failed)
            {
                Rect backRect = new Rect(0, 0, 800, 600);
                GUI.DrawTexture(backRect, mision_Failed1);
            }

        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // oneTime keeps a later entry from re-triggering the failure.
        if (((other.tag == "Player")) && (oneTime))
        {
            Time.timeScale = 0;
            failed = true;
            oneTime = false;
            paused = true;

        }
    }

}
