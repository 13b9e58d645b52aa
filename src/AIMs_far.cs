/*
 * Far-range move state that keeps AIMoveStateGen's timed steering unchanged.
 */
using UnityEngine;

public class AIMs_far : AIMoveStateGen {
    public AIMs_far () { }
}
