/*
 * Empty MonoBehaviour that CodeRedemption adds to a temporary GameObject to host its coroutines.
 */
using UnityEngine;

public class CodeRedeemHelper : MonoBehaviour
{

}
