/*
 * Destroys its GameObject a set time after Start; an object tagged EnemyBullet adds 50 to the
 * GameController score just before it is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoDestory : MonoBehaviour {

    [SerializeField]
    float _TimeToDestroy = 2.0f;

    void Start () {
        StartCoroutine(WaitForDestroy());
    }

    IEnumerator WaitForDestroy()
    {
        yield return new WaitForSeconds(_TimeToDestroy);
        if (this.gameObject.tag == "EnemyBullet")
        {
            GameObject.Find("UI").GetComponent<GameController>()._Score += 50;
        }
        Destroy(this.gameObject);
    }
}
