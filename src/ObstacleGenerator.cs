/*
 * Spawns pickups and hazards around the player during a match, using four coroutines that Awake
 * starts together. Bomb crates and health barrels appear far ahead of the player, and so do cannon
 * powerup crates. Sharks appear closer. Bomb crates need stage 5 and sharks need stage 10. Each
 * coroutine stops spawning while the player's _PlayerDie is set, and stops at
 * GameController._GameEnd. Delays use int Random.Range, which excludes its maximum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObstacleGenerator : MonoBehaviour
{

    [SerializeField] private GameObject _BombCrate, _CannonPowerupCrate, _SharkSpawn, _HealthBarrelSizeS, _HealthBarrelSizeM, _HealthBarrelSizeL;
    private WaitForSeconds _BombGenerateDelay, _PowerupGenerateDelay, _HealthBarrelGenerateDelay, _SharkSpawnGenerateDelay, _WaitForReposition;
    private int _PlayingStage;
    /// <summary>
    /// All four coroutines share this field. Each writes it and instantiates before yielding, so no
    /// coroutine overwrites another's position while it is being used.
    /// </summary>
    private Vector3 _GeneratePosition;
    private GameObject _Player;
    private int _HealthBarrelType;
    void Awake()
    {
        // The stage only changes shark delays here; the spawn checks read it again themselves.
        _PlayingStage = PlayerPrefs.GetInt("PlayingStage");
        _Player = GameObject.Find("Player");
        // These first delays only hold each coroutine back at the start; the coroutines then
        // replace them with random delays.
        _BombGenerateDelay = new WaitForSeconds(30f);
        _PowerupGenerateDelay = new WaitForSeconds(30f);
        _SharkSpawnGenerateDelay = new WaitForSeconds(30f);
        _WaitForReposition = new WaitForSeconds(5f);
        StartCoroutine(StartRandomBombCrate());
        StartCoroutine(StartRandomPowerupCrate());
        StartCoroutine(StartRandomHealthBarrel());
        StartCoroutine(StartRandomSharkSpawn());

    }

    IEnumerator StartRandomBombCrate()
    {
        // Below stage 5 the coroutine ends at once without spawning.
        if (PlayerPrefs.GetInt("PlayingStage") >= 5)
        {
            yield return _BombGenerateDelay;
            // Four rounds of up to four crates, 3 or 4 seconds apart, then a 5 to 14 second pause.
            // If the player is dead when a round starts, that round is skipped without waiting, so
            // the remaining rounds pass at once.
            for (int i = 1; i < 5; i++)
            {
                if (!_Player.GetComponent<Player>()._PlayerDie)
                {
                    for (int j = 1; j < 5; j++)
                    {
                        if (GameController._GameEnd)
                        {
                            // Breaks only the inner loop; the round's pause still follows.
                            break;
                        }
                        _BombGenerateDelay = new WaitForSeconds(UnityEngine.Random.Range(3, 5));
                        // Up to 200 units to either side, 300 to 399 units ahead in z, at height
                        // 0.
                        _GeneratePosition = new Vector3(_Player.transform.position.x + UnityEngine.Random.Range(-200, 200), 0, _Player.transform.position.z + UnityEngine.Random.Range(300, 400));
                        Instantiate(_BombCrate, _GeneratePosition, Quaternion.identity);
                        yield return _BombGenerateDelay;

                    }
                    _BombGenerateDelay = new WaitForSeconds(UnityEngine.Random.Range(5, 15));
                    yield return _BombGenerateDelay;
                }
            }
        }
    }

    IEnumerator StartRandomPowerupCrate()
    {
        yield return _PowerupGenerateDelay;
        // Same pattern as bombs: four rounds of up to four crates, 20 to 29 seconds apart, then 15
        // to 19 seconds between rounds.
        for (int i = 1; i < 5; i++)
        {
            if (!_Player.GetComponent<Player>()._PlayerDie)
            {
                for (int j = 1; j < 5; j++)
                {
                    if (GameController._GameEnd)
                    {
                        break;
                    }
                    _GeneratePosition = new Vector3(_Player.transform.position.x + UnityEngine.Random.Range(-200, 200), 0, _Player.transform.position.z + UnityEngine.Random.Range(300, 400));
                    Instantiate(_CannonPowerupCrate, _GeneratePosition, Quaternion.identity);
                    _PowerupGenerateDelay = new WaitForSeconds(UnityEngine.Random.Range(20, 30));
                    yield return _PowerupGenerateDelay;
                }
                _PowerupGenerateDelay = new WaitForSeconds(UnityEngine.Random.Range(15, 20));
                yield return _PowerupGenerateDelay;
            }
        }
    }

    IEnumerator StartRandomSharkSpawn()
    {
        if (PlayerPrefs.GetInt("PlayingStage") >= 10)
        {
            yield return _SharkSpawnGenerateDelay;
            // Up to 99 sharks. Here game end breaks the only loop, so the coroutine ends.
            for (int i = 1; i < 100; i++)
            {
                if (!_Player.GetComponent<Player>()._PlayerDie)
                {
                    if (GameController._GameEnd)
                    {
                        break;
                    }
                    _GeneratePosition = new Vector3(_Player.transform.position.x + UnityEngine.Random.Range(-30, 30), 0, _Player.transform.position.z + UnityEngine.Random.Range(75, 120));
                    GameObject sharkSpawnTemp = Instantiate(_SharkSpawn, _GeneratePosition, Quaternion.identity);
                    // Higher stages shorten the gap: stage 12 gives 18 to 37 seconds.
                    _SharkSpawnGenerateDelay = new WaitForSeconds(UnityEngine.Random.Range((30 - _PlayingStage), (50 - _PlayingStage)));
                    yield return _SharkSpawnGenerateDelay;
                }
            }
        }
    }

    IEnumerator StartRandomHealthBarrel()
    {
        // Drawn once at 25 to 39 seconds and reused for every wait below, both between barrels and
        // after each round.
        _HealthBarrelGenerateDelay = new WaitForSeconds(UnityEngine.Random.Range(25, 40));
        yield return _HealthBarrelGenerateDelay;
        for (int i = 1; i < 100; i++)
        {
            if (!_Player.GetComponent<Player>()._PlayerDie)
            {
                for (int j = 1; j < 5; j++)
                {
                    if (GameController._GameEnd)
                    {
                        break;
                    }
                    // Values run 1 to 99: 80 values give size S, 10 give M and 9 give L.
                    _HealthBarrelType = UnityEngine.Random.Range(1, 100);
                    _GeneratePosition = new Vector3(_Player.transform.position.x + UnityEngine.Random.Range(-200, 200), 0, _Player.transform.position.z + UnityEngine.Random.Range(300, 400));
                    if (_HealthBarrelType <= 80)
                    {
                        Instantiate(_HealthBarrelSizeS, _GeneratePosition, Quaternion.identity);
                    }
                    else if (_HealthBarrelType > 80 && _HealthBarrelType <= 90)
                    {

                        Instantiate(_HealthBarrelSizeM, _GeneratePosition, Quaternion.identity);
                    }
                    else if (_HealthBarrelType > 90)
                    {
                        Instantiate(_HealthBarrelSizeL, _GeneratePosition, Quaternion.identity);
                    }
                    yield return _HealthBarrelGenerateDelay;
                }
                yield return _HealthBarrelGenerateDelay;
            }
        }
    }


}
