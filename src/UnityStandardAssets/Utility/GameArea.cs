/*
 * Lets other code stop the AutoMoveAndRotate component on this object by disabling it.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class GameArea : MonoBehaviour
    {
        AutoMoveAndRotate _AutoMoveAndRotateScript;   
        
        void Awake()
        {
            // Requires AutoMoveAndRotate on the same object, otherwise CancelMoveAndRotate will
            // throw.
            _AutoMoveAndRotateScript = GetComponent<AutoMoveAndRotate>();
        }

        public void CancelMoveAndRotate()
        {
            _AutoMoveAndRotateScript.enabled = false;
        }
    }
}
