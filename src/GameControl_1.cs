/*
 * Runs a level countdown clock shown as MM:SS in an immediate-mode GUI box, and freezes the game
 * with a full-screen failure image when it reaches 0:00. Update advances the clock from level time
 * and handles the restart key, while OnGUI only reads minutos and segundos to draw them. The two
 * methods also share a blink timer: OnGUI raises timeCont when a blink cycle ends and Update
 * restarts the cycle on the next frame.
 */
using UnityEngine;

public class GameControl_1 : MonoBehaviour
{
    /// <summary>
    /// With minutos at 3, Start turns these into 2:59, so the clock counts down from just under the
    /// configured minutes.
    /// </summary>
    private float segundos = 60;
    public float minutos = 3;

    public Texture2D wash_background;
    public Texture2D failed;
    int count;
    string nivel;

    public GUISkin mySkin;
    public GUISkin mySkin2;
    float time = 0;

    bool timeCont;
    public int tiempo_parpadeo = 10;

    void Start()
    {
        segundos -= 1;
        minutos -= 1;
    }
    
    void Update()
    {
        if (timeCont)
        {
            time = Time.realtimeSinceStartup;
            timeCont = false;
        }

        // count holds the whole seconds already ticked, so one second is removed each time level
        // time moves more than a second past it; e.g. at 5.2 s with count 4, segundos drops and
        // count becomes 5.
        if ((Time.timeSinceLevelLoad - count) > 1 && minutos >= 0)
        {
            segundos--;
            count++;

        }

        // A minute ends after its :00 second is shown, so 2:00 is followed by 1:59.
        if (segundos < 0 && minutos > 0)
        {
            segundos = 59;
            minutos--;

        }

        if (minutos == 0 && segundos == 0)
        {
            Time.timeScale = 0;

            if (Input.GetKeyDown("return"))
            {
                nivel = Application.loadedLevelName;
                Application.LoadLevel(nivel);
                // timeScale carries over a scene load, so it is reset here or the reloaded level
                // would start frozen.
                Time.timeScale = 1;
            }

        } 
    }

    void OnGUI()
    {
        GUI.enabled = false;

        if (Time.timeScale != 0)
        {
            Rect backRect = new Rect(360, Screen.height - 590, 80, 25);
            Rect labelRect = new Rect(370, Screen.height - 590, 53, 22);
            GUI.DrawTexture(backRect, wash_background);

            if (minutos >= 1)
            {
                GUI.skin = mySkin;
                if (segundos > 9)
                {
                    GUI.TextField(labelRect, "0" + minutos.ToString() + ":" + segundos.ToString(), 45);
                }
                else
                {
                    GUI.TextField(labelRect, "0" + minutos.ToString() + ":0" + segundos.ToString(), 45);
                }
            }
            else
            {
                GUI.skin = mySkin2;

                // In the final minute the label blinks on unscaled time: shown for 0.3 s, hidden
                // until 0.6 s, then shown again while timeCont asks Update to restart the cycle.
                if (time + 0.3 < Time.realtimeSinceStartup)
                {
                    if (time + 0.6 < Time.realtimeSinceStartup)
                    {
                        if (segundos > 9)
                        {
                            GUI.TextField(labelRect, "0" + minutos.ToString() + ":" + segundos.ToString(), 45);
                        }
                        else
                        {
                            GUI.TextField(labelRect, "0" + minutos.ToString() + ":0" + segundos.ToString(), 45);
                        }
                        timeCont = true;
                    }
                    
                }
                else
                {
                    if (segundos > 9)
                    {
                        GUI.TextField(labelRect, "0" + minutos.ToString() + ":" + segundos.ToString(), 45);
                    }
                    else
                    {
                        GUI.TextField(labelRect, "0" + minutos.ToString() + ":0" + segundos.ToString(), 45);
                    }
                }

            }
        }
   
        if (minutos == 0 && segundos == 0)
        {
           
           Rect backRect = new Rect(0, 0, 800, 600);
            GUI.DrawTexture(backRect, failed);
            
        }
    }
}
