/*
 * Marks a zone the player reaches in campaign mode. It removes itself in survival or wanted mode
 * and otherwise sets itself as the target of the object named "Player Compass". When the player
 * enters, a boss line spawns the boss once and plays a sound. A normal line ends the game, counted
 * as a win only if the player's health is above 0.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour
{
    [SerializeField] private AudioClip _BossComing;
    public bool _IsBossLine; 
    private bool _BossCalled;

    private void Awake()
    {
        //Destroy itself if SURVIVALMODE or WANTEDMODE => This area won't appear while these modes are playing
        if (GameController._SurvivalMode || GameController._WantedMode)
        {
            Destroy(gameObject);
        }
        else
        {
            //Set target to compass
            GameObject.Find("Player Compass").GetComponent<Compass>().SetTarget(this.transform);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // _BossCalled is set only by CallBoss, so on a normal line GameEndCall runs on every
        // player entry.
        if (other.gameObject.tag == "Player" && GameController._CampaignMode)
        {
            if (_IsBossLine && !_BossCalled)
            {
                CallBoss();                
            }
            else if(!_IsBossLine && !_BossCalled)
            {
                GameEndCall();
            }
        }
    }

    private void CallBoss()
    {
        _BossCalled = true;
        GameObject.Find("Enemy Manager").GetComponent<EnemyManager>().GenerateBoss();
        GetComponent<AudioSource>().PlayOneShot(_BossComing);
    }

    private void GameEndCall()
    {
        // Health of exactly 0 counts as a loss.
        if (GameObject.Find("Player").GetComponent<Player>()._HealthPoint > 0)
            GameObject.Find("UI").GetComponent<GameController>().GameEnd(true);
        else
            GameObject.Find("UI").GetComponent<GameController>().GameEnd(false);
    }
}
