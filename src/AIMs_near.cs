/*
 * Near-range move state that reuses AIMoveStateGen behaviour unchanged.
 */
using UnityEngine;

public class AIMs_near : AIMoveStateGen {
    public AIMs_near () { }
}
