/*
 * On Awake, moves this object under a scene object found by name, or under the one named Canvas
 * when no name is set. Its local position, rotation and scale are kept.
 */
using UnityEngine;

public class MoveToCanvas : MonoBehaviour
{
    [SerializeField] private string _TargetName;
    void Awake()
    {
        MoveToUICanvas(this.gameObject);
    }

    private void MoveToUICanvas(GameObject gameObject)
    {
        if (_TargetName == string.Empty || _TargetName == null)
        {
            gameObject.gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
        }
        else
        {
            gameObject.gameObject.transform.SetParent(GameObject.Find(_TargetName).transform, false);
        }
    }
}
