/*
 * Relays vision changes by message to every object tagged Enemy.
 */
using UnityEngine;

public class EnemyControl : MonoBehaviour
{
    GameObject[] enemys;

    // Use this for initialization
    void Start()
    {
        enemys = GameObject.FindGameObjectsWithTag("Enemy");
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void DecreaseEnemyVision()
    {
        // The enemy list is re-queried on each call so enemies spawned or destroyed since Start
        // are counted; DontRequireReceiver lets enemies without a vision handler be skipped
        // silently.
        enemys = GameObject.FindGameObjectsWithTag("Enemy");

        foreach (GameObject enemyScript in enemys)
        {
            enemyScript.SendMessage("DecreaseVision", SendMessageOptions.DontRequireReceiver);
        }
    }


    public void IncreasingEnemyVision()
    {
        enemys = GameObject.FindGameObjectsWithTag("Enemy");

        foreach (GameObject enemyScript in enemys)
        {
            enemyScript.SendMessage("IncreasingVision", SendMessageOptions.DontRequireReceiver);
        }
    }
}
