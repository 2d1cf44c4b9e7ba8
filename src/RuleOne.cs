/*
 * Counts colliders on the Player layer inside this trigger, adding one on entry and removing one
 * on exit. The counters are serialized, so they show in the Inspector.
 */
using UnityEngine;

public class RuleOne : MonoBehaviour
{
    [SerializeField] int countPlayer = default;
    [SerializeField] int countPlayer2 = default;

    private void OnTriggerEnter(Collider col)
    {
        // NameToLayer returns -1 for an unknown layer name, and then no collider matches.
        if (col.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            countPlayer++;
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            countPlayer--;
        }
    }
}
