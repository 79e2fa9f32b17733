/*
 * Holds callbacks for when a parent agrees or does not.
 */
using UnityEngine;
using UnityEngine.Events;

public class ParentalGate : MonoBehaviour
{
	public UnityAction onParentAgree;
	public UnityAction onParentNotAgree;
}
