/*
 * Completes objective 0 and loads levelName once the player comes within radio of this object.
 */
using UnityEngine;

public class Change_Level_3 : MonoBehaviour
{
    public float radio;
    public string levelName = string.Empty;
    Transform centerObject;
    [HideInInspector]
    public float dist;
    [HideInInspector]
    public GameObject player;
    [HideInInspector]
    public Vector3 playerPos;
    [HideInInspector]
    public Vector3 centerObjectPos;
    public Panel_Objectivos objetivo = new Panel_Objectivos();

    void Awake()
    {
        player = GameObject.FindWithTag("Player");
    }

    void Start()
    {
        playerPos = player.transform.position;
        // The center is read once here, so moving this object afterwards does not move the trigger
        // point.
        centerObjectPos = this.gameObject.transform.position;

        dist = Vector3.Distance(centerObjectPos, playerPos);
    }

    void Update()
    {
        // dist above zero excludes a player standing exactly on the center; while in range dist is
        // no longer recomputed.
        if (dist <= radio && dist > 0)
        {
            GetLLego();
        }
        else
        {
            playerPos = player.transform.position;
            dist = Vector3.Distance(centerObjectPos, playerPos);
        }
    }

    void GetLLego()
    {
        objetivo.ObjetivoCumplido(0);
        Load();
    }

    void Load()
    {
        Application.LoadLevel(levelName); 
    }
}
