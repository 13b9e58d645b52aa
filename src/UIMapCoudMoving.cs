/*
 * Moves this object every frame along the direction from initPosTrans to its starting position, at
 * speed units per second. It jumps back to initPosTrans once its local x or y exceeds 2200.
 */
using UnityEngine;

public class UIMapCoudMoving : MonoBehaviour {

    public const int MAX_X = 2200;
    public const int MAX_Y = 2200;
    public float speed;
    private Transform trans;
    public Transform initPosTrans; 
    private Vector3 initPos;
    private Vector3 direction = Vector3.zero;
    // Use this for initialization
    void Awake()
    {
        trans = transform;
        // The direction is fixed in Awake. If the object starts exactly at initPosTrans, the
        // direction is zero and the object never moves.
        direction = (transform.position - initPosTrans.position).normalized;
        initPos = initPosTrans.position;
    }

    void Start()
    {
    }

    void Update()
    {
        Vector3 pos = trans.localPosition;        
        pos = pos + direction * speed * Time.deltaTime;

        trans.localPosition = pos;

        // The limit is checked against the local position, but the reset uses the world position.
        if( pos.x >MAX_X || pos.y >MAX_Y)
        {
            trans.position = initPos;
        }
    }
}
