/*
 * Serializable holder pairing a waypoint transform with its two control-point transforms.
 */
using UnityEngine;

namespace SWS
{
    [System.Serializable]
    public class BezierPoint
    {
        public Transform wp;            //waypoint position
        public Transform[] cp = new Transform[2];  //controlpoints positions
    }
}
