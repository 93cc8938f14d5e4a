/*
 * Tracks a stamina value that drains while the input controller reports running and refills while
 * standing (faster) or walking. Reaching zero sets rest, and during rest only recovery happens
 * until energy exceeds 25. The rest flag is passed to the controller's ReadyToRun on every
 * unpaused frame.
 */
using UnityEngine;


public class EnergyController : MonoBehaviour
{
    enum State { stand, walk, run };
	
	public float  maxEnergy= 100.0f;
	public float  fatigueSpeed= 7.0f;
	public float  recoverSpeed= 3.0f;
	public float  recoverSpeedStand= 6.0f;
	[HideInInspector]
	public bool rest = false;
	public float energy;
	
	private FPSInputController inputController;

    /// <summary>
    /// Fraction of the maximum, e.g. 50 of 100 gives 0.5.
    /// </summary>
    public float normalizedEnergy
    {
        get { return energy / maxEnergy; }
    }


    void Awake()
    {
        energy = maxEnergy;
        inputController =gameObject.GetComponent<FPSInputController>();
    }

    void Update()
    {
		//if timescale is 0 (options menu is opened) dont update
		if(Time.deltaTime == 0 || Time.timeScale == 0)
		{
			return;
		}
        if (!rest)
        {
            // Energy is clamped at 0, so rest is set on the frame after running has emptied it.
            if (energy > 0.0f)
            {
                if (inputController.myState == FPSInputController.State.run)
                {
                    energy -= Time.deltaTime * fatigueSpeed;
					energy = Mathf.Clamp(energy,0.0f,maxEnergy);
                }else if (inputController.myState == FPSInputController.State.stand)
                {
                    energy += Time.deltaTime * recoverSpeedStand;
					energy = Mathf.Clamp(energy,0.0f,maxEnergy);
                }else
                {
                    energy += Time.deltaTime * recoverSpeed;
					energy = Mathf.Clamp(energy,0.0f,maxEnergy);
                }
            }else
            {
                rest = true;
            }
        }else
        {
            if (inputController.myState == FPSInputController.State.stand)
            {
                energy += Time.deltaTime * recoverSpeedStand;
                energy = Mathf.Clamp(energy, 0.0f, maxEnergy);
            }else
            {
                energy += Time.deltaTime * recoverSpeed;
                energy = Mathf.Clamp(energy, 0.0f, maxEnergy);
            }
            // Leaving rest needs energy above 25, so after exhaustion, standing at the default 6
            // per second takes a little over 4 seconds.
            if (energy>25.0f  )
            {
                rest = false;
            }
        }
		inputController.ReadyToRun(rest);
    }
}
