/*
 * Tracks player and enemy health for a battle scene and eases two fill-image bars toward the
 * current health ratio every physics step. When the player's health runs out it opens an end
 * panel. The damage methods subtract from health, then CheckDie re-tests both sides, so a hit that
 * takes health to zero or below triggers death handling at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameScene : MonoBehaviour
{
    [Header("Script")]
    [SerializeField] private Database Database;

    [Header("UI")]
    [SerializeField] private Image _PlayerHealthPointBar;
    [SerializeField] private Image _EnemyHealthPointBar;
    [SerializeField] private Button _FireButton;
    [SerializeField] private GameObject _PausePanel;
    [SerializeField] private GameObject _EndPanel1;
    [SerializeField] private GameObject _EndPanel2;

    private int _PlayerHealthPoint;
    private int _PlayerMaxHealthPoint;
    private int _EnemyHealthPoint;
    private int _EnemyMaxHealthPoint;
    private int _EnemyAmount;

    /// <summary>
    /// The maximums are copied from whatever the current health values hold at this moment. Nothing
    /// else in the class writes them, and both bars divide by them.
    /// </summary>
    private void Awake() {
        _PlayerMaxHealthPoint = _PlayerHealthPoint;
        _EnemyMaxHealthPoint = _EnemyHealthPoint;
    }

    private void FixedUpdate() {
        HealthPointBarSmoothUpdate();
    }

    /// <summary>
    /// Each bar closes 10% of the remaining gap per step: a fill of 1.0 aimed at 0.5 becomes 0.95,
    /// then 0.905, and stops changing only when the float values match exactly.
    /// </summary>
    private void HealthPointBarSmoothUpdate() {
        if (_PlayerHealthPointBar.fillAmount != _PlayerHealthPoint / (float)_PlayerMaxHealthPoint) {
            _PlayerHealthPointBar.fillAmount = Mathf.Lerp(_PlayerHealthPointBar.fillAmount, (_PlayerHealthPoint / (float)_PlayerMaxHealthPoint), 0.1f);
        }
        if (_EnemyHealthPointBar.fillAmount != _EnemyHealthPoint / (float)_EnemyMaxHealthPoint) {
            _EnemyHealthPointBar.fillAmount = Mathf.Lerp(_EnemyHealthPointBar.fillAmount, (_EnemyHealthPoint / (float)_EnemyMaxHealthPoint), 0.1f);
        }
    }

    /// <summary>
    /// Damage is subtracted only while health is above zero, and it can push health negative. With
    /// 10 health and 15 damage, health becomes -5 and CheckDie then calls Die("Player").
    /// </summary>
    public void PlayerDecreaseHealthPoint(int damage) {
        if (_PlayerHealthPoint > 0) {
            _PlayerHealthPoint -= damage;
        }  else  {
            Die("Player");
        }
        CheckDie();
    }
    public void EnemyDecreaseHealthPoint(int damage) {
        if (_EnemyHealthPoint > 0) {
            _EnemyHealthPoint -= damage;
        } else {
            Die("Enemy");
        }
        CheckDie();
    }

    private void CheckDie() {
        if (_PlayerHealthPoint <= 0) {
            Die("Player");
        }
        if (_EnemyHealthPoint <= 0) {
            Die("Enemy");
        }
    }
    /// <summary>
    /// A "Player" call fades in the first end panel through its Fade component. A hit that arrives
    /// with health already at zero reaches Die twice: once directly and once through CheckDie.
    /// </summary>
    private void Die(string who) {
        if (who == "Player") {
            _EndPanel1.GetComponent<Fade>().FadeMeUp();
        } else if (who == "Enemy") {

        }
    }
}
