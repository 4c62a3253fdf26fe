using UnityEngine;
using UnityEngine.Events;

/**
 * @brief A UnityEvent without parameters
 */
[System.Serializable]
public class ResponseEvent : UnityEvent { }
