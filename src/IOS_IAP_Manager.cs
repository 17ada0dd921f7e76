/*
 * Empty MonoBehaviour type that declares no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class IOS_IAP_Manager : MonoBehaviour
{
}
