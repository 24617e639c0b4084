/*
 * Declares a component with no members, so attaching it changes no behavior.
 */
using UnityEngine;

public class MachinegunTrackingScriptV2 : MonoBehaviour {
    
}
