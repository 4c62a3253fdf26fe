/*
 * Cubic Bezier curve from StartPoint to EndPoint, shaped by two control points. GetPoint evaluates
 * the Bernstein form, which gives StartPoint at 0 and EndPoint at 1.
 */
using UnityEngine;

namespace SoldeNix
{
    /// <summary> Bezier line component. </summary>
    public class Bezier : MonoBehaviour
    {
        public Vector3 StartPoint;
        public Vector3 StartControl;
        public Vector3 EndPoint;
        public Vector3 EndControl;

        public Vector3 GetPoint(float normalizedPosition)
        {
            float oneMinusNormalized = 1 - normalizedPosition;

            // The four weights sum to 1. At 0.5, each end point weighs 0.125 and each control
            // point weighs 0.375.
            return oneMinusNormalized * oneMinusNormalized * oneMinusNormalized * StartPoint
                 + 3 * oneMinusNormalized * oneMinusNormalized * normalizedPosition * StartControl
                 + 3 * oneMinusNormalized * normalizedPosition * normalizedPosition * EndControl
                 + normalizedPosition * normalizedPosition * normalizedPosition * EndPoint;
        }
    }
}
