/*
 * A pickup that, on touching an object named exactly "Player", spawns a collect effect, gives the
 * player a power-up and destroys itself. PowerupData is a serializable record of a power-up's
 * display and shop values.
 */
using UnityEngine;

public class PowerUpCrate : MonoBehaviour {
    [SerializeField] private GameObject _CollectFX;

    /// <summary>
    /// Both solid collisions and trigger overlaps count, so the crate works with either collider
    /// setup.
    /// </summary>
    private void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.name == "Player") {
            OnCollect(collision.gameObject);
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.name == "Player") {
            OnCollect(other.gameObject);
        }
    }

    private void OnCollect(GameObject player) {
        Instantiate(_CollectFX, transform.position, Quaternion.identity);
        player.gameObject.GetComponent<Player>().GetPowerUp();

        Destroy(gameObject);
    }
}
[System.Serializable]
public class PowerupData {
    public Sprite _PowerupSign;
    public string _PowerupName;

    public string _PowerupDescription;

    // Public data
    public int _PowerupDuration;
    public int _PowerupCooldown;
    public int _PowerupDurability;
    public int _PowerupPrice;

    public int _LevelToUnlock;
}
