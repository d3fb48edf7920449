/*
 * A gold pickup that turns to a random orientation when created and starts flying at the object
 * named "Player" after one second. After three seconds it credits 5 gold through the
 * GameController on "UI", spawns the collect effect and destroys itself, whether or not it has
 * reached the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoldDrop : MonoBehaviour
{
    private GameObject _Player;
    private GameController _GameControllerScript;
    [SerializeField] private GameObject _CollectFX;
    [SerializeField] private AudioClip _CollectSFX;
    private AudioSource _AudioSource;

    private bool _MoveToPlayer;

    private void Awake() {
        _Player = GameObject.Find("Player");
        _AudioSource = GetComponent<AudioSource>();
        _GameControllerScript = GameObject.Find("UI").GetComponent<GameController>();
        transform.rotation = Quaternion.Euler(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360));
        StartCoroutine(WaitToMoveToPlayer());
        StartCoroutine(WaitForCollect());
    }

    private void FixedUpdate() {
        if (_MoveToPlayer) {
            MoveToPlayer();
        }
    }

    private void MoveToPlayer() {
        // Moves up to 2 units per physics step straight at the player's current position.
        transform.position = Vector3.MoveTowards(transform.position, _Player.transform.position, 2f);
    }

    private IEnumerator WaitToMoveToPlayer() {
        yield return new WaitForSeconds(1f);
        _MoveToPlayer = true;
    }
    private IEnumerator WaitForCollect() {
        yield return new WaitForSeconds(3f);
        // Sound is played at this spot on its own source, so it outlives this object.
        AudioSource.PlayClipAtPoint(_CollectSFX, this.transform.position);
        _GameControllerScript.CollectItemData("PlayerGold", 5);
        Instantiate(_CollectFX, this.transform.position, Quaternion.identity);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Returns the distance on the XZ plane only, ignoring height: from (0,5,0) to (3,0,4) it
    /// returns 5.
    /// </summary>
    private float FindDistance(Vector3 Position1, Vector3 Position2) {
        float Distance;
        float SquaredDistanceX = Mathf.Pow(Mathf.Abs(Position1.x - Position2.x), 2);
        float SquaredDistanceZ = Mathf.Pow(Mathf.Abs(Position1.z - Position2.z), 2);
        Distance = Mathf.Sqrt(SquaredDistanceX + SquaredDistanceZ);
        return Distance;
    }
}
