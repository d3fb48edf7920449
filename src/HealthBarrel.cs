/*
 * A health pickup that reacts to contact with the object named "Player". It passes its pack type
 * to the Player component and reports quest type 7 with a count of 1 to QuestEvent on "Campaign".
 * It then spawns a restore effect, shrinks away and is destroyed one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealthBarrel : MonoBehaviour
{
    [SerializeField] private GameObject _HPRestoreFX;
    [SerializeField] private int _PackType;

    private GameObject _Player;
    private Vector3 _Target;
    private bool _Collected;

    private void Awake() {
        _Player = GameObject.Find("Player");
    }

    private void FixedUpdate() {
        if (_Collected) {
            ScaleConstroller();
        }
    }

    private void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.name == "Player") {
            OnCollect();
        }
    }
    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.name == "Player") {
            OnCollect();
        }
    }

    private void OnCollect(){
        _Collected = true;
        GenerateEffect();
        // Disabling the collider here stops the collision and trigger callbacks from collecting
        // the same barrel a second time.
        GetComponent<Collider>().enabled = false;
        _Player.GetComponent<Player>().TakeHealthBarrel(_PackType);

        GameObject.Find("Campaign").GetComponent<QuestEvent>().CheckQuestType(7, 1);

        StartCoroutine(WaitToDestroy());
    }

    private void GenerateEffect() {
        Instantiate(_HPRestoreFX, transform.position, Quaternion.identity);
    }

    private IEnumerator WaitToDestroy() {
        GetComponent<Collider>().enabled = false;
        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }

    private void ScaleConstroller() {
        // Halves the scale each physics step, from 1 to 0.5 to 0.25, so the barrel is nearly
        // invisible well before it is destroyed.
        transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0f, 0f, 0f), 0.5f);
    }

    private float FindDistance(Vector3 Position1, Vector3 Position2) {
        float Distance;
        float SquaredDistanceX = Mathf.Pow(Mathf.Abs(Position1.x - Position2.x), 2);
        float SquaredDistanceZ = Mathf.Pow(Mathf.Abs(Position1.z - Position2.z), 2);
        Distance = Mathf.Sqrt(SquaredDistanceX + SquaredDistanceZ);
        return Distance;
    }
}
