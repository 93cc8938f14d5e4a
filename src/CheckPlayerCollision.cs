/*
 * Trigger zone that tells the object tagged EnemyControl to shrink enemy vision while the player
 * is inside and restore it when the player leaves.
 */
using UnityEngine;

public class CheckPlayerCollision : MonoBehaviour
{
    GameObject enemyControl;
    // Use this for initialization
    void Start()
    {
        enemyControl = GameObject.FindWithTag("EnemyControl");
    }


    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // RequireReceiver logs an error if that object has no matching method.
            enemyControl.SendMessage("DecreaseEnemyVision", SendMessageOptions.RequireReceiver);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            enemyControl.SendMessage("IncreasingEnemyVision", SendMessageOptions.RequireReceiver);
        }
    }


}
